/*
 * Dialog window for editing a printer: it builds a PrinterEditViewModel from the operate status
 * and the selected printer record and binds it as the data context.
 */
using System.Windows.Controls;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterEditView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterEditView : BaseWindow
    {
        PrinterEditViewModel _ViewModel;

        public PrinterEditView(EnumOperateStatus operstatu, Printer_SignDto SelPrinter)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrinterEditViewModel(operstatu, SelPrinter);

            // Both delegates are set only after the view model exists, because it is created in
            // this constructor.
            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }

        private void TabPrinterPageWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
