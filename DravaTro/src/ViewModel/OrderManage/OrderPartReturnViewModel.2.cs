/*
 * Drives a partial-return dialog for a sale. The caller's detail lines and payment rows go through
 * DeepClone and are edited here, and refund reasons are loaded for the "refund" type. The user
 * adjusts return quantities and per-payment refund amounts. A quantity change recomputes
 * ProductReturnAmt and spreads it over the payment rows in list order, and editing a payment row
 * checks that row's cap and recomputes RRReturnAmt. The Ok command closes the dialog only when
 * some quantity is being returned and the two totals match exactly.
 */
using AutoMapper;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.LocalBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReqestModels.Order;
using Models.ReqestModels.Takeout;
using OrderCommon;
using Models.FilterModels.QueryOrder;
using Models.ResultModels.QueryOrder;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Models.DtoModels.Base;

namespace DravaTro.ViewModel.OrderManage
{
    public class OrderPartReturnViewModel : BaseViewModel
    {
        private ObservableCollection<t_bi_reason_infoDto> _reasonlist;
        private t_bi_reason_infoDto _selectReason;
        private string _remark;
        private bool _printFlag;
        private ObservableCollection<t_sale_paywayDto> _paylist;
        private ObservableCollection<t_sale_detail_tmpDto> _saledetailList;
        private decimal _productReturnAmt;
        private decimal _rrReturnAmt;

        public ObservableCollection<t_bi_reason_infoDto> Reasonlist
        {
            set
            {
               
                _reasonlist = value;
                RaisePropertyChanged("Reasonlist");
            }
            get { return _reasonlist; }

        }

        public t_bi_reason_infoDto SelectReason
        {
            set
            {
                _selectReason = value;
                // Choosing a reason overwrites whatever the user typed in Remark with the reason's
                // value, and Remark raises its own change notification before SelectReason does.
                Remark = value.value;
                RaisePropertyChanged("SelectReason");
            }
            get { return _selectReason; }

        }

        public string Remark
        {
            set
            {
               
                _remark = value;
                RaisePropertyChanged("Remark");
            }
            get { return _remark; }

        }

        public bool PrintFlag
        {
            set
            {

                _printFlag = value;
                RaisePropertyChanged(()=>PrintFlag);
            }
            get { return _printFlag; }

        }
        //所有付款方式
        public ObservableCollection<t_sale_paywayDto> Paylist
        {
            set
            {
                
                _paylist = value;
                RaisePropertyChanged("Paylist");
            }
            get { return _paylist; }

        }

        //所有商品信息
        public ObservableCollection<t_sale_detail_tmpDto> SaledetailList
        {
            set
            {
                
                _saledetailList = value;
                RaisePropertyChanged("SaledetailList");
            }
            get { return _saledetailList; }

        }
        //退款商品金额
        public decimal ProductReturnAmt
        {
            set
            {
                
                _productReturnAmt = value;
                RaisePropertyChanged("ProductReturnAmt");
            }
            get { return _productReturnAmt; }

        }
        //退款总金额
        public decimal RRReturnAmt
        {
            set
            {
               
                _rrReturnAmt = value;
                RaisePropertyChanged("RRReturnAmt");
            }
            get { return _rrReturnAmt; }

        }

