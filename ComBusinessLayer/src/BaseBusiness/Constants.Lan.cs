/*
 * The part of Constants that the LAN API's print actions (BelvaVo's PrintController) read and no copy of
 * Constants declares: the table ids of the label area and the catering area. PrintController marks
 * the catering area's print log with table id "103"; its other copy checks both areas against one
 * and the same id and marks the log with it, so both stand for "103".
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string labelareaid = "103";
        public static string cateringAreaid = "103";
    }
}
