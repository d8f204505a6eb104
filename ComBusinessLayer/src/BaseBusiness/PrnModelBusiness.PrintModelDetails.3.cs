/*
 * Builds the ordered list of print lines for a ticket from a stored layout template. It loads the
 * template's detail rows for the current SID and splits them into four sections by tabletype. For
 * each row it reads the property named by the row's field from the matching data object using
 * reflection. It then wraps the text to the paper width with the partial class's
 * PrnItemWordCutAndLine and SplitStrByLen helpers, and emits PrnTicketInfo lines. Output order is
 * an optional title, then section 1, then section 2 as a table with a header and dividers, then
 * sections 3 and 4. The wrapping buffers are shared by all rows and cleared after each row.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// Returns the lines in print order. bpreview suppresses the title, iRepType 11 suppresses
        /// the section-2 table, ilinewords is the characters per printed line, and a null data
        /// object skips its whole section.
        /// </summary>
        public List<PrnTicketInfo> GetPrintModelDetailList(int iRepType, string pcode, string modelname, int ilinewords, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem, bool bpreview = false)
        {
            List<PrnTicketInfo> returnlist = new List<PrnTicketInfo>();

            // Gets active rows for this template code and SID, sorted by section and then sord.
            // Single quotes in pcode are doubled so the value stays inside the SQL literal, and a
            // null pcode is queried as an empty string.
            List<t_print_detailDto> detaillist = DbHelper.ExecuteList<t_print_detailDto>(string.Format(@"select * from t_print_detail where pcode ='{0}' and sid={1} and dbstatus='1'
                                                                                             order by tabletype,sord ", (pcode ?? "").Replace("'", "''"), CommBusiness.GetSID()));
            // The four section lists start empty, so the loops below run zero times for a section
            // with no rows. Rows whose tabletype is not "1" to "4" are never printed.
            List<t_print_detailDto> detailonelist = new List<t_print_detailDto>();
            List<t_print_detailDto> detail2list = new List<t_print_detailDto>();
            List<t_print_detailDto> detail3list = new List<t_print_detailDto>();
            List<t_print_detailDto> detail4list = new List<t_print_detailDto>();

            // These header texts are never reassigned below, so the section-2 header line is made
            // only of what the padding helpers return for empty text.
            string sName = "", sName1 = "", sName2 = "", sName3 = "";
            string sPriceValue = "";
            // Column widths for the section-2 header; the switch on the line width sets them
            // before use.
            int iwordCount = 14;
            int iOnelineNameLen = 6;
            int iOnelineSalenumLen = 6;
            int iOnelineSalePriceLen = 6;
            int iOneLineWords = ilinewords;
            string sValue = "";
            // sValue and byteright go to PrnItemWordCutAndLine by ref on every call, so each call
            // starts from whatever the previous call left in them.
            int byteright = 1;
            string sLineStr = "";
            string sLineStrpre = "";
            // Stays empty; it is the text padded out to a column's width when a shorter column
            // needs extra rows.
            string sFillStr = "";
            List<string> sLine = new List<string>();

            // sOutList holds one list of wrapped segments per column, and biginwordcountlist holds
            // the fill width for the same column index; both are cleared after every template row.
            List<List<string>> sOutList = new List<List<string>>();
            List<string> singleprn = new List<string>();
            List<int> biginwordcountlist = new List<int>() ;
            List<int> manywordcountlist=new List<int>();

            // iRowCount is the number of columns merged side by side. It starts at 1 and is put
            // back to 1 after each row, so every row here is laid out as a single column.
            int iMaxRow = 1;
            int idiffRow = 1;
            int iRowCount = 1;



            // When the query yields null, the result is an empty list with no title.
            if (detaillist != null)
            {
                // The Count check only avoids replacing the empty list; each section keeps its
                // rows ordered by sord.
                if (detaillist.Where(a=>a.tabletype.Equals("1")).Count()> 0)
                {
                    detailonelist = detaillist.Where(a => a.tabletype.Equals("1")).OrderBy(c=>c.sord).ToList();
                }

                if (detaillist.Where(a => a.tabletype.Equals("2")).Count() > 0)
                {
                    detail2list = detaillist.Where(a => a.tabletype.Equals("2")).OrderBy(c => c.sord).ToList();
                }
                if (detaillist.Where(a => a.tabletype.Equals("3")).Count() > 0)
                {
                    detail3list = detaillist.Where(a => a.tabletype.Equals("3")).OrderBy(c => c.sord).ToList();
                }
                if (detaillist.Where(a => a.tabletype.Equals("4")).Count() > 0)
                {
                    detail4list = detaillist.Where(a => a.tabletype.Equals("4")).OrderBy(c => c.sord).ToList();
                }

                // Preview output starts directly with section 1 and has no title line.
                if (!bpreview)
                {
                    PrnTicketInfo prnmodel1 = new PrnTicketInfo();
                    // A blank or whitespace model name falls back to a fixed default title. The
                    // title is centred in a width of 12, not ilinewords, and is the only line with
                    // font 20 and iSolid 1.
                    if (string.IsNullOrWhiteSpace(modelname))
                    {
                        prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("商品消费小票", 12, GlobalStaticConfig.sNoString, 1);
                    }
                    else
                    {
                        prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname, 12, GlobalStaticConfig.sNoString, 1);
                    }
                    prnmodel1.iUnderLine = 0;
                    prnmodel1.iPrnFontNo = 20;
                    prnmodel1.iSolid = 1;
                    prnmodel1.iHeigtTimes = 0;
                    returnlist.Add(prnmodel1);
                }

                // detailonelist is never null here, so only a missing oneitem skips this section.
                if (detailonelist != null && oneitem != null)
                {
                    foreach (t_print_detailDto item in detailonelist)
                    {
                        sLineStr = "";
                        // GetProperty with a name finds only public properties and matches case,
                        // so a field that names no such property on oneitem produces no line at
                        // all.
                        PropertyInfo p = (oneitem.GetType()).GetProperty(item.field);
                        if (p != null)
                        {
                            string sValue1 = "";
                            object ob = p.GetValue(oneitem, null);
                            if (ob != null)
                            {
                                sValue1 = ob.ToString();
                            }
                            // For a row whose label contains the quantity text, the label is left
                            // out and only ":" plus the value is printed, and only when the value
                            // is not blank.
                            if (item.text.Contains("商品数量"))
                            {
                                if (!string.IsNullOrWhiteSpace(sValue1))
                                {
                                    sLineStr = ":" + sValue1;
                                }
                            }
                            else
                            {
                                // For other rows, a blank value or one starting with PrintManyFlag
                                // leaves the line empty instead of printing "label:value".
                                if (!string.IsNullOrWhiteSpace(sValue1) && !sValue1.StartsWith(GlobalStaticConfig.PrintManyFlag))
                                {
                                    sLineStr = item.text + ":" + sValue1;
                                }
                            }
                            PrnTicketInfo prnmodel1 = new PrnTicketInfo();
                            sLineStrpre=sLineStr;
                            sLineStr = "";
                            // Wraps to 6 fewer characters than the paper width, for example 32
                            // gives 26-character segments. The fill width recorded for the column
                            // is still the full iOneLineWords.
                            PrnItemWordCutAndLine(sLineStrpre, iOneLineWords - 6, 2, ref sValue, ref byteright);
                            singleprn = SplitStrByLen(sValue, iOneLineWords - 6);
                            sOutList.Add(singleprn);
                            biginwordcountlist.Add(iOneLineWords);
                            // iMaxRow is the tallest column's segment count, but never less than
                            // 1, even when wrapping gives no segments.
                            iMaxRow = 1;
                            for (int i = 0; i < iRowCount; i++)
                            {
                                if (sOutList[i].Count >= iMaxRow)
                                {
                                    iMaxRow = sOutList[i].Count;
                                }
                            }
                            // Pads every shorter column with fill strings up to iMaxRow entries.
                            // For example, a column with 0 segments gets one fill entry, so the
                            // row loop below can still index it.
                            for (int j = 0; j < iRowCount; j++)
                            {
                                idiffRow = sOutList[j].Count - iMaxRow;
                                if (idiffRow < 0)
                                {
                                    for (int y = 0; y < 0 - idiffRow; y++)
                                    {
                                        sOutList[j].Add(StringExtensions.SubStringByCharRight(sFillStr, biginwordcountlist[j]));
                                    }
                                }
                            }
                            // Output row i joins the i-th segment of every column. Each row takes
                            // the template row's downline as its underline flag, and
                            // whitespace-only rows are dropped, so empty values print nothing.
                            for (int i = 0; i < iMaxRow; i++)
                            {
                                sLineStr = "";
                                for (int j = 0; j < iRowCount; j++)
                                {
                                    sLineStr += sOutList[j][i];
                                }
                                sLine.Add(sLineStr);
                                prnmodel1 = new PrnTicketInfo();
                                prnmodel1.sPrnLineStr = sLineStr;
                                prnmodel1.iUnderLine = item.downline;
                                prnmodel1.iPrnFontNo = 10;
                                prnmodel1.iSolid = 0;
                                prnmodel1.iHeigtTimes = 0;
                                if (!string.IsNullOrWhiteSpace(sLineStr))
                                {
                                    returnlist.Add(prnmodel1);
                                }
                            }
                            // Setting the counter to 0 and then incrementing it puts it back to 1
                            // for the next template row, along with the cleared buffers.
                            iRowCount = 0;
                            biginwordcountlist.Clear();
                            manywordcountlist.Clear();
                            sOutList.Clear();
                            iRowCount++;
                        }
                    }
                }


                // Always true, because detail2list is initialised above; the data check comes
                // further down.
                if (detail2list != null)
                {
                    // The name column takes whatever the three 6-character columns leave. For 32
                    // that is 14 + 18 = 32, for 40 it is 22 + 18, and for 42 it is 24 + 18. Any
                    // other width uses the 32-column layout.
                    switch (iOneLineWords)
                    {
                        case 32:
                            iwordCount = 14;
                            iOnelineNameLen = 6;
                            iOnelineSalenumLen = 6;
                            iOnelineSalePriceLen = 6;
                            break;
                        case 40:
                            iwordCount = 22;
                            iOnelineNameLen = 6;
                            iOnelineSalenumLen = 6;
                            iOnelineSalePriceLen = 6;
                            break;
                        case 42:
                            iwordCount = 24;
                            iOnelineNameLen = 6;
                            iOnelineSalenumLen = 6;
                            iOnelineSalePriceLen = 6;
                            break;
                        default:
                            iwordCount = 14;
                            iOnelineNameLen = 6;
                            iOnelineSalenumLen = 6;
                            iOnelineSalePriceLen = 6;
                            break;
                    }
                    // The table, including its title, header and dividers, is emitted only when
                    // there are sale items and the report type is not 11.
                    if (twoitemlist != null && twoitemlist.Count() > 0 && iRepType != 11)
                    {
                        PrnTicketInfo prnmodel1 = new PrnTicketInfo();
                        // Unlike the ticket title, this section title is centred across the full
                        // ilinewords and uses font 8.
                        prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("商品消费明细", ilinewords, GlobalStaticConfig.sNoString, 1);
                        prnmodel1.iUnderLine = 0;
                        prnmodel1.iPrnFontNo = 8;
                        prnmodel1.iSolid = 0;
                        prnmodel1.iHeigtTimes = 0;
                        returnlist.Add(prnmodel1);

                        // Each field-name check that matches overwrites the header text, so the
                        // last match decides the layout. With 32 columns the layouts are 20+6+6,
                        // 14+6+6+6 or 20+12, and each totals 32. If none matches, sPrnLineStr
                        // keeps the value a new PrnTicketInfo starts with.
                        prnmodel1 = new PrnTicketInfo();
                        if (detail2list.Where(a => a.field.Contains("产品名称")).Count() > 0)
                        {
                            prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharRight(sName, iwordCount + iOnelineNameLen) + StringExtensions.SubStringByCharLeft(sName1, iOnelineSalenumLen) + StringExtensions.SubStringByCharLeft(sName2, iOnelineSalePriceLen);
                        }
                        if (detail2list.Where(a => a.field.Contains("销售单价")).Count() > 0)
                        {
                            prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharRight(sName, iwordCount + iOnelineNameLen) + StringExtensions.SubStringByCharLeft(sName1, iOnelineSalenumLen) + StringExtensions.SubStringByCharLeft(sName2, iOnelineSalePriceLen);
                        }
                        if (detail2list.Where(a => a.field.Contains("数量")).Count() > 0)
                        {
                            prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharRight(sName, iwordCount) + StringExtensions.SubStringByCharLeft(sPriceValue, iOnelineNameLen) + StringExtensions.SubStringByCharLeft(sName1, iOnelineSalenumLen) + StringExtensions.SubStringByCharLeft(sName2, iOnelineSalePriceLen);
                        }
                        if (detail2list.Where(a => a.field.Contains("小计金额")).Count() > 0)
                        {
                            prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharRight(sName, iwordCount + iOnelineSalePriceLen) + StringExtensions.SubStringByCharLeft(sName3, iOnelineNameLen + iOnelineSalenumLen);
                        }
                        prnmodel1.iUnderLine = 0;
                        prnmodel1.iPrnFontNo = 9;
                        prnmodel1.iSolid = 0;
                        prnmodel1.iHeigtTimes = 0;
                        returnlist.Add(prnmodel1);
                        prnmodel1 = new PrnTicketInfo();
                        // A dash centred across the line width separates the header from the item
                        // rows.
                        prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewords, GlobalStaticConfig.sNoString, 1);
                        prnmodel1.iUnderLine = 0;
                        prnmodel1.iPrnFontNo = 8;
                        prnmodel1.iSolid = 0;
                        prnmodel1.iHeigtTimes = 0;
                        returnlist.Add(prnmodel1);

                        // Each sale item gets one block of lines, with one wrapped value per
                        // template row in sord order.
                        foreach (t_print_valuetwoDto itemsale in twoitemlist)
                        {

                            foreach (t_print_detailDto item in detail2list)
                            {
                                sLineStr = "";
                                // Field names may carry the section's brace token, which is
                                // removed before the property lookup on the sale item.
                                PropertyInfo p = (itemsale.GetType()).GetProperty(item.field.Replace("{商品消费明细}", ""));
                                string sValue1 = "";
                                // sValue1 is declared outside the property check, but it is only
                                // used when the property exists; unknown fields add nothing.
                                if (p != null)
                                {
                                    object ob = p.GetValue(itemsale, null);
                                    if (ob != null)
                                    {
                                        sValue1 = ob.ToString();
                                    }
                                    // Item values print bare, with no label and no PrintManyFlag
                                    // or blank check. Only the later whitespace test keeps blank
                                    // values off the ticket.
                                    sLineStr = sValue1;
                                    prnmodel1 = new PrnTicketInfo();

                                    sLineStrpre = sLineStr;
                                    sLineStr = "";
                                    // Item values wrap at the full line width, not 6 fewer as in
                                    // the other sections.
                                    PrnItemWordCutAndLine(sLineStrpre, iOneLineWords, 2, ref sValue, ref byteright);
                                    singleprn = SplitStrByLen(sValue, iOneLineWords);
                                    sOutList.Add(singleprn);
                                    biginwordcountlist.Add(iOneLineWords);
                                    iMaxRow = 1;
                                    for (int i = 0; i < iRowCount; i++)
                                    {
                                        if (sOutList[i].Count >= iMaxRow)
                                        {
                                            iMaxRow = sOutList[i].Count;
                                        }
                                    }
                                    for (int j = 0; j < iRowCount; j++)
                                    {
                                        idiffRow = sOutList[j].Count - iMaxRow;
                                        if (idiffRow < 0)
                                        {
                                            for (int y = 0; y < 0 - idiffRow; y++)
                                            {
                                                sOutList[j].Add(StringExtensions.SubStringByCharRight(sFillStr, biginwordcountlist[j]));
                                            }
                                        }
                                    }
                                    for (int i = 0; i < iMaxRow; i++)
                                    {
                                        sLineStr = "";
                                        for (int j = 0; j < iRowCount; j++)
                                        {
                                            sLineStr += sOutList[j][i];
                                        }
                                        sLine.Add(sLineStr);
                                        prnmodel1 = new PrnTicketInfo();
                                        prnmodel1.sPrnLineStr = sLineStr;
                                        prnmodel1.iUnderLine = item.downline;
                                        // Font 9 matches the header line of this table.
                                        prnmodel1.iPrnFontNo = 9;
                                        prnmodel1.iSolid = 0;
                                        prnmodel1.iHeigtTimes = 0;
                                        if (!string.IsNullOrWhiteSpace(sLineStr))
                                        {
                                            returnlist.Add(prnmodel1);
                                        }
                                    }
                                    iRowCount = 0;
                                    biginwordcountlist.Clear();
                                    manywordcountlist.Clear();
                                    sOutList.Clear();
                                    iRowCount++;
                                }
                            }
                        }


                        // A closing divider follows the last item. It is still inside the
                        // non-empty check, so it only appears when the table was printed.
                        prnmodel1 = new PrnTicketInfo();
                        prnmodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewords, GlobalStaticConfig.sNoString, 1);
                        prnmodel1.iUnderLine = 0;
                        prnmodel1.iPrnFontNo = 8;
                        prnmodel1.iSolid = 0;
                        prnmodel1.iHeigtTimes = 0;
                        returnlist.Add(prnmodel1);



                    }
                }

                // Section 3 reads threeitem and uses the same label, wrapping and merge steps as
                // section 1, without the quantity special case.
                if (detail3list != null && threeitem != null)
                {
                    foreach (t_print_detailDto item in detail3list)
                    {
                        sLineStr = "";
                        PropertyInfo p = (threeitem.GetType()).GetProperty(item.field);
                        if (p != null)
                        {
                            string sValue1 = "";
                            object ob = p.GetValue(threeitem, null);
                            if (ob != null)
                            {
                                sValue1 = ob.ToString();
                            }
                            // A blank value or one starting with PrintManyFlag yields an empty
                            // line, which the whitespace check below drops.
                            if (!string.IsNullOrWhiteSpace(sValue1) && !sValue1.StartsWith(GlobalStaticConfig.PrintManyFlag))
                            {
                                sLineStr = item.text + ":" + sValue1;
                            }
                            PrnTicketInfo prnmodel1 = new PrnTicketInfo();

                            sLineStrpre = sLineStr;
                            sLineStr = "";
                            // Same wrap width as section 1: 6 fewer than the paper width, with the
                            // full width kept as the fill width.
                            PrnItemWordCutAndLine(sLineStrpre, iOneLineWords - 6, 2, ref sValue, ref byteright);
                            singleprn = SplitStrByLen(sValue, iOneLineWords - 6);
                            sOutList.Add(singleprn);
                            biginwordcountlist.Add(iOneLineWords);
                            iMaxRow = 1;
                            for (int i = 0; i < iRowCount; i++)
                            {
                                if (sOutList[i].Count >= iMaxRow)
                                {
                                    iMaxRow = sOutList[i].Count;
                                }
                            }
                            for (int j = 0; j < iRowCount; j++)
                            {
                                idiffRow = sOutList[j].Count - iMaxRow;
                                if (idiffRow < 0)
                                {
                                    for (int y = 0; y < 0 - idiffRow; y++)
                                    {
                                        sOutList[j].Add(StringExtensions.SubStringByCharRight(sFillStr, biginwordcountlist[j]));
                                    }
                                }
                            }
                            for (int i = 0; i < iMaxRow; i++)
                            {
                                sLineStr = "";
                                for (int j = 0; j < iRowCount; j++)
                                {
                                    sLineStr += sOutList[j][i];
                                }
                                sLine.Add(sLineStr);
                                prnmodel1 = new PrnTicketInfo();
                                prnmodel1.sPrnLineStr = sLineStr;
                                prnmodel1.iUnderLine = item.downline;
                                prnmodel1.iPrnFontNo = 10;
                                prnmodel1.iSolid = 0;
                                prnmodel1.iHeigtTimes = 0;
                                if (!string.IsNullOrWhiteSpace(sLineStr))
                                {
                                    returnlist.Add(prnmodel1);
                                }
                            }
                            // Resets the column counter and buffers so the next template row
                            // starts as a fresh single column.
                            iRowCount = 0;
                            biginwordcountlist.Clear();
                            manywordcountlist.Clear();
                            sOutList.Clear();
                            iRowCount++;
                        }
                    }
                }


                // Section 4 reads fouritem and repeats the section-3 steps, again using font 10
                // and each row's downline.
                if (detail4list != null && fouritem != null)
                {
                    foreach (t_print_detailDto item in detail4list)
                    {
                        sLineStr = "";
                        PropertyInfo p = (fouritem.GetType()).GetProperty(item.field);
                        if (p != null)
                        {
                            string sValue1 = "";
                            object ob = p.GetValue(fouritem, null);
                            if (ob != null)
                            {
                                sValue1 = ob.ToString();
                            }
                            // As in section 3, blank values and values starting with PrintManyFlag
                            // print nothing.
                            if (!string.IsNullOrWhiteSpace(sValue1) && !sValue1.StartsWith(GlobalStaticConfig.PrintManyFlag))
                            {
                                sLineStr = item.text + ":" + sValue1;
                            }
                            PrnTicketInfo prnmodel1 = new PrnTicketInfo();
                            


                            sLineStrpre = sLineStr;
                            sLineStr = "";
                            PrnItemWordCutAndLine(sLineStrpre, iOneLineWords - 6, 2, ref sValue, ref byteright);
                            singleprn = SplitStrByLen(sValue, iOneLineWords - 6);
                            sOutList.Add(singleprn);
                            biginwordcountlist.Add(iOneLineWords);
                            iMaxRow = 1;
                            for (int i = 0; i < iRowCount; i++)
                            {
                                if (sOutList[i].Count >= iMaxRow)
                                {
                                    iMaxRow = sOutList[i].Count;
                                }
                            }
                            for (int j = 0; j < iRowCount; j++)
                            {
                                idiffRow = sOutList[j].Count - iMaxRow;
                                if (idiffRow < 0)
                                {
                                    for (int y = 0; y < 0 - idiffRow; y++)
                                    {
                                        sOutList[j].Add(StringExtensions.SubStringByCharRight(sFillStr, biginwordcountlist[j]));
                                    }
                                }
                            }
                            for (int i = 0; i < iMaxRow; i++)
                            {
                                sLineStr = "";
                                for (int j = 0; j < iRowCount; j++)
                                {
                                    sLineStr += sOutList[j][i];
                                }
                                sLine.Add(sLineStr);
                                prnmodel1 = new PrnTicketInfo();
                                prnmodel1.sPrnLineStr = sLineStr;
                                prnmodel1.iUnderLine = item.downline;
                                prnmodel1.iPrnFontNo = 10;
                                prnmodel1.iSolid = 0;
                                prnmodel1.iHeigtTimes = 0;
                                if (!string.IsNullOrWhiteSpace(sLineStr))
                                {
                                    returnlist.Add(prnmodel1);
                                }
                            }
                            // Same reset as the other sections; nothing carries over after the
                            // last row.
                            iRowCount = 0;
                            biginwordcountlist.Clear();
                            manywordcountlist.Clear();
                            sOutList.Clear();
                            iRowCount++;
                        }
                    }
                }

            }

            // Lines come out in section order: title, 1, 2, 3, 4.
            return returnlist;
        }
    }
}
