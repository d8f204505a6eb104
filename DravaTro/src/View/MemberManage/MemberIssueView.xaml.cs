/*
 * Dialog for issuing a member card, or for reissuing one when a member is passed in. The on-screen
 * keypad follows focus: whichever TextBox gains focus becomes its target. A PasswordBox is not a
 * TextBox, so an off-screen TextBox stands in for it and syncs its text into the member's password
 * on the view model.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberIssueView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberIssueView
    {
        MemberIssueViewModel vm;
        /// <summary>
        /// This box is never added to the window. It exists only so the keypad has a TextBox to
        /// write the password into.
        /// </summary>
        private TextBox txtPassword = new TextBox();

        public MemberIssueView(t_vip_infoDto member = null)
        {
            InitializeComponent();
            DataContext = vm = new MemberIssueViewModel(member);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += MemberIssueView_Loaded;
            txtPassword.TextChanged += txtPassword_TextChanged;
        }

        void MemberIssueView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        /// <summary>
        /// GotFocus bubbles up to the window, so this handler sees focus arriving at any child, and
        /// OriginalSource is the control that actually received it.
        /// </summary>
        private void MemberIssueView_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                TextBox obj = (TextBox)e.OriginalSource;
                this.keyboard.RegisterTextBox(obj);
                return;
            }
            if (e.OriginalSource is PasswordBox)
            {
                var pb = (PasswordBox)e.OriginalSource;
                txtPassword.Text = vm.Member.password;
                this.keyboard.RegisterTextBox(txtPassword);
                return;
            }
        }

        private void txtPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt == null)
                return;
            vm.Member.password = txt.Text;
        }
    }
}
