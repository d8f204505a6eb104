/*
 * Dialog window for a PrintSignViewModel built from an operate status and a printer record, a
 * Printer_SignDto rather than the Print_SignDto the print set dialogs take.
 */
using System.Windows.Controls;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;
using System.Windows;
using System.Windows.Controls.Primitives;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer;
using Models.APIModels.BillModels.ClassStructure;
using Models.DtoModels;
using Models.Table;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintSignView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintSignView : BaseWindow
    {
        PrintSignViewModel _ViewModel;

        public PrintSignView(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrintSignViewModel(operstatu, tmpPrinter);

            // The view model receives both closing routines as delegates, so closing is decided in
            // the view model and not by handlers in this class.
            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }
    }
}
