/*
 * Markers a label printer's area and product ranges hold instead of ids when every area or every
 * product is chosen; the label setting screen (LabelPrintSetViewModel) stores them as "all".
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class FastFood
    {
        public const string DISHPRINTER003 = "all";
        public const string DISHPRINTER004 = "all";
    }
}
