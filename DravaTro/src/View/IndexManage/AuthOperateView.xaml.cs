/*
 * Opens a dialog that authorises an action for a given menu by card, account or password. The view
 * model gets the close actions plus three callbacks that move focus between the input, password
 * and card fields, and the card field has focus when the window opens. Password boxes are not
 * registered with the on-screen keyboard directly. Instead a hidden TextBox is seeded with the
 * bound value, registered in their place, and its TextChanged handler copies each edit back into
 * vm.Password or vm.Rfid, chosen by the name held in its Tag.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// AuthOperateView.xaml 的交互逻辑
    /// </summary>
    public partial class AuthOperateView : BaseWindow
    {
        TextBox tempTextBox = new TextBox();
        public AuthOperateViewModel vm;
        /// <summary>
        /// Both menuid and data go straight to AuthOperateViewModel. Leaving data out passes null.
        /// </summary>
        public AuthOperateView(string menuid,object data=null)
        {
            InitializeComponent();
            this.DataContext =vm= new AuthOperateViewModel(menuid,data);
            vm._OkcloseAction = new Action(BaseOkClose);
            vm._closeAction = new Action(Close);
            vm._txtInputFocus = new Action(txtFocus);
            vm._txtPasswodFocus = new Action(txtPwdFocus);
            vm._txtRfidFocus = new Action(txtRfidFocus);
            // Registering txtInput here gives the keyboard a target before any field has been
            // focused.
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += new RoutedEventHandler(AuthOperateView_Loaded);
            tempTextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(tempTextBox_TextChanged);
        }

        private void AuthOperateView_Loaded(object sender, RoutedEventArgs e)
        {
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

        private void BaseWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is PasswordBox)
            {
                PasswordBox passwordTextBox = (PasswordBox)e.OriginalSource;
                // Tag is set before Text on purpose: assigning Text fires TextChanged at once, and
                // the handler uses Tag to decide which view model property to write. Seeding Text
                // with the current value writes that same value back, so nothing is lost.
                tempTextBox.Tag = passwordTextBox.Name;
                // A password box with any other name leaves Text unchanged, yet the hidden box is
                // still registered. Its edits are then ignored by the TextChanged handler.
                switch (tempTextBox.Tag as string)
                {
                    case "txtPassword":
                        tempTextBox.Text = vm.Password;
                        break;
                    case "txtRfid":
                        tempTextBox.Text = vm.Rfid; 
                        break;
                }
                this.keyboard.RegisterTextBox(tempTextBox);
            }
            // For an ordinary TextBox the keyboard is pointed at the box itself and no mirroring
            // is needed.
            if (e.OriginalSource is TextBox)
            {
                TextBox t = e.OriginalSource as TextBox;
                this.keyboard.RegisterTextBox(t);
            }
        }

        private void tempTextBox_TextChanged(object sender, TextChangedEventArgs e)
        { 
            TextBox temp = sender as TextBox;
            if (temp == null)
                return;
            // A null or unknown Tag falls through, so typing before any password box has had focus
            // changes nothing in the view model.
            switch (temp.Tag as string)
            {
                case "txtPassword":
                    vm.Password = temp.Text;
                    break;
                case "txtRfid":
                    vm.Rfid = temp.Text;
                    break;
            }
        }

     
       
       
    }
}
