/*
 * Printer settings dialog that creates its view model from the operate status, the printer record
 * and its type. The view model closes the window through the two actions.
 */
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using System.Windows;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSetView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSetView : BaseWindow
    {

        PrinterSetViewModel ucViewModel;

        public PrinterSetView(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            InitializeComponent();
            // The same instance is the binding source and receives both close actions.
            DataContext = ucViewModel = new PrinterSetViewModel(operstatu, tmpPrinter, printertype);
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }

    }
}
