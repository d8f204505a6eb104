/*
 * Backs the dialog that turns a member's points into stored balance at the member type's rate. The
 * constructor loads the sales staff list and the member's type, then fills the point box with the
 * member's whole point total. Through the PointText setter, that runs CalcPointToMoney to preview
 * the money and the points left. Every later edit reruns the same preview, capping points at the
 * member's total. On OK the entry is parsed again, capped the same way, confirmed by the user and
 * sent with the chosen salesperson entry.
 */
using System;
using System.Linq;
using System.Windows.Input;
using StyleCommon.CommControls.CMessageBox;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Collections.ObjectModel;
using Models.DBModels;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberPointToMoneyViewModel : BaseViewModel
    {
        IApiMemberBusiness mApiMemberBusiness = new ApiMemberBusiness();
        IUserBusiness mUserBusiness = new UserBusiness();
        IMemberBusinss mMemberBusiness = new MemberBusinss();

        #region 获取和设置
        /// <summary>
        /// 获取或设置 会员
        /// </summary>
        public t_vip_infoDto Member { get { return _Member; } set { _Member = value; RaisePropertyChanged(() => this.Member); } }
        private t_vip_infoDto _Member;
        /// <summary>
        /// 获取或设置 兑换的积分值
        /// </summary>
        public string PointText { get { return _PointText; } set { _PointText = value; RaisePropertyChanged(() => this.PointText); CalcPointToMoney(); } }
        private string _PointText;
        /// <summary>
        /// 获取或设置 积分兑换后转换的金额
        /// </summary>
        public decimal PointToMoney { get { return _PointToMoney; } set { _PointToMoney = value; RaisePropertyChanged(() => this.PointToMoney); } }
        private decimal _PointToMoney;
        /// <summary>
        /// 获取或设置 新积分
        /// </summary>
        public string NewPoint { get { return _NewPoint; } set { _NewPoint = value; RaisePropertyChanged(() => this.NewPoint); } }
        /// <summary>
        /// 获取或设置销售员列表
        /// </summary>
        public ObservableCollection<sys_user> SaleUserList { get { return _SaleUserList; } set { _SaleUserList = value; RaisePropertyChanged(() => this.SaleUserList); } }
        private ObservableCollection<sys_user> _SaleUserList;
        /// <summary>
        /// 获取或设置选择的销售员
        /// </summary>
        public string SelectSaleUserID { get { return _SelectSaleUserID; } set { _SelectSaleUserID = value; RaisePropertyChanged(() => this.SelectSaleUserID); } }
        /// <summary>
        /// NewPoint is a string holding the points left after the conversion being previewed.
        /// </summary>
        private string _NewPoint = "";
        private string _SelectSaleUserID = "";
        public string winTitle { get { return _winTitle; } set { _winTitle = value; RaisePropertyChanged(() => this.winTitle); } }
        private string _winTitle = "会员积分兑换";
        #endregion

        #region 命令
        public ICommand CancelCommand { get { return new RelayCommand(OnCancel); } }
        public ICommand OkCommand { get { return new RelayCommand(OnOk); } }
        #endregion

        private t_vip_typeDto vipType;
        public MemberPointToMoneyViewModel(t_vip_infoDto member)
        {
            Member = member;
            var saleUsers = mUserBusiness.QuerySaleUserList();
            // A null query result becomes an empty collection, so the Add below and the lookup in
            // OnOk always have a list.
            SaleUserList = saleUsers == null ? null : BaseHelper.ToObservableCollection(saleUsers);
            if (SaleUserList == null) SaleUserList = new ObservableCollection<sys_user>();
            // The blank entry has userid "", which matches the default SelectSaleUserID. With no
            // salesperson chosen, OnOk therefore finds this entry rather than null.
            SaleUserList.Add(new sys_user() { userid = "", name = "" });

            // This must come before PointText is set, because that setter runs CalcPointToMoney,
            // which reads vipType.rechargepoint.
            vipType = mMemberBusiness.QueryVipType(Member.typeid);
            // The box starts with all of the member's points, so the first preview converts
            // everything.
            PointText = Member.nowpoint.ToString();
        }

        /// <summary>
        /// 计算刷新积分兑换后的余额
        /// </summary>
        private void CalcPointToMoney()
        {
            // A rechargepoint of 0 is caught here before it can be used as a divisor. Blank text
            // also previews 0 money with points unchanged.
            if (string.IsNullOrWhiteSpace(_PointText) || vipType.rechargepoint == 0)
            {
                PointToMoney = 0;
                NewPoint = _Member.nowpoint.ToString();
                return;
            }
            decimal lenInt = 0;
            // Text that is not blank but cannot be parsed becomes 0, which previews 0 money.
            decimal.TryParse(_PointText, out lenInt);//兑换的积分值
            // Entries above the member's total are capped for the preview only; the text in the
            // box is left as typed.
            if (lenInt >= Member.nowpoint)
            {
                lenInt = Member.nowpoint;
            }
            // The rate is rechargeamt divided by rechargepoint, times the points. For example, 10
            // per 100 points with 250 points gives 0.1 × 250 = 25.
            PointToMoney = (vipType.rechargeamt / vipType.rechargepoint) * lenInt;
            NewPoint = (Member.nowpoint - lenInt).ToString();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void OnCancel()
        {
            BaseClose();
        }
        /// <summary>
        /// 确定
        /// </summary>
        private void OnOk()
        {
            if (string.IsNullOrWhiteSpace(_PointText))
            {
                CMessageBox.Show("没有输入兑换积分！", 3);
                return;
            }

            decimal lenInt = 0;//兑换的积分值
            decimal.TryParse(_PointText, out lenInt);//兑换的积分值
            // This rejects text that is zero, negative or not a number.
            if (lenInt <= decimal.Zero)
            {
                CMessageBox.Show("要兑换则兑换积分必须大于0", 3);
                return;
            }

            // The same cap as in the preview is applied silently, so the confirmation shows the
            // capped count.
            if (lenInt > Member.nowpoint)
            {
                lenInt = Member.nowpoint;
            }
            // Anything other than OK in the confirmation leaves the dialog open with nothing sent.
            if (CMessageBox.Show(string.Format("会员积分兑换余额,将兑换{0}积分,是否确认兑换?", lenInt), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            // The chosen userid is matched against the list. If SelectSaleUserID is null, no entry
            // matches and user is null.
            var user = SaleUserList.FirstOrDefault(a => a.userid.Equals(SelectSaleUserID));

            // Only the capped point count goes with the member and salesperson; the previewed
            // PointToMoney is not sent.
            var result = mApiMemberBusiness.MemberPointToMoney(Member, user, lenInt);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }
    }
}
