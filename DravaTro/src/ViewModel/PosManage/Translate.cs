/*
 * The texts of the cooking-method dialog (PosUnitCookViewModel), which it reads as
 * DravaTro.Utility.Translate.<text>; nothing in the tree declares that class. Each member holds
 * the text its name says; the two read through string.Format take the group name ({0}) and the count ({1}).
 */
namespace DravaTro.Utility
{
    public static class Translate
    {
        public static string 炸 = "炸";
        public static string 请输入口味 = "请输入口味";
        public static string 数量大于0 = "数量需大于0";
        public static string 价钱不能小于0 = "价钱不能小于0";
        public static string 已存在口味 = "已存在口味";
        public static string 请选择分量 = "请选择分量";
        public static string 至少点几份 = "{0}至少点{1}份";
        public static string 最多点几份 = "{0}最多点{1}份";
        public static string 未添加自定义口味 = "未添加自定义口味";
        public static string 逗号是否添加 = "，是否添加？";
        public static string 非整单做法不允许设置不要做法 = "非整单做法不允许设置不要做法";
        public static string 超过最大点菜份数 = "超过最大点菜份数";
    }
}
