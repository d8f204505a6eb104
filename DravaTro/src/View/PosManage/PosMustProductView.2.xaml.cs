/*
 * Code-behind for a dialog window. It builds its view model from a list of must-master DTOs and a
 * person count, and makes that view model the data context. It then hands the view model two
 * callbacks so the view model can close the window itself.
 */
using Models.DtoModels;
using System.Collections.Generic;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DravaTro.ViewModel.PosManage;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosMustProductView.xaml 的交互逻辑
    /// </summary>
    public partial class PosMustProductView : BaseWindow
    {
        private PosMustProductViewModel viewModel;

        public PosMustProductView(List<t_must_masterDto> mustMasterDtoList,int personnum)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new PosMustProductViewModel(mustMasterDtoList ,personnum);
            // _closeAction is plain Close, while _OkcloseAction goes through the base window's
            // BaseOkClose, so the view model picks which kind of close runs.
            viewModel._closeAction = Close;
            viewModel._OkcloseAction = BaseOkClose;
        }

        private void listboxCaiDanPinZhong_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
        }

        private void DoubleClickPinZhong(object sender, RoutedEventArgs e)
        {
        }
    }
}
