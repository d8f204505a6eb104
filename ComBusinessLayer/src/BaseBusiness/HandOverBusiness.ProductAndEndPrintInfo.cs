/*
 * Turns handover data into the plain text lines a receipt printer prints, one string per line,
 * sized to a line width the caller gives. GetProductPrintInfo lays out up to four optional item
 * sections. Each section has a title, a column header, a dash rule, rows for non-zero quantities
 * and a total. GetEndPrintInfo adds the closing lines, and the two full builders join header,
 * middle, product and end lines in that fixed order. The only shared state read is the
 * SaleTotalTypePrint system parameter, which switches the gift section to rows grouped under
 * category headings.
 */
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.ReportModels;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System.Speech.Synthesis;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 交班业务类
    /// </summary>
    public partial class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// 构建产品转储小票打印信息
        /// </summary>
        public List<string> GetProductPrintInfo(List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {
            int itemlinewords = itmplinewords;
            int nameWords = 16;
            int qtyWords = 8;
            int amtWords = 8;
            // The starting 16 is always overwritten: the name column takes what the quantity and
            // amount columns leave. The default width 42 gives 42 - 8 - 8 = 26 and a 32-wide
            // printer gives 16, while widths below 16 give a negative value.
            nameWords = itemlinewords - qtyWords - amtWords;
            List<string> list = new List<string>();
            // Each section is printed only when its list is non-null and non-empty. A list whose
            // rows all have zero quantity still prints its title, header, rule and a zero total.
            if (prolist != null && prolist.Count > 0)
            {
                list.Add("【赠送出货-OUT】\n");
                list.Add("名称".SubStringByCharRight(nameWords) + "数量".SubStringByCharLeft(qtyWords) + "金额".SubStringByCharLeft(amtWords) + "\n");
                // The rule is given a width two below the line width, 40 at the default 42, and
                // the same rule closes every section.
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
                // sumAmt adds up rramt of printed rows only, so the total line below reports an
                // amount sum, not a count of items.
                decimal sumAmt = 0;
                // When the parameter is "1", gift rows are printed under category subheadings; any
                // other value prints them as a flat list in input order.
                if (CommBusiness.mSystemParam.SaleTotalTypePrint == "1")
                {
                    // LINQ GroupBy keeps keys in the order they first appear, so categories print
                    // in the order their first row occurs in prolist.
                    var tmList = prolist.GroupBy(p => new { p.typeid, p.typename }).Select(g => g.Key).ToList();
                    foreach (var tm in tmList)
                    {
                        List<HandOverProTypeDto> ptmList = prolist.FindAll(p => p.typeid == tm.typeid);
                        // A category whose rows sum to zero quantity is skipped entirely, heading
                        // included, so no empty heading is printed.
                        if (ptmList.Sum(p => p.qty) == 0)
                        {
                            continue;
                        }
                        list.Add(tm.typename.SubStringByCharRight(nameWords) + "\n");
                        foreach (var p in ptmList)
                        {
                            // Rows with zero quantity are left out here as in every section, and
                            // they add nothing to the total.
                            if (p.qty == 0)
                            {
                                continue;
                            }

                            // A non-blank spec is appended in parentheses to the product name, so
                            // "Cola" with spec "500ml" becomes "Cola(500ml)". The combined text is
                            // then fitted to the name column.
                            string spc = "";
                            if (!string.IsNullOrWhiteSpace(p.spec))
                            {
                                spc = "(" + p.spec + ")";
                            }
                            // The name goes through SubStringByCharRight at nameWords, while
                            // quantity and amount use their default ToString and go through
                            // SubStringByCharLeft at 8 each.
                            list.Add((p.productname + spc).SubStringByCharRight(nameWords) + p.qty.ToString().SubStringByCharLeft(qtyWords) + (p.rramt).ToString().SubStringByCharLeft(amtWords) + "\n");
                            sumAmt += p.rramt;
                        }
                    }
                }
                else
                {
                    // The flat layout walks prolist in its given order with no category headings,
                    // applying the same zero-quantity skip and spec suffix as the grouped layout.
                    foreach (var p in prolist)
                    {
                        if (p.qty == 0)
                        {
                            continue;
                        }
                        string spc = "";
                        if (!string.IsNullOrWhiteSpace(p.spec))
                        {
                            spc = "(" + p.spec + ")";
                        }
                        list.Add((p.productname + spc).SubStringByCharRight(nameWords) + p.qty.ToString().SubStringByCharLeft(qtyWords) + (p.rramt).ToString().SubStringByCharLeft(amtWords) + "\n");
                        sumAmt += p.rramt;
                    }
                }
                list.Add("\n");
                list.Add("数量：" + sumAmt.ToString() + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
            }
            // The delivery section prints one row per category, showing typename only, with no
            // product name or spec.
            if (proTypeList != null && proTypeList.Count > 0)
            {
                list.Add("【外卖配送分类-OUT】\n");
                list.Add("名称".SubStringByCharRight(nameWords) + "数量".SubStringByCharLeft(qtyWords) + "金额".SubStringByCharLeft(amtWords) + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
                decimal sumAmt = 0;
                foreach (var p in proTypeList)
                {
                    if (p.qty == 0)
                    {
                        continue;
                    }
                    list.Add(p.typename.SubStringByCharRight(nameWords) + p.qty.ToString().SubStringByCharLeft(qtyWords) + p.rramt.ToString().SubStringByCharLeft(amtWords) + "\n");
                    sumAmt += p.rramt;
                }
                list.Add("\n");
                list.Add("数量：" + sumAmt.ToString() + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
            }
            // Returns and gifts given back follow the same row layout as the flat gift list; they
            // differ only in title and total label.
            if (returnProList != null && returnProList.Count > 0)
            {
                list.Add("【退货-IN】\n");
                list.Add("名称".SubStringByCharRight(nameWords) + "数量".SubStringByCharLeft(qtyWords) + "金额".SubStringByCharLeft(amtWords) + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
                decimal sumAmt = 0;
                foreach (var p in returnProList)
                {
                    if (p.qty == 0)
                    {
                        continue;
                    }

                    string spc = "";
                    if (!string.IsNullOrWhiteSpace(p.spec))
                    {
                        spc = "(" + p.spec + ")";
                    }
                    list.Add((p.productname + spc).SubStringByCharRight(nameWords) + p.qty.ToString().SubStringByCharLeft(qtyWords) + p.rramt.ToString().SubStringByCharLeft(amtWords) + "\n");
                    sumAmt += p.rramt;
                }
                list.Add("\n");
                list.Add("退货数量：" + sumAmt.ToString() + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
            }
            if (presentProList != null && presentProList.Count > 0)
            {
                list.Add("【赠送归还-IN】\n");
                list.Add("名称".SubStringByCharRight(nameWords) + "数量".SubStringByCharLeft(qtyWords) + "金额".SubStringByCharLeft(amtWords) + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");
                decimal sumAmt = 0;
                foreach (var p in presentProList)
                {
                    if (p.qty == 0)
                    {
                        continue;
                    }
                    string spc = "";
                    if (!string.IsNullOrWhiteSpace(p.spec))
                    {
                        spc = "(" + p.spec + ")";
                    }
                    list.Add((p.productname + spc).SubStringByCharRight(nameWords) + p.qty.ToString().SubStringByCharLeft(qtyWords) + p.rramt.ToString().SubStringByCharLeft(amtWords) + "\n");
                    sumAmt += p.rramt;
                }
                list.Add("\n");
                list.Add("归还数量：" + sumAmt.ToString() + "\n");
                list.Add(("").SubStringByCharRight(itemlinewords - 2, "-") + "\n");

            }
            // Sections always appear in the fixed order gifts out, delivery, returns, gifts back,
            // and a null or empty list just drops its section.
            return list;
        }

        /// <summary>
        /// 构建交班小票打印信息
        /// </summary>
        public List<string> GetEndPrintInfo(t_sale_jkdDto info, int itmplinewords = 42)
        {
            // The info argument is not read here, so the output depends only on the width.
            int itemlinewords = itmplinewords;
            List<string> list = new List<string>();
            list.Add("".SubStringByCharCenter(itemlinewords - 2, " ", 1) + "\n");
            // At 36 characters or fewer, three label lines follow the leading centred line, so a
            // 32-wide printer gets four lines while the default 42 gets just one.
            if (itemlinewords <= 36)
            {
                list.Add("合计交款： ".SubStringByCharCenter(itemlinewords - 2, " ", 1) + "\n");
                list.Add("收支核对： ".SubStringByCharCenter(itemlinewords - 2, " ", 1) + "\n");
                list.Add("应结余额： ".SubStringByCharCenter(itemlinewords - 2, " ", 1) + "\n");
            }
            return list;
        }

        /// <summary>
        /// 重打交班小票打印
        /// </summary>
        public List<string> GetJKDHistoryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list, List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {
            List<string> printList = new List<string>();
            // Parts are joined in a fixed order: header, middle block built from the detail list,
            // product sections, then end lines, all at the same width.
            printList.AddRange(this.GetHeaderPrintInfo(info, 2, itmplinewords));
            printList.AddRange(this.GetMiddlePrintInfo(info, list, itmplinewords));
            printList.AddRange(this.GetProductPrintInfo(prolist, proTypeList, returnProList, presentProList, itmplinewords));
            printList.AddRange(this.GetEndPrintInfo(info, itmplinewords));
            return printList;
        }
        /// <summary>
        /// Builds the business-summary receipt from the same inputs as the reprint. It differs only
        /// in passing 3 instead of 2 to GetHeaderPrintInfo, so both receipts share the same middle,
        /// product and end lines.
        /// </summary>
        public List<string> GetBusinessSummaryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list, List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {
            List<string> printList = new List<string>();
            printList.AddRange(this.GetHeaderPrintInfo(info, 3, itmplinewords));
            printList.AddRange(this.GetMiddlePrintInfo(info, list, itmplinewords));
            printList.AddRange(this.GetProductPrintInfo(prolist, proTypeList, returnProList, presentProList, itmplinewords));
            printList.AddRange(this.GetEndPrintInfo(info, itmplinewords));
            return printList;
        }
    }
}
