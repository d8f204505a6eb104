/*
 * Opens the extra settings window with a new view model as its data context, and gives that model
 * both close delegates and a reference to this window.
 */
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DravaTro.ViewModel.ParamSetManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls;

namespace DravaTro.View.ParamSetManage
{
    /// <summary>
    /// MoreSetView.xaml 的交互逻辑
    /// </summary>
    public partial class MoreSetView : BaseWindow
    {
        private MoreSetViewModel viewModel;
        public MoreSetView()
        {
            InitializeComponent();
            DataContext = viewModel = new MoreSetViewModel();
            // All three hand-offs happen in the constructor, so they are in place before the
            // window can be shown.
            viewModel._closeAction = new System.Action(Close);
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel.OwnerWindow = this;
        }
    }
}
