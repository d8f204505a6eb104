/*
 * Code-behind for the partial return dialog. It passes the sale detail lines and the payment
 * methods to the view model, makes the view model the DataContext, and assigns the window's
 * confirm and close callbacks so the view model can close the dialog after a return.
 */
using DravaTro.ViewModel.OrderManage;
using Models.DtoModels;
using StyleCommon;
using StyleCommon.BaseControls;
using System.Collections.ObjectModel;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderPartReturnView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderPartReturnView : BaseWindow
    {
        OrderPartReturnViewModel _vm;
        /// <summary>
        /// 部分退货
        /// </summary>
        /// <param name="saledetailList">销售明细</param>
        /// <param name="paylist">收款方式</param>
        public OrderPartReturnView(ObservableCollection<t_sale_detail_tmpDto> saledetailList, ObservableCollection<t_sale_paywayDto> paylist)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new OrderPartReturnViewModel(saledetailList, paylist);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
            
        }
    }
}
