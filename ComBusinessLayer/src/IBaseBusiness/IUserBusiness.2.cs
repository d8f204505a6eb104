using Models.DBModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 用户业务接口
    /// </summary>
    public interface IUserBusiness
    {
        /// <summary>
        /// 用户列表
        /// </summary>
        /// <returns></returns>
        List<sys_user> QueryUserList();

        /// <summary>
        /// 销售人员列表
        /// </summary>
        /// <returns></returns>
        List<sys_user> QuerySaleUserList();

        /// <summary>
        /// 根据角色ID返回角色信息
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <returns></returns>
        sys_role GetRoleInfo(string roleid);
        /// <summary>
        /// 根据code返回user
        /// </summary>
        /// <param name="code">code</param>
        /// <returns></returns>
        sys_user QueryUserByCode(string code);
        sys_user QueryUserByRfid(string rfid);
    }
}
