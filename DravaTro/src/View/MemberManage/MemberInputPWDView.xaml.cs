/*
 * Password entry dialog. The given string goes straight to the view model, which receives a
 * confirming close and a plain close, and the PasswordBox takes focus once the window has loaded.
 */
using DravaTro.ViewModel.MemberManage;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberInputPWDView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberInputPWDView
    {
        MemberInputPWDViewModel vm;
        public MemberInputPWDView(string pwd)
        {
            InitializeComponent();
            DataContext = vm = new MemberInputPWDViewModel(pwd);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += MemberInputPWDView_Loaded;
            // A password box has no bindable text, so the typed password is handed on here.
            this.txtInput.PasswordChanged += (s, e) => vm.InputPWD = this.txtInput.Password;
        }

        /// <summary>
        /// Focusing waits for Loaded because only then is the PasswordBox in the visual tree and
        /// able to accept focus.
        /// </summary>
        void MemberInputPWDView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }
    }
}
