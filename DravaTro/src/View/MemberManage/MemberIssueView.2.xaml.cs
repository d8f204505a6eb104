/*
 * Code-behind for the card issue dialog, where the member may be null. A plain TextBox that gains
 * focus is registered directly with the on-screen keyboard. A PasswordBox instead goes through a
 * hidden proxy TextBox. The proxy is loaded with the member's password, and its edits are copied
 * back into that password.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberIssueView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberIssueView : BaseWindow
    {
        MemberIssueViewModel _vm;
        TextBox txt = new TextBox();
        public MemberIssueView(t_vip_infoDto member = null)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberIssueViewModel(member);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
            Loaded += (a, c) => { txtInput.Focus(); };
            // Focus events bubble up to the window, so one handler covers every input box inside
            // it.
            this.GotFocus += (a, c) =>
            {
                if (c.OriginalSource is TextBox)
                {
                    var txtbox = (TextBox)c.OriginalSource;
                    keyboard.RegisterTextBox(txtbox);
                }
                if (c.OriginalSource is PasswordBox)
                {
                    var pwd = (PasswordBox)c.OriginalSource;
                    // This assumes _vm.Member is non-null, since the member's password is read
                    // here and written in the TextChanged handler.
                    txt.Text = _vm.Member.password;
                    keyboard.RegisterTextBox(txt);
                }
            };

            // Each edit overwrites the member's password with the proxy's full text.
            txt.TextChanged += (a, c) =>
            {
                var txtbox = (TextBox)a;
                if (txtbox == null) return;
                _vm.Member.password = txtbox.Text;
            };

        }
    }
}
