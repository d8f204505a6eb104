/*
 * Code-behind that creates a parameterless view model and sets it as the data context. It gives
 * the view model the base window's OK close and the plain Close, so the view model ends the
 * dialog.
 */
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PosManage;
namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosOperateMoreView.xaml 的交互逻辑
    /// </summary>
    public partial class PosOperateMoreView : BaseWindow
    {
        private PosOperateMoreViewModel viewModel;
        public PosOperateMoreView()
        {
            InitializeComponent();
            this.DataContext = viewModel = new PosOperateMoreViewModel();
            viewModel._OkcloseAction = base.BaseOkClose;
            viewModel._closeAction = Close;
        }
    }
}
