/*
 * Runs a local data refresh in its own window. The constructor starts the view model's loading
 * work at once. Closing through the view model first cancels that work if it is still running.
 */
using DravaTro.ViewModel;
using SeviceLayer;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// UpdateDataView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateDataView : BaseWindow
    {
        LoginLoadingViewModel viewModel;

        public UpdateDataView(int incrementUpdate)
        {
            InitializeComponent();
            this.DataContext = viewModel = new LoginLoadingViewModel(false, incrementUpdate);
            viewModel._closeAction = this.CloseWindow;
            viewModel._OkcloseAction = this.BaseOkClose;
            viewModel.OwnerWindow = this;
            viewModel.WinTitle = "数据更新";
            // Called in the constructor, so the refresh starts as the window is created, before it
            // is shown.
            viewModel.ActionOKCommand();
            Log4NetService.NotesToFile("刷新首页，开启更新本地数据窗口");
        }
        public void CloseWindow()
        {
            // The window closes right after the cancel request, without waiting for the work to
            // end.
            if (viewModel.BWLoading.IsBusy)
            {
                Log4NetService.NotesToFile("刷新首页，取消更新本地数据线程");
                viewModel.BWLoading.CancelAsync();
            }
            this.Close();
        }
    }
}
