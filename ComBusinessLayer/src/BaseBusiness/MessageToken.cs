/*
 * The messenger tokens under which MealOrderBusiness sends the ordering device's open-table and
 * order messages to the table screen; each is its own name.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class MessageToken
    {
        public const string RECEIVED_MEAL_OPEN_TABLE_TOKEN = "RECEIVED_MEAL_OPEN_TABLE_TOKEN";
        public const string RECEIVED_MEAL_DISPOSE_TOKEN = "RECEIVED_MEAL_DISPOSE_TOKEN";
    }
}
