using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class SysAuthBusiness : IBaseBusiness.ISysAuthBusiness
    {
        public Models.DtoModels.sys_authDto GetSysAuth(string menuid, string roleid)
        {
            string strsql = string.Format("select authid,spid,menuid,roleid,caption,keyname,imageindex,`type`,url,menuparam," +
                  "isvisble,formname,procname,procparam,sqltext,contype,user_id,creat_time,update_time,remarks" +
                  " from sys_auth where spid={0} and sid={1}  and  menuid=@menuid and roleid=@roleid", CommBusiness.GetSPID(), CommBusiness.GetSID());
            var list = SeviceLayer.DbService.DbHelper.DbContext.Query<Models.DtoModels.sys_authDto>(strsql, new { menuid = menuid, roleid = roleid }).ToList();
            if (list != null && list.Count() > 0)
            {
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
