/*
 * Drives a dialog that issues a new member card. It loads the payment methods and splits them into
 * a first row of three plus an overflow popup, lists salespeople and member types, and fills the
 * pay amount and validity from the chosen type. On confirm, SpendAdd validates the member fields,
 * takes payment through PayManageHelper when the amount is positive, then calls MemberAdd. If that
 * call fails after a payment, the money is returned under the same bill number. The SelectPayway
 * setter and SelectPayWayChanged keep the selected payway, its IsSelected flags and the window
 * title in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 会员发行
    /// </summary>
    public class MemberIssueViewModel : BaseViewModel
    {
        /// <summary>
        /// 添加的会员信息
        /// </summary>
        private t_vip_infoDto _Member;
        /// <summary>
        /// 添加的会员信息
        /// </summary>
        public t_vip_infoDto Member
        {
            set
            {
                _Member = value;
                this.RaisePropertyChanged(() => Member);
            }
            get { return _Member; }
        }
        /// <summary>
        /// Each view model creates its own business objects: payways come from the pay business,
        /// the card is saved through the API member business, and salespeople, bill number and
        /// member types come from the user and member businesses.
        /// </summary>
        private IPayBusiness _IPayBusiness = new PayBusiness();
        private IApiMemberBusiness _IApiMemberBusiness = new ApiMemberBusiness();
        private IUserBusiness _IUserBusiness = new UserBusiness();
        private IMemberBusinss _MemberBusinss = new MemberBusinss();

        /// <summary>
        /// 绑定界面支付方式
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _BindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        /// <summary>
        /// Holds at most the first three payways of PaywayList, filled by InitData; these are the
        /// same instances as in PaywayList, so IsSelected flags set there show here.
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            set
            {
                _BindPaywayList = value;
                this.RaisePropertyChanged(() => BindPaywayList);
            }
            get { return _BindPaywayList; }
        }
        /// <summary>
        /// 弹出窗体支付方式
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _BindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
        /// <summary>
        /// Receives every payway after the third; its count decides OtherPaywayVisibility and
        /// whether the overflow popup opens at all.
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            set
            {
                _BindOtherPaywayList = value;
                this.RaisePropertyChanged(() => BindOtherPaywayList);
            }
            get { return _BindOtherPaywayList; }
        }
        /// <summary>
        /// 选中的支付类型
        /// </summary>
        private t_bi_paywayDto _SelectPayway;
        /// <summary>
        /// Rebuilding the title before raising the change means the title always names the payway
        /// that is currently selected.
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            set
            {
                _SelectPayway = value;
                SetWinTitle();
                this.RaisePropertyChanged(() => SelectPayway);
            }
            get
            {
                return _SelectPayway;
            }
        }
        /// <summary>
        /// 第二排支付是否可见
        /// </summary>
        private Visibility _OtherPaywayVisibility;
        public Visibility OtherPaywayVisibility
        {
            set
            {
                _OtherPaywayVisibility = value;
                SetWinTitle();
                this.RaisePropertyChanged(() => OtherPaywayVisibility);
            }
            get
            {
                return _OtherPaywayVisibility;
            }
        }
        /// <summary>
        /// Full payway list; SelectPayWayChanged clears IsSelected on all of its items and selects
        /// the item here whose payid matches, so both bound rows see one shared selection.
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;

        /// <summary>
        /// 销售人员
        /// </summary>
        private ObservableCollection<sys_user> _SaleUserList;
        public ObservableCollection<sys_user> SaleUserList
        {
            set
            {
                _SaleUserList = value;
                this.RaisePropertyChanged(() => SaleUserList);
            }
            get { return _SaleUserList; }
        }
        /// <summary>
        /// The empty default matches the blank salesperson appended in the constructor, so "no
        /// salesperson" still finds an entry in SaleUserList.
        /// </summary>
        private string _SelectSaleUserID = "";
        public string SelectSaleUserID
        {
            set
            {
                _SelectSaleUserID = value;
                this.RaisePropertyChanged(() => SelectSaleUserID);
            }
            get { return _SelectSaleUserID; }
        }
        /// <summary>
        /// Starts as the base title; SetWinTitle appends the payway name to it.
        /// </summary>
        private string _winTitle = MemberIssueXAML.ExecuteCommand;
        public string winTitle
        {
            get { return _winTitle; }
            set
            {
                _winTitle = value;
                this.RaisePropertyChanged(() => winTitle);
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        private ObservableCollection<Object> _SexList = new ObservableCollection<Object>();

        public ObservableCollection<object> SexList
        {
            get { return _SexList; }
            set
            {
                _SexList = value;
                RaisePropertyChanged(() => SexList);
            }
        }
        /// <summary>
        /// 会员类型
        /// </summary>
        private ObservableCollection<t_vip_typeDto> _VipTypeList = new ObservableCollection<t_vip_typeDto>();

        public ObservableCollection<t_vip_typeDto> VipTypeList
        {
            get { return _VipTypeList; }
            set
            {
                _VipTypeList = value;
                RaisePropertyChanged(() => VipTypeList);
            }
        }
        /// <summary>
        /// 支付金额
        /// </summary>
        private decimal _PayAmt;
        public decimal PayAmt
        {
            get { return _PayAmt; }
            set
            {
                _PayAmt = value;
                RaisePropertyChanged(() => PayAmt);
            }
        }

        /// <summary>
        /// 会员单据号
        /// </summary>
        private string BillNo = "";
        /// <summary>
        /// 发行卡会员
        /// </summary>
        /// <param name="member"></param>
        public MemberIssueViewModel(t_vip_infoDto member)
        {
            // Runs first, so a payway is already selected, and the title set, before Member is
            // assigned.
            InitData();
            // With no member passed, a blank record is created with its sex set to the first sex
            // option's text.
            if (member == null)
            {
                Member = new t_vip_infoDto();
                Member.sex = MemberIssueXAML.ISUEMEMBERDIALOG_RABTN_MAN_TEXT;
            }
            else
            {
                Member = member;
            }
            // A null query result becomes an empty collection, then a blank user is appended so an
            // empty SelectSaleUserID has a matching entry.
            SaleUserList = _IUserBusiness.QuerySaleUserList()?.ToObservableCollection();
            if (SaleUserList == null) SaleUserList = new ObservableCollection<sys_user>();
            SaleUserList.Add(new sys_user
            {
                userid = "",
                name = ""
            });
            BillNo = _MemberBusinss.GetMemberBillNo();
            // Key and value carry the same display text, so the stored sex equals what is shown.
            SexList.Add(new { key = MemberIssueXAML.ISUEMEMBERDIALOG_RABTN_MAN_TEXT, value = MemberIssueXAML.ISUEMEMBERDIALOG_RABTN_MAN_TEXT });
            SexList.Add(new { key = MemberIssueXAML.ISUEMEMBERDIALOG_RABTN_FEMAN_TEXT, value = MemberIssueXAML.ISUEMEMBERDIALOG_RABTN_FEMAN_TEXT });
            VipTypeList = _MemberBusinss.QueryVipTypeList()?.ToObservableCollection();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        private void InitData()
        {
            // The first payway is preselected. The loop then fills the visible row until it holds
            // three and sends the rest to the popup; with five payways, three are shown, two go to
            // the popup and the button becomes Visible.
            PaywayList = _IPayBusiness.QueryMemberAddMoneyPaywayList();
            if (PaywayList != null && PaywayList.Count > 0)
            {
                SelectPayWayChanged(PaywayList[0]);
            }
            // If PaywayList is null, the lifted comparison is false and the loop is skipped.
            for (int i = 0; i < PaywayList?.Count; i++)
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

            if (BindOtherPaywayList?.Count() > 0)
            {
                OtherPaywayVisibility = Visibility.Visible;
            }
            else
            {
                OtherPaywayVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 设定标题
        /// </summary>
        private void SetWinTitle()
        {
            // The title is rebuilt from the base text each time, so separators and names never
            // pile up; a null payway leaves just the base text.
            winTitle = MemberIssueXAML.ExecuteCommand;
            if (SelectPayway != null)
            {
                winTitle = winTitle + MemberIssueXAML.ExecuteCommand_0006_5_TEXT + SelectPayway.name;
            }
        }

        /// <summary>
        /// 显示更多支付方式的command
        /// </summary>
        public ICommand ShowOtherPaywayCommand
        {
            get { return new RelayCommand(createPayWayOtherPopup); }
        }
        private void createPayWayOtherPopup()
        {
            // With nothing in the overflow list, no popup is shown.
            if (BindOtherPaywayList == null || BindOtherPaywayList.Count <= 0)
            {
                return;
            }
            PaySelectPaywayView view = new PaySelectPaywayView(BindOtherPaywayList);
            // A cancelled dialog keeps the current selection.
            if (view.ShowDialog(OwnerWindow) == false) return;
            PaySelectPaywayViewModel vm = (PaySelectPaywayViewModel)view.DataContext;
            // The popup's choice is matched back by payid to the shared PaywayList instance.
            SelectPayWayChanged(vm.SelectPayway);
        }
        /// <summary>
        /// 选中支付方式的command
        /// </summary>
        public ICommand PayCommand
        {
            get { return new RelayCommand<object>(SelectPayWayChanged); }
        }

        public ICommand TypeSelectionChangedCommand
        {
            get { return new RelayCommand<object>(TypeSelectionChanged); }
        }
        /// <summary>
        /// The command parameter is ignored; the type is looked up from Member.typeid, so the
        /// binding must already have written the new typeid.
        /// </summary>
        private void TypeSelectionChanged(object o)
        {
            t_vip_typeDto item = VipTypeList.FirstOrDefault(a => a.typeid.Equals(Member.typeid));
            TypeSelectionChange(item);
        }

        /// <summary>
        /// 根据会员类型设定金额和有效期
        /// </summary>
        /// <param name="type"></param>
        private void TypeSelectionChange(t_vip_typeDto type)
        {
            // Amount, balance, validity flag and date are cleared first, so clearing the type
            // leaves no stale values behind.
            PayAmt = 0;
            Member.nowmoney = 0;
            Member.validflag = 0;
            Member.validdate = null;
            if (type != null)
            {
                PayAmt = type.salemoney;
                Member.nowmoney = type.nowmoney;
                // With validdays 30, validflag becomes 1 and validdate is today plus 30 days at
                // midnight; with 0 days the flag stays 0 and the date stays null.
                if (type.validdays > 0)
                {
                    Member.validflag = 1;
                    Member.validdate = DateTime.Parse(DateTime.Now.Date.AddDays((double)type.validdays).ToShortDateString());
                }
            }
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="a"></param>
        private void SelectPayWayChanged(object a)
        {
            // The command parameter must be a t_bi_paywayDto; the cast is direct.
            t_bi_paywayDto item = (t_bi_paywayDto)a;
            SelectPayWayChanged(item);
        }

        private void SelectPayWayChanged(t_bi_paywayDto a)
        {
            // The lookup is by payid, not by reference, so a payway object that came from the
            // popup still selects the instance held in PaywayList.
            Log4NetService.NotesToFile("选择" + a.name + "支付");
            PaywayList.ForEach(c => { c.IsSelected = false; });
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == a.payid);
            SelectPayway.IsSelected = true;
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(BaseClose); }
        }

        /// <summary>
        /// 确定的command
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(SpendAdd); }
        }

        /// <summary>
        /// 发行会员执行操作
        /// </summary>
        private void SpendAdd()
        {
            // Checks run in order, and the first failure shows its message and stops without
            // saving anything.
            if (string.IsNullOrWhiteSpace(Member.typeid))
            {
                CMessageBox.Show("会员类型不能为空!", CMessageButton.OK);
                return;
            }
            if (string.IsNullOrWhiteSpace(Member.vipno))
            {
                CMessageBox.Show("卡号不能为空!", CMessageButton.OK);
                return;
            }
            // Inner spaces are removed as well as outer ones before the length check; for example,
            // " 12 34 " becomes "1234" and counts as 4 characters.
            Member.vipno = Member.vipno.Trim();
            Member.vipno = Member.vipno.Replace(" ", "");
            if (Member.vipno.Length > 20)
            {
                CMessageBox.Show("卡号不能超过20个字符!", CMessageButton.OK);
                return;
            }
            // The name is optional; a null name passes because the lifted comparison is false.
            if (Member.vipname?.Length > 20)
            {
                CMessageBox.Show("姓名不能超过20个字符!", CMessageButton.OK);
                return;
            }
            if (string.IsNullOrWhiteSpace(Member.mobile))
            {
                CMessageBox.Show("手机不能为空!", CMessageButton.OK);
                return;
            }
            if (Member.mobile.Length > 15)
            {
                CMessageBox.Show("手机不能超出15个字符!", CMessageButton.OK);
                return;
            }
            if (!string.IsNullOrWhiteSpace(Member.memo))
            {
                if (Member.memo.Length > 50)
                {
                    CMessageBox.Show("备注不能超出50个字符!", CMessageButton.OK);
                    return;
                }
            }
            // A birthday of today is accepted; only dates after today are rejected.
            if (Member.birthday != null && Member.birthday > DateTime.Now.Date)
            {
                CMessageBox.Show(ConstantMessages.MemberBirthBiggerThanToday, CMessageButton.OK);
                return;
            }
            // One clone is passed to Pay, to MemberAdd and to any refund, so all three see the
            // same payway data.
            t_bi_paywayDto payway = SelectPayway.DeepClone();
            // A zero amount skips payment entirely and goes straight to saving the member.
            if (PayAmt > 0)
            {
                if (PayAmt > Constants.MaxNumber)
                {
                    CMessageBox.Show("支付金额不能大于" + Constants.MaxNumber.ToString(), CMessageButton.OK);
                    return;
                }
                if (SelectPayway == null || SelectPayway.id == 0)
                {
                    CMessageBox.Show(ConstantMessages.SelectPaywayFirst, CMessageButton.OK);
                    return;
                }
                if (PayAmt > 0)
                {
                    Log4NetService.NotesToFile($"发行会员支付金额{PayAmt}");
                    // A negative result from Pay ends the operation before any member is added.
                    if (PayManageHelper.Pay(payway, PayAmt, OwnerWindow) < 0)
                    {
                        return;
                    }
                }
            }
            Member.cardstatus = 1;
            // With no salesperson chosen, the empty SelectSaleUserID matches the blank entry added
            // in the constructor.
            sys_user saleUser = SaleUserList.FirstOrDefault(a => a.userid.Equals(SelectSaleUserID));
            var result = _IApiMemberBusiness.MemberAdd(Member, payway, saleUser, BillNo, PayAmt);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageButton.OK);
                // Money already taken is returned as a single payway line with rramt equal to
                // PayAmt times rate, for example 100 at rate 1 gives 100; ReturnMoney gives a
                // success flag at index 0 and a message at index 1.
                if (PayAmt > 0)
                {
                    object[] back = new ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = payway.payid, payname = payway.name, payamt = PayAmt, rate = payway.rate, rramt = PayAmt * payway.rate, vipid = payway.vipid, vipno = payway.vipno, wxclientid = payway.wxclientid, wxtrade = payway.wxtrade } }, BillNo);
                    if (!(bool)back[0]) CMessageBox.Show(back[1].ToString(), CMessageButton.OK);
                }
                return;
            }
            // Member is replaced with the saved record before closing, so code that reads Member
            // after the dialog closes gets the stored data.
            Member = (t_vip_infoDto)result.Data;
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageButton.OK);
            BaseOKClose();
        }
    }
}
