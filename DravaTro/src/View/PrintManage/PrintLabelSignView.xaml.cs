/*
 * Label template dialog for a printer: it only builds PrintLabelSignViewModel and lets it close
 * the window on the OK or cancel path.
 */
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintLabelSignView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabelSignView : BaseWindow
    {
        private PrintLabelSignViewModel ucViewModel;
        public PrintLabelSignView(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            InitializeComponent();
            // printertype is passed through, with the operate status and printer, to the view
            // model unchanged.
            DataContext = ucViewModel = new PrintLabelSignViewModel(operstatu, tmpPrinter, printertype);
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }
    }
}
