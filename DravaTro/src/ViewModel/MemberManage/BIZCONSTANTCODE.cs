/*
 * Business codes the member recharge screen (MemberAddMoneyViewModel) names. NOTIFY is the ruleid of
 * the arrears entry that screen appends to the recharge presets; it only has to differ from every
 * preset ruleid the head office sends, so it holds its own name.
 */
namespace DravaTro.ViewModel.MemberManage
{
    public static class BIZCONSTANTCODE
    {
        public const string NOTIFY = "NOTIFY";
    }
}
