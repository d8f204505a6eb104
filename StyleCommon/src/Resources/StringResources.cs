/*
 * The keypads' text constants: the decimal point and the digit zero that
 * NumberKeyBoard.xaml.cs writes as "." and "0" at the same places.
 */
namespace StyleCommon.Resources
{
    public static class StringResources
    {
        public static string StrDot { get { return "."; } }

        public static string StrZero { get { return "0"; } }
    }
}
