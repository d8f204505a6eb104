/*
 * Dialog for receipt printing settings, built the same way as the other print dialogs. The view
 * model takes the operation status and print entry. It receives BaseOkClose and Close as actions,
 * so closing is driven from the view model.
 */
using System.Windows;
using StyleCommon.BaseControls;
using Models.PrintModels;
using DravaTro.ViewModel.PrintManage;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PayPrintSetView.xaml 的交互逻辑
    /// </summary>
    public partial class PayPrintSetView : BaseWindow
    {
        PayPrintSetViewModel _viewModel;
        public PayPrintSetView(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new PayPrintSetViewModel(operstatu, tmpprintinfo);
            _viewModel._OkcloseAction = new System.Action(this.BaseOkClose);
            _viewModel._closeAction = new System.Action(this.Close);

        }
    }
}
