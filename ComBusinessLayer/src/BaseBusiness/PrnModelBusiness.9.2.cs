/*
 * Turns sale detail rows that carry a cooking note containing "#" into printed lines, once for the
 * receipt builder and once for the kitchen builder. Both methods first merge rows that share
 * product, spec and note, summing quantity and amount. They then group the merged rows by combid,
 * each group sorted by combflag from high to low, and append quantity, spec, price and amount
 * text. The printed widths depend on whether LisLeftMoren equals "1". Both read the shared fields
 * LisLeftMoren, ProductShortLen, ProductLen and SpecLen.
 */
using Models;
using Models.DtoModels;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows;
using System.Data.OleDb;
using System.Linq;
using ComBusinessLayer;
using ComBusinessLayer.IBaseBusiness;
using System.Net.Http;
using System.Collections.Generic;
using System;
using System.Text;
using System.Windows.Documents; 

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// Writes the cook-note lines for the receipt into builder; the kitchen variant below
        /// differs only in its filter and target builder.
        /// </summary>
        private void GetCookTextSalePrint(List<t_sale_detail_tmpDto> SlaeList, StringBuilder builder, int ShortLen)
        {
            // Rows are merged only when productid, specid and cooktext all match. For example,
            // rows with qty 1 and 2 and rramt 10 and 20 become one row with qty 3 and rramt 30.
            var queryCook = (from c in SlaeList
                             where c.cooktext.Contains("#")
                             group c by new { c.productid, c.specid, c.cooktext } into a
                             select new t_sale_detail_tmpDto
                             {
                                 productid = a.Key.productid,
                                 specid = a.Key.specid,
                                 cooktext = a.Key.cooktext,
                                 rrprice = a.Min(c => c.rrprice),
                                 productname = a.Min(c => c.productname),
                                 specname = a.Min(c => c.specname),
                                 qty = a.Sum(c => c.qty),
                                 combflag = a.Min(c => c.combflag),
                                 combid = a.Min(c => c.combid),
                                 rramt = a.Sum(c => c.rramt)
                             }).ToList();

            // With no "#" notes, nothing is appended to builder.
            if (queryCook.Count > 0)
            {
                // Within each combid group, rows are ordered by combflag descending, so the row
                // with the highest flag prints first.
                var queryComboCook = (from i in queryCook
                                      group i by i.combid into g
                                      let sortedGroup = (from i in g
                                                         orderby i.combflag descending
                                                         select i)
                                      select sortedGroup);
                foreach (var item in queryComboCook)
                {
                    // Starts true for each combo group and is cleared once any detail in the group
                    // is written.
                    bool isNomarl = true;
                    foreach (var detail in item)
                    {
                        if (detail.cooktext.Contains("#"))
                        {
                            // The product name and the cook note are written first, then
                            // the line ends.
                            if (LisLeftMoren != "1")
                            {
                                builder.Append(PrnString(detail.productname, ProductShortLen));
                            }
                            else
                            {
                                builder.Append(PrnString(detail.productname, ProductLen));
                            }
                            builder.AppendLine(PrnString(detail.cooktext, ProductLen));
                            // Quantity uses "#0.#", so 3 prints as "3" and 1.5 prints as "1.5".
                            // The spec text then follows on the same line.
                            builder.Append("  " + detail.qty.ToString("#0.#"));
                            builder.AppendLine(PrnString(detail.specname, SpecLen));
                            // When LisLeftMoren is "1", price and amount use widths 6 and 7
                            // instead of 5 and 6. A value like 12 is formatted as "12.0" by
                            // "0.0#".
                            if (LisLeftMoren != "1")
                            {
                                builder.Append(PrnString(detail.rrprice.ToString("0.0#"), 5));
                                builder.AppendLine(PrnString(detail.rramt.ToString("0.0#"), 6));
                            }
                            else
                            {
                                builder.Append(PrnString(detail.rrprice.ToString("0.0#"), 6));
                                builder.AppendLine(PrnString(detail.rramt.ToString("0.0#"), 7));
                            }

                            isNomarl = false;
                        }
                    }
                    // Every merged row already contains "#", so each combid group clears the flag
                    // and the loop goes on to the next group.
                    if (!isNomarl)
                    {
                        continue;
                    }
                }
            }

        }

        /// <summary>
        /// Writes the same layout to builder2 for the kitchen ticket.
        /// </summary>
        private void GetKitchenCookPrint(List<t_sale_detail_tmpDto> SlaeList, StringBuilder builder2, int ShortLen)
        {
            // Also drops rows whose productid equals Constants.TempProductID, so those items never
            // appear on the kitchen ticket even when they have a "#" note.
            var queryCook = (from c in SlaeList
                             where c.cooktext.Contains("#") && c.productid != Constants.TempProductID
                             group c by new { c.productid, c.specid, c.cooktext } into a
                             select new t_sale_detail_tmpDto
                             {
                                 productid = a.Key.productid,
                                 specid = a.Key.specid,
                                 cooktext = a.Key.cooktext,
                                 rrprice = a.Min(c => c.rrprice),
                                 productname = a.Min(c => c.productname),
                                 specname = a.Min(c => c.specname),
                                 qty = a.Sum(c => c.qty),
                                 combflag = a.Min(c => c.combflag),
                                 combid = a.Min(c => c.combid),
                                 rramt = a.Sum(c => c.rramt)
                             }).ToList();

            if (queryCook.Count > 0)
            {
                // The combid grouping and combflag ordering match the receipt method, so both
                // outputs list the same group in the same order.
                var queryComboCook = (from i in queryCook
                                      group i by i.combid into g
                                      let sortedGroup = (from i in g
                                                         orderby i.combflag descending
                                                         select i)
                                      select sortedGroup);
                foreach (var item in queryComboCook)
                {
                    bool isNomarl = true;
                    foreach (var detail in item)
                    {
                        if (detail.cooktext.Contains("#"))
                        {
                            if (LisLeftMoren != "1")
                            {
                                builder2.Append(PrnString(detail.productname, ProductShortLen));
                            }
                            else
                            {
                                builder2.Append(PrnString(detail.productname, ProductLen));
                            }
                            builder2.AppendLine(PrnString(detail.cooktext, ProductLen));
                            // Same quantity and spec line as the receipt, but appended to
                            // builder2.
                            builder2.Append("  " + detail.qty.ToString("#0.#"));
                            builder2.AppendLine(PrnString(detail.specname, SpecLen));
                            if (LisLeftMoren != "1")
                            {
                                builder2.Append(PrnString(detail.rrprice.ToString("0.0#"), 5));
                                builder2.AppendLine(PrnString(detail.rramt.ToString("0.0#"), 6));
                            }
                            else
                            {
                                builder2.Append(PrnString(detail.rrprice.ToString("0.0#"), 6));
                                builder2.AppendLine(PrnString(detail.rramt.ToString("0.0#"), 7));
                            }

                            isNomarl = false;
                        }
                    }
                    // Goes on to the next combid group, as in the receipt method.
                    if (!isNomarl)
                    {
                        continue;
                    }
                }
            }

        }
    }
}
