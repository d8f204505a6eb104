/*
 * Code-behind for the membership extension dialog. It binds a view model built from the member and
 * gives it the confirm and close callbacks. Focus goes to the input box once the window loads.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberDelayView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberDelayView : BaseWindow
    {
        MemberDelayViewModel _vm;

        public MemberDelayView(t_vip_infoDto member)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberDelayViewModel(member);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
            Loaded += (a, c) => { txtInput.Focus(); };
        }
    }
}
