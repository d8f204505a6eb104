/*
 * Opens the payment window for a table's order. The constructor passes the table master, the
 * detail lines, an optional original detail list and the pay type (Pay by default) to the view
 * model, which becomes the DataContext. The view model gets callbacks to close the window and to
 * refocus the input box. The on-screen keyboard is bound to the input box, and focus goes to that
 * box once the window loads.
 */
using DravaTro.ViewModel.MemberManage;
using DravaTro.ViewModel.PayManage;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// Interaction logic for PayManage.xaml
    /// </summary>
    public partial class PayManageView : BaseWindow
    {
        private PayManageViewModel _viewModel;

        /// <summary>
        /// 初始化
        /// </summary>
        public PayManageView(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, List<t_sale_detail_tmpDto> detailListOrg = null,EnumPayType type=EnumPayType.Pay)
        {
            InitializeComponent();

            this.DataContext = _viewModel = new PayManageViewModel(tableMaster, detailList,detailListOrg,type);
            _viewModel._OkcloseAction = this.BaseOkClose;
            _viewModel._closeAction = this.Close;
            _viewModel.txtInputFocus = txtInputFocus;
            // PrintFlag is seeded from whatever ucSwitchBox.Init returns, so the view model starts
            // from the switch's initial state rather than its own default.
            _viewModel.PrintFlag = ucSwitchBox.Init();

            //注册键盘
            keyboard.RegisterTextBox(txtInput);

            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                txtInputFocus();
                //更多支付的Listbox太窄
                lbPopMore.Width = 637;
            };
        }
        #region 事件

        /// <summary>
        /// 输入框 获取焦点
        /// </summary>
        private void txtInputFocus()
        {
            txtInput.Focus();
        }
        #endregion

    }
}
