/*
 * Opens a dialog that sends coupons to one member. It builds the view model from the given member
 * and gives it the window's confirm-close and plain-close actions, so the view model decides when
 * the dialog ends.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberSendFavView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSendFavView : BaseWindow
    {
        MemberSendFavViewModel member_send_v_m;
        public MemberSendFavView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = member_send_v_m = new MemberSendFavViewModel(member);
            member_send_v_m._OkcloseAction = new Action(BaseOkClose);
            member_send_v_m._closeAction = new Action(Close);
        }
    }
}
