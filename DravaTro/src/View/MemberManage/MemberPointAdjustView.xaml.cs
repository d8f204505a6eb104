/*
 * Dialog for adjusting one member's points. The member feeds a new view model, which receives a
 * confirming close and a plain close. Once the window has loaded the input box gets focus, and the
 * keypad is attached to each TextBox as it gains focus.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberPointAdjustView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPointAdjustView
    {

        MemberPointAdjustViewModel vm;

        public MemberPointAdjustView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = vm = new MemberPointAdjustViewModel(member);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += MemberPointAdjustView_Loaded;
        }

        void MemberPointAdjustView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        /// <summary>
        /// The handler sits on the window because GotFocus bubbles, which lets one handler cover
        /// every TextBox. Focus moving to anything that is not a TextBox leaves the keypad on its
        /// previous target.
        /// </summary>
        private void MemberPointAdjustView_GotFocus(object sender, RoutedEventArgs e)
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
