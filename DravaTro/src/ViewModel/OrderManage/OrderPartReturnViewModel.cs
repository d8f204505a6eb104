/*
 * Drives a partial return of a sale. The constructor works on deep copies of the sale's detail and
 * payment lists. It keeps only payments that can still be refunded and items with quantity left to
 * return. It also loads the reason list. TextChangedMethod recomputes the goods amount, takes off
 * any rounding amount and spreads the rest over the payments. ReturnAmtTextChangedMethod caps
 * edited online and member refunds and totals them into RRReturnAmt. OkMethod then requires a
 * nonzero quantity and matching totals, and asks for confirmation before an online refund goes
 * ahead.
 */
using DravaTro.View.OrderManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using SeviceLayer;

namespace DravaTro.ViewModel.OrderManage
{
    // 场景·零售-零售单-部分退货(拆分)
    public class OrderPartReturnViewModel : BaseViewModel
    {
        private IReasonBusiness reasonbll = new ReasonBusiness();
        private IPayBusiness paybll = new PayBusiness();


        public OrderPartReturnViewModel(ObservableCollection<t_sale_detail_tmpDto> saledetailList, ObservableCollection<t_sale_paywayDto> paylist)
        {
            // Edits in this dialog change only the copies, so the caller's lists are untouched
            // until it reads these properties back.
            Paylist = paylist.DeepClone();

            if (Paylist != null)
            {
                // The loop walks backwards so that RemoveAt does not shift entries that have not
                // been checked yet.
                for (var i = Paylist.Count - 1; i >= 0; i--)
                {
                    // PAY_REMOVE is dropped here too, so the lookup in TextChangedMethod finds a
                    // rounding entry only if one was inserted later.
                    if (Paylist[i].payid == Constants.PAY_DOUYIN
                        || Paylist[i].payid == Constants.PAY_MeiTuanTuanGou
                        || Paylist[i].payid == Constants.PAY_KuaiShou
                        || Paylist[i].payid == Constants.PAY_VIPOVERPAY
                        || Paylist[i].payid == Constants.PAY_REMOVE) //抖音，美团，快手，会员卡余额不退
                    {
                        Paylist.RemoveAt(i);
                    }
                    else if (Paylist[i].returnTotalamt >= Paylist[i].rramt)//当退款金额大于等于付款金额是不显示
                    {
                        Paylist.RemoveAt(i);
                    }
                }
            }

            SaledetailList = saledetailList.DeepClone();
            foreach (var item in SaledetailList)
            {
                // The remaining returnable quantity is ordered minus already returned. For
                // example, qty 3 and subqty 1 gives rbqty 2.
                item.rbqty = item.qty - item.subqty;  //退货数量
            }
            // 退货数量大于0
            SaledetailList = SaledetailList.Where(i => i.rbqty > 0).ToObservableCollection();

            // Reasons come from the reason business layer filtered by the code passed here.
            var refreaonlist = reasonbll.QueryReasonList("5");
            Reasonlist = refreaonlist.ToObservableCollection();
        }
        private ObservableCollection<t_bi_reason_infoDto> _Reasonlist;
        /// <summary>
        /// 原因列表
        /// </summary>
        public ObservableCollection<t_bi_reason_infoDto> Reasonlist
        {
            get => _Reasonlist;
            set
            {
                _Reasonlist = value;
                RaisePropertyChanged(nameof(Reasonlist));
            }
        }

        private t_bi_reason_infoDto _SelectReason;
        /// <summary>
        /// 选中的原因
        /// </summary>
        public t_bi_reason_infoDto SelectReason
        {
            get => _SelectReason;
            set
            {
                _SelectReason = value;
                // Choosing a reason overwrites any remark typed so far with the reason's value
                // text.
                Remark = value.value;
                RaisePropertyChanged(nameof(SelectReason));
            }
        }

        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get => _Remark;
            set
            {
                _Remark = value;
                RaisePropertyChanged(nameof(Remark));
            }
        }

        /// <summary>
        /// Printing defaults to on, while the split-order print flag defaults to off.
        /// </summary>
        private bool _printFlag = true;

        public bool PrintFlag
        {
            get { return _printFlag; }
            set { _printFlag = value; RaisePropertyChanged(() => PrintFlag); }
        }

