/*
 * Controls access to menus and operations by role. CheckUserAuth passes a super administrator or
 * any role that has an auth record for the menu id. CheckMenuAuth adds an elevation dialog when
 * that check fails and stores the user approved in the dialog in the shared static AuthUser.
 */
using DravaTro.View.IndexManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System.Windows;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 权限管控工具
    /// </summary>
    public class UserAuthManageHelper
    {
        /// <summary>
        /// 系统权限管理业务
        /// </summary>
        public static ISysAuthBusiness sysAuthBusiness=new SysAuthBusiness();
        /// <summary>
        /// 授权用户
        /// </summary>
        public static sys_userDto AuthUser=null;
        /// <summary>
        /// 我有这个权限访问页面
        /// </summary>
        /// <param name="menuid"></param>
        /// <param name="baseWindow"></param>
        /// <returns></returns>
        public static bool CheckMenuAuth(string menuid, Window baseWindow)
        {
            // AuthUser is cleared on every call. After a true result it is null when the current
            // user passed, and holds the approved user when the dialog passed.
            AuthUser = null;
            if (CheckUserAuth(menuid))
            {
                return true;
            }
            else
            {
                //打开提权窗口
                AuthOperateView authWindow = new AuthOperateView(menuid, null);
                var result = authWindow.ShowDialog(baseWindow);
                // Only a false dialog result denies access. Otherwise the user is taken from the
                // dialog's view model.
                if (result == false) return false;
                AuthUser = (authWindow.DataContext as DravaTro.ViewModel.IndexManage.AuthOperateViewModel).authUser;
                return true;
            }
        }
        /// <summary>
        /// 只是判断用户有这些权限，而不执行提权窗口
        /// </summary>
        /// <param name="menuid"></param>
        /// <returns></returns>
        public static bool CheckUserAuth(string menuid, sys_userDto checkUser = null)
        {
            // With no user given, the check uses the logged-in user, converted from the system
            // parameters.
            if (checkUser == null) checkUser = CommBusiness.systemParam.SysUserModel.Convert<sys_user, sys_userDto>();
            if (CommBusiness.IsSuperSA(checkUser))
            {
                return true;
            }
            else
            {
                // Any auth record for this menu id and role grants access; its contents are not
                // looked at.
                if (sysAuthBusiness.GetSysAuth(menuid, checkUser.roleid) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }        /// <summary>
                 /// 只是判断用户有这些权限，而不执行提权窗口
                 /// </summary>
                 /// <param name="menuid"></param>
                 /// <returns></returns>
        public static bool CheckMenuAuthOnly(string menuid)
        {
            // Same check for the logged-in user: no dialog is shown and AuthUser is left
            // unchanged.
            return CheckUserAuth(menuid);
        }
    }
}
