/*
 * Dialog window that builds a DishSetViewModel from the given operate status and print record,
 * binds it as the data context, then gives it the BaseOkClose and Close delegates so the view
 * model can end the dialog itself.
 */
using System.Windows.Controls;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// DishSetView.xaml 的交互逻辑
    /// </summary>
    public partial class DishSetView : BaseWindow
    {
        DishSetViewModel _ViewModel;

        public DishSetView(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new DishSetViewModel(operstatu, tmpprintinfo);

            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }
    }
}
