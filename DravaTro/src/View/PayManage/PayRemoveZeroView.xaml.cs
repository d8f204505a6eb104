/*
 * Dialog for rounding off small change, with amt and hadRemoveAmt passed to the view model. The
 * view model holds the logic and closes the window through its two actions, while the code-behind
 * only manages keyboard focus.
 */
using DravaTro.ViewModel.PayManage;
using StyleCommon.BaseControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PayRemoveZero.xaml 的交互逻辑
    /// </summary>
    public partial class PayRemoveZeroView : BaseWindow
    {
        private PayRemoveZeroViewModel _vm;

        public PayRemoveZeroView(decimal amt, decimal hadRemoveAmt)
        {
            InitializeComponent();
            this.DataContext = _vm = new PayRemoveZeroViewModel(amt, hadRemoveAmt);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);

            #region 键盘事件
            keyboard.RegisterTextBox(txtInput);
            #endregion

            #region 加载弹窗
            this.Loaded += PayRemoveZeroView_Loaded;
            #endregion
        }

        void PayRemoveZeroView_Loaded(object sender, RoutedEventArgs e)
        {
           
            // Focus on load lets the on-screen keys and a physical keyboard type straight into
            // txtInput.
            this.txtInput.Focus();

        }
        private void txtDate_GotFocus(object sender, RoutedEventArgs e)
        {
            // Any TextBox inside the window that gains focus becomes the target of the on-screen
            // keyboard in place of txtInput; focus events from other elements are ignored.
            if (e.OriginalSource is TextBox)
            {
                TextBox tb = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(tb);
            }
        }
    }
}
