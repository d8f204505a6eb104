/*
 * Shows release notes for a new version. The constructor fills the view model with the trimmed
 * notes, the version label and the version info, then wires the OK-close and plain-close hooks. A
 * forced update hides the skip button, the option panel and the close button. OK queues the
 * data-exchange dialog and closes this window.
 */
using System;
using System.Windows;
using StyleCommon.BaseControls;
using SeviceLayer;
using DravaTro.ViewModel;
using Models.DtoModels;
using DravaTro.View.IndexManage;

namespace DravaTro.View {
    /// <summary>
    /// 更新说明界面
    /// </summary>
    public partial class UpdateMessageView : BaseWindow {
        UpdateMessageViewModel viewmodel;
        public UpdateMessageView(string version, string info, versioninfo newVersion) {
            InitializeComponent();
            IFWinFull = false;
            this.DataContext = viewmodel = new UpdateMessageViewModel(newVersion);
            viewmodel.OwnerWindow = this;
            viewmodel._OkcloseAction = this.BaseOkClose;
            viewmodel._closeAction = Close;
            // Trim removes the leading line break the login thread puts before the first note.
            viewmodel.Message = info.Trim();
            viewmodel.Version = "新版本：" + version;
            viewmodel.versionName = version;
            viewmodel.newVersionInfo = newVersion;
            if (newVersion.forceupdate == 1) {
                btnNoUpdate.Visibility = Visibility.Collapsed;
                panelShowUpdate.Visibility = Visibility.Collapsed;
                btClose.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 确定按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e) {
            // BeginInvoke queues the call instead of running it now, so Close runs first and the
            // data-exchange dialog opens afterwards, owned by this window's owner.
            Application.Current.Dispatcher.BeginInvoke(new Action(ShowDataExchangeMessageView));
            this.Close();
        }

        /// <summary>
        /// 显示数据交换详情界面
        /// </summary>
        private void ShowDataExchangeMessageView() {
            new DataExchangeMessageView(null).ShowDialog(this.Owner);
        }
    }
}
