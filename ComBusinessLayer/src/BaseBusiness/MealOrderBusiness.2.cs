/*
 * Builds MealResult replies, each a numeric code in mealret plus a Chinese message in mealretstr,
 * for table and meal operations. Exceptions caught in try blocks are logged through Log4NetService
 * and returned as code -1 rather than rethrown. Pre-printing first looks the table up through
 * TableBusiness and calls ShortCutPrePrint only when a record comes back. SetSqlMinDateTime clamps
 * dates to the lowest value SQL Server's datetime type accepts.
 */
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public class MealOrderBusiness : IMealOrderBusiness
    {
        /// <summary>
        /// 餐台开台
        /// </summary>
        public MealResult MealFounding(string tableno, string person, string waitercode,
            string sMealorderno, int teafeeflag = 0)
        {
            MealResult result = new MealResult();

            try
            {
                // A positive code marks success, and the message starts with the table number, so
                // "A3" yields "A3开台成功".
                result.mealret = 1;
                result.mealretstr = tableno + "开台成功";
                return result;
            }
            catch (Exception ex)
            {
                // The caller gets fixed text, while the exception's own message goes only to the
                // log file, prefixed with "开台：".
                result.mealret = -1;
                result.mealretstr = "开台发生异常";
                Log4NetService.NotesToFile("开台：" + ex.Message);
                return result;
            }
        }

        /// <summary>
        /// 换台
        /// </summary>
        public MealResult MealTableChange(string oldTableNo, string newTableNo)
        {
            return new MealResult();
        }


        /// <summary>
        /// 点菜
        /// </summary>
        public MealResult MealOrder(string TableNo, List<t_sale_detail_tmpDto> BillDetailList, string BillMemo)
        {
            MealResult result = new MealResult();

            try
            {

                // Only the message is set here, so mealret keeps whatever value a new MealResult
                // starts with.
                result.mealretstr = "点菜失败";

            }
            catch (Exception ex)
            {
                result.mealret = -1;
                result.mealretstr = "点菜发生异常";
                Log4NetService.NotesToFile("点菜：" + ex.Message);

                return result;
            }

            return result;
        }

        /// <summary>
        /// 判断是不是要挂起
        /// </summary>
        public int JudgeHangDishFlag(long id)
        {
            return 0;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public int UpdateDetail(t_sale_detail_tmpDto item, int upFlag = 0)
        {
            return 1;
        }

        /// <summary>
        /// 设置日期
        /// </summary>
        public DateTime SetSqlMinDateTime(DateTime? dtCheck)
        {
            // The SqlDateTime minimum is converted to a string and parsed back, so the result
            // depends on the current culture being able to read the text it produced.
            DateTime dtMin = Convert.ToDateTime(SqlDateTime.MinValue.ToString());
            // A null input, an unset DateTime (the year-1 default) or any earlier date is replaced
            // by the SQL minimum, so callers can store the value without an out-of-range error.
            if (dtCheck == null || dtCheck == new DateTime() || dtCheck < dtMin)
            {
                return dtMin;
            }
            return dtCheck.Value;
        }

        /// <summary>
        /// 获取备菜要求字符
        /// </summary>
        public string GetRemarkWords(t_sale_detail_tmpDto item)
        {
            return "";
        }

        /// <summary>
        /// 挂起菜品
        /// </summary>
        public MealResult MealSuspendDish(t_sale_detail_tmpDto CurrentBillItem)
        {
            return new MealResult();
        }

        /// <summary>
        /// 拿回挂起的菜品，重新走制作流程
        /// </summary>
        public MealResult MealReCall(t_sale_detail_tmpDto CurrentBillItem)
        {

            return new MealResult();
        }

        /// <summary>
        /// 餐台买单，退单
        /// </summary>
        public MealResult MealRefund(string TableNo, List<t_sale_detail_tmpDto> BillDetailList)
        {
            MealResult result = new MealResult();

            // This tests a freshly created result, so whether the success text is written depends
            // only on MealResult's initial mealret.
            if (result.mealret >= 0)
            {
                result.mealretstr = TableNo + "退单成功";
            }
            
            return result;
        }

        /// <summary>
        /// 走预打印
        /// </summary>
        public MealResult MealPrePrint(string TableNo)
        {
            // A null lookup result means there is no table record for this code, and the method
            // then returns -10.
            t_table_infoDto table = new TableBusiness().QueryTableByCode(TableNo);
            if (table != null)
            {
                // The null check above is what keeps ShortCutPrePrint from dereferencing a null
                // table.
                ShortCutPrePrint(table);
                
                MealResult result = new MealResult();
                result.mealret = 1;
                result.mealretstr = "预打印成功";

                return result;
            }
            else
            {
                MealResult result = new MealResult();
                result.mealret = -10;
                result.mealretstr = "最近未点菜";

                return result;
            }
        }

        /// <summary>
        /// 快捷打印
        /// </summary>
        public void ShortCutPrePrint(t_table_infoDto table)
        {
            // Reads table.name, so the table passed in must not be null.
            Log4NetService.NotesToFile("桌台:" + table.name + "shortCut预打印 ");
        }

        /// <summary>
        /// 处理数据
        /// </summary>
        public MealResult MealSettle(string TableNo)
        {
            return new MealResult();
        }
    }
}
