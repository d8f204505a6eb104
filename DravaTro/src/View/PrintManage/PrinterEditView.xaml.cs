/*
 * Dialog for setting up a single printer. The view model gets the operation status, the selected
 * printer and a printer type number. It also gets BaseOkClose and Close so it can end the dialog.
 */
using System.Windows;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;
using ComBusinessLayer.BaseBusiness;
using System.Windows.Controls;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterEditView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterEditView : BaseWindow
    {
        PrinterEditViewModel _viewModel;

        public PrinterEditView(EnumOperateStatus operstatu, Printer_SignDto SelPrinter, int printertype)
        {
            this.InitializeComponent();
            // The printertype integer is passed straight through; this view does not interpret it.
            this.DataContext = _viewModel = new PrinterEditViewModel(operstatu, SelPrinter, printertype);
            _viewModel._OkcloseAction = new System.Action(this.BaseOkClose);
            _viewModel._closeAction = new System.Action(this.Close);
        }

        private void TabPrinterBrand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
