using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 权限表实体类
    /// </summary>
    [LastUpdateDateTime("2023-10-12 09:00:00")]
    public class sys_auth:BaseModel
    {
        private int _spid;
        /// <summary>
        /// 法人
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }
        private int _sid;
        /// <summary>
        /// 门店号
        /// </summary>
        public int sid { get => _sid; set => _sid = value; }
        private string _roleId;
        /// <summary>
        /// 角色ID
        /// </summary>
        [MaxLength(20)]
        public string roleid { get => _roleId; set => _roleId = value; }
        private string _menuId;
        /// <summary>
        /// 菜单ID
        /// </summary>
        [MaxLength(20)]
        public string menuid { get => _menuId; set => _menuId = value; }
        private int _privilege = 1;
        /// <summary>
        /// 操作权限
        /// </summary>
        public int prvi { get => _privilege; set => _privilege = value; }
        private int _type;
        /// <summary>
        /// 类型  1-店铺权限 2-集团权限
        /// </summary>
        public int type { get => _type; set => _type = value; }
    }
}
