/*
 * Hosts the report menu page. Init creates a ReportManageViewModel with no back-navigation
 * callback, stores the owner window on it and sets it as the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.RepostManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ReportManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportManageView : BaseUserControl
    {
        ReportManageViewModel vm;
        public ReportManageView()
        {
            InitializeComponent();
        }

        public void Init(Window ownerWindow)
        {
            this.DataContext = vm = new ReportManageViewModel();
            vm.OwnerWindow = ownerWindow;
        }
    }
}
