/*
 * Holds one permission row that ties a role to a menu or function entry within a company and
 * store. It records whether access is granted and whether the grant is at store or company level.
 * All members are plain get/set properties with no validation.
 */
using System;

namespace Models.DtoModels
{
    public class sys_authDto : BaseModel
    {
        //公司id
        private int _spid;
        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }

        //门店id
        private int _sid;
        public int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        //角色Id
        private String _roleid;
        public String roleid
        {
            get
            {
                return _roleid;
            }
            set
            {
                _roleid = value;
            }
        }

        //菜单/功能id
        private String _menuid;
        public String menuid
        {
            get
            {
                return _menuid;
            }
            set
            {
                _menuid = value;
            }
        }

        //是否有权限，1为有权限，0为无权限
        private int _prvi = 1;
        /// <summary>
        /// The backing field starts at 1, so a new instance grants access unless a caller sets it
        /// to 0.
        /// </summary>
        public int prvi
        {
            get
            {
                return _prvi;
            }
            set
            {
                _prvi = value;
            }
        }

        //权限类型，0是门店，1是公司
        private int _type;
        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
