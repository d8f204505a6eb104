/*
 * Dialog for adjusting one member's balance. It builds its view model from the member and gives it
 * a confirming close and a plain close. It focuses the input box on load and points the on-screen
 * keypad at whichever TextBox in the window gains focus.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberMoneyAdjustView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberMoneyAdjustView
    {
        MemberMoneyAdjustViewModel vm;

        public MemberMoneyAdjustView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = vm = new MemberMoneyAdjustViewModel(member);

            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;

            this.Loaded += MemberMoneyAdjustView_Loaded;
        }

        void MemberMoneyAdjustView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        /// <summary>
        /// GotFocus bubbles up from every child. OriginalSource is the control that actually got
        /// focus, and only a TextBox is handed to the keypad, so other controls leave the current
        /// target unchanged.
        /// </summary>
        private void MemberMoneyAdjustView_GotFocus(object sender, RoutedEventArgs e)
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
