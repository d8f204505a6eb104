/*
 * Member password change dialog with an on-screen keypad. The keypad writes to one TextBox created
 * in code, not to the three PasswordBoxes. When a PasswordBox gets focus, that TextBox is tagged
 * with the box's name and loaded with the matching view model password. Each change is then copied
 * back to that property by its tag.
 */
using DravaTro.ViewModel.MemberManage;

using Models.DtoModels;

using StyleCommon.BaseControls;

using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberChangePwdView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberChangePwdView : BaseWindow
    {
        private MemberChangePwdViewModel viewModel;
        //小键盘
        private TextBox currentTextBox = new TextBox();

        public MemberChangePwdView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = viewModel = new MemberChangePwdViewModel(member);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
            viewModel._orgFocus = OrgFocus;
            viewModel._newFocus = NewFocus;
            viewModel._reNewFocus = ReNewFocus;

            this.Loaded += MemberChangePwdView_Loaded;
            // Subscribed once; the same TextBox serves all three password fields and is switched
            // only by its Tag.
            currentTextBox.TextChanged += new TextChangedEventHandler(CurrentTxtbox_TextChanged);
        }

        #region 方法

        private void MemberChangePwdView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void OrgFocus()
        {
            txtInput.Focus();
        }

        private void NewFocus()
        {
            txtNewInput.Focus();
        }

        private void ReNewFocus()
        {
            txtReNewInput.Focus();
        }

        #endregion

        #region 事件

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from child controls, so OriginalSource shows which PasswordBox
            // got focus; other controls are ignored.
            if (e.OriginalSource is PasswordBox)
            {
                PasswordBox pb = (PasswordBox)e.OriginalSource;
                currentTextBox.Tag = pb.Name;
                switch (currentTextBox.Tag as string)
                {
                    case "txtInput":
                        // Loading the current value first lets keypad input continue from what the
                        // field already holds.
                        currentTextBox.Text = viewModel.OrgPassword;
                        break;
                    case "txtNewInput":
                        currentTextBox.Text = viewModel.NewPassword;
                        break;
                    case "txtReNewInput":
                        currentTextBox.Text = viewModel.ReNewPassword;
                        break;
                    default:
                        break;
                }
                // Registration runs on every focus change, so keypad input goes to currentTextBox,
                // now tagged for this field.
                keyboard.RegisterTextBox(currentTextBox);
            }
        }

        private void CurrentTxtbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt == null) return;
            // An unmatched Tag, such as the null Tag before any PasswordBox has had focus, changes
            // nothing.
            switch (txt.Tag as string)
            {
                case "txtInput":
                    viewModel.OrgPassword = txt.Text;
                    break;
                case "txtNewInput":
                    viewModel.NewPassword = txt.Text;
                    break;
                case "txtReNewInput":
                    viewModel.ReNewPassword = txt.Text;
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
