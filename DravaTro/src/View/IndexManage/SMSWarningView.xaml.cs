/*
 * Shows an SMS warning window whose view model is built from the passed title, mobile number and
 * SMS type. The on-screen keyboard is tied to the input box. The box gets focus once the window
 * has loaded and again whenever the view model calls its focus callback.
 */
using DravaTro.ViewModel.IndexManage;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// SMSWarningView.xaml 的交互逻辑
    /// </summary>
    public partial class SMSWarningView : BaseWindow
    {
        SMSWarningViewModel viewModel;
        public SMSWarningView(string winTitle, string mobile,int smstype)
        {
            InitializeComponent();
            this.DataContext = viewModel = new SMSWarningViewModel(winTitle, mobile, smstype);
            viewModel._OkcloseAction = this.BaseOkClose;
            viewModel._closeAction = this.Close;
            viewModel._focusAction = this.txtFocus;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += SMSWarningView_Loaded;
        }

        private void SMSWarningView_Loaded(object sender, RoutedEventArgs e)
        {
            txtFocus();
        }

        public void txtFocus()
        {
            txtInput.Focus();
        }
    }
}
