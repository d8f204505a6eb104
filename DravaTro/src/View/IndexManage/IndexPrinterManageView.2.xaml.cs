/*
 * Printer-choice window with no logic of its own. IndexPrinterManageViewModel gets the window as
 * owner, plus BaseOkClose and Close, so the view model decides when and how the window ends.
 */
using StyleCommon.BaseControls;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.CommControls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// IndexPrinterManageView.xaml 的交互逻辑
    /// </summary>
    public partial class IndexPrinterManageView : BaseWindow
    {
        IndexPrinterManageViewModel ViewModel;
        public IndexPrinterManageView()
        {
            InitializeComponent();

            DataContext = ViewModel = new IndexPrinterManageViewModel();
            ViewModel._closeAction = Close;
            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel.OwnerWindow = this;

        }
    }
}
