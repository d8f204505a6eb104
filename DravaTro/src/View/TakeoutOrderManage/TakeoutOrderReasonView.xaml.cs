/*
 * Dialog for choosing a takeout-order reason of the given type. The type id goes to the view
 * model, which closes the window by calling either BaseOkClose or Close.
 */
using System;
using DravaTro.ViewModel.TakeoutOrderManage;

namespace DravaTro.View.TakeoutOrderManage
{
    /// <summary>
    /// 外卖订单原因页面
    /// </summary>
    public partial class TakeoutOrderReasonView : StyleCommon.BaseControls.BaseWindow
    {
        TakeoutOrderReasonViewModel viewModel;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="typeid">原因类型</param>
        public TakeoutOrderReasonView(string typeid)
        {
            InitializeComponent();
            this.DataContext = viewModel = new TakeoutOrderReasonViewModel(typeid);
            viewModel._OkcloseAction = new Action(base.BaseOkClose);
            viewModel._closeAction = new Action(base.Close);
        }
    }
}
