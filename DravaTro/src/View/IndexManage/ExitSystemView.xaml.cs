/*
 * Opens the exit dialog for the given EnumExitSystemType, passing that type straight to the view
 * model along with the window's confirm-close and plain-close actions.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using System;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// ExitSystemView.xaml 的交互逻辑
    /// </summary>
    public partial class ExitSystemView : BaseWindow
    {
         ExitSystemViewModel exitSystemViewModel;
        public ExitSystemView(EnumExitSystemType type)
        {
            InitializeComponent();
            this.DataContext = exitSystemViewModel = new ExitSystemViewModel(type);
            exitSystemViewModel._OkcloseAction = new Action(BaseOkClose);
            exitSystemViewModel._closeAction = new Action(Close);
        }
    }
}
