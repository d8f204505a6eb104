/*
 * User control for the print-management screen that creates a PrintManageViewModel with no
 * arguments and binds to it.
 */
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintManageView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintManageView : BaseUserControl
    {
        private PrintManageViewModel ucViewModel;

        public PrintManageView()
        {
            InitializeComponent();
            // Created once per control, so each PrintManageView has its own view model.
            DataContext = ucViewModel = new PrintManageViewModel();
        }

        public void Init(Window ownerWindow)
        {
        }
    }
}
