/*
 * Bill types of a table's sale master (tmp.billtype) for which moving the table also prints a
 * notice: delivery (7) and take-away (8), as TableController.2 spells them. Written from its
 * caller, TableController.
 */
namespace Models.global
{
    public static class BillTypeEnum
    {
        public const int 外卖 = 7;
        public const int 外带 = 8;
    }
}