        private bool _partRetPrintFlag;

        /// <summary>
        /// 拆分单是否打印
        /// </summary>
        public bool PartRetPrintFlag
        {
            get { return _partRetPrintFlag; }
            set { _partRetPrintFlag = value; RaisePropertyChanged(() => PartRetPrintFlag); }
        }

        private ObservableCollection<t_sale_paywayDto> _Paylist;
        /// <summary>
        /// 付款方式
        /// </summary>
        public ObservableCollection<t_sale_paywayDto> Paylist
        {
            get => _Paylist;
            set
            {
                _Paylist = value;
                RaisePropertyChanged(nameof(Paylist));
            }
        }

        private ObservableCollection<t_sale_detail_tmpDto> _SaledetailList;
        /// <summary>
        /// 销售明细列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> SaledetailList
        {
            get => _SaledetailList;
            set
            {
                _SaledetailList = value;
                RaisePropertyChanged(nameof(SaledetailList));
            }
        }

        private decimal _ProductReturnAmt;
        /// <summary>
        /// 退货商品金额
        /// </summary>
        public decimal ProductReturnAmt
        {
            get => _ProductReturnAmt;
            set
            {
                _ProductReturnAmt = value;
                RaisePropertyChanged(nameof(ProductReturnAmt));
            }
        }

        private decimal _RRReturnAmt;

        /// <summary>
        /// 退款支付方式合计
        /// </summary>
        public decimal RRReturnAmt
        {
            get => _RRReturnAmt;
            set
            {
                _RRReturnAmt = value;
                RaisePropertyChanged(nameof(RRReturnAmt));
            }
        }

