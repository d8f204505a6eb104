/*
 * Turns a shift-handover header and its per-payment-type detail rows into the ordered text lines
 * for the middle of a handover receipt, ending with a closing line. GetMiddlePrintInfo goes
 * through the rows in fixed sections: cash, then item types 2 to 8, then recharge, stored value, a
 * per-payway breakdown, and finally payable, recharge, reservation, stored-value and received
 * amounts. Counts and amounts for the rows come from the detail list. The header supplies recharge
 * totals, stored-value deduction and refund, member principal and gift amounts, and the receipts
 * total. Two-column lines split the configured width into a label column and an amount column.
 */
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// 设置中间打印的内容
        /// </summary>
        /// <returns></returns>
        public List<string> GetMiddlePrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list, int itmplinewords = 42)
        {
            // Callers get an empty list, never null, when there are no detail rows, because every
            // section sits inside the count check below.
            List<string> list_print = new List<string>();
            if (list.Count > 0)
            {

                #region 填写零售信息  可配置一行打印宽度

                // The default of 42 gives a left column of 22 and a right column of 20. A width of
                // 32 or less keeps the left column at 16, so 32 gives 16 and 16.
                int lenth = itmplinewords;//一行长度
                var oneFormatStr = 16;//字符串格式化位数
                if (itmplinewords > 32)
                {
                    oneFormatStr = 22;
                }//标准格式化位数

                #region 规则: 明细金额统计

                //现金：单数  7（3位）   金额  100.00
                //-----------------------------------
                var detail_xj = list.FindAll(m => m.itype == Constants.ITYPE_XJ);
                // Only rows with a positive sale or return bill count get their own lines. The
                // subtotal lines after the loop still sum every cash row, including the skipped
                // ones.
                if (detail_xj.Count > 0)
                {
                    foreach (var m in detail_xj)
                    {
                        if ((m.billnum + m.rebillnum) > 0)
                        {
                            list_print.Add(m.payway + "笔数和金额\n");
                            if (m.billnum > 0)//正|单
                            {
                                list_print.Add(StringExtensions.SubStringByCharRight("正单:" + m.billnum.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("金额:" + m.saleamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                            }

                            if (m.rebillnum > 0)//正|退
                            {
                                list_print.Add(StringExtensions.SubStringByCharRight("退单:" + m.rebillnum.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("金额:" + m.resaleamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                            }
                        }

                    }
                    // Separator lines and single-column lines use lenth - 2 rather than the full
                    // width.
                    list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                    list_print.Add(StringExtensions.SubStringByCharRight("小计单数:", oneFormatStr, "") + StringExtensions.SubStringByCharRight("合计:" + detail_xj.Sum(m => m.saleamt).ToString("F2"), lenth - oneFormatStr, "") + "\n");
                    list_print.Add(StringExtensions.SubStringByCharRight("合计单数:" + detail_xj.Sum(m => m.billnum).ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("合计:" + detail_xj.Sum(m => m.saleamt).ToString("F2"), lenth - oneFormatStr, "") + "\n");
                    list_print.Add(StringExtensions.SubStringByCharRight("退货单数:" + detail_xj.Sum(m => m.rebillnum).ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("合计:" + detail_xj.Sum(m => m.resaleamt).ToString("F2"), lenth - oneFormatStr, "") + "\n");
                    list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                }
                //支付宝：单数  24（4位）   金额  1824.40
                //------------------------------------
                int[] array = new int[] { 2, 3, 4, 5, 6, 7, 8 };
                for (int l = 0; l < array.Length; l++)
                {
                    var itype = array[l];
                    var inary = list.FindAll(m => m.itype == itype);
                    if (inary.Count > 0)
                    {
                        // A type's block is printed when at least one of its rows has isdraw and
                        // sumstandard both 0. Once that holds, every row of the type is listed,
                        // including rows that fail this test.
                        if (inary.Any(p => p.isdraw == 0 && p.sumstandard == 0))
                        {
                            var itypeText = inary[0].itypeText;
                            list_print.Add(itypeText + "笔数和金额\n");
                            foreach (var m in inary)
                            {
                                // Rows with zero sale, gift and return amounts are left out of the
                                // per-row lines but still count in the totals below.
                                if ((m.saleamt == decimal.Zero) && (m.givemoney == decimal.Zero) && (m.resaleamt == decimal.Zero))
                                {
                                    continue;
                                }

                                // A row with a gift amount puts the gift in the right-hand column.
                                // Otherwise the payway and its net figure take one full-width
                                // column. For example, saleamt 100 and resaleamt 20 print the
                                // payway followed by 120.00.
                                if (m.givemoney > decimal.Zero)//-有赠送时统计中间有新的一行金额和赠送信息
                                {
                                    //零售
                                    list_print.Add(StringExtensions.SubStringByCharRight(m.payway + (m.saleamt + m.resaleamt).ToString("F2"), oneFormatStr, "") + StringExtensions.SubStringByCharRight("赠送金额:" + m.givemoney.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                                }
                                else//-正常没有赠送时
                                {
                                    list_print.Add(StringExtensions.SubStringByCharRight(m.payway + (m.saleamt + m.resaleamt).ToString("F2"), lenth - 2, "") + "\n");
                                }
                            }
                            list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                            // These count lines use salecnt and resalecnt, not the billnum and
                            // rebillnum used in the cash block. The return-count line is added
                            // only when that sum is non-zero.
                            list_print.Add(string.Format("{0}正笔数:{1},", itypeText, inary.Sum(m => m.salecnt)));
                            if (inary.Sum(m => m.resalecnt) != 0M)
                            {
                                list_print.Add(string.Format("{0}退笔数:{1},", itypeText, inary.Sum(m => m.resalecnt)));
                            }

                            // The amount sums only saleamt and is formatted with decimal's default
                            // ToString, not F2.
                            list_print.Add(string.Format("{0}金额:{1}\n", itypeText, inary.Sum(m => m.saleamt)));
                            list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                        }
                    }
                }
                #endregion

                #region 规则:充值支付统计
                // A row matches recharge if either isdraw or sumstandard is 103. The same row may
                // also appear in the item-type and payway sections.
                var recharge = list.FindAll(m => m.isdraw == 103 || m.sumstandard == 103);
                if (recharge.Count > 0)
                {
                    list_print.Add("----------充值----------\n");
                    foreach (var m in recharge)
                    {
                        if ((m.billnum + m.rebillnum) > 0)
                        {
                            list_print.Add(m.payway + "笔数和金额\n");
                            if (m.billnum > 0)//正|单
                            {
                                list_print.Add(StringExtensions.SubStringByCharRight("正单:" + m.billnum.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("金额:" + m.saleamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                            }

                            if (m.rebillnum > 0)//正|退
                            {
                                list_print.Add(StringExtensions.SubStringByCharRight("退单:" + m.rebillnum.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("金额:" + m.resaleamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                            }
                        }
                    }
                    list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                    // The recharge count and amount on this line come from the header's reservecnt
                    // and reserveamt, not from summing the recharge rows listed above.
                    list_print.Add(StringExtensions.SubStringByCharRight("充值笔数:" + info.reservecnt.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("充值金额:" + info.reserveamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                    list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                }
                #endregion

                #region 规则:储值支付统计
                var deposit = list.FindAll(m => m.isdraw == 104 || m.sumstandard == 104);
                // The stored-value section also appears with no matching rows when the header has
                // a non-zero deduction or refund amount. In that case only the deduction and
                // refund line and a separator are printed.
                if ((deposit.Count > 0) || (info.depositdedamt != decimal.Zero) || (info.lastdepositremamt != decimal.Zero))
                {
                    list_print.Add("---------储值--------\n");
                    if (deposit.Count > 0)
                    {
                        foreach (var m in deposit)
                        {
                            if ((m.billnum + m.rebillnum) > 0)
                            {
                                list_print.Add(m.payway + "笔数和金额\n");
                                if (m.billnum > 0)//正|单
                                {
                                    list_print.Add(StringExtensions.SubStringByCharRight("正单:" + m.billnum.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("金额:" + m.saleamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                                }

                                if (m.rebillnum > 0)//正|退
                                {
                                    list_print.Add(StringExtensions.SubStringByCharRight("退单:" + m.rebillnum.ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("金额:" + m.resaleamt.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                                }
                            }
                        }
                        list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");

                        //合计储值支出
                        list_print.Add("合计储值支出\n");
                        // These totals sum over every stored-value row, including rows skipped
                        // above because their bill counts were zero.
                        list_print.Add(StringExtensions.SubStringByCharRight("合计单数:" + deposit.Sum(m => m.billnum).ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("合计:" + deposit.Sum(m => m.saleamt).ToString("F2"), lenth - oneFormatStr, "") + "\n");
                        list_print.Add(StringExtensions.SubStringByCharRight("退货单数:" + deposit.Sum(m => m.rebillnum).ToString(), oneFormatStr, "") + StringExtensions.SubStringByCharRight("合计:" + deposit.Sum(m => m.resaleamt).ToString("F2"), lenth - oneFormatStr, "") + "\n");

                    }

                    // The deduction amount printed here is the same depositdedamt that is
                    // subtracted from the received amount at the end.
                    list_print.Add("储值冲抵小票金额:" + info.depositdedamt.ToString("F2") + "," + "储值退款金额:" + info.lastdepositremamt.ToString("F2") + ",");
                    list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                }
                #endregion

                #region 规则：支付方式统计
                // Groups are keyed by the payway string, so two rows with the same text but
                // different paywayid fall into one group. Every group has at least one row, so the
                // later count check always passes.
                var paywaynary = System.Linq.Enumerable.ToList(list.GroupBy(m => m.payway));
                if (paywaynary.Count > 0)
                {
                    list_print.Add("---------支付方式--------\n");
                    foreach (var x in paywaynary)
                    {
                        var inway = list.FindAll(m => m.payway == x.Key);
                        if (inway.Count > 0)
                        {
                            // Each payway line shows the sum of saleamt plus resaleamt over its
                            // rows. For example, rows with saleamt 50 and 30 and resaleamt 0 and
                            // 10 give 90.00.
                            list_print.Add(inway[0].payway + "金额:" + inway.Sum(m => m.saleamt + m.resaleamt).ToString("F2") + ",");
                            // The group's paywayid is taken from its first row. For the
                            // member-payment id, the principal and gift split comes from header
                            // totals and is shown only if either is positive.
                            if (inway[0].paywayid == Constants.PAY_VIP)//会员消费
                            {
                                if (info.salecapitalmoney > decimal.Zero || info.salegivemoney > decimal.Zero)
                                {
                                    list_print.Add(StringExtensions.SubStringByCharRight("本金:" + info.salecapitalmoney.ToString("F2"), oneFormatStr, "") + StringExtensions.SubStringByCharRight("赠送:" + info.salegivemoney.ToString("F2"), lenth - oneFormatStr, "") + "\n");
                                }
                            }

                        }
                    }
                    // The retail total printed here is the header's totalreceipts, not a sum of
                    // the payway lines above.
                    list_print.Add("零售收入合计:" + info.totalreceipts.ToString("F2")+ ",");
                }
                // This separator is added even when the payway section adds nothing.
                list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                #endregion

                //应付金额及充值金额
                list_print.Add(StringExtensions.SubStringByCharRight("应付金额:" + info.payableamt.ToString(), lenth - 2, "") + "\n");
                // The payable and recharge-submitted lines are always printed, even when the
                // values are zero. The payable amount uses decimal's default formatting.
                list_print.Add(StringExtensions.SubStringByCharRight("充值金额:" + info.rechargesubmitamt.ToString("F2"), lenth - 2, "") + "\n");

                //预约消费|储值消费金额
                if (info.reservepayamt != decimal.Zero)
                {
                    // Reservation and stored-value consumption lines appear only when their header
                    // values are non-zero.
                    list_print.Add("预约消费:" + info.reservepayamt.ToString("F2") + ",");
                }

                if (info.depositpayableamt != decimal.Zero)
                {
                    list_print.Add("储值消费:" + info.depositpayableamt.ToString("F2") + ",");
                }

                //计算实收金额
                var receivableamt = list.Sum(m => m.saleamt) - info.depositdedamt;
                list_print.Add("实收金额:" + receivableamt.ToString("F2") + ",");
                list_print.Add(StringExtensions.SubStringByCharRight(string.Empty, lenth - 2, "-") + "\n");
                // The closing line is always the last entry of a non-empty result.
                list_print.Add("---------谢谢光临--------\n");

                #endregion
            }
            // Lines keep the order in which they were added, and most end with a line break.
            return list_print;
        }
    }
}
