/*
 * Card status notice dialog: the member and an EnumMemberCardStatusTipsType are passed to
 * MemberCardStatusTipsViewModel, which closes the window through the BaseOkClose and Close
 * delegates.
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
        private MemberCardStatusTipsViewModel viewModel;

        public MemberCardStatusTipsView(t_vip_infoDto member, EnumMemberCardStatusTipsType operType)
        {
            InitializeComponent();
            DataContext = viewModel = new MemberCardStatusTipsViewModel(member, operType);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }
    }
}
