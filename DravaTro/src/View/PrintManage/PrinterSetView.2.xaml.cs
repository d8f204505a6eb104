/*
 * Dialog window for printer settings that creates a PrinterSetViewModel from the operate status
 * and printer record, binds it, and hands it the two close delegates.
 */
using System.Windows.Controls;
using StyleCommon;
using StyleCommon.CommControls;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSetView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSetView : BaseWindow
    {
        PrinterSetViewModel _ViewModel;

        public PrinterSetView(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrinterSetViewModel(operstatu, tmpPrinter);

            // Passed as method groups, so the view model decides when the window closes.
            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }
    }
}
