/*
 * Dialog window for a LabelPrintSetViewModel: the constructor creates the view model from the
 * operate status and print record and sets it as the data context.
 */
using System.Windows.Controls;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// LabelPrintSetView.xaml 的交互逻辑
    /// </summary>
    public partial class LabelPrintSetView : BaseWindow
    {
        LabelPrintSetViewModel _ViewModel;

        public LabelPrintSetView(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new LabelPrintSetViewModel(operstatu, tmpprintinfo);

            // Handing over method groups lets the view model close this window later without
            // knowing the window type.
            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }
    }
}