        public ICommand RetrunSubtractCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(RetrunSubtractCallback); }
        }
        public ICommand RetrunAddCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(RetrunAddCallback); }
        }
        public ICommand TextChangedCommand
        {
            get { return new RelayCommand(TextChangedCallback); }
        }
        public ICommand ReturnAmtTextChangedCommand
        {
            get { return new RelayCommand<t_sale_paywayDto>(ReturnAmtTextChangedCallback); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCallback); }
        }
        private IReasonBusiness rReasonBusiness = new ReasonBusiness();

        public OrderPartReturnViewModel(ObservableCollection<t_sale_detail_tmpDto> saledetailList, ObservableCollection<t_sale_paywayDto> paylist)
        {

            Paylist = paylist.DeepClone(); 
            SaledetailList = saledetailList.DeepClone();
            // The reason list is queried with the "refund" key and converted to an observable
            // collection so the view can bind to it.
            Reasonlist = rReasonBusiness.QueryReasonList("refund").ToObservableCollection();
        }

        /// <summary>
        /// 减
        /// </summary>
        private void RetrunSubtractCallback(t_sale_detail_tmpDto a)
        {
            decimal intDate;
            // Displaysubqty is text, so a value that does not parse as a decimal makes the click
            // do nothing; at 0 the count is not lowered, so "3" becomes "2" but "0" stays "0".
            bool isdec = decimal.TryParse(a.Displaysubqty, out intDate);
            if (isdec)
            {
                if (intDate == 0)
                    return;
                 
                a.Displaysubqty = (intDate - 1).ToString();
            }
        }

        private void RetrunAddCallback(t_sale_detail_tmpDto a)
        {
            decimal intDate;
            bool isdec = decimal.TryParse(a.Displaysubqty, out intDate);
            if (isdec)
            {

                // Adds one to the parsed count, so "2" becomes "3"; unparseable text is left as it
                // is.
                a.Displaysubqty =  (intDate + 1).ToString();
            }
        }

        private void TextChangedCallback()
        {
            // The product refund total is the sum of every line's ramt, and it is then handed out
            // to the payment rows in list order, each row taking up to its payamt.
            ProductReturnAmt = SaledetailList.Sum(i => i.ramt);
            decimal returnproductTotal = ProductReturnAmt;
            // Every row is reset to "0" first, so rows beyond the point where the total runs out
            // do not keep an earlier split.
            foreach (var item in Paylist)
            {
                item.displayreturnrramt = "0";
             }
            foreach (var item in Paylist)
            {
                // Example: a total of 150 over rows with payamt 100 and 80 gives 100 to the first
                // row and leaves 50, then gives 50 to the second row and stops; if the total
                // equals a row's payamt, that row takes all of it and the loop ends.
                if(returnproductTotal>item.payamt)
                {
                    item.displayreturnrramt = item.payamt.ToString();
                    returnproductTotal = returnproductTotal - item.payamt;
                }
                else
                {
                    item.displayreturnrramt = returnproductTotal.ToString();
                    break;
                }
            }

       }

        private void ReturnAmtTextChangedCallback(t_sale_paywayDto a)
        {
            // Only VIP, Alipay, WeChat and UnionPay rows are capped. A refund above the row's
            // rramt shows an error and resets the displayed amount to rramt with two decimals,
            // while other pay types accept any amount.
            if(a.payid== Constants.PAY_VIP || a.payid == Constants.PAY_ALIPAY || a.payid == Constants.PAY_WECHAT || a.payid == Constants.PAY_UNIONPAY)
            {
                if (a.returnrramt > a.rramt)
                {
                    CMessageBox.Show(Strings.Message_ReturnError, Constants.MessageType.error);
                    a.displayreturnrramt = a.rramt.ToString("f2");
               }
            }

            // RRReturnAmt is re-summed from returnrramt after every edit, and OkCallback compares
            // it with ProductReturnAmt.
            RRReturnAmt= Paylist.Sum(i => i.returnrramt);

        }
        private void OkCallback()
        {
            // The lssubqty summed over all lines must be above zero, so that some quantity is
            // actually being returned; otherwise an error is shown and the dialog stays open.
            if (SaledetailList.Sum(i => i.lssubqty)<=0)
            {
                CMessageBox.Show(Strings.Message_Return_QtyNull, Constants.MessageType.error);
                return;
            }

            // The refund spread over the payment rows must equal the product refund exactly, as
            // decimals, before the dialog may close.
            if (RRReturnAmt != ProductReturnAmt)
            {
                CMessageBox.Show(Strings.Message_ReturnError, Constants.MessageType.error);
                return;
            }
            
            _OkcloseAction();
        }

    }
    
}
