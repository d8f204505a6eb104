/*
 * Code-behind for the password change dialog. Three password boxes share one hidden TextBox as a
 * proxy for the on-screen keyboard. When a password box gains focus, the proxy takes that box's
 * name as its Tag and its current value from the view model, and is then registered with the
 * keyboard. Keyboard edits raise TextChanged on the proxy, which writes the text back to the
 * view-model property the Tag names.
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
        MemberChangePwdViewModel _vm;
        /// <summary>
        /// This proxy is never shown. The on-screen keyboard types into it, and its Tag records
        /// which password box it stands for.
        /// </summary>
        TextBox txt = new TextBox();
        public MemberChangePwdView(t_vip_infoDto member)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberChangePwdViewModel(member);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
            // These focus callbacks let the view model move focus between the three password boxes
            // without holding references to the controls.
            _vm._orgFocus = () => txtInput.Focus();
            _vm._newFocus = () => txtNewInput.Focus();
            _vm._reNewFocus = () => txtReNewInput.Focus();
            Loaded += (a, c) => { txtInput.Focus(); };
            this.GotFocus += (a, c) =>
            {
                if (c.OriginalSource is PasswordBox)
                {
                    var txtbox = (PasswordBox)c.OriginalSource;
                    // Tag must be set before Text. Setting Text fires TextChanged, which routes by
                    // Tag, so the reverse order would copy this box's value into the previously
                    // focused box's property.
                    txt.Tag = txtbox.Name;
                    // A PasswordBox with any other name leaves the proxy's text unchanged.
                    switch (txt.Tag as string)
                    {
                        case "txtInput":
                            txt.Text = _vm.OrgPassword;
                            break;
                        case "txtNewInput":
                            txt.Text = _vm.NewPassword;
                            break;
                        case "txtReNewInput":
                            txt.Text = _vm.ReNewPassword;
                            break;
                    }
                    keyboard.RegisterTextBox(txt);
                }
            };
            // A Tag with no matching case is ignored, so the edit reaches no view-model property.
            txt.TextChanged += (a, c) =>
            {
                var txtbox = (TextBox)a;
                if (txtbox == null) return;
                switch (txtbox.Tag as string)
                {
                    case "txtInput":
                        _vm.OrgPassword = txtbox.Text;
                        break;
                    case "txtNewInput":
                        _vm.NewPassword = txtbox.Text;
                        break;
                    case "txtReNewInput":
                        _vm.ReNewPassword = txtbox.Text;
                        break;
                }
            };
        }
    }
}
