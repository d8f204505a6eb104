/*
 * Lets the user choose one payment method from a list supplied by the caller and exposes both the
 * list and the chosen item for binding. PayCommand picks an item, makes it the only entry flagged
 * as selected, and closes the dialog as confirmed. OkCommand confirms only once a selection
 * exists. CancelCommand closes without confirming.
 */
using System.Collections.ObjectModel;
using System.Linq;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using StyleCommon.CommControls.CMessageBox;
using Models.DtoModels;


namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 选择支付方式ViewModel
    /// </summary>
    public class PaySelectPaywayViewModel : BaseViewModel
    {
        #region 绑定字段

        private t_bi_paywayDto selectPayway;
        public t_bi_paywayDto SelectPayway
        {
            get
            {
                return selectPayway;
            }
            set
            {
                selectPayway = value;
                RaisePropertyChanged(() => SelectPayway);
            }
        }
        private ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get { return bindPaywayList; }
            set
            {
                bindPaywayList = value;
                RaisePropertyChanged(() => BindPaywayList);
            }
        }

        #endregion

        /// <summary>
        /// The given collection instance itself is kept, not copied.
        /// </summary>
        public PaySelectPaywayViewModel(ObservableCollection<t_bi_paywayDto> list)
        {
            BindPaywayList = list;
        }

        private RelayCommand _cancelCommand;
        /// <summary>
        /// 取消Command
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get { return _cancelCommand ?? new RelayCommand(ExecuteCancelCommand); }
        }

        private RelayCommand _okCommand;
        /// <summary>
        /// 确定Command
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get { return _okCommand ?? new RelayCommand(ExecuteOkCommand); }
        }

        private RelayCommand<object> _PayCommand;
        /// <summary>
        /// 选择支付方式
        /// </summary>
        public System.Windows.Input.ICommand PayCommand
        {
            get { return _PayCommand ?? new RelayCommand<object>(ExecutePayCommand); }
        }

        private void ExecutePayCommand(object a)
        {
            var payway = (t_bi_paywayDto)a;
            // All flags are cleared first, so at most one item is flagged after the pick.
            foreach (var item in BindPaywayList)
            {
                item.IsSelected = false;
            }
            // The match is by payid, so the stored item is the list's own entry. For example, a
            // parameter with payid 3 selects whichever list entry has payid 3.
            SelectPayway = BindPaywayList.FirstOrDefault(c => c.payid == payway.payid);
            SelectPayway.IsSelected = true;
            // Closing as confirmed right away means a single click both picks and confirms.
            BaseOKClose();
        }

        private void ExecuteCancelCommand()
        {
            // Closes without the OK result and leaves SelectPayway as it is.
            BaseClose();
        }

        private void ExecuteOkCommand()
        {
            // With nothing picked, a message is shown and the dialog stays open.
            if (SelectPayway == null)
            {
                CMessageBox.Show("请先选择一个支付方式", 3);
                return;
            }

            BaseOKClose();
        }
    }
}
