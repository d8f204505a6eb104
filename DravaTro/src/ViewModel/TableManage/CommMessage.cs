/*
 * Texts of the table deposit screen (TableDepositViewModel). Each is the text the screen's other copy
 * (TableDepositViewModel.2.cs) shows in place; the formats take the table name, then the amounts.
 */
namespace DravaTro.ViewModel.TableManage
{
    public static class CommMessage
    {
        public static string TakeMoney = "业务录入: ";
        public static string Others = "其他";
        public static string TableIsNull = "请点击有效的餐桌！";
        public static string TableDepositOverlay = "[{0}]已经收订，收银员：【{1}】，收金额： 【{2}】，可用后退款撤单！";
        public static string PleaseSelectPayWay = "请选择支付方式";
        public static string PayIsLessThanZero = "请输入大于订金金额";
        public static string TableDepositEntry = "订金[{0}],订金金额【{1}】，进行付款";
        public static string TableDepositOKReturnHint = "订金退款成功!";
        // query tab's date types (key 1 a single day, key 2 a period between the two dates)
        public static string SingleDay = "单日";
        public static string Period = "时间段";
    }

    /// <summary>
    /// Ticket kinds passed to PrnModelBusiness.PrintAllTicketInfo; the deposit slip is 13 there.
    /// </summary>
    public enum PrintPrnType
    {
        TableDeposit = 13
    }
}