        /// <summary>
        /// 数量减
        /// </summary>
        public ICommand RetrunSubtractCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(RetrunSubtractMethod); }
        }

        /// <summary>
        /// 数量减
        /// </summary>
        private void RetrunSubtractMethod(t_sale_detail_tmpDto a)
        {
            // Unparseable text is left as it is, and the quantity is not decremented below zero.
            if (decimal.TryParse(a.Displaysubqty, out var qtyvalue))
            {
                if (qtyvalue == decimal.Zero)
                {
                    return;
                }
                a.Displaysubqty = (qtyvalue - decimal.One).ToString();
            }
        }

        /// <summary>
        /// 数量加
        /// </summary>
        public ICommand RetrunAddCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(RetrunAddMethod); }
        }
        /// <summary>
        /// 数量加
        /// </summary>
        private void RetrunAddMethod(t_sale_detail_tmpDto a)
        {
            if (decimal.TryParse(a.Displaysubqty, out var qtyvalue))
            {
                a.Displaysubqty = (qtyvalue + decimal.One).ToString();
            }
        }

        /// <summary>
        /// 文本变化
        /// </summary>
        public ICommand TextChangedCommand
        {
            get { return new RelayCommand(TextChangedMethod); }
        }

        /// <summary>
        /// 文本变化
        /// </summary>
        private void TextChangedMethod()
        {
            // The goods amount is the sum of ramt over all detail rows, including rows with no
            // quantity entered.
            ProductReturnAmt = SaledetailList.Sum(i => i.ramt);

            var amount = AmountHandleBusiness.AmountHandle(ProductReturnAmt); // 本次退款金额=退货商品金额-应收金额 -方法二

            var surplusAmt = ProductReturnAmt; // 剩余金额
            foreach (var item in Paylist)//如果是一单多品的话，要把以前显示在原单上的退款剔除
            {
                // Every display is reset first, so shares from an earlier edit do not linger on
                // payments that get nothing this time.
                item.displayreturnrramt = "0";
            }
            if (amount != decimal.Zero)// 有抹零金额
            {
                // The rounding amount is taken off before allocation. For example, if AmountHandle
                // returns 0.37 on 100.37, then 100.00 is spread over the payments.
                ProductReturnAmt = ProductReturnAmt - amount;
                surplusAmt = ProductReturnAmt;
                var paywayitem = Paylist.FirstOrDefault(c => c.payid == Constants.PAY_REMOVE);
                if (paywayitem != null)
                {
                    paywayitem.payamt = amount;
                    paywayitem.rramt = Math.Round(paywayitem.payamt * paywayitem.rate, 2);
                    paywayitem.displayreturnrramt = amount.ToString();
                }
                else
                {
                    var payway = paybll.QueryPayway(Constants.PAY_REMOVE);
                    // 插入支付方式
                    if (payway != null)
                    {
                        // SaledetailList[0] supplies the sale id, so at least one detail row must
                        // exist. The list returned by the business layer replaces Paylist.
                        Paylist = paybll.InsertSalePaywayDto(SaledetailList[0].saleid, payway, amount, 0, Paylist);
                    }
                }
            }

            // Allocation is greedy and follows list order. Each payment gets what it still has
            // refundable, rramt minus returnTotalamt, until the remainder is smaller. That payment
            // gets the remainder and the loop stops. For example, 80 over remaining amounts of 50
            // and 60 gives 50 and 30.
            foreach (var item in Paylist)
            {
                if (item.payid != Constants.PAY_REMOVE)
                {
                    if (surplusAmt >= item.rramt - item.returnTotalamt)
                    {
                        item.displayreturnrramt = (item.rramt - item.returnTotalamt).ToString();
                        surplusAmt -= (item.rramt - item.returnTotalamt);
                    }
                    else
                    {
                        item.displayreturnrramt = surplusAmt.ToString();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 退款金额的文本变化
        /// </summary>
        public ICommand ReturnAmtTextChangedCommand
        {
            get { return new RelayCommand<t_sale_paywayDto>(ReturnAmtTextChangedMethod); }
        }

        /// <summary>
        ///退款金额的文本变化
        /// </summary>
        private void ReturnAmtTextChangedMethod(t_sale_paywayDto a)
        {
            // Only member, Alipay, WeChat and UnionPay payments are capped at their refundable
            // remainder. Other pay ways accept any typed amount.
            if (a.payid == Constants.PAY_VIP || a.payid == Constants.PAY_ALIPAY || a.payid == Constants.PAY_WECHAT || a.payid == Constants.PAY_UNIONPAY)
            {
                if (a.returnrramt > a.rramt - a.returnTotalamt)
                {
                    CMessageBox.Show("退款金额不能大于支付金额！", 3, "");
                    // After the warning the display is reset to the payment's refundable remainder,
                    // formatted with two decimals.
                    a.displayreturnrramt = (a.rramt - a.returnTotalamt).ToString("F2");
                }
            }
            // The rounding entry is left out, so the total is comparable with ProductReturnAmt,
            // which already has the rounding taken off.
            RRReturnAmt = Paylist.Where(c => c.payid != Constants.PAY_REMOVE).Sum(i => i.returnrramt);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkMethod); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OkMethod()
        {
            // lssubqty is summed across all rows, so one positive row is enough to pass this
            // check.
            if (this.SaledetailList.Sum(i => i.lssubqty) <= decimal.Zero)
            {
                CMessageBox.Show("请先输入退货数量,再操作确认按钮", 3, "");
                return;
            }
            // This is an exact decimal comparison. RRReturnAmt changes only through
            // ReturnAmtTextChangedMethod, so an allocation that no refund edit has followed is not
            // counted.
            if(RRReturnAmt!=ProductReturnAmt)
            {
                CMessageBox.Show("退货金额与退款金额不一致.", 3, "");
                return;
            }
            // Only the first Alipay, WeChat or UnionPay entry in list order is checked for the
            // warning.
            var result = Paylist.FirstOrDefault(c => c.payid == Constants.PAY_ALIPAY
                                                        || c.payid == Constants.PAY_WECHAT
                                                        || c.payid == Constants.PAY_UNIONPAY);
            if (result != null)
            {
                if (result.returnrramt > decimal.Zero)
                {
                    var onlineRefundWarning = new OnlinePayRefundWarning(result.payname);
                    var result1 = onlineRefundWarning.ShowDialog();//退款提示框
                    // Only an explicit false from the dialog cancels. A null result lets the
                    // return go ahead.
                    if (result1.HasValue && result1.Value == false)
                    {
                        return;
                    }
                }
            }
            _OkcloseAction();
        }
    }
}
