/*
 * Names of the tables that a RefreshPricePromotion message makes ReceiveMethod download again.
 * Written from its caller.
 */
namespace DravaTro.Update
{
    public static class ConstDefine
    {
        public const string DBMaster = "t_must_master";
        public const string DBProduct = "t_must_product";
        public const string DBArea = "t_must_tablearea";
    }
}
