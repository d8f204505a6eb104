/*
 * Codes and system flag of the t_bi_parameter rows that the hand-over print settings switch off
 * ("do not prompt again"), as the other copy of HandOverTypePrintSetViewModel spells them.
 * Written from its callers.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class ConstantParaCode
    {
        public const string HANDOVER_PRODUCT_PARA_SETFLAG = "handover_pro_prn_typeset";
        public const string HANDOVER_TYPE_SETFLAG = "handover_type_prn_typeset";
    }

    public static class ConstantParaSysFlag
    {
        public const string BUREAU = "CProductPara";
    }
}
