/*
 * Codes the member screen (MemberManageViewModel) names and no file holds. MemberManagerMenu: the
 * menu rights of the screen's buttons, passed as menu ids (their numbers as text) to
 * UserAuthManageHelper.CheckMenuAuth; EnumVipTradeType: the trade type of a member account row that
 * the screen lets reprint. Nothing in the tree records the head office's numbers for them (the
 * rights come down with sys_auth), so they are numbered here in the order the screen lists them.
 */
namespace DravaTro.ViewModel.MemberManage
{
    public static class EnumMenu
    {
        public enum MemberManagerMenu
        {
            MemberManager_Search = 1,
            MemberManager_IntegralDetail,
            MemberManager_SaleDetail,
            MemberManager_Add,
            MemberManager_GiveFavourable,
            MemberManager_Edit,
            MemberManager_IntegralAdjust,
            MemberManager_BalanceAdjust,
            MemberManager_IntegralExchangeBalance,
            MemberManager_MemberCardStatus,
            MemberManager_SalesDetail,
        }
    }

    public static class EnumVipInfo
    {
        public enum EnumVipTradeType
        {
            /// <summary>
            /// 小程序(JSAPI)消费, after the member operation types 0-6 of MemberBusinss.GetOperTypeList
            /// </summary>
            ConsumeApiJsapi = 7,
        }
    }
}
