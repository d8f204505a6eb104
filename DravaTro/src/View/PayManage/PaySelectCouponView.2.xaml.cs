/*
 * Opens the coupon selection dialog for a sale. The member, the sale's master record, its detail
 * lines and its payment lines go to a view model from the member management namespace, which is
 * bound as the data context and given close delegates.
 */
using System.Collections.Generic;
using Models.DtoModels;
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.MemberManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PaySelectCouponView.xaml 的交互逻辑
    /// </summary>
    public partial class PaySelectCouponView : BaseWindow
    {
        private PaySelectCouponViewModel viewModel;
        /// <summary>
        /// 选择优惠券
        /// </summary>
        /// <param name="member"></param>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <param name="salePaywayList"></param>
        public PaySelectCouponView(t_vip_infoDto member, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList)
        {
            InitializeComponent();
            // The mode is fixed to SelectCoupon here; the remaining arguments are handed on as
            // received.
            DataContext = viewModel = new PaySelectCouponViewModel(EnumPaySelectCouponType.SelectCoupon, member, masterDto, detailList, salePaywayList);
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }
    }
}
