/*
 * Drives a dialog that shows the payment methods passed in by the caller and returns the one
 * picked. Pay clears every item's IsSelected flag, marks the clicked method and closes with OK in
 * one step, while OkCommand closes only when SelectPayway is already set. The caller's collection
 * instance is kept as the bound list, so the caller sees the changed IsSelected flags on its own
 * items.
 */
using DravaTro.ViewModelHelper;
using Models.DBModels;
using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 选择支付方式界面
    /// </summary>
    public class PaySelectPaywayViewModel : BaseViewModel
    {
        #region 变量

        private ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        private t_bi_paywayDto selectPayway;

        #endregion

        #region 属性

        /// <summary>
        /// 绑定支付方式
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get
            {
                return bindPaywayList;
            }
            set
            {
                bindPaywayList = value;
                RaisePropertyChanged(() => this.BindPaywayList);
            }
        }

        /// <summary>
        /// 当前选中的支付方式
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get { return selectPayway; }
            set
            {
                selectPayway = value;
                RaisePropertyChanged(() => this.SelectPayway);
            }
        }

        #endregion

        #region 命令

        public ICommand CancelCommand
        {
            get { return new RelayCommand(BaseCancelCommand); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(BaseOkCommand); }
        }
        /// <summary>
        /// 支付命令
        /// </summary>
        public ICommand PayCommand
        {
            get { return new RelayCommand<object>(Pay); }
        }

        #endregion

        #region 方法

        public PaySelectPaywayViewModel(ObservableCollection<t_bi_paywayDto> list)
        {
            BindPaywayList = list;
        }

        /// <summary>
        /// The parameter must be a t_bi_paywayDto; the matching item is looked up by payid so that
        /// the selection is the list's own instance.
        /// </summary>
        private void Pay(object obj)
        {
            var payway = (t_bi_paywayDto)obj;
            foreach (var item in BindPaywayList)
            {
                // Clearing every flag first ensures at most one item is marked as selected.
                item.IsSelected = false;
            }
            SelectPayway = BindPaywayList.FirstOrDefault(c => c.payid == payway.payid);
            SelectPayway.IsSelected = true;
            BaseOKClose();
        }

        private void BaseCancelCommand()
        {
            BaseClose();
        }

        private void BaseOkCommand()
        {
            // Keeps the dialog open when no method has been chosen yet.
            if (SelectPayway == null)
            {
                CMessageBox.Show("请先选择支付方式进行支付！", 3);                
                return;
            }
            BaseOKClose();
        }

        #endregion

    }
}
