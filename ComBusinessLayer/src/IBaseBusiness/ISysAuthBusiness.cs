/*
 * Provides permission lookups: the authorisation DTO for one menu id under one role id, and the
 * menu DTO for a menu id.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISysAuthBusiness
    {
        sys_authDto GetSysAuth(string menuid, string roleid);
        sys_menuDto GetMenuDto(string menuid);
    }
}
