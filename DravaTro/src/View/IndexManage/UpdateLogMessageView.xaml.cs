/*
 * Shows the update log window over an UpdateLogMessageViewModel. The view model gets a plain close
 * callback, the BaseOkClose confirming close and this window as OwnerWindow. The view adds no
 * other behaviour, so the view model decides which close is used and when.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModel;
using SeviceLayer;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// UpdateLogMessageView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateLogMessageView : BaseWindow
    {
        UpdateLogMessageViewModel viewModel;
        public UpdateLogMessageView()
        {
            InitializeComponent();
            this.DataContext = viewModel = new UpdateLogMessageViewModel();
            viewModel._closeAction = () =>
            {
                this.Close();
            };
            viewModel._OkcloseAction = this.BaseOkClose;
            viewModel.OwnerWindow = this;
        }



    }
}
