/*
 * Code-behind for a paged product picker. The view model holds the product list and a PageDto with
 * CurrentPage and PageSize. This class turns arrow keys at the grid's top and bottom edges into
 * page changes, and turns Enter into confirmation. On load the first row is selected and focused,
 * and row headers show a running number across pages.
 */
using System.Collections.Generic;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;
using StyleCommon.CommControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// posSelectProductView.xaml 的交互逻辑
    /// </summary>
    public partial class PosSelectProductView : BaseWindow
    {
        private PosSelectProductViewModel viewModel;

        public PosSelectProductView(List<t_bi_productDto> list)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new PosSelectProductViewModel(list);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
            // Selection and focus wait for Loaded, because the grid has no row containers before
            // then.
            this.Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataGrid.SelectedIndex = 0;
            DataGridHelper.FocusFirstRow(this.DataGrid);
        }

        public void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // Down on the last slot of a page moves to the next page and lands on its first
                // row. For example, this happens at index 9 when PageSize is 10.
                if (this.DataGrid.SelectedIndex == viewModel.PageDto.PageSize - 1)
                {
                    viewModel.ActionPageDown();
                    // UpdateLayout makes the grid generate row containers for the new page, so
                    // ContainerFromIndex can find them; otherwise the lookup can return null and
                    // the focus stays where it was.
                    this.DataGrid.UpdateLayout();
                    var firstContainer = this.DataGrid.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
                    if (firstContainer != null)
                    {
                        firstContainer.Focusable = true;
                        firstContainer.Focus();
                    }
                    this.DataGrid.SelectedIndex = 0;
                }
            }

            if (e.Key == Key.Up)
            {
                // Up on row 0 loads the previous page and selects its last slot, index PageSize -
                // 1.
                if (this.DataGrid.SelectedIndex == 0)
                {
                    viewModel.ActionPageUp();
                    this.DataGrid.UpdateLayout();
                    var lastContainer = this.DataGrid.ItemContainerGenerator.ContainerFromIndex(viewModel.PageDto.PageSize - 1) as FrameworkElement;
                    if (lastContainer != null)
                    {
                        lastContainer.Focusable = true;
                        lastContainer.Focus();
                    }
                    this.DataGrid.SelectedIndex = viewModel.PageDto.PageSize - 1;
                }
            }


            if ((e.Key == Key.Enter) || (e.Key == Key.Return))
            {
                viewModel.ActionOk();
                // Marking the key handled stops the grid's own Enter handling, which would
                // otherwise move the selection down a row.
                e.Handled = true;
            }
        }

        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Header numbers continue across pages. With PageSize 10 on page 3, row index 0 gets 0
            // + 2 * 10 + 1 = 21. On page 1 the header is simply index + 1.
            if (viewModel.PageDto.CurrentPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (viewModel.PageDto.CurrentPage - 1) * viewModel.PageDto.PageSize + 1;
            }
        }
    }
}
