/*
 * Shows the coupon selection window used when a member pays. All logic sits in the view model,
 * which is built in MemberPay mode from the member, the sale master, the detail lines and the
 * existing pay lines. The view model is given the window's OK-close and plain close callbacks.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// 会员付款时选择优惠券界面
    /// </summary>
    public partial class PayMemberPayCouponView : BaseWindow
    {
        private PaySelectCouponViewModel _viewModel;

        /// <summary>
        /// 初始化
        /// </summary>
        public PayMemberPayCouponView(t_vip_infoDto member, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePayList)
        {
            InitializeComponent();
            this.DataContext = _viewModel = new PaySelectCouponViewModel(EnumPaySelectCouponType.MemberPay, member, masterDto, detailList, salePayList);
            _viewModel._OkcloseAction = this.BaseOkClose;
            _viewModel._closeAction = this.Close;
        }
    }
}
