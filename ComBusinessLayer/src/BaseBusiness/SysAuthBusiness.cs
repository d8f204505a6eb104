/*
 * Looks up the authorization row for one menu and role, limited to the current spid and sid, and
 * one menu record of type 2 converted to its DTO. Each method returns null when its lookup finds
 * nothing.
 */
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class SysAuthBusiness : IBaseBusiness.ISysAuthBusiness
    {
        public Models.DtoModels.sys_authDto GetSysAuth(string menuid, string roleid)
        {
            // the columns of sys_auth (the model the local table is made from) that sys_authDto reads
            string strsql = string.Format("select spid,menuid,roleid,`type`,sid,prvi" +
                  " from sys_auth where spid={0} and sid={1}  and  menuid=@menuid and roleid=@roleid", CommBusiness.GetSPID(), CommBusiness.GetSID());
            // menuid and roleid are passed as query parameters, while spid and sid are written
            // into the SQL text.
            var list = SeviceLayer.DbService.DbHelper.DbContext.Query<Models.DtoModels.sys_authDto>(strsql, new { menuid = menuid, roleid = roleid }).ToList();
            if (list != null && list.Count() > 0)
            {
                // Single throws if more than one row matches.
                return list.Single();
            }
            return null;
        }

        public Models.DtoModels.sys_menuDto GetMenuDto(string _menuid)
        {
            var entity = SeviceLayer.DbService.DbHelper.DbContext.From<Models.DBModels.sys_menu>().Where(z => z.menuid == _menuid && z.type == 2, true).Single();
            if (entity != null)
            {
                return DtoMapper.Convert<Models.DBModels.sys_menu, Models.DtoModels.sys_menuDto>(entity);
            }
            return null;
        }

    }
}
