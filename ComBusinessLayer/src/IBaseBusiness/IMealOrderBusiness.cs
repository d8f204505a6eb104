using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 餐饮业务接口
    /// </summary>
    public interface IMealOrderBusiness
    {
        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="tableno"></param>
        /// <param name="person">人数</param>
        /// <param name="waitercode">营业员编码</param>
        /// <param name="teafeeflag">是否计算茶水费</param>
        /// <param name="sMealorderno">//是否修改了合并人数去获取新的saleid</param>
        /// <returns></returns>
        MealResult MealFounding(string tableno, string person, string waitercode, string sMealorderno, int teafeeflag = 0);

        /// <summary>
        /// 整台点菜时加载菜品服务Info
        /// </summary>
        /// <param name="sTmpList"></param>
        List<string> MealOrderInfoProcess(List<string> sTmpList);

        /// <summary>
        /// 换台换单服务
        /// </summary>
        /// <param name="oldTableNo">老台台编码</param>
        /// <param name="newTableNo">新台台编码</param>
        MealResult MealTableChange(string oldTableNo, string newTableNo);

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="TableNo">台号编码</param>
        /// <param name="BillDetailList">当前点菜商品列表</param>
        /// <param name="BillMemo">整单备注</param>
        MealResult MealOrder(string TableNo, List<t_sale_detail_tmpDto> BillDetailList, string BillMemo);

        /// <summary>
        /// 划菜业务
        /// </summary>
        /// <param name="CurrentBillItem">当前台商品选中数据行</param>
        MealResult MealSuspendDish(t_sale_detail_tmpDto CurrentBillItem);

        /// <summary>
        /// 催菜业务
        /// </summary>
        /// <param name="CurrentBillItem">当前台商品选中数据行</param>
        MealResult MealReCall(t_sale_detail_tmpDto CurrentBillItem);

        /// <summary>
        /// 退菜业务
        /// </summary>
        /// <param name="TableNo">选中台编码</param>
        /// <param name="BillDetailList">ListBox数据列表集合</param>
        MealResult MealRefund(string TableNo, List<t_sale_detail_tmpDto> BillDetailList);


        /// <summary>
        /// 买单预打印
        /// </summary>
        /// <param name="TableNo">台编码</param>
        MealResult MealPrePrint(string TableNo);

        /// <summary>
        /// 结算成功后处理逻辑:划账或沽清库存减少
        /// </summary>
        /// <param name="TableNo">台编码</param>
        MealResult MealSettle(string TableNo);


        /// <summary>
        /// 获取必点菜
        /// </summary>
        /// <param name="areaid">营业区</param>
        /// <param name="personnum">人数</param>
        /// <param name="mustList">菜品集</param>
        /// <returns></returns>
        List<t_sale_detail_tmpDto> GetMustProcut(string areaid, int personnum, List<t_must_masterDto> mustList = null);
    }
}
