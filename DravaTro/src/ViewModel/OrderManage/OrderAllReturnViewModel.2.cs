/*
 * Backs a whole-order return dialog: it receives the order's payment lines, totals their rramt as
 * the refund amount, and loads return reasons from the reason business layer. Choosing a reason
 * copies its value into Remark. The OK command asks the user to confirm the amount, shows an extra
 * warning window when an online payment line is present, and only then calls _OkcloseAction.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.DtoModels.Query;
using PreScripting;
using Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.OrderManage
{
    public class OrderAllReturnViewModel: BaseViewModel
    {
        /// <summary>
        /// Created with each view model; the constructor uses it once to fill Reasonlist.
        /// </summary>
        IReasonBusiness reasonBll = new ReasonBusiness();

        private ObservableCollection<t_sale_paywayDto> _paylist;
        public ObservableCollection<t_sale_paywayDto> Paylist
        {
            get
            { return _paylist; }
            set
            {
                _paylist = value;
                RaisePropertyChanged("Paylist");
            }
        }

        private ObservableCollection<t_bi_reason_infoDto> _Reasonlist;

        public ObservableCollection<t_bi_reason_infoDto> Reasonlist
        {
            get
            {
                return _Reasonlist;
            }

            set
            {
                _Reasonlist = value;
                RaisePropertyChanged("Reasonlist");
            }
        }
        private t_bi_reason_infoDto _Select;

        /// <summary>
        /// Each new selection replaces whatever Remark holds with the chosen reason's value.
        /// </summary>
        public t_bi_reason_infoDto SelectReason
        {
            get
            {
                return _Select;
            }

            set
            {
                _Select = value;
                this.Remark = value.value;
                RaisePropertyChanged("SelectReason");

            }
        }
        private string _Remark;

        public string Remark
        {
            get
            {
                return _Remark;
            }

            set
            {
                _Remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        private bool _PrintFlag;

        public bool PrintFlag
        {
            get
            {
                return _PrintFlag;
            }
            set
            {
                _PrintFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        private decimal _Returnamt;

        public decimal ReturnAmt
        {
            get
            {
                return _Returnamt;
            }

            set
            {
                _Returnamt = value;

            }
        }

        public OrderAllReturnViewModel(ObservableCollection<t_sale_paywayDto> paylist)
        {
            Paylist = paylist;
            // Sum of every line's rramt: lines of 30 and 20 give 50, and an empty list gives 0.
            // paylist must not be null, since Sum would throw.
            ReturnAmt = paylist.Sum(i => i.rramt);
            // The fixed string picks which reason category the business layer returns.
            Reasonlist = BaseHelper.ToObservableCollection(reasonBll.QueryReasonList("业态整单退货"));

        }


        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }
        }

        void OkCommandExecute()
        {
            // Answering No stops here; any other result goes on.
            if(StyleCommon.CommControls.CMessageBox.CMessageBox.Show("是否退款给客人？退款金额为"+ReturnAmt.ToString()+Environment.NewLine+"请使用微信或支付宝的退款操作为准", "", StyleCommon.CommControls.CMessageBox.CMessageBoxButton.YesNo, StyleCommon.CommControls.CMessageBox.CMessageBoxImage.None) == StyleCommon.CommControls.CMessageBox.CMessageBoxResult.No)
                return;
            // Only the first line paid through one of the three online pay ids is taken, so one
            // warning shows even when several match.
            var payway = Paylist.FirstOrDefault(c => c.payid==ComBusinessLayer.BaseBusiness.Constants.PAY_ALIPAY|| c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_WECHAT|| c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_UNIONPAY);
            if (payway!=null)
            {
                var refundMoneyWarningWindow = new View.OrderManage.OnlinePayRefundWarning(payway.payname);
                // ShowDialog returns a nullable bool; only an explicit false cancels, while true
                // or null goes on to close.
                if (refundMoneyWarningWindow.ShowDialog() == false)
                    return;
            }

            // Reached only after the confirmation and, when an online line exists, the warning
            // have both passed.
            _OkcloseAction();

        }
    }
}
