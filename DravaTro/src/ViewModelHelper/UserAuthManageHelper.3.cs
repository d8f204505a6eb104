/*
 * Decides whether the logged-in user may use a menu function: a super admin always passes, other
 * roles pass if an auth record exists, and otherwise CheckMenuAuth opens a dialog where another
 * user can authorise the action.
 */
using DravaTro.View.IndexManage;
using DravaTro.ViewModel.IndexManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System.Windows;

namespace DravaTro.ViewModelHelper
{
    public class UserAuthManageHelper
    {
        public static ISysAuthBusiness sysAuthBusiness = new SysAuthBusiness();
        /// <summary>
        /// Set only when the dialog grants authorisation, so after each check it is either null or
        /// that user.
        /// </summary>
        public static sys_userDto AuthUser = null;


        public static bool CheckMenuAuth(string menuid, Window baseWindow)
        {
            // Cleared first so a result from an earlier check never carries over.
            AuthUser = null;

            if (CheckMenuAuthByRoleID(menuid, ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel.roleid))
            {
                return true;
            }
            else
            {
                AuthOperateView authOperateView = new AuthOperateView(menuid);
                // A dialog result of false means refusal, while any other result goes on to read
                // the authorising user.
                var dilogResult = authOperateView.ShowDialog(baseWindow);
                if (dilogResult == false)
                {
                    return false;
                }
                AuthUser = ((AuthOperateViewModel)authOperateView.DataContext).authUser;
                return true;
            }

        }

        /// <summary>
        /// 按角色ID检查权限
        /// </summary>
        /// <param name="menuid"></param>
        /// <param name="roleid"></param>
        /// <returns></returns>
        public static bool CheckMenuAuthByRoleID(string menuid, string roleid)
        {
            if (ComBusinessLayer.BaseBusiness.CommBusiness.IsSuperSA())
            {
                return true;
            }
            // Any auth record for this menu and role counts as permission.
            if (sysAuthBusiness.GetSysAuth(menuid, roleid) == null)
            {
                return false;
            }
            return true;
        }


        public static bool CheckMenuAuthOnly(string menuid)
        {
            return CheckMenuAuthByRoleID(menuid, ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel.roleid);
        }

    }
}
