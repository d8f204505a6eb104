/*
 * Hosts the report menu page. Init creates the view model, binds it as DataContext and passes the
 * owner window. Unlike the report pages, it gives the view model no go-back callback.
 */
using System.Windows;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.RepostManage;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ReportManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportManageView : BaseUserControl
    {
        ReportManageViewModel _viewModel;
        public ReportManageView()
        {
            this.InitializeComponent();
        }

        public void Init(System.Windows.Window ownerWindow)
        {
            this.DataContext = _viewModel = new ReportManageViewModel();
            _viewModel.OwnerWindow = ownerWindow;
        }
    }
}
