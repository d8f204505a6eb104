/*
 * Code-behind for choosing a unit for a sale detail line. It builds the view model from the DTO
 * and passes it both close callbacks, so the view model decides how the window closes.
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
    /// SelectUnitView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectUnitView : BaseWindow
    {
        private SelectUnitViewModel viewModel;

        public SelectUnitView(t_sale_detail_tmpDto saleDetailDto)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new SelectUnitViewModel(saleDetailDto);
            // _OkcloseAction goes through BaseOkClose from BaseWindow, separate from the plain
            // Close held in _closeAction, so the two close paths can behave differently.
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void LastPageButton_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
