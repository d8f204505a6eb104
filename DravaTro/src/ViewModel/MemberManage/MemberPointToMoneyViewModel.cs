/*
 * A dialog model that converts a member's points into stored balance at the rate set by the
 * member's type. The constructor loads the salesperson list and the member type, then sets
 * PointText to all current points; the setter runs Calc to preview the cash value and the
 * remaining points. OK re-validates and clamps the amount and asks for confirmation. It then sends
 * the member, the chosen salesperson and the points to MemberPointToMoney.
 */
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
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberPointToMoneyViewModel : BaseViewModel
    {
        private IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        private IUserBusiness userBusiness = new UserBusiness();
        private IMemberBusinss MemberBusinss = new MemberBusinss();

        #region 属性
        private Models.DtoModels.t_vip_infoDto _Member;

        public Models.DtoModels.t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                RaisePropertyChanged(() => Member);
            }
        }

        private string _PointText;

        public string PointText
        {
            get { return _PointText; }
            set
            {
                _PointText = value;
                RaisePropertyChanged(() => PointText);
                Calc();
            }
        }

        private decimal _PointToMoney;

        public decimal PointToMoney
        {
            get { return _PointToMoney; }
            set
            {
                _PointToMoney = value;
                RaisePropertyChanged(() => PointToMoney);
            }
        }
        private string _NewPoint = "";

        public string NewPoint
        {
            get { return _NewPoint; }
            set
            {
                _NewPoint = value;
                RaisePropertyChanged(() => NewPoint);
            }
        }

        /// <summary>
        /// Filled from QuerySaleUserList, or empty when that returns null, and always ends with one
        /// blank entry whose userid is "".
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<sys_user> _SaleUserList;

        public System.Collections.ObjectModel.ObservableCollection<sys_user> SaleUserList
        {
            get { return _SaleUserList; }
            set
            {
                _SaleUserList = value;
                RaisePropertyChanged(() => SaleUserList);
            }
        }

        private string _SelectSaleUserID = "";

        public string SelectSaleUserID
        {
            get { return _SelectSaleUserID; }
            set { _SelectSaleUserID = value; RaisePropertyChanged(() => SelectSaleUserID); }
        }

        private string _winTitle = "积分兑换";

        public string winTitle
        {
            get { return _winTitle; }
            set { _winTitle = value; RaisePropertyChanged(() => winTitle); }
        }

        #endregion

        #region 事件

        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommand_Clicked, false); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommand_Clicked, false); }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// Must be loaded before PointText is first assigned, because the PointText setter calls
        /// Calc, which reads rechargepoint and rechargeamt from it.
        /// </summary>
        private Models.DtoModels.t_vip_typeDto t_vip_typeDto;
        public MemberPointToMoneyViewModel(Models.DtoModels.t_vip_infoDto member)
        {
            //加载控件的datacontext
            Member = member;
            //加载销售员
            List<sys_user> saleUsers = userBusiness.QuerySaleUserList();
            // A null result from the query is turned into an empty collection below, so the blank
            // entry can always be added.
            SaleUserList = saleUsers == null ? null : ViewModelHelper.BaseHelper.ToObservableCollection(saleUsers);
            if (SaleUserList == null)
            {
                SaleUserList = new System.Collections.ObjectModel.ObservableCollection<sys_user>();
            }
            // Matches the initial SelectSaleUserID of "", so with no salesperson chosen the lookup
            // in OkCommand_Clicked finds this entry rather than nothing.
            SaleUserList.Add(new Models.DBModels.sys_user() { userid = "", name = "" });
            //加载会员类型
            t_vip_typeDto = MemberBusinss.QueryVipType(this.Member.typeid);
            //加载默认积分兑换金额为会员所有积分值
            PointText = Member.nowpoint.ToString();
        }
        #endregion

        #region 函数
        /// <summary>
        /// Rate is rechargeamt per rechargepoint points. Example: rechargeamt 10, rechargepoint
        /// 100, nowpoint 300, input "250" gives 0.1 × 250 = 25 and 50 points left.
        /// </summary>
        private void Calc()
        {
            // A blank box or a zero rechargepoint shows no cash and unchanged points; the zero
            // check also keeps the division below from dividing by zero.
            if (string.IsNullOrWhiteSpace(PointText) || t_vip_typeDto.rechargepoint == 0)
            {
                PointToMoney = 0;
                NewPoint = Member.nowpoint.ToString();
                return;
            }
            decimal p;
            decimal.TryParse(this.PointText, out p);
            // Inputs above the balance are capped. With nowpoint 300, an input of "500" previews
            // 300 points, which is 30 at the example rate.
            if (p >= Member.nowpoint)
            {
                p = Member.nowpoint;
            }
            //计算兑换金额
            PointToMoney = t_vip_typeDto.rechargeamt / t_vip_typeDto.rechargepoint * p;
            NewPoint = (Member.nowpoint - p).ToString();
        }

        private void CancelCommand_Clicked()
        {
            this.BaseClose();
        }

        private void OkCommand_Clicked()
        {
            #region 基本数据验证

            // Checks again here because the user can clear the box after the constructor filled
            // it.
            if (string.IsNullOrWhiteSpace(PointText))
            {
                CMessageBox.Show("请输入积分!!!", 3, "");
                return;
            }
            decimal p;
            decimal.TryParse(this.PointText, out p);
            if (p <= 0)
            {
                CMessageBox.Show("请输入大于0的数字!!!", 3, "");
                return;
            }

            // Applies the same cap as Calc, so the points sent match the previewed amount.
            if (p > Member.nowpoint)
            {
                p = Member.nowpoint;
            }
            // Anything but OK on the confirmation box cancels without calling the service.
            if (CMessageBox.Show(string.Format("确认兑换1元积分为{0}?", p), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            #endregion

            // With no salesperson chosen this returns the blank entry added in the constructor.
            // Only the points are sent; the cash amount shown in the preview is not passed to
            // MemberPointToMoney.
            var seleuser = SaleUserList.FirstOrDefault(a => a.userid.Equals(SelectSaleUserID));
            //兑换
            Models.DtoModels.BusinessResult ret = apiMemberBusiness.MemberPointToMoney(Member, seleuser, p);
            // A failure shows the service message and keeps the dialog open; success shows a
            // confirmation and closes via BaseOKClose.
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3, "");
                return;
            }

            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            this.BaseOKClose();
        }
        #endregion

    }
}
