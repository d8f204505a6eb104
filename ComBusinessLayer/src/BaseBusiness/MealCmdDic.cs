/*
 * The command numbers of the hand-held ordering device's messages that MealOrderBusiness.DisposeMsg
 * switches on. Nothing in the tree tells the device's codes, so each is its own name.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class MealCmdDic
    {
        public const string APP_DOWN_REGIST = "APP_DOWN_REGIST";
        public const string APP_DOWN_TABLE_IN = "APP_DOWN_TABLE_IN";
        public const string APP_DOWN_TABLE_CHANGE = "APP_DOWN_TABLE_CHANGE";
        public const string APP_DOWN_TABLE_QUERY = "APP_DOWN_TABLE_QUERY";
        public const string APP_DOWN_MEALORDER_DISH = "APP_DOWN_MEALORDER_DISH";
        public const string APP_DOWN_MEALORDER_DISH_RETURN = "APP_DOWN_MEALORDER_DISH_RETURN";
        public const string APP_DOWN_MEALRECHECKEDERDISHES = "APP_DOWN_MEALRECHECKEDERDISHES";
        public const string APP_DOWN_HANDLINGBILL = "APP_DOWN_HANDLINGBILL";
    }
}
