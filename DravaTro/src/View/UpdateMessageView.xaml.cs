/*
 * Shows the prompt for a new software version. The constructor fills the view model with the
 * version text and release notes and gives it the window's two close callbacks. When the update is
 * mandatory it hides every control that would let staff skip or close the prompt. Confirming
 * closes this window and then opens the data-exchange dialog. The constructor needs non-null info
 * and newVersion, because it trims the one and reads a field of the other.
 */
using DravaTro.View;
using DravaTro.View.IndexManage;
using DravaTro.ViewModel;
using Models.DtoModels;
using System;
using System.Windows;

namespace DravaTro.View
{
    /// <summary>
    /// UpdateMessageView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateMessageView : StyleCommon.BaseControls.BaseWindow
    {
        UpdateMessageViewModel viewModel;

        public UpdateMessageView(string version, string info, versioninfo newVersion)
        {
            InitializeComponent();
            this.IFWinFull = false;
            this.DataContext = viewModel = new UpdateMessageViewModel(newVersion);
            viewModel.OwnerWindow = this;
            viewModel._OkcloseAction = new Action(base.BaseOkClose);
            viewModel._closeAction = new Action(base.Close);
            viewModel.Message = info.Trim();
            viewModel.Version = "版    本：v" + version;
            viewModel.versionName = version;
            viewModel.newVersionInfo = newVersion;
            // A forceupdate value of exactly 1 makes the update mandatory, so the only way out of
            // the window is to confirm.
            if (newVersion.forceupdate == 1) {
                this.btnNoUpdate.Visibility = System.Windows.Visibility.Collapsed;
                this.panelShowUpdate.Visibility = System.Windows.Visibility.Collapsed;
                this.btClose.Visibility = System.Windows.Visibility.Collapsed;
            }
        }



        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
                // BeginInvoke queues the dialog, so it opens after this handler's BaseOkClose has
                // run; the dialog is owned by this window's Owner because this window is already
                // closing.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                var vconfig = new View.IndexManage.DataExchangeMessageView(null);
                vconfig.ShowDialog(this.Owner);
                }));
                base.BaseOkClose();
            
        }
    }
}
