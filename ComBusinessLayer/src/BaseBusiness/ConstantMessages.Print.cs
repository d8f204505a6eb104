/*
 * The print-failure prefix that the table screens log or show before a print result's message; the
 * deposit screen's other copy writes the same text in place as "订金打印失败：".
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class ConstantMessages
    {
        public static string PrintError = "打印失败：";
    }
}
