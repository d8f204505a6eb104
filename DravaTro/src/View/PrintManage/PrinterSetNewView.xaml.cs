/*
 * Dialog for adding or editing a printer: the view model does the work, and the window only binds
 * to it and lends it its close methods.
 */
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSetNewView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSetNewView : BaseWindow
    {
        PrinterSetNewViewModel ucViewModel;

        public PrinterSetNewView(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            InitializeComponent();
            // The operate status, the printer record and printertype all go to the view model
            // unchanged.
            DataContext = ucViewModel = new PrinterSetNewViewModel(operstatu, tmpPrinter, printertype);
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }
    }
}
