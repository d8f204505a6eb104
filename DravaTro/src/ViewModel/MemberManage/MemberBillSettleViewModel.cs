/*
 * Settles a member's unpaid bills: the constructor loads payment methods, salespeople and empty
 * search criteria, and searching fills BillList one page at a time from the member API. Ticking a
 * row goes through SelectBill, which fills that row's amount, and then CalcTotalAmt, which copies
 * the totals of the ticked rows into the paid and waived amount boxes. okPress checks those
 * amounts against each bill and against the member's arrearages. For a non-zero amount it runs
 * PayManageHelper.Pay first, then submits the settlement, may print a receipt in the background,
 * and closes. SelectPayway and the IsSelected flags on PaywayList are the shared payment-method
 * state, and the window title follows SelectPayway.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Models.ReportModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro;
using DravaTro.ViewModelHelper;
using DravaTro.ViewModel.PayManage;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberBillSettleViewModel : BaseViewModel
    {
        /// <summary>
        /// Business objects are created once per view model and serve every call it makes.
        /// </summary>
        IPayBusiness iBus_Pay = new PayBusiness();
        IApiMemberBusiness apiMember = new ApiMemberBusiness();
        IUserBusiness userBLL = new UserBusiness();
        IMemberBusinss iBus_VipInfo = new MemberBusinss();
        IPrnModelBusiness iBus_PrnModel = new PrnModelBusiness();

        /// <summary>
        /// Set by the constructor and passed unchanged to both the settlement call and the receipt
        /// print.
        /// </summary>
        private string BillNo = "";

        /// <summary>
        /// 会员信息
        /// </summary>
        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                RaisePropertyChanged(() => Member);
            }
        }

        /// <summary>
        /// 账单列表
        /// </summary>
        private ObservableCollection<VipBillSettleDetailModel> _BillList = new ObservableCollection<VipBillSettleDetailModel>();
        public ObservableCollection<VipBillSettleDetailModel> BillList
        {
            get { return _BillList; }
            set
            {
                _BillList = value;
                RaisePropertyChanged(() => BillList);
            }
        }

        /// <summary>
        /// 选中的账单
        /// </summary>
        private VipBillSettleDetailModel _SelectedItem;
        public VipBillSettleDetailModel SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        //支付列表
        private List<t_bi_paywayDto> PaywayList;
        //绑定支付列表        
        private ObservableCollection<t_bi_paywayDto> _BindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        /// <summary>
        /// Holds at most the first seven payment methods, in the order returned by the pay
        /// business; Init_Info moves the rest to BindOtherPaywayList.
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get { return _BindPaywayList; }
            set
            {
                _BindPaywayList = value;
                RaisePropertyChanged(() => BindPaywayList);
            }
        }

        //绑定其它支付列表        
        private ObservableCollection<t_bi_paywayDto> _BindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get { return _BindOtherPaywayList; }
            set
            {
                _BindOtherPaywayList = value;
                RaisePropertyChanged(() => BindOtherPaywayList);
            }
        }

        private t_bi_paywayDto _SelectPayway;
        /// <summary>
        /// Set_Title runs before the change notice, so the window title always names the current
        /// payment method.
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get { return _SelectPayway; }
            set
            {
                _SelectPayway = value;
                Set_Title();
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        private Visibility _OtherPaywayVisibility;
        public Visibility OtherPaywayVisibility
        {
            get { return _OtherPaywayVisibility; }
            set
            {
                _OtherPaywayVisibility = value;
                Set_Title();
                RaisePropertyChanged(() => OtherPaywayVisibility);
            }
        }

        /// <summary>
        /// 打印标志
        /// </summary>
        private bool _PrintFlag=false;
        /// <summary>
        /// Read only after the settlement has been submitted successfully.
        /// </summary>
        public bool PrintFlag
        {
            get { return _PrintFlag; }
            set
            {
                _PrintFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        /// <summary>
        /// 营业员列表
        /// </summary>
        private ObservableCollection<sys_user> _SaleUserList;
        /// <summary>
        /// The constructor always appends an entry with an empty userid and name as the last item,
        /// so the list is never null or empty.
        /// </summary>
        public ObservableCollection<sys_user> SaleUserList
        {
            get { return _SaleUserList; }
            set
            {
                _SaleUserList = value;
                RaisePropertyChanged(() => SaleUserList);
            }
        }

        /// <summary>
        /// 选中的营业员
        /// </summary>
        private string _SelectSaleUserID = "";
        /// <summary>
        /// The default "" matches the blank salesperson entry, so okPress still finds a user when
        /// none was picked.
        /// </summary>
        public string SelectSaleUserID
        {
            get { return _SelectSaleUserID; }
            set
            {
                _SelectSaleUserID = value;
                RaisePropertyChanged(() => SelectSaleUserID);
            }
        }


        /// <summary>
        /// 窗口标题
        /// </summary>
        private string _winTitle = "现金结算窗口";
        /// <summary>
        /// The first Set_Title call replaces this initial text; Init_Info makes that call as soon
        /// as a payment method exists.
        /// </summary>
        public string winTitle
        {
            get { return _winTitle; }
            set
            {
                _winTitle = value;
                RaisePropertyChanged(() => winTitle);
            }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        private QueryCriteriaModel _queryCriteria;
        public QueryCriteriaModel queryCriteria
        {
            get { return _queryCriteria; }
            set
            {
                _queryCriteria = value;
                RaisePropertyChanged(() => queryCriteria);
            }
        }

        /// <summary>
        /// 页脚信息
        /// </summary>
        private PageFooterModel _pageFooter;
        public PageFooterModel pageFooter
        {
            get { return _pageFooter; }
            set
            {
                _pageFooter = value;
                RaisePropertyChanged(() => pageFooter);
            }
        }

        /// <summary>
        /// 输入的充值金额
        /// </summary>
        private string _InputAmtText;
        /// <summary>
        /// okPress parses this text, and text that fails to parse counts as 0; while bills are
        /// ticked, CalcTotalAmt overwrites it.
        /// </summary>
        public string InputAmtText
        {
            get { return _InputAmtText; }
            set
            {
                _InputAmtText = value;
                RaisePropertyChanged(() => InputAmtText);
            }
        }

        /// <summary>
        /// 输入的赠送金额
        /// </summary>
        private string _InputDecAmtText;
        /// <summary>
        /// Parsed in okPress the same way as the paid amount; a negative value is rejected there.
        /// </summary>
        public string InputDecAmtText
        {
            get { return _InputDecAmtText; }
            set
            {
                _InputDecAmtText = value;
                RaisePropertyChanged(() => InputDecAmtText);
            }
        }

        /// <summary>
        /// 输入的送积分
        /// </summary>
        private string _InputGivePointText;
        public string InputGivePointText
        {
            get { return _InputGivePointText; }
            set
            {
                _InputGivePointText = value;
                RaisePropertyChanged(() => InputGivePointText);
            }
        }

        /// <summary>
        /// 金额输入框是否启用
        /// </summary>
        private bool _InputAmtEnabled = true;
        /// <summary>
        /// False while any bill is ticked, so the paid amount can only come from the bill rows.
        /// </summary>
        public bool InputAmtEnabled
        {
            get { return _InputAmtEnabled; }
            set
            {
                _InputAmtEnabled = value;
                RaisePropertyChanged(() => InputAmtEnabled);
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(cancelPress, false); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(okPress, false); }
        }
        //显示其它支付方式命
        public ICommand ShowOtherPaywayCommand
        {
            get { return new RelayCommand(showOtherPayway, false); }
        }
        //支付命令
        public ICommand PayCommand
        {
            // The parameter must be a t_bi_paywayDto, because clickPayCommand casts it directly.
            get { return new RelayCommand<Object>(clickPayCommand, false); }
        }

        public ICommand SearchCommand
        {
            get { return new RelayCommand(searchCommand, false); }
        }
        public ICommand SearchReSetCommand
        {
            get { return new RelayCommand(reset, false); }
        }

        /// <summary>
        /// Init_Info runs first so that the payment lists and SelectPayway exist before anything
        /// else. reset then creates the query criteria and page footer that Query needs; no search
        /// runs here, so BillList starts empty.
        /// </summary>
        public MemberBillSettleViewModel(t_vip_infoDto member,string billno)
        {
            Init_Info();
            Member = member;

            List<sys_user> userlist = userBLL.QuerySaleUserList();
            // A null result from the user business becomes an empty collection, and the blank
            // salesperson is added after it.
            this.SaleUserList = userlist == null ? null : userlist.ToObservableCollection();
            if (SaleUserList == null)
            {
                SaleUserList = new ObservableCollection<sys_user>();
            }

            SaleUserList.Add(new sys_user()
            {
                userid = "",
                name = "",
            });

            this.BillNo = billno;
            this.reset();
        }

        /// <summary>
        /// 选择账单
        /// </summary>
        public void SelectBill(VipBillSettleDetailModel model)
        {
            // A null model skips the row update but still recalculates the totals.
            if (model != null )
            {
                if (model.IsSelected)
                {
                    // A ticked row with no amount or a zero amount gets the full unpaid amount;
                    // for example, orderamt 120 with an empty payamtText becomes "120". An amount
                    // already entered is kept.
                    if (string.IsNullOrWhiteSpace(model.payamtText) || model.payamt == 0)
                    {
                        model.payamtText = model.orderamt != 0 ? model.orderamt.ToString() : "";
                    }
                }
                else
                {
                    // Unticking clears both amounts, so a row that is ticked again starts over
                    // from the full amount.
                    model.payamtText = "";
                    model.freeamtText = "";
                }
            }
            this.CalcTotalAmt();
        }

        /// <summary>
        /// 计算总金额
        /// </summary>
        public void CalcTotalAmt()
        {
            // Example: ticked rows paying 50 and 30 and waiving 0 and 10 give InputAmtText "80"
            // and InputDecAmtText "10". A sum of zero gives an empty box.
            decimal amt = BillList.Where(c => c.IsSelected).Sum(c => c.payamt);
            InputAmtText = amt > 0 ? amt.ToString() : "";

            decimal freeamt = BillList.Where(c => c.IsSelected).Sum(c => c.freeamt);
            InputDecAmtText = freeamt > 0 ? freeamt.ToString() : "";

            if(BillList.Any(c => c.IsSelected))
            {
                InputAmtEnabled = false;
            }
            else
            {
                InputAmtEnabled = true;
            }
        }

        /// <summary>
        /// 搜索按钮
        /// </summary>
        private void searchCommand()
        {           
            // A search rejects a start time later than the end time, and a valid search always
            // restarts at page 1.
            if (queryCriteria.StartTime > queryCriteria.EndTime)
            {
                CMessageBox.Show("开始时间不能大于结束时间!", 3, "");
                return;
            }
            this.Query(1);
        }

        /// <summary>
        /// 查询账单明细
        /// </summary>
        private void Query(int PageIndex)
        {
            // On success ArrayData is an object array: row count at index 0, page count at index 1
            // and the row collection at index 2. On failure a message is shown and the current
            // list stays as it is.
            BusinessResult r = apiMember.GetVipBillSettleDetailList(queryCriteria, pageFooter.PageSize, PageIndex, Member);
            if (!r.Success)
            {
                CMessageBox.Show(r.Message, 3, "");
                return;
            }
            // The page number is recorded before the null check, so an empty result still moves
            // the footer.
            pageFooter.CurrentPage = PageIndex;

            if (r.ArrayData == null)
            {
                return;
            }

            // Row and page counts are refreshed only on page 1; later pages keep the totals from
            // the first page.
            if (PageIndex == 1)
            {
                pageFooter.RowCount = 0;
                if (r.ArrayData[0] != null)
                {
                    pageFooter.RowCount = Convert.ToInt32(r.ArrayData[0]);
                }

                pageFooter.PageCount = 0;
                if (r.ArrayData[1] != null)
                {
                    pageFooter.PageCount = Convert.ToInt32(r.ArrayData[1]);
                }
            }

            // The list is replaced by the returned collection, so ticks and amounts on earlier
            // rows are dropped; totals are not recalculated here.
            BillList = (ObservableCollection<VipBillSettleDetailModel>)r.ArrayData[2];

            if(BillList.Count()>0)
            {
                SelectedItem = BillList[0];
            }
            else
            {
                SelectedItem = null;
            }
        }

        /// <summary>
        /// 恢复查询条件为初始值
        /// </summary>
        private void reset()
        {
            if (queryCriteria != null)
            {
                // Builds fresh criteria with OperType 1 and a page size of 200, empties the bill
                // list and all input boxes, unlocks the amount box, and returns focus.
                queryCriteria = null;
            }
            queryCriteria = new QueryCriteriaModel();
            queryCriteria.OperType = 1;

            pageFooter = new PageFooterModel();
            pageFooter.PageSize = 200;

            // Clears whichever collection BillList currently holds, including one returned by an
            // earlier Query.
            BillList?.Clear();
            InputAmtText = "";
            InputDecAmtText = "";
            InputGivePointText = "";
            InputAmtEnabled = true;           

            this.BaseFocus();
        }


        private void Init_Info()
        {
            // The first payment method is preselected. The first seven fill the main list and the
            // rest overflow; for example, nine methods give seven buttons plus two behind the
            // Other button, which is visible only when the overflow list has items.
            PaywayList = iBus_Pay.QueryMemberAddMoneyPaywayList();
            if ((PaywayList != null) && (PaywayList.Count > 0))
            {
                this.v_SelectPayWay(PaywayList[0]);
            }
            for (int i = 0; PaywayList != null && i < PaywayList.Count; i++)
            {
                if (BindPaywayList.Count >= 7)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                }
                else
                {
                    BindPaywayList.Add(PaywayList[i]);
                }
            }
            if ((BindOtherPaywayList!=null) && ( BindOtherPaywayList.Count() > 0))
            {
                OtherPaywayVisibility = Visibility.Visible;                
            }
            else
            {
                OtherPaywayVisibility = Visibility.Collapsed;
            }
        }

        private void v_SelectPayWay(t_bi_paywayDto item)
        {
            Log4NetService.NotesToFile("点击付款方式：" + item.name);
            // Every flag is cleared before one is set, so exactly one method in PaywayList is
            // marked. The selection is looked up by payid in PaywayList, so an item from the
            // other-payway dialog resolves to the PaywayList instance.
            PaywayList.ForEach((c) => { c.IsSelected = false; }); 
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == item.payid);
            SelectPayway.IsSelected = true;
        }


        private void Set_Title()
        {
            // The title is rebuilt from the fixed text each time, with the payment method name
            // appended when one is selected.
            winTitle = "会员充值窗口";
            if (SelectPayway != null)
            {
                winTitle = winTitle + "  " + SelectPayway.name;
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void cancelPress()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void okPress()
        {            
            // Text that fails to parse leaves the amount at 0. With no ticked bills the amount
            // must be positive; with ticked bills a zero amount is allowed, for example when the
            // bills are fully waived.
            decimal amt = 0;
            Decimal.TryParse(InputAmtText, out amt);

            decimal freeamt = 0;
            decimal.TryParse(InputDecAmtText,out freeamt);

            if (!BillList.Any(c => c.IsSelected))
            {
                if (amt <= 0)
                {
                    CMessageBox.Show("请输入充值金额!", 3, "");
                    return;
                }
            }

            if (amt < 0)
            {
                CMessageBox.Show("充值金额不能小于0!", 3, "");
                return;
            }

            if (freeamt < 0)
            {
                CMessageBox.Show("赠送金额不能小于0!", 3, "");
                return;
            }           

            // Each ticked bill must not pay and waive more than its unpaid amount. For example,
            // orderamt 100 with payamt 80 and freeamt 30 totals 110, which is too much, and the
            // first such bill is named in the message.
            List<VipBillSettleDetailModel> settlelist = BillList.ToList().FindAll(c => c.IsSelected);
            VipBillSettleDetailModel v1 = settlelist.FirstOrDefault(c => (c.payamt + c.freeamt) > c.orderamt);
            if (v1 != null)
            {
                CMessageBox.Show(string.Format("账单: {0} ，付款金额与赠送金额的和大于了未支付的金额: {1}  {2} !", v1.billno, v1.payamt + v1.freeamt, v1.orderamt), 3, "");
                return;
            }

            // The box totals are checked against the member's arrearages. For example, with
            // arrearages of 150, paying 100 and waiving 60 gives 160, which is rejected.
            decimal totalamt = amt + freeamt;
            if (totalamt > Member.arrearages)
            {
                CMessageBox.Show(string.Format("本次抵扣的金额: {0} 大于了待缴纳的金额: {1}   !", totalamt, Member.arrearages), 3, "");
                return;
            }
                

            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择付款方式!", 3, "");
                return;
            }

            //0元充值时，提示
            if(amt == 0)
            {
                // A zero amount needs the operator's confirmation and skips the payment call; only
                // the settlement is submitted.
                if (CMessageBox.Show("本次付款金额为0元，是否继续！", CMessageBoxButton.YesNO) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                // The payment call receives a DeepClone of SelectPayway rather than the bound
                // object itself.
                t_bi_paywayDto send_SelectPay = SelectPayway.DeepClone();
                Log4NetService.NotesToFile(string.Format("准备调用业务api先锋支付,发送的单笔支付金额为:{0}", amt));
                // A negative result from the payment call stops here, before anything is sent to
                // the server.
                if (PayManageHelper.Pay(send_SelectPay, amt, this.OwnerWindow) < 0)
                {
                    return;
                }
            }

            //先锋支付返回成功后，再保存到数据库
            sys_user saleUser = SaleUserList.FirstOrDefault(c => c.userid.Equals(SelectSaleUserID));
            // Sends the member, payment method, paid and waived amounts, ticked bills, salesperson
            // and BillNo. A failure shows the server's message and keeps the dialog open.
            BusunessResult r = apiMember.MemberBillSettle(Member, SelectPayway, amt, freeamt, settlelist, saleUser, BillNo);
            if (!r.Success)
            {
                CMessageBox.Show("提交账单付款收款出错:" + r.Message, 3, "");
                return;
            }

            if (this.PrintFlag == true)
            {
                // Printing runs on a worker thread with print type 9 and an argument array in a
                // fixed order. Its errors are only logged, and the dialog closes without waiting
                // for it.
                Task.Run(() =>
                {
                    var result = iBus_PrnModel.PrintAllTicketInfo(null, 9, null, null, new object[] { Member, SelectPayway, saleUser, BillNo, amt, freeamt, (long)0 });
                    if (!result.Success)
                    {
                        Log4NetService.NotesToFile("预结账单冲值的打印出错:" + result.Message);
                    }
                }
                         );
            }

            CMessageBox.ShowOK("账单结算付款成功！", "", 3);
            // Closes with the OK result after the success message.
            this.BaseOKClose();
        }
        /// <summary>
        /// 点击显示其他支付方式窗口
        /// </summary>
        private void showOtherPayway()
        {
            // The selection dialog opens only when some payment methods overflowed the main list.
            // A false dialog result keeps the current method; otherwise the method chosen in the
            // dialog's view model is applied through v_SelectPayWay.
            if((BindOtherPaywayList!=null) && (BindOtherPaywayList.Count>0))
            {
                View.PayManage.PaySelectPaywayView paySelectPayWayView = new View.PayManage.PaySelectPaywayView(BindOtherPaywayList);
                bool? result = paySelectPayWayView.ShowDialog(this.OwnerWindow);
                if (result == false)
                {
                    return;
                }
                PaySelectPaywayViewModel viewMode = (PaySelectPaywayViewModel)paySelectPayWayView.DataContext;
                this.v_SelectPayWay(viewMode.SelectPayway);
            }         
        }
        /// <summary>
        /// 点击支付命令
        /// </summary>
        /// <param name="obj"></param>
        private void clickPayCommand(Object obj)
        {
            // The command parameter is cast directly and then selected through the same path as
            // the other payment buttons.
            t_bi_paywayDto item = (t_bi_paywayDto)obj;
            this.v_SelectPayWay(item);
        }
    }
}
