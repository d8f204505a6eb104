/*
 * Turns one AndroidPrintInfoDto into the ordered text fragments of a shift-handover receipt laid
 * out for 42-character lines. One method walks the DTO from top to bottom. It prints header fields
 * from info.title, per-payment-method rows from info.list, then grand totals from info.sumdata. Up
 * to three optional tables follow, each switched on by the isprintpro, isprinttype or
 * isprintreturnpro flag. All column layout comes from the SubStringByCharRight,
 * SubStringByCharLeft and SubStringByCharCenter calls, using widths taken from that budget.
 */
using System.Drawing.Printing;
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Google.Protobuf;
using Grpc.Core;
using Models;
using Models.DataModels;
using Models.DtoModels;
using Models.ViewModels;
using ComBusinessLayer.BaseBusiness.Payys;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// Entries are fragments, not lines: a printed line ends only where a fragment ends in a
        /// newline. info.title and info.sumdata are dereferenced without a check, so both must be
        /// non-null, while info.list and the table lists are null-checked.
        /// </summary>
        public List<string> GetAndroidHandOverInfo(AndroidPrintInfoDto info)
        {
            // Character budget per receipt line. Two-column rows split it as 16 plus 26, and
            // divider rows use 40.
            var allowStringLength = 42;
            var strList = new List<string>();
            string storeName = CommBusiness.systemParam.StoreInfo.name;
            strList.Add("交接班报表".SubStringByCharCenter(allowStringLength - 2, " ", 1) + "\n");
            strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");

            // =================交接信息==================
            strList.Add("  交接信息：" + info.title.storeName + "\n");
            strList.Add("  机器号：" + info.title.machno + "\n");
            strList.Add("  登录时间：" + info.title.logintime.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            strList.Add("  注销时间：" + info.title.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            // The print time is read from the local clock when the list is built, not from the
            // DTO.
            strList.Add("  打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            strList.Add("  收银员工号：" + info.title.opername + "\n");
            strList.Add("\n");
            // END

            // =================当班流水==================
            strList.Add(("笔数" + info.title.billnum.ToString()).SubStringByCharRight(16) + ("金额" + info.title.amt.ToString("f2")).SubStringByCharRight(allowStringLength - 16) + "\n");
            strList.Add(("服务费笔数" + info.title.serviceamt.ToString()).SubStringByCharRight(16) + ("(抹零金)" + info.title.lowamt.ToString("f2")).SubStringByCharRight(allowStringLength - 16) + "\n");
            strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");
            // END

            // =================按交易类型统计==================
            if (info.list != null)
            {
                foreach (var item in info.list)
                {
                    // A payment method with neither sales nor refunds gets no block. With billnum
                    // 3 and rebillnum 0, only the sale row below is printed.
                    if (item.billnum + item.rebillnum <= 0)
                    {
                        continue;
                    }
                    strList.Add(item.payway + "\n");
                    if (item.billnum > 0)
                    {
                        strList.Add(("售出" + item.billnum.ToString()).SubStringByCharRight(16) + ("金额" + item.saleamt.ToString("f2")).SubStringByCharRight(allowStringLength - 16) + "\n");
                    }
                    if (item.rebillnum > 0)
                    {
                        strList.Add(("退单" + item.rebillnum.ToString()).SubStringByCharRight(16) + ("金额" + item.resaleamt.ToString("f2")).SubStringByCharRight(allowStringLength - 16) + "\n");
                    }
                }

                //合计：笔数，金额
                strList.Add("合计".SubStringByCharRight(16) + " " + info.sumdata.saleamt.ToString("f2") + "\n");
                // Both halves sum payableamt over every entry of info.list, including entries
                // skipped above. The left half uses default decimal formatting and the right half
                // uses f2.
                strList.Add(("应收合计" + info.list.Sum(o => o.payableamt).ToString()).SubStringByCharRight(16) + ("金额" + info.list.Sum(o => o.payableamt).ToString("f2")).SubStringByCharRight(allowStringLength - 16) + "\n");
                strList.Add(("总销售额(不含退)" + info.list.Sum(o => o.saleqty).ToString()).SubStringByCharRight(16) + ("金额" + info.list.Sum(o => o.saleamt).ToString("f2")).SubStringByCharRight(allowStringLength - 16) + "\n");
                strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");

                strList.Add("支付方式指标" + "\n");
                // This loop has no skip, so every payment method appears here with its sale and
                // refund amounts added. For example, saleamt 50 and resaleamt 5 print 55.00.
                foreach (var item in info.list)
                {
                    strList.Add(item.payway + " " + (item.saleamt + item.resaleamt).ToString("f2") + "\n");
                }
                strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");
            }
            // These totals sit outside the null check, so they still print from info.sumdata when
            // info.list is null.
            strList.Add("合计(含退)" + info.sumdata.saleamt.ToString("f2") + "\n");
            strList.Add("应缴现金" + info.sumdata.payableamt.ToString("f2") + "\n");
            strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");
            // END

            strList.Add("\n");

            // =================按交易类型（销售数量）统计==================
            int allStringLength2 = 8;
            int allStringLength3 = 8;
            // Name column width is 42 - 8 - 8 = 26, which leaves 8 characters each for quantity
            // and amount in the tables below.
            int wordLenth = allowStringLength - allStringLength2 - allStringLength3;

            // Only a flag value of exactly 1 enables this table. A null or empty prolist
            // suppresses it as well, header included.
            if (info.isprintpro == 1 && info.sumdata.prolist != null && info.sumdata.prolist.Count > 0)
            {
                strList.Add("■按交易类型统计" + "\n");
                strList.Add("商品名称".SubStringByCharRight(wordLenth) + "数量".SubStringByCharLeft(allStringLength2) + "金额".SubStringByCharLeft(allStringLength3) + "\n");
                strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");

                // Running total of the amounts printed in this table only, so it can differ from
                // info.sumdata.saleamt.
                decimal saleamt = 0;

                foreach (var item in info.sumdata.prolist)
                {
                    // Zero-quantity rows are neither printed nor added to the total. Negative
                    // quantities still pass.
                    if (item.qty == 0)
                    {
                        continue;
                    }

                    // The 0.## format drops trailing zeros, so 2.50 prints as 2.5 and 3.00 as 3,
                    // while the total below uses f2.
                    strList.Add(item.productname.SubStringByCharRight(wordLenth) + item.qty.ToString("0.##").SubStringByCharLeft(allStringLength2) + item.rramt.ToString("0.##").SubStringByCharLeft(allStringLength3) + "\n");

                    //金额合计
                    saleamt += item.rramt;
                }
                // No newline here, so this label and the amount added next print as one line.
                strList.Add("合计");
                strList.Add(" " + saleamt.ToString("f2") + "\n");
                strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");
            }
            // END

            // =================按会员类型（销售数量）统计==================
            if (info.isprinttype == 1 && info.sumdata.protypelist != null && info.sumdata.protypelist.Count > 0)
            {

                strList.Add("■按会员类型统计" + "\n");
                strList.Add("会员类型".SubStringByCharRight(wordLenth) + "数量".SubStringByCharLeft(allStringLength2) + "金额".SubStringByCharLeft(allStringLength3) + "\n");

                decimal saleamt = 0;

                // Follows the same rules as the product table: zero-quantity member types are
                // skipped and left out of the total.
                foreach (var item in info.sumdata.protypelist)
                {
                    if (item.qty == 0)
                    {
                        continue;
                    }
                    strList.Add(item.typename.SubStringByCharRight(wordLenth) + item.qty.ToString("0.##").SubStringByCharLeft(allStringLength2) + item.rramt.ToString("0.##").SubStringByCharLeft(allStringLength3) + "\n");

                    //金额合计
                    saleamt += item.rramt;

                }
                strList.Add("合计");
                strList.Add(" " + saleamt.ToString("f2") + "\n");
                strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");

            }
            // END

            // =================退货商品==================
            if (info.isprintreturnpro == 1 && info.sumdata.returnprolist != null && info.sumdata.returnprolist.Count > 0)
            {
                // Returned items use the product table layout, and their rramt values are summed
                // into this section's own total.
                strList.Add("■退货商品信息" + "\n");
                strList.Add("商品名称".SubStringByCharRight(wordLenth) + "数量".SubStringByCharLeft(allStringLength2) + "金额".SubStringByCharLeft(allStringLength3) + "\n");

                decimal saleamt = 0;

                foreach (var item in info.sumdata.returnprolist)
                {
                    if (item.qty == 0)
                    {
                        continue;
                    }

                    strList.Add(item.productname.SubStringByCharRight(wordLenth) + item.qty.ToString("0.##").SubStringByCharLeft(allStringLength2) + item.rramt.ToString("0.##").SubStringByCharLeft(allStringLength3) + "\n");

                    //金额合计
                    saleamt += item.rramt;

                }
                strList.Add("合计");
                strList.Add(" " + saleamt.ToString("f2") + "\n");
                strList.Add(string.Empty.SubStringByCharRight(allowStringLength - 2) + "\n");
            }
            // END

            return strList;
        }
    }
}
