/*
 * Code-behind for the order log dialog. It binds a view model built from the sale id and gives it
 * the window's confirm and close callbacks.
 */
using DravaTro.ViewModel.OrderManage;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderLogView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderLogView : BaseWindow
    {
        OrderLogViewModel _vm;
        public OrderLogView(string saleid)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new OrderLogViewModel(saleid);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
        }
    }
}
