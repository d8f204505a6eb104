/*
 * Opens the dialog for setting how long the screen lock is kept. The current lock time is passed
 * unchanged into the view model, which receives the confirm-close and plain-close actions to end
 * the dialog.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using System;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// LockScreenKeepTimeView.xaml 的交互逻辑
    /// </summary>
    public partial class LockScreenKeepTimeView : BaseWindow
    {
        LockScreenKeepTimeViewModel lockScreenKeepTimeVM;
        public LockScreenKeepTimeView(int locktime)
        {
            InitializeComponent();
            this.DataContext = lockScreenKeepTimeVM = new LockScreenKeepTimeViewModel(locktime);
            lockScreenKeepTimeVM._closeAction = new Action(Close);
            lockScreenKeepTimeVM._OkcloseAction = new Action(BaseOkClose);
        }
    }
}
