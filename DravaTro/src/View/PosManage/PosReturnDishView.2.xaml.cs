/*
 * Code-behind for returning one sale detail line. It builds the view model from that DTO and gives
 * it the OK and plain close callbacks. It also stores the switch box's Init result as the view
 * model's print flag.
 */
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosReturnDishView.xaml 的交互逻辑
    /// </summary>
    public partial class PosReturnDishView : BaseWindow
    {
        private PosReturnDishViewModel viewModel;
        public PosReturnDishView(t_sale_detail_tmpDto detailDto)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new PosReturnDishViewModel(detailDto);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
            viewModel.PrintFlag = ucSwitchBox.Init();
        }
    }
}
