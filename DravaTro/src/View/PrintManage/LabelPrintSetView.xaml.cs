/*
 * Dialog for label printing settings. The view model built from the operation status and print
 * entry closes the window itself through two actions: BaseOkClose for the OK path and Close for a
 * plain close.
 */
using System.Windows;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using DravaTro.ViewModel.PrintManage;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// LabelPrintSetView.xaml 的交互逻辑
    /// </summary>
    public partial class LabelPrintSetView : BaseWindow
    {
        LabelPrintSetViewModel _viewModel;

        public LabelPrintSetView(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new LabelPrintSetViewModel(operstatu, tmpprintinfo);
            _viewModel._OkcloseAction = new System.Action(this.BaseOkClose);
            _viewModel._closeAction = new System.Action(this.Close);

        }
    }
}
