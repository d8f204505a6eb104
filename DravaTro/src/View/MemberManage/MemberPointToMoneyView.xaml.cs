/*
 * Dialog for converting one member's points into money. The view model is built from the member
 * and gets a confirming close and a plain close. The input box is focused after loading, and the
 * number keypad switches to whichever TextBox receives focus.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberPointToMoneyView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPointToMoneyView
    {
        MemberPointToMoneyViewModel vm;
        public MemberPointToMoneyView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = vm = new MemberPointToMoneyViewModel(member);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += MemberPointToMoneyView_Loaded;
        }

        void MemberPointToMoneyView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        /// <summary>
        /// Focus on any child bubbles here. Only TextBox sources are registered with the keypad, so
        /// clicking a button or other control does not take the keypad away from the last text
        /// field.
        /// </summary>
        private void MemberPointToMoneyView_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                TextBox obj = (TextBox)e.OriginalSource;
                this.keyboard.RegisterTextBox(obj);
                return;
            }
        }
    }
}
