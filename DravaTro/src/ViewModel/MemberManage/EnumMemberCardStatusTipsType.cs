/*
 * Member card states used for status tips. They are numbered 0 to 3 in the order Stop, Open, Loss
 * and Void.
 */
namespace DravaTro.ViewModel.MemberManage
{
    using System;

    public enum EnumMemberCardStatusTipsType
    {
        Stop,
        Open,
        Loss,
        Void
    }
}
