/*
 * Code-behind for the password entry dialog. It builds the view model from the given password
 * string, wires in the confirm and close callbacks, and focuses the input box on load.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberInputPWDView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberInputPWDView : BaseWindow
    {
        MemberInputPWDViewModel _vm;

        public MemberInputPWDView(string pwd)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberInputPWDViewModel(pwd);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
            Loaded += (a, c) => { txtInput.Focus(); };
        }
    }
}
