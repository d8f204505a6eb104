/*
 * Code-behind for returning dishes from a table's sale details. The view model receives the detail
 * list, both close callbacks and a print flag. The checkbox handlers here set each row's
 * IsSelected and then ask the view model to recompute the total.
 */
using System.Collections.Generic;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosReturnDishByTableView.xaml 的交互逻辑
    /// </summary>
    public partial class PosReturnDishByTableView : BaseWindow
    {
        public PosReturnDishByTableViewModel vm;
        private bool selectAll;

        public PosReturnDishByTableView(List<t_sale_detail_tmpDto> detailList)
        {
            // selectAll starts true, so the first click on the select-all box clears every row,
            // and each later click flips it back.
            selectAll = true;
            this.InitializeComponent();
            this.DataContext = vm = new PosReturnDishByTableViewModel(detailList);
            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            // The print flag is whatever the switch box's Init returns.
            vm.PrintFlag = ucSwitchBox.Init();
        }

        private void checkboxAll_Click(object sender, RoutedEventArgs e)
        {
            this.selectAll = !this.selectAll;
            foreach (t_sale_detail_tmpDto dto in vm.DetailList)
            {
                dto.IsSelected = this.selectAll;
            }
            vm.CalcTotalAmt();
        }

        private void checkbox_Click(object sender, RoutedEventArgs e)
        {
            // A single row checkbox only changes that row, so only the total is recalculated and
            // selectAll is left as it is.
            vm.CalcTotalAmt();
        }
    }
}
