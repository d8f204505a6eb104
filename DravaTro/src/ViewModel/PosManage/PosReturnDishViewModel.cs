/*
 * Backs the dialog that returns part of one order line. The constructor sets the limit orgQty and
 * the starting quantity from the line. The plus and minus commands move Qty within 1 to orgQty,
 * and typed text reaches Qty through QtyText. OK checks the quantity and the reason, rereads the
 * print setting and closes with an OK result, leaving Qty and Reason set.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosReturnDishViewModel : BaseViewModel
    {
        IReasonBusiness reasonBusiness = new ReasonBusiness();
        /// <summary>
        /// The line being returned. The constructor sets it, and both step commands read its
        /// weighflag.
        /// </summary>
        t_sale_detail_tmpDto detail;
        public string Reason = "";
        /// <summary>
        /// Upper bound for Qty, fixed by the constructor and checked by ActionNumAdd and ActionOk.
        /// </summary>
        decimal orgQty = 0;
        private decimal _qty = 0;
        public decimal Qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                RaisePropertyChanged(() => Qty);
            }
        }
        private string qtyText;
        public string QtyText
        {
            get { return qtyText; }
            set
            {
                qtyText = value;
                // Every edit is parsed into Qty. Text that does not parse sets Qty to 0, which
                // ActionOk then rejects.
                decimal val;
                decimal.TryParse(value, out val);
                Qty = val;
                RaisePropertyChanged(() => QtyText);
            }
        }
        private string _remark;
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }
        private bool printFlag = true;
        public bool PrintFlag
        {
            get { return printFlag; }
            set
            {
                printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }
        private ObservableCollection<t_bi_reason_infoDto> _returnReasonList;
        public ObservableCollection<t_bi_reason_infoDto> ReturnReasonList
        {
            get { return _returnReasonList; }
            set
            {
                _returnReasonList = value;
                RaisePropertyChanged(() => ReturnReasonList);
            }
        }
        private t_bi_reason_infoDto _selectReason = null;
        public t_bi_reason_infoDto SelectReason
        {
            get { return _selectReason; }
            set
            {
                _selectReason = value;
                RaisePropertyChanged(() => SelectReason);
            }
        }
        /// <summary>
        /// False for weighed products and true otherwise.
        /// </summary>
        private bool editQtyFlag = true;
        public bool EditQtyFlag
        {
            get { return editQtyFlag; }
            set
            {
                editQtyFlag = value;
                RaisePropertyChanged(() => EditQtyFlag);
            }
        }
        public ICommand NumDecCommand
        {
            get
            {
                return new RelayCommand(ActionNumDec, false);
            }
        }
        public ICommand NumAddCommand
        {
            get
            {
                return new RelayCommand(ActionNumAdd, false);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(ActionClose, false);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ActionOk, false);
            }
        }

        public PosReturnDishViewModel(t_sale_detail_tmpDto detailDto)
        {
            WinTitle = detailDto.productname + "退菜";
            detail = detailDto;
            // A weighed product is returned whole: orgQty is the full qty, subqty is not
            // subtracted, and editing is switched off. Other lines start at what remains, so qty 4
            // and subqty 1 give orgQty 3.
            if (detailDto.ProductInfo?.weighflag == 1)
            {
                orgQty = detail.qty;
                Qty = detail.qty;
                QtyText = detail.qty.ToString();
                EditQtyFlag = false;
            }
            else
            {
                orgQty = (detail.qty - detail.subqty);
                Qty = orgQty;
                QtyText = orgQty.ToString();
            }
            ReturnReasonList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(reasonBusiness.QueryReasonList(Constants.ReasonReturnDish));
        }
        private void ActionNumDec()
        {
            if (detail.ProductInfo?.weighflag == 1)
            {
                CMessageBox.Show(ConstantMessages.WeightEditRefundNumsWarning, (int)CMessageBoxIcon.Information, "");
                return;
            }

            // Stops at 1, so 2 becomes 1 and 1 stays. Setting QtyText parses the same value back
            // into Qty.
            if (Qty > 1)
            {
                Qty--;
                QtyText = Qty.ToString();
            }
            base.BaseFocus();
        }
        private void ActionNumAdd()
        {
            if (detail.ProductInfo?.weighflag == 1)
            {
                CMessageBox.Show(ConstantMessages.WeightEditRefundNumsWarning, (int)CMessageBoxIcon.Information, "");
                return;
            }

            // Stops at orgQty: with orgQty 3, a Qty of 2 becomes 3 and a Qty of 3 stays.
            if (Qty < orgQty)
            {
                Qty++;
                QtyText = Qty.ToString();
            }
            base.BaseFocus();
        }
        private void ActionClose()
        {
            this.BaseClose();
        }

        private void ActionOk()
        {
            // A Qty of 0 or less, including text that failed to parse, keeps the dialog open.
            if (Qty <= 0)
            {
                CMessageBox.Show("退菜数量" + Qty.ToString() + ConstantMessages.InvalidQtyWarning, (int)CMessageBoxIcon.Information, "");
                return;
            }
            // The QtyText setter does not clamp, so typed text can go above orgQty and is checked
            // here.
            if (Qty > orgQty)
            {
                CMessageBox.Show("退菜数量" + Qty.ToString() + "大于剩余可退数量" + orgQty.ToString(), (int)CMessageBoxIcon.Information, "");
                return;
            }
            // Remark wins. The selected reason's value is used only when Remark is blank.
            Reason = Remark;
            if (string.IsNullOrWhiteSpace(Reason) && SelectReason != null)
            {
                Reason = SelectReason.value;
            }

            // The shared print setting is reread from parameter bi_flag_return_dish_print before
            // the reason check, so it is refreshed even when the dialog then stays open.
            CommBusiness.ReturnDishPrintFlag = CommBusiness.GetParameterValue("bi_flag_return_dish_print", "");
            if (reasonBusiness.CheckMustReason(Constants.ReasonReturnDish) && string.IsNullOrWhiteSpace(Reason))
            {
                CMessageBox.Show("TP936-退菜原因不能为空！", (int)CMessageBoxIcon.Information, "");
                return;
            }

            this.BaseOKClose();
        }
    }
}
