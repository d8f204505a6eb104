/*
 * Code-behind for the top-up dialog. It builds the view model from the given member, makes it the
 * DataContext, and hands it the window's confirm and close callbacks so the view model can end the
 * dialog itself.
 */
using DravaTro.ViewModel.MemberManage;
using System.Windows;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberAddMoneyView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberAddMoneyView : BaseWindow
    {
        MemberAddMoneyViewModel _vm;
        public MemberAddMoneyView(t_vip_infoDto member)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberAddMoneyViewModel(member);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
            // The switch box's initial value seeds the view model's print flag.
            _vm.PrintFlag = ucSwitchBox.Init();
            Loaded += (a,c) =>
            {
                // The input box gets focus only when no default top-up setting is selected.
                if (_vm.SelectVipDefaultAddMoneySet == null)
                    txtInput.Focus();
            };
        }
    }
}
