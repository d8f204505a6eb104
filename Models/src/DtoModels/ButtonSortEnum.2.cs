/*
 * Gives each point-of-sale button a fixed integer code, grouped by screen: 1 to 29 act on a table
 * or its order lines, 30 to 39 repeat the line and bill actions for the cashier screen, and 40 to
 * 44 cover opening a table, the cash drawer and bill printing.
 */
namespace Models.DtoModels
{
    public enum ButtonSortEnum
    {
        TableOrder = 1, //点菜
        TableUnionOrder = 2, //添菜
        TableLock = 3, //锁台
        TableCancel = 4, //作废
        TableCombine = 5, //并单
        TableDaTai = 6, //打台
        TableChange = 7, //换台
        TableClear = 8, //清台
        TableRePrint = 9, //补打厨打
        TableDeposit = 10, //订金
        TableShowDepositList = 11, //订金明细
        TablePosDetailUnitMemo = 12, //单品多用
        TablePosDetailDiscount = 13, //单品折扣
        TablePosDetailPrice = 14, //单品调价
        TablePosDetailPresent = 15, //赠送
        TablePosDetailHang = 16, //挂单
        TablePosDetailReturn = 17, //退菜
        TablePosDetailCall = 18, //呼叫
        TablePosDetailHurry = 19, //催菜
        TablePosDetailPackage = 20, //打包
        TablePosDetailSelectComb = 21, //选择套餐
        TablePosDetailDelete = 22, //删除
        TablePosDetailDeleteALL = 23, //全部删除
        TablePosDetailReWeight = 24, //计重重称
        TablePosTableRefund = 25, //退款
        /// <summary>
        /// TablePosTableHang is 26, a separate code from TablePosDetailHang (16) although both
        /// carry the same label, so the two buttons stay distinct.
        /// </summary>
        TablePosTableHang = 26, //挂单
        TablePosTableCall = 27, //提醒待审核
        TablePosTableUrge = 28, //催审核
        TablePosAddTempProduct = 29, // 添加临时菜


        /// <summary>
        /// Most cashier-screen members mirror a Table-prefixed member under a different number, for
        /// example PosDetailDiscount 31 against TablePosDetailDiscount 13, while PosBillDiscount 32
        /// has no table counterpart.
        /// </summary>
        PosDetailUnitMemo = 30, //单品多用
        PosDetailDiscount = 31, //单品折扣
        PosBillDiscount = 32, //整单折扣
        PosDetailPrice = 33, //单品调价
        PosDetailPresent = 34, //赠送
        PosAddTempProduct = 35,//添加临时菜
        PosDetailPackage = 36, //打包
        PosDetailSelectComb = 37, //选择套餐
        PosDetailDelete = 38, //删除
        PosDetailDeleteALL = 39, //全部删除

        diancai1 = 40,//开台点菜
        OpenCashBox = 41, //开钱箱
        KCOpenCashBox = 42,   //开钱箱改
        PrintCustomBill = 43, //打印账单
        MultiPrePrintBill = 44, //打印多张账单

    }//枚举


}
