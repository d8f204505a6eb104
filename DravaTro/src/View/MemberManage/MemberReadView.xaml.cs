/*
 * Dialog for reading a member by card or typed code. The caller picks the EnumMemberReadType,
 * which goes to the view model, and the keypad is tied to the input box from the start. Enter
 * either queries what was typed or confirms a member the view model already holds.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberReadView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberReadView
    {
        MemberReadViewModel vm;
        public MemberReadView(EnumMemberReadType type = EnumMemberReadType.Default)
        {
            InitializeComponent();
            DataContext = vm = new MemberReadViewModel(type);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;

            // The keypad always targets txtInput, whichever control has focus, so it is registered
            // once here and not from a focus handler.
            this.keyboard.RegisterTextBox(this.txtInput);
            this.Loaded += MemberReadView_Loaded; ;
            this.PreviewKeyDown += MemberReadView_KeyDown;
        }

        /// <summary>
        /// This is PreviewKeyDown on the window, so it runs before the focused control sees Enter.
        /// Non-blank input is queried; blank input with a member already loaded confirms; with
        /// neither, Enter is left unhandled. Typing a new code after a lookup therefore queries
        /// again instead of confirming.
        /// </summary>
        void MemberReadView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                if (!string.IsNullOrWhiteSpace(vm.InputCode))
                {
                    vm.ActionQuery();
                    e.Handled = true;
                }
                else if (vm.Member != null)
                {
                    vm.ActionOk();
                    e.Handled = true;
                }
            }
        }

        void MemberReadView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }
    }
}
