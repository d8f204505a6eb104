/*
 * Dialog that lists stock data, paged by its view model, which closes it through BaseOkClose or
 * Close. Row headers count across pages rather than restarting on each page.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosShowNavigateStockView.xaml
    /// </summary>
    public partial class PosShowNavigateStockView : BaseWindow
    {
        public PosShowNavigateStockViewModel vm;
        public PosShowNavigateStockView(List<navigateStockDto> list)
        {
            InitializeComponent();
            this.DataContext = this.vm = new PosShowNavigateStockViewModel(list);
            this.vm._OkcloseAction = this.BaseOkClose;
            this.vm._closeAction = this.Close;
        }

        /// <summary>
        /// Header is the global row number. Example: page 2, PageSize 15, index 0 gives 0 + 15 + 1
        /// = 16. On page 1 it is simply index + 1.
        /// </summary>
        private void DataGridRow_Loaded(object sender, DataGridRowEventArgs e)
        {
            if (this.vm.PageDto.CurrentPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + ((this.vm.PageDto.CurrentPage - 1) * this.vm.PageDto.PageSize) + 1;
            }
        }
    }
}
