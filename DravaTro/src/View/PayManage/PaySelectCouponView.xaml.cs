/*
 * Opens the coupon picker in SelectCoupon mode, giving PaySelectCouponViewModel the member, sale
 * master, details and payways it works from. The view model confirms or closes the window through
 * the two actions set here, the same wiring PayMemberPayCouponView uses for MemberPay.
 */
using DravaTro.ViewModel.MemberManage;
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
    /// 选择优惠卷
    /// </summary>
    public partial class PaySelectCouponView : BaseWindow
    {
        private PaySelectCouponViewModel _vm;
        public PaySelectCouponView(t_vip_infoDto member, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList)
        {
            InitializeComponent();
            this.DataContext = _vm = new PaySelectCouponViewModel(EnumPaySelectCouponType.SelectCoupon, member, masterDto, detailList, salePaywayList);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);
        }
    }
}
