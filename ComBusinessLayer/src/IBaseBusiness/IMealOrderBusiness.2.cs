using Models.DtoModels;
using Models.DtoModels.MealOrder;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IMealOrderBusiness
    {
        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="tableno">桌台code</param>
        /// <param name="person">就餐人数</param>
        /// <param name="waitercode">操作员code</param>
        /// <param name="sMealorderno"></param>
        /// <param name="teafeeflag">台位费标识</param>
        /// <returns></returns>
        MealResult MealFounding(string tableno, string person, string waitercode, string sMealorderno, int teafeeflag = 0);
        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="oldTableNo">原桌号</param>
        /// <param name="newTableNo">目标桌号</param>
        /// <returns></returns>
        MealResult MealTableChange(string oldTableNo, string newTableNo);
        /// <summary>
        /// 点菜
        /// </summary>
        /// <param name="TableNo">桌号</param>
        /// <param name="BillDetailList">点菜列表</param>
        /// <param name="BillMemo">单据备注</param>
        /// <returns></returns>
        MealResult MealOrder(string TableNo, List<t_sale_detail_tmpDto> BillDetailList, string BillMemo);
        /// <summary>
        /// 悬挂菜品
        /// </summary>
        /// <param name="CurrentBillItem">菜品信息</param>
        /// <returns></returns>
        MealResult MealSuspendDish(t_sale_detail_tmpDto CurrentBillItem);
        /// <summary>
        /// 回呼菜品
        /// </summary>
        /// <param name="CurrentBillItem">菜品信息</param>
        /// <returns></returns>
        MealResult MealReCall(t_sale_detail_tmpDto CurrentBillItem);
        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="TableNo">桌号</param>
        /// <param name="BillDetailList">退菜列表</param>
        /// <returns></returns>
        MealResult MealRefund(string TableNo, List<t_sale_detail_tmpDto> BillDetailList);
        /// <summary>
        /// 预打印
        /// </summary>
        /// <param name="TableNo"></param>
        /// <returns></returns>
        MealResult MealPrePrint(string TableNo);
        /// <summary>
        /// 结账
        /// </summary>
        /// <param name="TableNo"></param>
        /// <returns></returns>
        MealResult MealSettle(string TableNo);

    }
}
