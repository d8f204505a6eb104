using Models.DtoModels;
using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISysAuthBusiness
    {
        /// <summary>
        /// 获取权限对象
        /// </summary>
        /// <param name="menuid">菜单id</param>
        /// <param name="roleid">角色id</param>
        /// <returns></returns>
        sys_authDto GetSysAuth(string menuid, string roleid);
        /// <summary>
        /// 获取菜单对象
        /// </summary>
        /// <param name="menuid">菜单id</param>
        /// <returns></returns>
        sys_menuDto GetMenuDto(string menuid);
    }
}
