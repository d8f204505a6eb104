/*
 * Operator authorisation window for one menu id. The view model gets two close callbacks and three
 * focus callbacks, so it can move input between the text field, the password box and the card
 * field. A PasswordBox exposes no bindable text, so a TextBox created in code becomes the
 * on-screen keyboard's target whenever a password box has focus. It is seeded from the view model,
 * and its TextChanged writes keyboard input back to Password or Rfid according to its Tag.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// AuthOperateView.xaml 的交互逻辑
    /// </summary>
    public partial class AuthOperateView : BaseWindow
    {
        AuthOperateViewModel ViewModel;
        /// <summary>
        /// Never added to the window; it exists only so the keyboard has a TextBox to type into
        /// while a PasswordBox is focused.
        /// </summary>
        private TextBox txtUserPassword = new TextBox();
        public AuthOperateView(string menuid)
        {
            InitializeComponent();

            DataContext = ViewModel = new AuthOperateViewModel(menuid);

            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel._closeAction = Close;
            ViewModel._txtInputFocus = txtFocus;
            ViewModel._txtPasswodFocus = txtPwdFocus;
            ViewModel._txtRfidFocus = txtRfidFocus;

            keyboard.RegisterTextBox(this.txtInput);

            Loaded += AuthOperateView_Loaded;
            txtUserPassword.TextChanged += TxtUserPasswod_TextChanged;
        }

        private void AuthOperateView_Loaded(object sender, RoutedEventArgs e)
        {
            // The card field gets focus first, so a card read can arrive without any tap.
            txtRfidFocus();
        }

        public void txtFocus()
        {
            txtInput.Focus();
        }
        public void txtPwdFocus()
        {
            txtPassword.Focus();
        }
        public void txtRfidFocus()
        {
            txtRfid.Focus();
        }
        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is PasswordBox)
            {
                PasswordBox box = (PasswordBox)e.OriginalSource;


                // The Tag records which PasswordBox is active; TxtUserPasswod_TextChanged reads it
                // to route the text to Password or Rfid.
                txtUserPassword.Tag = box.Name;
                // Setting Text here raises TextChanged, which writes the same value straight back
                // to the view model, so seeding leaves it unchanged.
                switch (txtUserPassword.Tag as string)
                {
                    case "txtPassword":
                        txtUserPassword.Text = ViewModel.Password;
                        break;
                    case "txtRfid":
                        txtUserPassword.Text = ViewModel.Rfid;
                        break;
                }

                keyboard.RegisterTextBox(this.txtUserPassword);
            }
            // A PasswordBox is not a TextBox, so at most one of these two branches runs for a
            // given focus event.
            if (e.OriginalSource is TextBox)
            {
                var box = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(box);
            }
        }
        private void TxtUserPasswod_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = (TextBox)sender;
            if (textbox is null)
            {
                return;
            }
            // A Tag naming any other box matches no case and the text is dropped.
            switch (textbox.Tag as string)
            {
                case "txtPassword":
                    ViewModel.Password = textbox.Text;
                    break;
                case "txtRfid":
                    ViewModel.Rfid = textbox.Text;
                    break;
            }
        }
    }
}
