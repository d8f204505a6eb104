/*
 * Identifies an AI platform, with None as zero and EvdaRen as one.
 */
namespace ComBusinessLayer.AIBusiness
{
    public enum EnumAIPlatform
    {
        None=0,

        EvdaRen = 1,
    }
}
