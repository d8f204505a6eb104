/*
 * Voice prompt kinds, with None as zero and named prompts starting at 101.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumSelfPlayVoiceType
    {
        None=0,

        ScannBarcode = 101,
        SelectPayay = 102
    }
}
