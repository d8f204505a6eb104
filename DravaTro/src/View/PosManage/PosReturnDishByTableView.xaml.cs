/*
 * Dialog for returning several dishes of one table at once. The view model holds the detail lines
 * and total. The header checkbox toggles every line's IsSelected, and each row checkbox triggers
 * CalcTotalAmt so the total stays in step with the selection.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosReturnDishByTableView.xaml
    /// </summary>
    public partial class PosReturnDishByTableView : BaseWindow
    {
        public PosReturnDishByTableViewModel vm;
        /// <summary>
        /// Starts true, so the first header click sets every line to unselected and the next click
        /// selects them all again.
        /// </summary>
        private bool selectAll = true;

        public PosReturnDishByTableView(List<t_sale_detail_tmpDto> detailList)
        {
            InitializeComponent();
            this.DataContext = this.vm = new PosReturnDishByTableViewModel(detailList);
            this.vm._OkcloseAction = this.BaseOkClose;
            this.vm._closeAction = this.Close;
        }

        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.selectAll = !this.selectAll;
            foreach (t_sale_detail_tmpDto dto in this.vm.DetailList)
            {
                dto.IsSelected = this.selectAll;
            }

            // Recalculated after the loop so the total reflects every changed line at once.
            this.vm.CalcTotalAmt();
        }

        private void CheckBox_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            this.vm.CalcTotalAmt();
        }
    }
}
