/*
 * Dialog for choosing which dining areas a print entry serves. The view model is built from the
 * operation status and print entry and gets the two close actions. The check-all button copies the
 * view model's bCheckAll state onto every area item.
 */
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSelectAreaView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSelectAreaView : BaseWindow
    {
        private bool selectAll = true;
        PrinterSelectAreaViewModel _viewModel;

        public PrinterSelectAreaView(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new PrinterSelectAreaViewModel(operstatu, CurrPrint_SignDto);
            _viewModel._OkcloseAction = new System.Action(this.BaseOkClose);
            _viewModel._closeAction = new System.Action(this.Close);
        }

        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            selectAll = !selectAll;

            // Every area in BindTableAreaList is set to the current bCheckAll value, so an empty
            // list leaves nothing changed.
            if (_viewModel.bCheckAll)
            {
                foreach (var tmpListItem in _viewModel.BindTableAreaList)
                {
                    tmpListItem.IsSelected = true;
                }
            }
            else
            {
                foreach (var tmpListItem in _viewModel.BindTableAreaList)
                {
                    tmpListItem.IsSelected = false;
                }

            }
        }
    }
}
