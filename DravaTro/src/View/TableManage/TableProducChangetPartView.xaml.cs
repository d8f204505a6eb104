/*
 * Dialog that moves part of one table's dishes to another table, built on
 * TableProducChangetPartViewModel with the source table, target table and a print flag that
 * defaults to 1. The only view logic numbers grid rows so that the numbers run on across pages.
 */
namespace DravaTro.View.TableManage
{
    using DravaTro.ViewModel.TableManage;
    using Models.DtoModels;
    using StyleCommon.BaseControls;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// TableProducChangetPartView.xaml 的交互逻辑
    /// </summary>
    public partial class TableProducChangetPartView : BaseWindow
    {
        public TableProducChangetPartViewModel vm;

        public TableProducChangetPartView(tableMasterTmpDto outTable, tableMasterTmpDto inTable, int ChangePrintFlag = 1)
        {
            this.InitializeComponent();
            this.DataContext = vm = new TableProducChangetPartViewModel(outTable, inTable, ChangePrintFlag);
            vm._OkcloseAction = this.BaseOkClose;
            vm._closeAction = this.Close;
        }

        /// <summary>
        /// 行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgChangePart_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row number is the row's index within the page, plus the rows on earlier pages, plus
            // one. With PageSize 10 on page 3, the first row shows 0 + 20 + 1 = 21. The page 1
            // branch gives the same result as the general formula.
            if (vm.PageFooter.CurrentPage == 1)
            {
                e.Row.Header = (e.Row.GetIndex() + 1); //行号
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex() + (vm.PageFooter.CurrentPage - 1) * vm.PageFooter.PageSize + 1); //行号
            }
        }

    }
}
