/*
 * Decides whether the logged-in user may use a menu entry, through a super admin check or a role
 * permission. Otherwise another user can authorise in a modal dialog, and CheckMenuAuth stores
 * that user in the static AuthUser for callers to read right after.
 */
using DravaTro.View.IndexManage;
using DravaTro.ViewModel.IndexManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System.Windows;

namespace DravaTro.ViewModelHelper {
    /// <summary>
    /// 系统权限操作类
    /// </summary>
    public class UserAuthManageHelper
    {
        public static ISysAuthBusiness sysAuthBusiness = new SysAuthBusiness();

        //当前操作授权用户
        public static sys_userDto AuthUser = null;

        /// <summary>
        /// 检查菜单权限
        /// </summary>
        public static bool CheckMenuAuth(string menuid, Window baseWindow)
        {
            // AuthUser is reset on every check. It stays null when the user's own role is enough
            // and is set only when another user authorised.
            AuthUser = null;
            if (CheckMenuAuthByRoleID(menuid, CommBusiness.systemParam.SysUserModel.roleid))
            {
                return true;
            }

            AuthOperateView authOperateView = new AuthOperateView(menuid);
            // Only an explicit false result denies. A true or null result falls through and takes
            // the authorising user from the dialog's view model.
            bool? b = authOperateView.ShowDialog(baseWindow);
            if (b == false)
            {
                return false;
            }

            AuthUser = ((AuthOperateViewModel)authOperateView.DataContext).authUser;

            return true;
        }


        /// <summary>
        /// 检查菜单权限
        /// </summary>
        public static bool CheckMenuAuthByRoleID(string menuid, string roleid)
        {
            //检查是否是超级管理员
            if (CommBusiness.IsSuperSA())
                return true;

            // Any stored permission record for this menu and role grants access.
            if (sysAuthBusiness.GetSysAuth(menuid, roleid) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查菜单权限
        /// </summary>
        public static bool CheckMenuAuthOnly(string menuid)
        {
            // Does the same role check without the dialog and without changing AuthUser.
            return CheckMenuAuthByRoleID(menuid, CommBusiness.systemParam.SysUserModel.roleid);
        }
    }
}
