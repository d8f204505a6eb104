/*
 * Opens the coupon picker used during member payment, handing the member, sale master, details and
 * payments to PaySelectCouponViewModel in MemberPay mode. The view model closes the window through
 * its confirm and close actions.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// ：会员支付 选择优惠券
    /// </summary>
    public partial class PayMemberPayCouponView : BaseWindow
    {
        private PaySelectCouponViewModel _vm;

        public PayMemberPayCouponView(t_vip_infoDto member, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePayList)
        {
            InitializeComponent();
            // MemberPay is what sets this dialog apart from PaySelectCouponView, which builds the
            // same view model in SelectCoupon mode.
            this.DataContext = _vm = new PaySelectCouponViewModel(EnumPaySelectCouponType.MemberPay, member, masterDto, detailList, salePayList);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);
        }
    }
}
