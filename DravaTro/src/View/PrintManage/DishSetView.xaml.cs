/*
 * Dialog for dish printing settings. The constructor binds a view model for the given operation
 * status and print entry. It then gives the view model BaseOkClose and Close so the view model can
 * end the dialog with either kind of close.
 */
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// DishSetView.xaml 的交互逻辑
    /// </summary>
    public partial class DishSetView : BaseWindow
    {
        DishSetViewModel _viewModel;
        public DishSetView(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new DishSetViewModel(operstatu, tmpprintinfo);
            _viewModel._OkcloseAction = new System.Action(this.BaseOkClose);
            _viewModel._closeAction = new System.Action(this.Close);

        }
    }
}
