/*
 * Window that shows a table's current orders in the dgFornowList grid and pages through them one
 * screenful at a time. The constructor builds a TableFornowListViewModel from the given table and
 * hands it the window's BaseOkClose and Close so the view model can end the dialog. The two button
 * handlers only scroll the grid's inner ScrollViewer.
 */
namespace DravaTro.View.TableManage
{
    using DravaTro.ViewModel.TableManage;
    using Models.DtoModels;
    using SeviceLayer;
    using StyleCommon.BaseControls;
    using System.Windows;

    /// <summary>
    /// TableFornowListView.xaml 的交互逻辑
    /// </summary>
    public partial class TableFornowListView : BaseWindow
    {
        TableFornowListViewModel vm;

        public TableFornowListView(tableMasterTmpDto tableInfo)
        {
            this.InitializeComponent();
            this.DataContext = vm = new TableFornowListViewModel(tableInfo);
            // The view model keeps these delegates and calls them to end the dialog, through
            // BaseOkClose or plain Close.
            vm._OkcloseAction = this.BaseOkClose;
            vm._closeAction = this.Close;
        }

        /// <summary>
        /// 获取上一页菜品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPreProductsPage(object sender, RoutedEventArgs e)
        {
            var dataPage = DravaTro.ViewModelHelper.VisualUIHelper.FindVisualChild<System.Windows.Controls.ScrollViewer>(dgFornowList);
            //仅一页的高度
            int offset = (int)dataPage.VerticalOffset;
            double height = dataPage.ViewportHeight;
            dataPage.ScrollToVerticalOffset(offset - height);
        }
        /// <summary>
        /// 获取下一页菜品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnNextProductsPage(object sender, RoutedEventArgs e)
        {
            var dataPage = DravaTro.ViewModelHelper.VisualUIHelper.FindVisualChild<System.Windows.Controls.ScrollViewer>(dgFornowList);
            //仅一页的高度
            int offset = (int)dataPage.VerticalOffset;
            double height = dataPage.ViewportHeight;
            // Same step forward: offset 150.4 with a viewport of 100 scrolls to 250.
            dataPage.ScrollToVerticalOffset(offset + height);
        }
    }
}
