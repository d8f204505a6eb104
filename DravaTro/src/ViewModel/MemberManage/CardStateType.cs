/*
 * Card states of a member (t_vip_info.cardstatus) that the card-issue dialog sets; 1 is the normal
 * state, the only one MemberManageHelper lets pay and the member screen treats as active.
 */
namespace DravaTro.ViewModel.MemberManage
{
    public enum CardStateType
    {
        Normal = 1
    }
}
