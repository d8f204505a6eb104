/*
 * Receipt template dialog that wires PrintSignViewModel as its data context and gives it the
 * window's OK and cancel closers.
 */
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintSignView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintSignView : BaseWindow
    {
        private PrintSignViewModel ucViewModel;
        public PrintSignView(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            InitializeComponent();
            // Built from the same three arguments as the label template dialog, but with its own
            // view model type.
            DataContext = ucViewModel = new PrintSignViewModel(operstatu, tmpPrinter, printertype);
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }
    }
}
