/*
 * Dialog view model for converting a member's points into money. The constructor loads the list of
 * sale users, the member's VIP type, and the member's current points. Assigning PointText triggers
 * PointMoneyCalcAction, which previews the money value and the remaining balance using the type's
 * recharge amount and recharge points. OkExchangeAction checks the input again, caps it at the
 * current balance, asks for confirmation, and sends the points and the chosen sale user to the
 * member API. The point count, not the previewed money, is what gets submitted.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberPointToMoneyViewModel : BaseViewModel
    {
        private IApiMemberBusiness BLLMemberApi = new ApiMemberBusiness();
        private IUserBusiness BLLUser = new UserBusiness();
        private IMemberBusinss BLLMember = new MemberBusinss();

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set { _Member = value; RaisePropertyChanged(() => Member); }
        }

        private string _PointText;
        public string PointText
        {
            get { return _PointText; }
            set { _PointText = value; RaisePropertyChanged(() => PointText); PointMoneyCalcAction(); }
        }

        private decimal _PointToMoney;
        public decimal PointToMoney
        {
            get { return _PointToMoney; }
            set { _PointToMoney = value; RaisePropertyChanged(() => PointToMoney); }
        }

        /// <summary>
        /// Kept as text so it can be bound directly for display; it is filled by
        /// PointMoneyCalcAction.
        /// </summary>
        private string _NewPoint = "";
        public string NewPoint
        {
            get { return _NewPoint; }
            set { _NewPoint = value; RaisePropertyChanged(() => NewPoint); }
        }

        private ObservableCollection<sys_user> _SaleUserList;
        public ObservableCollection<sys_user> SaleUserList
        {
            get { return _SaleUserList; }
            set { _SaleUserList = value; RaisePropertyChanged(() => SaleUserList); }
        }

        private string _SelectSaleUserID = "";
        public string SelectSaleUserID
        {
            get { return _SelectSaleUserID; }
            set { _SelectSaleUserID = value; RaisePropertyChanged(() => SelectSaleUserID); }
        }

        private string _winTitle = "积分换钱";
        public string winTitle
        {
            get { return _winTitle; }
            set { _winTitle = value; RaisePropertyChanged(() => winTitle); }
        }

        /// <summary>
        /// Loaded in the constructor and read on every recalculation; it must be set before
        /// PointText is first assigned.
        /// </summary>
        private t_vip_typeDto vipType;
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelAction); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkExchangeAction); }
        }

        public MemberPointToMoneyViewModel(t_vip_infoDto member)
        {
            this.Member = member;

            var ulist = BLLUser.QuerySaleUserList();
            this.SaleUserList = ulist == null ? null : ulist.ToObservableCollection();
            // A null result from the query becomes an empty list, so the Add below and the later
            // lookup always have a collection to work on.
            if (SaleUserList == null) SaleUserList = new ObservableCollection<sys_user>();
            // This blank entry has the same empty userid as the default SelectSaleUserID, so "no
            // sale user" is selectable and can be found on submit.
            SaleUserList.Add(new sys_user() { userid = "", name = "" });

            vipType = BLLMember.QueryVipType(Member.typeid);

            // This assignment runs PointMoneyCalcAction, so the dialog opens offering to convert
            // all current points.
            this.PointText = Member.nowpoint.ToString();
        }

        private void PointMoneyCalcAction()
        {
            // A rechargepoint of zero would make the division below fail, so the preview falls
            // back to no money and an unchanged balance.
            if (string.IsNullOrWhiteSpace(PointText) || vipType.rechargepoint == 0)
            {
                this.PointToMoney = 0;//需要调整设置的数量
                this.NewPoint = this.Member.nowpoint.ToString(); //新的余额
                return;
            }

            decimal point = 0;
            decimal.TryParse(PointText, out point);
            // Input above the balance is capped. For example, with rechargeamt 10, rechargepoint
            // 100, nowpoint 200 and "250" typed, point becomes 200, money is 10/100*200 = 20, and
            // NewPoint is "0".
            if (point >= Member.nowpoint)
            {
                point = Member.nowpoint;
            }

            this.PointToMoney = vipType.rechargeamt / vipType.rechargepoint * point;//需要调整设置的数量
            this.NewPoint = (Member.nowpoint - point).ToString(); //新的余额
        }

        private void CancelAction()
        {
            BaseClose();
        }

        private void OkExchangeAction()
        {
            if (string.IsNullOrWhiteSpace(PointText))
            {
                CMessageBox.Show("兑换积分不能为空！", 3);
                return;
            }
            decimal point = 0;
            decimal.TryParse(PointText, out point);
            if (point <= 0)
            {
                CMessageBox.Show("兑换积分必须大于0！", 3);
                return;
            }

            // Applies the same cap as the preview, so the submitted count never exceeds nowpoint.
            if (point > Member.nowpoint) point = Member.nowpoint;//如果输多了，默认全部积分兑现
            if (CMessageBox.Show(string.Format("积分兑现总额 {0}, 确定要兑换吗？", point), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK) return;

            // Matches on userid. With the default empty selection this finds the blank entry added
            // in the constructor; if no entry matches, null is passed on.
            var saleuser = SaleUserList.FirstOrDefault(a => a.userid.Equals(SelectSaleUserID));
            BusinessResult ret = BLLMemberApi.MemberPointToMoney(Member, saleuser, point);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3);
                return;
            }

            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }
    }
}
