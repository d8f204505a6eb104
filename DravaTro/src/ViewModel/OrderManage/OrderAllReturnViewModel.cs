/*
 * Runs the confirmation of a whole-order refund. The constructor totals the refundable amount from
 * the order's payment lines and loads the reason choices. On OK, the cashier confirms the amount,
 * the cash drawer is opened if any line was paid in cash, and the first online-payment line, if
 * there is one, opens the code-retyping dialog. _OkcloseAction runs only when every step passes.
 */
using System;
using System.Linq;

using DravaTro.ViewModelHelper;

using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View.OrderManage;

namespace DravaTro.ViewModel.OrderManage
{
    public class OrderAllReturnViewModel : BaseViewModel
    {
        private IReasonBusiness ReasonBus = new ComBusinessLayer.BaseBusiness.ReasonBusiness();

        public ObservableCollection<t_sale_paywayDto> Paylist { get => _Paylist; set { _Paylist = value; RaisePropertyChanged("Paylist"); } }
        ObservableCollection<t_sale_paywayDto> _Paylist = null;


        public ObservableCollection<t_bi_reason_infoDto> Reasonlist { get => _Reasonlist; set { _Reasonlist = value; RaisePropertyChanged("Reasonlist"); } }
        ObservableCollection<t_bi_reason_infoDto> _Reasonlist = null;




        /// <summary>
        /// The setter reads value.value, so assigning null throws. Picking a reason overwrites any
        /// Remark typed earlier.
        /// </summary>
        public t_bi_reason_infoDto SelectReason { get => _SelectReason; set { _SelectReason = value; this.Remark = value.value; RaisePropertyChanged("SelectReason"); } }
        t_bi_reason_infoDto _SelectReason = null;


        public string Remark { get => _Remark; set { _Remark = value; RaisePropertyChanged("Remark"); } }
        string _Remark = "";


        public bool PrintFlag { get => _PrintFlag; set { _PrintFlag = value; this.RaisePropertyChanged(() => PrintFlag); } }

        public bool RetPrintFlag { get => _RetPrintFlag; set { _RetPrintFlag = value; this.RaisePropertyChanged(() => RetPrintFlag); } }
        bool _RetPrintFlag;

        ICashBoxBusiness CashBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();

        /// <summary>
        /// This is set once in the constructor and raises no change notification, so later edits to
        /// Paylist do not change it.
        /// </summary>
        public decimal ReturnAmt { get => _ReturnAmt; set { _ReturnAmt = value; } }
        decimal _ReturnAmt = 0;

        bool _PrintFlag = true;
        public ICommand OkCommand { get { return new RelayCommand(OkHandle); } }



        public OrderAllReturnViewModel(ObservableCollection<t_sale_paywayDto> paylist)
        {
            this.Paylist = paylist;

            // Lines whose payid is Constants.PAY_REMOVE are left out of the total. For example,
            // cash rramt 30 plus a PAY_REMOVE line of 20 gives ReturnAmt 30. paylist must not be
            // null.
            this.ReturnAmt = paylist.Where(c => c.payid != Constants.PAY_REMOVE).Sum(i => i.rramt);

            // The reason choices replace Reasonlist through its notifying setter.
            Reasonlist = ReasonBus.QueryReasonList("5").ToObservableCollection();

        }

        private void OkHandle()
        {
	    CMessageBoxResult result1 = CMessageBox.Show("退款金额" + ReturnAmt + Environment.NewLine + "确定全单退款吗? ", "", CMessageBoxButton.OKCancel);
            if (result1 == CMessageBoxResult.Cancel)
                return;

            // One cash line is enough to open the drawer. This happens before the online-payment
            // check, so the drawer opens even if that dialog is then cancelled.
            int cashcount = Paylist.Where(c => c.payid == Constants.PAY_CASH).Count();
            if (cashcount > 0)
            {
                ///推送钱箱
                CashBusiness.PushCashBoxHandle();
            }

            // Only the first Alipay, WeChat or UnionPay line is used, so an order with two online
            // lines shows a single dialog, labelled with that line's payname.
            var pay = Paylist.FirstOrDefault(c => c.payid == Constants.PAY_ALIPAY || c.payid == Constants.PAY_WECHAT || c.payid == Constants.PAY_UNIONPAY);
            if (pay != null)
            {
                OnlinePayRefundWarning fun = new OnlinePayRefundWarning(pay.payname);
                // A false result ends the handler without calling _OkcloseAction.
                if (fun.ShowDialog() == false)
                    return;
            }

            _OkcloseAction();
        }
    }
}
