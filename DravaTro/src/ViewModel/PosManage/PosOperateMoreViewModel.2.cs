/*
 * Backs the "more operations" menu. A menu button passes its number as a string, and the number is
 * stored in the public Type field. The dialog then closes with OK once any permission check tied
 * to that number passes.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.Singleton;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosOperateMoreViewModel : BaseViewModel
    {

        #region Command

        /// <summary>
        /// 取消Command
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandFunc); }
        }

        public ICommand MenuCommand
        {
            get { return new RelayCommand<string>(MenuCommandFunc); }
        }

        #endregion

        #region 方法
         /// <summary>
         /// Holds the last chosen entry and keeps that value after the dialog closes.
         /// </summary>
         public int Type;

        private void MenuCommandFunc(string a)
        {
             // A non-numeric string leaves Type at 0, so the click is ignored, just as an explicit
             // 0 is.
             int.TryParse(a, out Type);
            if (Type == 0)
            {
                return;
            }
            string str = "";
            switch (Type)
            {
                case 1:
                    str = "202001";//操作更多账单列表权限
                    break;
                case 2:
                    str = "202002";//师父管理权限菜单
                    break;
                case 3:
                    str = "202003";//取餐叫号
                    break;
                case 4:
                    str = "202004";//加载芋道套餐
                    break;
                case 5:
                    str = "202005";//行政区域管理
                    break;
                case 6://联联点单
                    str = "";
                    break;
                default:
                    break;
            }
            // Entries 1 to 5 close only when CheckMenuAuth does not return false for their code;
            // entry 6 and any other number close without a check.
            if (!string.IsNullOrWhiteSpace(str))
            {
                if (UserAuthManageHelper.CheckMenuAuth(str, OwnerWindow) == false) { return; }
            }
            BaseOKClose();
        }

        private void CancelCommandFunc()
        {
            BaseClose();
        }

        #endregion


    }
}
