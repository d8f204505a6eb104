/*
 * Backs a "more operations" dialog. The menu command parses its string parameter into Type and
 * maps codes 1 to 5 to a permission key. If the user lacks that menu permission, the dialog stays
 * open; otherwise it closes with an OK result. Cancel closes it without that result.
 */
using DravaTro.Model.Constans;
using DravaTro.Update.Helper;
using DravaTro.ViewModel.ProductMaintainManage;
using DravaTro.ViewModel.ReportMain;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosOperateMoreViewModel : BaseViewModel
    {
        /// <summary>
        /// MenuExecute writes this field directly, so it keeps the last parsed code even when the
        /// dialog stays open.
        /// </summary>
        public int Type;
        public ICommand CancelCommand
        {
            // Each read of the property creates a new command instance.
            get { return new RelayCommand(CancelExecute, false); }
        }
        public ICommand MenuCommand
        {
            get { return new RelayCommand<string>(MenuExecute, false); }
        }
        public PosOperateMoreViewModel()
        {
        }

        private void MenuExecute(string a)
        {
            // A failed parse sets Type to 0, so input such as "abc" returns here without closing.
            int.TryParse(a, out Type);
            if (Type == 0)
            {
                return;
            }

            string whichmodel = "";

            switch (Type)
            {
                case 1:
                    whichmodel = PosManageModel.operate_productstop;
                    break;
                case 2:
                    whichmodel = PosManageModel.operate_super;
                    break;
                case 3:
                    whichmodel = PosManageModel.operate_detailreprint;
                    break;
                case 4:
                    whichmodel = PosManageModel.operate_openCashBox;
                    break;
                case 5:
                    whichmodel = PosManageModel.operate_permitOperate;
                    break;
                // Any other nonzero code, such as "7", leaves whichmodel empty, so the permission
                // check is skipped and the dialog still closes with OK.
                default:
                    break;
            }

            if(!string.IsNullOrWhiteSpace(whichmodel)&& !UserAuthManageHelper.CheckMenuAuth(whichmodel, base.OwnerWindow))
            {
                return;
            }

            base.BaseOKClose();
        }

        private void CancelExecute()
        {
            base.BaseClose();
        }
    }


}
