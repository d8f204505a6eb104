/*
 * Turns handover data into a list of receipt text lines sized to a given characters-per-line
 * width. GetProductPrintInfo writes up to four sections (sold items, category totals, returns,
 * free items), and each section has its own header, rows and running total. GetEndPrintInfo adds
 * the remark footer. The two public assemblers join the header, middle, product and footer blocks
 * in that fixed order. The only shared state they read is CommBusiness.mSystemParam, which decides
 * whether sold items are grouped by category.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.ClientModels;
using Models.DtoModels;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness : IHandOverBusiness
    {
        public List<string> GetProductPrintInfo(List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {
            // lineLength is the full paper width in characters. The quantity and amount columns
            // take 8 each, and the name column gets the rest: with the default 42, length is 42 -
            // 8 - 8 = 26.
            var lineLength = itmplinewords;
            var n2 = 8;
            var n3 = 8;
            var length = lineLength - n2 - n3;
            var lines = new List<string>();
            // A null or empty list skips its whole section, header included. A list whose rows all
            // have zero quantity still prints its header and a total of 0.
            if (prolist != null && prolist.Count > 0)
            {
                lines.Add(@"销售商品");
                lines.Add(@"商品名称".SubStringByCharRight(length) + @"数量".SubStringByCharLeft(n2) + @"合计".SubStringByCharLeft(n3) + "\n");
                // The separator line is built two characters narrower than the paper width, and
                // every section uses the same rule.
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
                // Only rows with a nonzero quantity add their rramt here. The printed total
                // therefore always equals the sum of the rows shown.
                decimal rTotal = default;
                // When the system parameter selects category grouping, each category gets a name
                // line and its items are printed under it. Otherwise items print flat, in list
                // order.
                if (CommBusiness.mSystemParam.SaleTotalTypePrint == CommConstantHelper.总计打印_类型相同汇总)
                {
                    // Distinct category code/name pairs are kept in the order they first appear in
                    // prolist, so categories print in that order.
                    foreach (var b in prolist.GroupBy(x => new { x.typecode, x.typename }).Select(x => new { x.Key.typecode, x.Key.typename }))
                    {
                        // The items are matched on typecode alone, not on the name.
                        var plist = prolist.FindAll(x => x.typecode == b.typecode);
                        // A category is left out entirely when its quantities sum to zero. For
                        // example, rows of +2 and -2 give a sum of 0, so neither row prints, even
                        // though each row alone is nonzero.
                        if (plist.Sum(x => x.qty) != decimal.Zero)
                        {
                            lines.Add(@b.typename.SubStringByCharRight(length) + "\n");
                            foreach (var t in plist)
                            {
                                // Zero-quantity items inside a printed category are still skipped
                                // one by one.
                                if (t.qty != decimal.Zero)
                                {
                                    lines.Add(@t.productname.SubStringByCharRight(length) + t.qty.ToString().SubStringByCharLeft(n2) +
                                              t.rramt.ToString().SubStringByCharLeft(n3) +"\n");
                                    rTotal += t.rramt;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In the ungrouped path, each nonzero row prints with name, quantity and
                    // amount in the same three columns as the grouped path.
                    foreach (var h in prolist)
                    {
                        if (h.qty != decimal.Zero)
                        {
                            lines.Add(@h.productname.SubStringByCharRight(length) + h.qty.ToString().SubStringByCharLeft(n2) +
                                      h.rramt.ToString().SubStringByCharLeft(n3) +"\n");
                            rTotal += h.rramt;
                        }
                    }
                }
                // The blank line separates the item rows from the section total that follows.
                lines.Add("\n");
                lines.Add(@"销售额：" + rTotal.ToString() +"\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
            }

            if (proTypeList != null && proTypeList.Count > 0)
            {
                lines.Add(@"销售分类");
                lines.Add(@"分类名称".SubStringByCharRight(length) + @"数量".SubStringByCharLeft(n2) +
                          @"合计".SubStringByCharLeft(n3) + "\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
                decimal bRTotal = default;
                // The category rows come from proTypeList as given. They are not derived from
                // prolist, so the two totals agree only if the caller supplies matching data.
                foreach (var it in proTypeList)
                {
                    if (it.qty != decimal.Zero)
                    {
                        lines.Add(@it.typename.SubStringByCharRight(length) + it.qty.ToString().SubStringByCharLeft(n2) +
                                  it.rramt.ToString().SubStringByCharLeft(n3) + "\n");
                        bRTotal += it.rramt;
                    }
                }

                lines.Add("\n");
                lines.Add(@"分类合计：" + bRTotal.ToString() + "\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
            }

            if (returnProList != null && returnProList.Count > 0)
            {
                lines.Add(@"销售退货");
                lines.Add(@"商品名称".SubStringByCharRight(length) + @"数量".SubStringByCharLeft(n2) +
                          @"合计".SubStringByCharLeft(n3) + "\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
                decimal cTotal = default;
                // Return rows use the same layout and zero-quantity rule as sold items. Their
                // amounts are summed exactly as stored, with no sign change.
                foreach (var c in returnProList)
                {
                    if (c.qty != decimal.Zero)
                    {
                        lines.Add(@c.productname.SubStringByCharRight(length) + c.qty.ToString().SubStringByCharLeft(n2) +
                                  c.rramt.ToString().SubStringByCharLeft(n3) + "\n");
                        cTotal += c.rramt;
                    }
                }

                lines.Add("\n");
                lines.Add(@"退货合计：" + cTotal.ToString()  + "\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
            }

            if (presentProList != null && presentProList.Count > 0)
            {
                lines.Add(@"赠送商品");
                lines.Add(@"商品名称".SubStringByCharRight(length) + @"数量".SubStringByCharLeft(n2) +
                          @"合计".SubStringByCharLeft(n3) + "\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
                decimal lRTotal = default;
                // Free-item rows are summed into their own total, which is kept apart from the
                // sales total.
                foreach (var d in presentProList)
                {
                    if (d.qty != decimal.Zero)
                    {
                        lines.Add(@d.productname.SubStringByCharRight(length) + d.qty.ToString().SubStringByCharLeft(n2) +
                                  d.rramt.ToString().SubStringByCharLeft(n3) + "\n");
                        lRTotal += d.rramt;
                    }
                }

                lines.Add("\n");
                lines.Add(@"赠送额：" + lRTotal.ToString() + "\n");
                lines.Add("".SubStringByCharRight(lineLength - 2) + "\n");
            }

            return lines;
        }

        public List<string> GetEndPrintInfo(t_sale_jkdDto info, int itmplinewords = 42)
        {
            int lineLength = itmplinewords;
            List<string> lines = new List<string>();
            // The remark label is centred within the same width minus two that the separators use.
            lines.Add("备注：".SubStringByCharCenter(lineLength - 2, 1) + "\n");
            // Only paper 36 characters wide or narrower gets three extra blank lines, which leave
            // room to write under the remark label. At the default 42, just the label line is
            // returned.
            if (lineLength <= 36)
            {
                lines.Add("".SubStringByCharCenter(lineLength - 2, 1) + "\n");
                lines.Add("".SubStringByCharCenter(lineLength - 2, 1) + "\n");
                lines.Add("".SubStringByCharCenter(lineLength - 2, 1) + "\n");
            }
            return lines;
        }

        public List<string> GetJKDHistoryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList,
            List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {
            List<string> lines = new List<string>();
            // The history printout differs from the business summary only in passing 2 rather than
            // 3 as the second argument to GetHeaderPrintInfo.
            lines.AddRange(GetHeaderPrintInfo(info, 2, itmplinewords));
            lines.AddRange(GetMiddlePrintInfo(info, list, itmplinewords));
            // The same width is passed to every block so that all columns and separators line up
            // across the printout.
            lines.AddRange(GetProductPrintInfo(prolist, proTypeList, returnProList, presentProList,itmplinewords));
            lines.AddRange(GetEndPrintInfo(info, itmplinewords));
            return lines;
        }

        public List<string> GetBusinessSummaryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList,
            List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {
            List<string> lines = new List<string>();
            // This passes 3 as the header argument, and everything else is assembled in the same
            // order as the history printout.
            lines.AddRange(GetHeaderPrintInfo(info, 3, itmplinewords));
            lines.AddRange(GetMiddlePrintInfo(info, list, itmplinewords));
            lines.AddRange(GetProductPrintInfo(prolist, proTypeList, returnProList, presentProList, itmplinewords));
            lines.AddRange(GetEndPrintInfo(info, itmplinewords));
            return lines;
        }
    }
}
