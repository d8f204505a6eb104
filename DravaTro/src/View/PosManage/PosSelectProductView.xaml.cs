/*
 * Picks one product from a list of matches, page by page. Arrow keys at a page edge move to the
 * next or previous page in the view model, then select the matching edge row, so the user can
 * scroll with the keyboard alone. Enter confirms through ActionOk. Row headers show the overall
 * position, not the index within the page.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosSelectProductView.xaml
    /// </summary>
    public partial class PosSelectProductView : BaseWindow
    {
        private PosSelectProductViewModel _vm;

        public PosSelectProductView(List<t_bi_productDto> list)
        {
            InitializeComponent();
            this.DataContext = _vm = new PosSelectProductViewModel(list);
            _vm._OkcloseAction = this.BaseOkClose;
            _vm._closeAction = this.Close;
            this.Loaded += this.OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs eventArgs)
        {
            // Selecting and focusing the first row on load lets arrow keys and Enter work at once
            // without a mouse click.
            this.DataGrid.SelectedIndex = 0;
            DataGridHelper.FocusFirstRow(this.DataGrid);
        }
        public void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down on the last row of a full page (index PageSize-1, e.g. 9 when PageSize is 10)
            // pages forward and moves to row 0.
            if (e.Key == Key.Down && this.DataGrid.SelectedIndex == this._vm.PageDto.PageSize - 1)
            {
                this._vm.ActionPageDown();
                // UpdateLayout creates the new page's row containers before ContainerFromIndex
                // looks them up; without it, row could be null.
                this.DataGrid.UpdateLayout();
                var row = this.DataGrid.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
                if (row != null)
                {
                    row.Focusable = true;
                    row.Focus();
                }
                this.DataGrid.SelectedIndex = 0;

            }
            // Up on row 0 pages back and selects the last index, PageSize-1.
            if (e.Key == Key.Up && this.DataGrid.SelectedIndex == 0)
            {

                this._vm.ActionPageUp();
                this.DataGrid.UpdateLayout();
                var row = this.DataGrid.ItemContainerGenerator.ContainerFromIndex(this._vm.PageDto.PageSize - 1) as FrameworkElement;
                if (row != null)
                {
                    row.Focusable = true;
                    row.Focus();
                }
                this.DataGrid.SelectedIndex = this._vm.PageDto.PageSize - 1;
            }
            // Enter confirms the selected product; Handled stops the DataGrid from also moving to
            // the next row.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                this._vm.ActionOk();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Numbers rows across pages. Example: page 3, PageSize 10, row index 4 gives 4 + 20 + 1 =
        /// 25.
        /// </summary>
        private void DataGridRow_Loaded(object sender, DataGridRowEventArgs e)
        {
            if (this._vm.PageDto.CurrentPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + ((this._vm.PageDto.CurrentPage - 1) * this._vm.PageDto.PageSize) + 1;
            }
        }
    }
}
