/*
 * Code-behind for the card status prompt dialog. It creates the view model from the member and the
 * operation type, binds it as DataContext, and gives it the window's confirm and close callbacks
 * so the view model decides when the dialog ends.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberCardStatusTipsView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardStatusTipsView : BaseWindow
    {
        MemberCardStatusTipsViewModel _vm;
        public MemberCardStatusTipsView(t_vip_infoDto member, EnumMemberCardStatusTipsType operType)
        {
            InitializeComponent();
            //初始化选中数据
            DataContext = _vm = new MemberCardStatusTipsViewModel(member, operType);
            //注册保存按钮
            _vm._OkcloseAction = BaseOkClose;
            _vm._closeAction = Close;
        }
    }
}
