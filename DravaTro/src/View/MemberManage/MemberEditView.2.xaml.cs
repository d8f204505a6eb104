/*
 * Code-behind for the member edit dialog. It binds a view model built from the member and hands
 * over the window's confirm and close callbacks.
 */
using DravaTro.ViewModel.MemberManage;
using System.Windows;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberEditView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberEditView : BaseWindow
    {
        MemberEditViewModel _vm;
        public MemberEditView(t_vip_infoDto member)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberEditViewModel(member);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
        }
    }
}
