/*
 * Turns an AndroidPrintInfoDto into an ordered list of print lines, each ending in "\r", laid out
 * for a 42-character paper row. The single method appends the lines in a fixed order: header, one
 * block per payment method with totals, the sales summary, then up to three optional detail
 * tables. Each detail table is gated by its own flag and by a non-empty list. Pairs of fields are
 * fitted with the SubStringByChar helpers, using widths that together equal the paper row. The
 * only state is the growing list and one running amount shared by the detail tables.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields, so each call builds its output only from the given info and the global
    /// CommBusiness.systemParam.
    /// </summary>
    public partial class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// Requires info, info.title and info.sumdata to be non-null, because they are dereferenced
        /// unconditionally; only info.list and the three detail lists are null-checked.
        /// </summary>
        public List<string> GetAndroidHandOverInfo(AndroidPrintInfoDto info)
        {
            int paperByte = 42; //1行纸的容量
            var printList = new List<string>();

            #region TITLE INFO
            var storeName = CommBusiness.systemParam.StoreInfo.name;
            var storeNamePrintRow = "交班报表".SubStringByCharCenter(paperByte - 2, " ", 1);
            printList.Add($"{storeNamePrintRow}\r");

            // Separator rows give paperByte - 2 as the width of the empty prefix, so the trailing
            // "--" completes a 42-character row.
            printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
            printList.Add($"门店：{info.title.storeName}\r");
            printList.Add($"机器号：{info.title.machno}\r");
            printList.Add($"当班时间：{info.title.logintime.ToString("MM月dd日 HH:mm:ss")}\r");
            printList.Add($"交班时间：{info.title.logouttime.ToString("MM月dd日 HH:mm:ss")}\r");
            printList.Add($"打印时间：{DateTime.Now.ToString("MM月dd日 HH:mm:ss")}\r");
            printList.Add($"当班人员：{info.title.opername}\r");
            printList.Add("--\r");
            // The two fields are given widths 16 and paperByte - 16 (26), which together cover one
            // paper row before the unit character is appended.
            printList.Add($"优惠笔数：{info.title.billnum.ToString()}".SubStringByCharRight(16, " ") + $"款    优惠额：{info.title.amt.ToString("f2")}".SubStringByCharRight(paperByte - 16, " ") + $"元\r");
            printList.Add($"抹零笔数：{info.title.serviceamt.ToString()}".SubStringByCharRight(16, " ") + $"款    抹零额：{info.title.lowamt.ToString("f2")}".SubStringByCharRight(paperByte - 16, " ") + $"元\r");
            printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
            #endregion 

            #region 支付方式统计
            if (info.list != null)
            {
                foreach (var item in info.list)
                {
                    // A payment method is printed only if it has at least one sale or refund. For
                    // example, billnum 3 and rebillnum 0 prints the name and the sale line but no
                    // refund line, while 0 and 0 prints nothing.
                    if (item.billnum + item.rebillnum <= 0) continue;
                    printList.Add($"{item.payway}\r");

                    if (item.billnum > 0)
                    {
                        printList.Add($"{"账单数：" + item.billnum.ToString()}".SubStringByCharRight(16, " ") + $"原金额： {item.saleamt.ToString("f2")}".SubStringByCharRight(paperByte - 16, " ") + $"元\r");
                    }

                    if (item.rebillnum > 0)
                    {
                        printList.Add($"{"退款数：" + item.rebillnum.ToString()}".SubStringByCharRight(16, " ") + $"退款额： {item.resaleamt.ToString("f2")}".SubStringByCharRight(paperByte - 16, " ") + $"元\r");
                    }
                }

                // These summary rows sit inside the null check, so they appear only when info.list
                // exists; their figures come from LINQ sums over every entry, including skipped
                // ones.
                printList.Add($"{("总计 账单数：" + info.list.Sum(o => o.billnum).ToString()).SubStringByCharRight(16, " ")}原金额： {info.sumdata.saleamt.ToString("f2")}元\r");
                printList.Add($"总计 退款数：{info.list.Sum(o => o.rebillnum).ToString()}".SubStringByCharRight(16, " ") + $"退款额： {info.list.Sum(o => o.resaleamt).ToString("f2")}".SubStringByCharRight(paperByte - 16, " ") + $"元\r");
                printList.Add($"优惠款数：{info.title.billnum.ToString()}".SubStringByCharRight(16, " ") + $"优惠额： {info.list.Sum(o => o.feeamt).ToString("f2")}".SubStringByCharRight(paperByte - 16, " ") + $"元\r");

                printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");

                #region 支付方式统计

                printList.Add("支付方式：\r");

                foreach (var item in info.list)
                {
                    // Each method's amount is saleamt + resaleamt. For example, 120.00 and 30.00
                    // print as "150.00元". This list does not skip zero-activity methods.
                    printList.Add($"{item.payway + " " + ((item.saleamt + item.resaleamt).ToString("f2"))}元\r");
                }
                printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");

                #endregion 
            }


            #endregion

            #region 销售统计


            // Printed even when info.list is null, which is why info.sumdata must always be
            // present.
            printList.Add($"优惠总数：{info.title.amt.ToString("f2")}元\r");
            printList.Add($"实际销售额：{info.sumdata.payableamt.ToString("f2")}元\r");
            printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
            printList.Add("--\r");

            // Running amount for the detail tables; it is never reset, so each printed subtotal
            // includes every earlier printed table's amounts.
            decimal Sum提成 = 0;
            var column1 = 16;
            var column2 = 8;
            var column3 = 8;

            // The name column takes whatever the two 8-wide columns leave: 42 - 8 - 8 = 26. This
            // overwrites the initial value of 16.
            column1 = paperByte - column2 - column3;

            #region 商品销售

            // A flag value of exactly 1 turns the table on; any other value, or a null or empty
            // list, omits it entirely.
            if (info.isprintpro == 1 && info.sumdata.prolist != null && info.sumdata.prolist.Count > 0)
            {
                printList.Add($"商品：\r");
                printList.Add($"{"商品".SubStringByCharRight(column1, " ")}{"数量".SubStringByCharLeft(column2, " ")}{"金额".SubStringByCharLeft(column3, " ")}\r");
                printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
                foreach (var item in info.sumdata.prolist)
                {
                    // Zero-quantity rows are skipped and add nothing to the running amount.
                    if (item.qty == 0) continue;
                    // "0.##" drops trailing zeros, so qty 3 prints "3" and rramt 12.30 prints
                    // "12.3", while the subtotal below uses "f2".
                    printList.Add($"{item.productname.SubStringByCharRight(column1, " ")}{item.qty.ToString("0.##").SubStringByCharLeft(column2, " ")}{item.rramt.ToString("0.##").SubStringByCharLeft(column3, " ")}\r");
                    Sum提成 += item.rramt;
                }

                printList.Add("--\r");
                printList.Add($"小计：{Sum提成.ToString("f2")}\r");
                printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
            }

            #endregion

            #region 品类销售


            if (info.isprinttype == 1 && info.sumdata.protypelist != null && info.sumdata.protypelist.Count > 0)
            {
                printList.Add($"品类：\r");
                printList.Add($"{"品类".SubStringByCharRight(column1, " ")}{"数量".SubStringByCharLeft(column2, " ")}{"金额".SubStringByCharLeft(column3, " ")}\r");

                foreach (var item in info.sumdata.protypelist)
                {
                    if (item.qty == 0) continue;
                    printList.Add($"{item.typename.SubStringByCharRight(column1, " ")}{item.qty.ToString("0.##").SubStringByCharLeft(column2, " ")}{item.rramt.ToString("0.##").SubStringByCharLeft(column3, " ")}\r");
                    // Category amounts are added on top of any product amounts already in the
                    // running total.
                    Sum提成 += item.rramt;
                }


                printList.Add("--\r");

                printList.Add($"小计：{Sum提成.ToString("f2")}\r");
                printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
            }

            #endregion

            #region 退货品
            if (info.isprintreturnpro == 1 && info.sumdata.returnprolist != null && info.sumdata.returnprolist.Count > 0)
            {

                printList.Add($"退货品：\r");
                printList.Add($"{"退货品".SubStringByCharRight(column1, " ")}{"退货数".SubStringByCharLeft(column2, " ")}{"退货金".SubStringByCharLeft(column3, " ")}\r");
                foreach (var item in info.sumdata.returnprolist)
                {
                    if (item.qty == 0) continue;
                    printList.Add($"{item.productname.SubStringByCharRight(column1, " ")}{item.qty.ToString("0.##").SubStringByCharLeft(column2, " ")}{item.rramt.ToString("0.##").SubStringByCharLeft(column3, " ")}\r");
                    // Returned-goods amounts join the same running total, so this subtotal also
                    // covers any earlier printed tables.
                    Sum提成 += item.rramt;
                }

                printList.Add("--\r");
                printList.Add($"小计：{Sum提成.ToString("f2")}\r");
                printList.Add($"{"".SubStringByCharRight(paperByte - 2, " ")}--\r");
            }

            #endregion

            #endregion

            return printList;
        }

    }
}
