/*
 * Drives a dialog for returning part of an ordered dish. The constructor takes a sale detail line,
 * works out how many units can still be returned, starts the quantity at 1 and loads the return
 * reasons from the reason business layer. The step commands keep Qty between 1 and that remaining
 * count. The OK command re-checks the quantity, settles the reason text, refreshes the shared
 * print flag and closes with an OK result only when a reason is present, while cancel closes
 * without checks.
 */
using Models.DtoModels;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Windows.Input;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PosManage
{
    public class PosReturnDishViewModel : BaseViewModel
    {
        #region 绑定属性
        /// <summary>
        /// 数量
        /// </summary>
        private decimal _Qty;

        /// <summary>
        /// Bound return quantity. The step commands hold it between 1 and _ReturnCount, but a value
        /// set through the public setter is only checked when OK is pressed.
        /// </summary>
        public decimal Qty
        {
            get { return _Qty; }
            set
            {
                _Qty = value;
                this.RaisePropertyChanged(() => Qty);
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark;

        public string Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                this.RaisePropertyChanged(() => Remark);
            }
        }
        private bool _PrintFlag;

        public bool PrintFlag
        {
            get { return _PrintFlag; }
            set
            {
                _PrintFlag = value;
                this.RaisePropertyChanged(() => PrintFlag);
            }
        }

        /// <summary>
        /// 退菜原因的集合
        /// </summary>
        private ObservableCollection<t_bi_reason_infoDto> _ReturnReasonList;

        public ObservableCollection<t_bi_reason_infoDto> ReturnReasonList
        {
            get { return _ReturnReasonList; }
            set
            {
                _ReturnReasonList = value;
                this.RaisePropertyChanged(() => ReturnReasonList);
            }
        }
        /// <summary>
        /// 选择的原因
        /// </summary>
        private t_bi_reason_infoDto _SelectReason;

        public t_bi_reason_infoDto SelectReason
        {
            get { return _SelectReason; }
            set
            {
                _SelectReason = value;
                this.RaisePropertyChanged(() => SelectReason);
            }
        }
        #endregion


        #region 绑定事件
        /// <summary>
        /// 退菜数量减
        /// </summary>
        public ICommand NumDecCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand around the matching
                // private handler.
                return new RelayCommand(ActionNumDecCommand, false);
            }
        }
        /// <summary>
        /// 退菜数量加
        /// </summary>
        public ICommand NumAddCommand
        {
            get
            {
                return new RelayCommand(ActionNumAddCommand, false);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(ActionCancelCommand, false);
            }
        }
        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ActionOkCommand, false);
            }
        }
        #endregion

        private IReasonBusiness _Business = new ReasonBusiness();

        private t_sale_detail_tmpDto _DetailDto;

        /// <summary>
        /// Units still returnable on the detail line, fixed when the view model is built; it is the
        /// upper bound for both the increment command and the OK check.
        /// </summary>
        private decimal _ReturnCount;
        //退菜原因
        public string Reason = "";

        public PosReturnDishViewModel(t_sale_detail_tmpDto detailDto)
        {
            this._DetailDto = detailDto;
            // Ordered quantity minus the already subtracted quantity; for example, qty 5 and
            // subqty 2 give 3, so Qty can be stepped 1 → 2 → 3 and no further.
            _ReturnCount = _DetailDto.qty - _DetailDto.subqty;
            // Starts at 1 even when _ReturnCount is below 1, in which case OK reports the quantity
            // as exceeding what can be returned.
            Qty = 1;
            //退菜原因
            ReturnReasonList = _Business.QueryReasonList(Constants.ReasonReturnDish).ToObservableCollection();
        }


        #region 绑定事件方法
        /// <summary>
        /// 数量减
        /// </summary>
        private void ActionNumDecCommand()
        {
            // Lower bound of 1 for the step command; at 1 a press does nothing.
            if (Qty > 1)
            {
                Qty -= 1;
            }
        }
        /// <summary>
        /// 数量加
        /// </summary>
        private void ActionNumAddCommand()
        {
            if (Qty < _ReturnCount)
            {
                Qty += 1;
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void ActionCancelCommand()
        {
            BaseClose();
        }
        /// <summary>
        /// 确认
        /// </summary>
        private void ActionOkCommand()
        {
            if (Qty <= 0)
            {
                // Zero or negative quantities are rejected and the dialog stays open.
                CMessageBox.Show("输入的值" + Qty.ToString() + ConstantMessages.InvalidQtyWarning, 3);
                return;
            }
            if (Qty > _ReturnCount)
            {
                CMessageBox.Show("输入的值" + Qty.ToString() + "超出了可退数量" + _ReturnCount.ToString(), 3);
                return;
            }
            // The free-text remark takes precedence; the selected list reason is used only when
            // the remark is null, empty or whitespace.
            Reason = Remark;
            if (string.IsNullOrWhiteSpace(Reason))
            {
                if (SelectReason != null)
                {
                    Reason = SelectReason.value;
                }
            }
            //退菜小票
          
            CommBusiness.ReturnDishPrintFlag = CommBusiness.GetParameterValue(DravaTro.Config.consts.System_Param_ITEM_MINUS_PRINT_CHECK, "");
            // The print flag is read from the system parameter before this check, so it is
            // refreshed even when a missing reason keeps the dialog open.
            if (string.IsNullOrWhiteSpace(Reason))
            {
                CMessageBox.Show("退菜原因不能为空", 3);
                return;
            }
            // Reached only with a quantity in range and a non-blank Reason, both left on the
            // public Qty and Reason members.
            BaseOKClose();
        }
        #endregion  
    }
}
