/*
 * Dialog window for a PayPrintSetViewModel, created from the operate status and print record and
 * bound as the data context.
 */
using DravaTro.ViewModel.PrintManage;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using StyleCommon.BaseControls;
using System.Windows.Controls;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PayPrintSetView.xaml 的交互逻辑
    /// </summary>
    public partial class PayPrintSetView : BaseWindow
    {
        PayPrintSetViewModel _ViewModel;

        public PayPrintSetView(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PayPrintSetViewModel(operstatu, tmpprintinfo);

            // The view model keeps both delegates, so the decision to close with BaseOkClose or
            // plain Close is made inside the view model.
            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }
    }
}
