/*
 * Drives the membership-card issue dialog: the constructor loads payment ways, salespeople, lookup
 * lists, a bill number and a default member type with a generated card number. Choosing a member
 * type resets the fee, starting balance and expiry date from that type. Choosing a payment way
 * marks it as selected and updates the window title. OK checks the entered fields in a fixed order
 * and takes the card fee through the chosen way if there is one. It then registers the member
 * through memberBusinss and caches the returned record through memberBusiness before closing.
 */
using AutoMapper;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using ObjectCopierExtensions = SeviceLayer.ObjectCopierExtensions;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// Holds the member being issued, the fee and the payment and salesperson choices, and turns
    /// them into a registered member when the user confirms.
    /// </summary>
    public class MemberIssueViewModel : BaseViewModel
    {
        /// <summary>
        /// 给会员开卡
        /// </summary>
        /// <param name="member"></param>
        public MemberIssueViewModel(t_vip_infoDto member)
        {
            // Runs first, so PaywayList and the first payment way are in place before any other
            // setup.
            InitData();

            if (member == null)
            {
                Member = new t_vip_infoDto();
                Member.sex = ConstantManager.VipSex_Male;
            }
            else
            {
                // An existing member is edited in place, so the caller's object carries every
                // change made in this dialog.
                Member = member;

                //如果手机号，直接放到输入框中 
                if (!string.IsNullOrWhiteSpace(member.vipno) && Regex.IsMatch(member.vipno, ConstantManager.RegexMobile))
                {
                    // A card number that already looks like a mobile number is copied into the
                    // mobile field, which OK requires.
                    Member.mobile = member.vipno;
                }
            }

            //营业员列表 
            SaleUserList = userBusiness.QuerySaleUserList()?.ToObservableCollection();
            if (SaleUserList == null)
            {
                SaleUserList = new ObservableCollection<sys_user>();
            }
            // The blank entry has userid "", the same as selectSaleUserID's starting value. When
            // no salesperson is picked, OK's lookup therefore finds this entry.
            SaleUserList.Add(new sys_user
            {
                userid = "",
                name = ""
            });

            //单号
            BillNo = memberBusiness.GetMemberBillNo();

            //类型列表，（性别/生日类型/逾期标志) 
            SexList.Add(new { code = ConstantManager.VipSex_Male, name = ConstantManager.VipSex_Male_Display });
            SexList.Add(new { code = ConstantManager.VipSex_Female, name = ConstantManager.VipSex_Female_Display });

            BirthTypeList.Add(new { code = ConstantManager.Calendar_Solar, name = ConstantManager.Calendar_Solar_Display });
            BirthTypeList.Add(new { code = ConstantManager.Calendar_Lunar, name = ConstantManager.Calendar_Lunar_Display });

            OverFlagTypeList.Add(new { code = ConstantManager.OverFlag_Not, name = ConstantManager.OverFlag_Not_Display });
            OverFlagTypeList.Add(new { code = ConstantManager.OverFlag_Yes, name = ConstantManager.OverFlag_Yes_Display });

            //会员类型
            VipTypeList = memberBusiness.QueryVipTypeList()?.ToObservableCollection();
            if (VipTypeList != null)
            {
                // When several types have defaultflag 1, FirstOrDefault picks the first in list
                // order.
                if (VipTypeList.Any(c => c.defaultflag == 1))
                {
                    t_vip_typeDto vipType = VipTypeList.FirstOrDefault(c => c.defaultflag == 1);
                    // Only the type id and card number are set here. PayAmt, nowmoney and the
                    // expiry come from ClearFieldsForVipType, which runs through
                    // TypeSelectionChanged.
                    Member.typeid = vipType.typeid;
                    // A card number already carried by the passed-in member is kept and not
                    // replaced by a generated one.
                    if (string.IsNullOrWhiteSpace(Member.vipno))
                    {
                        SetVipNo(vipType.code);
                    }
                }
            }
        }

        /// <summary>
        /// OK replaces this object with the record returned by the service, and raising the change
        /// lets the bound fields refresh.
        /// </summary>
        public t_vip_infoDto Member
        {
            get => memberInfo; set
            {
                memberInfo = value;
                RaisePropertyChanged(() => Member);
            }
        }

        /// <summary>
        /// 可用支付方式
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get => bindPaywayList; set
            {
                bindPaywayList = value;
                RaisePropertyChanged(() => BindPaywayList);
            }
        }

        /// <summary>
        /// 可用其它支付方式
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get => bindOtherPaywayList; set
            {
                bindOtherPaywayList = value;
                RaisePropertyChanged(() => BindOtherPaywayList);
            }
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get => selectPayway; set
            {
                // The title is refreshed before the change is raised, so both reflect the same
                // payment way.
                selectPayway = value;
                ChangePaywayName();
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        /// <summary>
        /// 显示其它支付方式
        /// </summary>
        public Visibility OtherPaywayVisibility
        {
            get => otherPaywayVisibility; set
            {
                otherPaywayVisibility = value;
                // The title is also rebuilt whenever the visibility of the "more" button is set.
                ChangePaywayName();
                RaisePropertyChanged(() => OtherPaywayVisibility);
            }
        }

        public ObservableCollection<sys_user> SaleUserList
        {
            get => saleUserList; set
            {
                saleUserList = value;
                RaisePropertyChanged(() => SaleUserList);
            }
        }

        //选择营业员ID
        public string SelectSaleUserID
        {
            get => selectSaleUserID; set
            {
                selectSaleUserID = value;
                RaisePropertyChanged(() => SelectSaleUserID);
            }
        }

        /// <summary>
        /// 暂无效果
        /// </summary>
        public string winTitle
        {
            get => title; set
            {
                title = value;
                RaisePropertyChanged(() => winTitle);
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public ObservableCollection<object> SexList
        {
            get => sexList; set
            {
                sexList = value;
                RaisePropertyChanged(() => SexList);
            }
        }
        /// <summary>
        /// 阳历/阴历
        /// </summary>
        public ObservableCollection<object> BirthTypeList
        {
            get => birthTypeList; set
            {
                birthTypeList = value;
                RaisePropertyChanged(() => BirthTypeList);
            }
        }
        /// <summary>
        /// 逾期
        /// </summary>
        public ObservableCollection<object> OverFlagTypeList
        {
            get => overFlagTypeList; set
            {
                overFlagTypeList = value;
                RaisePropertyChanged(() => OverFlagTypeList);
            }
        }
        /// <summary>
        /// 会员类型
        /// </summary>
        public ObservableCollection<t_vip_typeDto> VipTypeList
        {
            get => vipTypeList; set
            {
                vipTypeList = value;
                RaisePropertyChanged(() => VipTypeList);
            }
        }

        /// <summary>
        /// 付款金额
        /// </summary>
        public decimal PayAmt
        {
            // Filled from the member type's salemoney. OK charges through a payment way only when
            // this is above zero.
            get => payAmt; set
            {
                payAmt = value;
                RaisePropertyChanged(() => PayAmt);
            }
        }

        #region 命令

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(Cancel); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(Ok); }
        }

        /// <summary>
        /// 添加/读取卡
        /// </summary>
        public ICommand ReadCardCommand
        {
            get { return new RelayCommand(ReadCard); }
        }

        /// <summary>
        /// 显示其他支付方式
        /// </summary>
        public ICommand ShowOtherPaywayCommand
        {
            get { return new RelayCommand(ShowOtherPayway); }
        }

        /// <summary>
        /// 确认支付
        /// </summary>
        public ICommand PayCommand
        {
            // The command parameter is expected to be a t_bi_paywayDto; Pay casts it without a
            // check.
            get { return new RelayCommand<object>(Pay); }
        }

        /// <summary>
        /// 类型改变命令
        /// </summary>
        public ICommand TypeSelectionChangedCommand
        {
            // The parameter is ignored; the handler reads the new type from Member.typeid instead.
            get { return new RelayCommand<object>(TypeSelectionChanged); }
        }
        #endregion

        #region 属性变量
        private IPayBusiness payBusiness = new PayBusiness();
        /// <summary>
        /// Service-side member calls: card-number generation and MemberAdd.
        /// </summary>
        private IApiMemberBusiness memberBusinss = new ApiMemberBusiness();
        private IUserBusiness userBusiness = new UserBusiness();
        /// <summary>
        /// Local member calls: bill number, the member type list and the local cache update.
        /// </summary>
        private IMemberBusinss memberBusiness = new MemberBusinss();
        private IICCardBusiness iCCardBusiness = new ICCardBusiness();

        private t_vip_infoDto memberInfo;
        // 全部支付方式
        private List<t_bi_paywayDto> PaywayList;
        /// <summary>
        /// Blocks a second card read while one is still running.
        /// </summary>
        private bool IsReading = false;
        // 选择支付方式
        private t_bi_paywayDto selectPayway;
        // 显示其它支付方式
        private Visibility otherPaywayVisibility;
        // 营业员列表
        private ObservableCollection<sys_user> saleUserList;
        // 付款金额
        private decimal payAmt;
        // 可用支付方式
        private ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        // 可用其它支付方式
        private ObservableCollection<t_bi_paywayDto> bindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
        //选择营业员ID
        private string selectSaleUserID = "";
        // 暂无效果
        private string title = DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogTitle;
        //性别
        private ObservableCollection<object> sexList = new ObservableCollection<object>();
        //阳历/阴历
        private ObservableCollection<object> birthTypeList = new ObservableCollection<object>();
        //逾期
        private ObservableCollection<object> overFlagTypeList = new ObservableCollection<object>();
        //会员类型
        private ObservableCollection<t_vip_typeDto> vipTypeList = new ObservableCollection<t_vip_typeDto>();
        /// <summary>
        /// Fetched once in the constructor and sent with MemberAdd.
        /// </summary>
        private string BillNo = "";
        #endregion

        #region 方法
        /// <summary>
        /// Resets the title to the base dialog title, then appends the selected payment way's name
        /// in parentheses when one is selected.
        /// </summary>
        private void ChangePaywayName()
        {
            winTitle = ConstantManager.MemberIssueDialogTitle;

            if (SelectPayway != null)
            {
                winTitle += "(" + SelectPayway.name + ")";
            }
        }

        /// <summary>
        /// Splits the payment ways into at most three shown directly, with the rest behind a "more"
        /// button. For example, five ways give three buttons and two entries in
        /// BindOtherPaywayList.
        /// </summary>
        private void InitData()
        {
            PaywayList = payBusiness.QueryMemberAddMoneyPaywayList();
            if (PaywayList != null && PaywayList.Count > 0)
            {
                // The first way in the list is preselected, so a fee can be taken without the user
                // choosing a way.
                ChoosePayway(PaywayList[0]);
            }
            //绑定显示一个支付方式 
            for (int i = 0; PaywayList != null && i < PaywayList.Count; i++)
            {
                if (BindPaywayList.Count >= 3)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                }
                else
                {
                    BindPaywayList.Add(PaywayList[i]);
                }
            }

            //图表显示更多
            if (BindOtherPaywayList?.Count() > 0)
            {
                // Setting visibility also calls ChangePaywayName, which rebuilds the title with
                // the preselected way.
                OtherPaywayVisibility = Visibility.Visible;
            }
            else
            {
                OtherPaywayVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 显示其他支付方式
        /// </summary>
        private void ShowOtherPayway()
        {
            // Nothing happens when there are no extra ways to choose from.
            if (BindOtherPaywayList == null || BindOtherPaywayList.Count <= 0)
            {
                return;
            }
            PaySelectPaywayView view = new PaySelectPaywayView(BindOtherPaywayList);
            // Cancelling the picker leaves the current payment way unchanged.
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            // The picked way is read back from the picker's view model after the dialog closes.
            PaySelectPaywayViewModel viewModel = (PaySelectPaywayViewModel)view.DataContext;
            ChoosePayway(viewModel.SelectPayway);
        }

        /// <summary>
        /// 支付方式命令，val隐形参数
        /// </summary>
        /// <param name="val"></param>
        private void Pay(object val)
        {
            // Payment buttons pass their payway object as the command parameter.
            t_bi_paywayDto viceClass = (t_bi_paywayDto)val;
            ChoosePayway(viceClass);
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="viceClass"></param>
        void ChoosePayway(t_bi_paywayDto viceClass)
        {
            SeviceLayer.Log4NetService.NotesToFile("Pay(Message):" + viceClass.name);
            // Clears every IsSelected flag first, so only one way shows as selected.
            PaywayList.ForEach(c =>
            {
                c.IsSelected = false;
            });
            // The matching is done by payid against PaywayList, so a way passed in from the picker
            // dialog resolves to the instance held in this list.
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == viceClass.payid);
            SelectPayway.IsSelected = true;
        }

        /// <summary>
        /// 选择类型
        /// </summary>
        /// <param name="val"></param>
        private void TypeSelectionChanged(object val)
        {
            // Looks the type up by Member.typeid, which the type selector has already set when
            // this runs.
            t_vip_typeDto viceClass = VipTypeList.FirstOrDefault(c => c.typeid.Equals(Member.typeid));

            // Runs even when no type matches, so an unknown type leaves the fee, balance and
            // validity reset to zero or empty.
            ClearFieldsForVipType(viceClass);

            if (viceClass != null)
            {
                // Each type change generates a new card number from that type's code and replaces
                // any card number already entered.
                SetVipNo(viceClass.code);
            }
        }

        /// <summary>
        /// 当会员类型选择变化时，清空字段
        /// </summary>
        /// <param name="vipType"></param>
        private void ClearFieldsForVipType(t_vip_typeDto vipType)
        {
            //先清空相关字段
            PayAmt = decimal.Zero;
            // Everything is reset first, so values left from a previously chosen type never carry
            // over.
            Member.nowmoney = decimal.Zero;
            Member.validflag = 0;
            Member.validdate = null;

            if (vipType != null)
            {
                PayAmt = vipType.salemoney;
                Member.nowmoney = vipType.nowmoney;
                // A validflag of zero or less means the card never expires, and validdate stays
                // null.
                if (vipType.validflag > 0)
                {
                    Member.validflag = 1;
                    // validflag 1 counts validdays in years, 2 in months, and any other positive
                    // value in days. For example, flag 2 with validdays 6 gives a date six months
                    // from today.
                    switch (vipType.validflag)
                    {
                        case 1:
                            //计算年后日期
                            Member.validdate = DateTime.Parse((DateTime.Now.Date.AddYears(vipType.validdays)).ToShortDateString());
                            break;
                        case 2:
                            //计算月后日期
                            Member.validdate = DateTime.Parse((DateTime.Now.Date.AddMonths(vipType.validdays)).ToShortDateString());
                            break;
                        default:
                            //计算天后日期
                            Member.validdate = DateTime.Parse((DateTime.Now.Date.AddDays(vipType.validdays)).ToShortDateString());
                            break;
                    }
                }
            }
        }

        //取消
        private void Cancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 读卡器读卡
        /// </summary>
        private void ReadCard()
        {
            // Returns at once while a read is already running.
            if (IsReading)
            {
                return;
            }
            IsReading = true;

            // Whatever the reader returns overwrites the card number, including an empty result.
            Member.vipno = iCCardBusiness.ReadCard();
            if (string.IsNullOrWhiteSpace(Member.vipno))
            {
                CMessageBox.Show(ConstantMessages.NoFindMemberCard);
                // The flag is cleared on both paths, so a failed read does not block later reads.
                IsReading = false;
                return;
            }

            IsReading = false;
        }

        //确定
        private void Ok()
        {
            // Checks run in the order shown, and the first failure shows its message and leaves
            // the dialog open.
            if (string.IsNullOrWhiteSpace(Member.typeid))
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogSelectType);
                return;
            }

            if (string.IsNullOrWhiteSpace(Member.vipno))
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogEnterVipNolIngore);
                return;
            }
            Member.vipno = Member.vipno.Trim();
            //帐号去掉横杠，转换成纯数字
            Member.vipno = Member.vipno.Replace("-", "");
            if (Member.vipno.Length > 20)
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.VipNoLengthTip);
                return;
            }

            // A null name is accepted, because the null-conditional comparison is false.
            if (Member.vipname?.Length > 20)
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogEnterCorrectName);
                return;
            }
            if (string.IsNullOrWhiteSpace(Member.mobile))
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogEnterMobile);
                return;
            }
            if (Member.mobile.Length > 15)
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogEnterCorrectMobile);
                return;
            }
            if (!string.IsNullOrWhiteSpace(Member.memo) && Member.memo.Length > 50)
            {
                CMessageBox.Show(DravaTro.ViewModelHelper.ConstantManager.MemberIssueDialogMemoTip);
                return;
            }

            // With birthdaytype 1, the entered date moves to birthdaylan and birthday gets the
            // default date. Otherwise birthdaylan gets the default and birthday keeps the entered
            // date.
            if (Member.birthdaytype == 1)
            {
                Member.birthdaylan = Member.birthday;
                Member.birthday = CommBusiness.GetDefaultDateTime();
            }
            else
            {
                Member.birthdaylan = CommBusiness.GetDefaultDateTime();
            }

            //记录付款前的支付方式，作为金额不足时上传至 web api 服务的支付方式
            var defaultPayWay = ObjectCopierExtensions.DeepClone(SelectPayway);

            //开卡费用
            if (PayAmt > decimal.Zero)
            {
                //最大金额
                if (PayAmt > Constants.MaxNumber)
                {
                    CMessageBox.Show(ConstantMessages.PayAMTError + Constants.MaxNumber);
                    return;
                }

                // An id of 0 is treated the same as having no payment way selected.
                if (SelectPayway == null || SelectPayway.id == 0)
                {
                    CMessageBox.Show(ConstantMessages.SelectPaywayFirst);
                    return;
                }

                if (PayAmt > decimal.Zero)
                {
                    SeviceLayer.Log4NetService.NotesToFile("付款:" + (PayAmt));
                    // defaultPayWay, taken before payment, is the way charged here and also the
                    // way sent to MemberAdd. A negative result stops the issue before
                    // registration.
                    if (DravaTro.ViewModelHelper.PayManageHelper.Pay(defaultPayWay, PayAmt, OwnerWindow) < 0)
                    {
                        return;
                    }
                }
            }

            // The card is marked normal only after any fee has been taken.
            Member.cardstatus = (int)CardStateType.Normal;

            //营业员
            sys_user SaleUser = SaleUserList.FirstOrDefault(u => u.userid.Equals(SelectSaleUserID));

            //调用 webapi 新增会员信息
            BusinessResult result = memberBusinss.MemberAdd(Member, defaultPayWay, SaleUser, BillNo, PayAmt);

            // When registration fails, the service message is shown, the fee taken is returned to
            // where it came from and the dialog stays open for another attempt.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                if (PayAmt > decimal.Zero)
                {
                    object[] back = new ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = defaultPayWay.payid, payname = defaultPayWay.name, payamt = PayAmt, rate = defaultPayWay.rate, rramt = PayAmt * defaultPayWay.rate, vipid = defaultPayWay.vipid, vipno = defaultPayWay.vipno, wxclientid = defaultPayWay.wxclientid, wxtrade = defaultPayWay.wxtrade } }, BillNo);
                    if (!(bool)back[0]) CMessageBox.Show(back[1].ToString());
                }
                return;
            }

            // The local cache and the caller get the record returned by the service, not the
            // object as it was entered.
            Member = (t_vip_infoDto)result.Data;

            // 新增记录会员缓存
            memberBusiness.LocateVipUpdate(Member);

            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);

            // Closes only after both the service registration and the local cache update have run.
            BaseOKClose();
        }

        /// <summary>
        /// 生成会员号
        /// </summary>
        /// <param name="typeCode"></param>
        private void SetVipNo(string typeCode)
        {
            // The number is generated by the service from the member type's code. On failure
            // Member.vipno keeps its old value and no message is shown.
            BusinessResult result = memberBusinss.GenerateVipCode(typeCode);
            if (result.Success)
            {
                Member.vipno = result.Data.ToString();
            }
        }
        #endregion
    }
}
