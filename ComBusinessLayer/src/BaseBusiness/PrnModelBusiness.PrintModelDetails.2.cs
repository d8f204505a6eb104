/*
 * Turns a stored print template into an ordered list of PrnTicketInfo lines for one ticket.
 * GetPrintModelDetailList loads the template rows for a pcode and sorts them by isline into four
 * blocks: a header filled from oneitem, a dish block repeated for each entry of twoitemlist, a
 * summary block from threeitem and a bottom block from fouritem. Each row's value is read by
 * reflection, labelled, wrapped to its width and merged with neighbouring columns. The result
 * carries font, bold, height and underline settings. The printer's port type decides the title
 * width and which pass builds the dish column heading.
 */
using Models.DtoModels;
using Models.EnumModels;
using Models.PrintModels;
using Models.ServiceModels;
using ControlService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using SeviceLayer.DbService;
using SeviceLayer.HttpService;
using SeviceLayer;

using ComBusinessLayer.IBaseBusiness;
using AutoMapper;
using System.Web;
using ControlDll;
using Models.RequestModels;

using System.Windows.Controls;
using System.IO.Ports;
using CyraTroAiFoodPb;
using System.Reflection;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// Returns the ticket lines in print order, because every line is appended as it is
        /// produced. ilinewords is the number of characters per printed line. iRepType selects the
        /// title, label and dish-section rules. bpreview turns off the title block and changes the
        /// header labels. When tmpPrinterParam is null, the printer is handled like one that is
        /// neither a USB printer with PrnDrvByUSB "1" nor LPT1. ActPrnSendModel only decides
        /// whether the title uses its reprint variant. A null oneitem, twoitemlist, threeitem or
        /// fouritem silently skips the block it would fill.
        /// </summary>
        public List<PrnTicketInfo> GetPrintModelDetailList(PrnSendModel ActPrnSendModel, int iRepType, string pcode, string modelname, int ilinewords, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem, bool bpreview = false, PrinterParam tmpPrinterParam = null)
        {
            // Every section below calls Add on this list in turn, so the order of the sections and
            // of the template rows inside each one is the order the lines print.
            List<PrnTicketInfo> tmpPrintResult = new List<PrnTicketInfo>();
            // Loads the template rows for this pcode and the current SID. Single quotes in pcode
            // are doubled, so an apostrophe stays inside the SQL literal, and a null pcode becomes
            // an empty string. The ORDER BY decides the order rows are visited within each block.
            // That order is parea, then nrow, then align, then textlength from widest to
            // narrowest, and it fixes the left-to-right order of columns merged onto one printed
            // line.
            List<t_print_detailDto> tmpPrintModelDetailList = SeviceLayer.DbService.DbHelper.ExecuteList<t_print_detailDto>($"select * from t_print_detail where pcode='{(pcode ?? "").Replace("'", "''")}' and sid='{CommBusiness.GetSID()}' order by parea asc,nrow asc,align asc,textlength desc ");
            if (tmpPrintModelDetailList.IsNotEmpty())
            {
                foreach (t_print_detailDto item in tmpPrintModelDetailList)
                {
                    // A textlength of 0 means the row takes the full line. With ilinewords 32,
                    // such a row gets width 32, so its text is wrapped and split at 32 characters,
                    // like any row configured with that width.
                    if(item.textlength == 0)
                    {
                        item.textlength = ilinewords;
                    }
                }
            }
            // The four block lists start empty rather than null. The later null checks on them
            // always pass, and a block with no rows simply loops zero times.
            List<t_print_detailDto> tmpPrintModelDetailListForSumTotal = new List<t_print_detailDto>();
            List<t_print_detailDto> tmpPrintModelDetailListForNameProperty = new List<t_print_detailDto>();
            List<t_print_detailDto> tmpPrintModelDetailListForSumTotalLine2 = new List<t_print_detailDto>();
            List<t_print_detailDto> tmpPrintModelDetailListForBottom = new List<t_print_detailDto>();
            // stemp holds the text being built for the current row and later each merged output
            // line. stemp3 is the text handed to PrnItemWordCutAndLine, and stemp4 and iallcount
            // receive its ref outputs. These variables are shared by all four blocks and are not
            // reset between them.
            string stemp = "";
            int ilinewordstemp = ilinewords;
            string stemp3 = "";
            int iallcount = 1;
            string stemp4 = "";
            // stemp5 is never assigned again. It is the base text for the filler lines that pad a
            // short column to the height of its tallest neighbour.
            string stemp5 = "";
            List<string> strs = new List<string>();
            // liststrs holds the pending columns of the current output group: one list of split
            // lines per template row, in row order. intlens holds, at the same index, the width
            // used for that column's filler lines. strs1 collects every merged line, and intlens1
            // is only cleared.
            List<List<string>> liststrs = new List<List<string>>();
            List<string> strs1 = new List<string>();
            List<int> intlens = new List<int>();
            List<int> intlens1 = new List<int>();
            // imaxcount is the line count of the tallest pending column, and imaxcount1 is how
            // many lines a column falls short of it. imaxcount2 is the number of pending columns.
            // It starts at 1 because it is incremented only after a row's merge check, so at merge
            // time it equals liststrs.Count. For example, row A (no autoline) leaves it at 2, and
            // row B (autoline) then merges both columns.
            int imaxcount1 = 1;
            int imaxcount2 = 1;
            int imaxcount = 1;
            // A null query result skips every block, and the method returns an empty list without
            // even a title line.
            if (tmpPrintModelDetailList != null)
            {
                if (tmpPrintModelDetailList.Where(p => p.isline == 1).Count() > 0)
                {
                    // isline 1 rows form the header block filled from oneitem. ToList keeps the
                    // same row objects, so the align rewrite below changes them in
                    // tmpPrintModelDetailList as well.
                    tmpPrintModelDetailListForSumTotal = tmpPrintModelDetailList.Where(p => p.isline == 1).ToList();

                    foreach (t_print_detailDto item in tmpPrintModelDetailListForSumTotal)
                    {
                        int iparea = 0;
                        // Stored align codes 1, 2 and 3 become PRN_ALIGN_LEFT, PRN_ALIGN_RIGHT and
                        // PRN_ALIGN_CENTER. Any other stored value, including 0, becomes 0. The
                        // rewritten value is what SplitStrByLen and LabelAlign receive later.
                        switch (item.align)
                        {
                            case 1:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_LEFT;
                                break;
                            case 2:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_RIGHT;
                                break;
                            case 3:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_CENTER;
                                break;
                        }
                        item.align = iparea;
                    }
                }

                // schemecode collects the dish column heading, built from the template labels
                // (item.text), not from dish values. ifirstch and ifirstfonttype give that
                // heading's font and height. They keep 8 and 0 when no dish row is included.
                // llines counts the autoline rows seen so far.
                string schemecode = "";
                int ifirstch = 8;
                int ifirstfonttype = 0;
                long llines = 0;
                if (tmpPrintModelDetailList.Where(p => p.isline == 3).Count() > 0)
                {
                    // isline 3 rows describe one dish line. They are also the source of the
                    // heading text and font built in the two passes below.
                    tmpPrintModelDetailListForNameProperty = tmpPrintModelDetailList.Where(p => p.isline == 3).ToList().DeepClone();
                    foreach (var itemCenter in tmpPrintModelDetailListForNameProperty)
                    {
                        // Only rows before the second autoline row take part in the heading. For
                        // autoline flags 0, 0, 1, 0, 1, llines runs 0, 0, 1, 1, 2, so the first
                        // four rows count and the fifth and everything after it are ignored.
                        if (itemCenter.autoline == 1)
                        {
                            llines = llines + 1;
                        }
                        if (llines <= 1)
                        {
                            // On a USB printer with PrnDrvByUSB "1" or on LPT1, this first pass
                            // appends the heading text. Every other printer, including a null
                            // tmpPrinterParam, only records the font here and gets its heading
                            // from the second pass. Exactly one pass therefore writes schemecode
                            // for a given printer.
                            if (tmpPrinterParam != null && ((tmpPrinterParam?.PrnPortType == "USB" && tmpPrinterParam?.PrnDrvByUSB == "1") || tmpPrinterParam?.PrnPortType == "LPT1"))
                            {
                                // Each included row overwrites the font, so the heading line uses
                                // the fontsize and fonttype of the last included row. For the rows
                                // 0, 0, 1, 0 above, that is the fourth row.
                                ifirstch = itemCenter.fontsize;
                                ifirstfonttype = itemCenter.fonttype;
                                // This switch still sees the stored align code, because the remap
                                // happens after it. Code 1 and any unknown code use
                                // SubStringByCharRight, 2 uses SubStringByCharCenter with 1 as its
                                // last argument, and 3 uses SubStringByCharLeft. Each fits the
                                // label to the row's textlength with space filler.
                                switch (itemCenter.align)
                                {
                                    case 1:
                                        // Only the fields eatdinedesk, eathiscode, takeleave,
                                        // tavelcode and gestcode add their labels to the heading.
                                        // Rows with any other field, or with a null field, still
                                        // count toward llines and the font but add no text.
                                        switch (itemCenter.field)
                                        {
                                            case "eatdinedesk":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "eathiscode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "takeleave":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "tavelcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "gestcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                        }
                                        break;
                                    case 2:
                                        switch (itemCenter.field)
                                        {
                                            case "eatdinedesk":
                                                schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                                break;
                                            case "eathiscode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                                break;
                                            case "takeleave":
                                                schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                                break;
                                            case "tavelcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                                break;
                                            case "gestcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                                break;
                                        }
                                        break;
                                    case 3:
                                        switch (itemCenter.field)
                                        {
                                            case "eatdinedesk":
                                                schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "eathiscode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "takeleave":
                                                schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "tavelcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "gestcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                        }
                                        break;
                                    default:
                                        switch (itemCenter.field)
                                        {
                                            case "eatdinedesk":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "eathiscode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "takeleave":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "tavelcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                            case "gestcode":
                                                schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // For printers outside the direct USB and LPT1 case, only the font
                                // and height are taken here. The label text is appended in the
                                // second pass, after the align codes have been rewritten.
                                ifirstch = itemCenter.fontsize;
                                ifirstfonttype = itemCenter.fonttype;
                            }
                        }

                        // The remap runs after the first pass has used the stored code, so moving
                        // it above the switch would change which helper the first pass picks.
                        int iparea = 0;
                        switch (itemCenter.align)
                        {
                            case 1:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_LEFT;
                                break;
                            case 2:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_RIGHT;
                                break;
                            case 3:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_CENTER;
                                break;
                        }
                        itemCenter.align = iparea;
                    }
                    // llines is reset so the second pass applies the same cutoff at the second
                    // autoline row.
                    llines = 0;
                    foreach (var itemCenter in tmpPrintModelDetailListForNameProperty)
                    {
                        if (itemCenter.autoline == 1)
                        {
                            llines = llines + 1;
                        }
                        if (llines <= 1)
                        {
                            // Direct USB and LPT1 printers already got their heading in the first
                            // pass and are skipped here. The continue comes after llines is
                            // updated, so the cutoff stays in step across all rows.
                            if (tmpPrinterParam != null)
                            {
                                if (tmpPrinterParam?.PrnPortType == "USB" && tmpPrinterParam?.PrnDrvByUSB == "1")
                                {
                                    continue;
                                }
                                if (tmpPrinterParam?.PrnPortType == "LPT1")
                                {
                                    continue;
                                }
                            }
                            // By now align holds Print_Align_Enum values, so the case labels 1, 2
                            // and 3 are compared with those enum values rather than with the
                            // stored codes. A rewritten value that matches none of them falls to
                            // the default branch, which uses SubStringByCharRight.
                            switch (itemCenter.align)
                            {
                                case 1:
                                    // The same five fields as in the first pass contribute their
                                    // labels. Together with the skip above, this ensures each
                                    // heading label is appended only once.
                                    switch (itemCenter.field)
                                    {
                                        case "eatdinedesk":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "eathiscode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "takeleave":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "tavelcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "gestcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                    }
                                    break;
                                case 2:
                                    switch (itemCenter.field)
                                    {
                                        case "eatdinedesk":
                                            schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                            break;
                                        case "eathiscode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                            break;
                                        case "takeleave":
                                            schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                            break;
                                        case "tavelcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                            break;
                                        case "gestcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharCenter(itemCenter.text, itemCenter.textlength, " " + "", 1);
                                            break;
                                    }
                                    break;
                                case 3:
                                    switch (itemCenter.field)
                                    {
                                        case "eatdinedesk":
                                            schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "eathiscode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "takeleave":
                                            schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "tavelcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "gestcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharLeft(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                    }
                                    break;
                                default:
                                    switch (itemCenter.field)
                                    {
                                        case "eatdinedesk":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "eathiscode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "takeleave":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "tavelcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                        case "gestcode":
                                            schemecode = schemecode + StringExtensions.SubStringByCharRight(itemCenter.text, itemCenter.textlength, " " + "");
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
                if (tmpPrintModelDetailList.Where(p => p.isline == 2).Count() > 0)
                {
                    // isline 2 rows form the summary block filled from threeitem. Their align
                    // codes are rewritten the same way as the header's.
                    tmpPrintModelDetailListForSumTotalLine2 = tmpPrintModelDetailList.Where(p => p.isline == 2).ToList();
                    foreach (t_print_detailDto item in tmpPrintModelDetailListForSumTotalLine2)
                    {
                        int iparea = 0;
                        switch (item.align)
                        {
                            case 1:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_LEFT;
                                break;
                            case 2:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_RIGHT;
                                break;
                            case 3:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_CENTER;
                                break;
                        }
                        item.align = iparea;
                    }
                }
                if (tmpPrintModelDetailList.Where(p => p.isline == 4).Count() > 0)
                {
                    // isline 4 rows form the bottom block filled from fouritem. It is also
                    // rewritten in place from stored codes to Print_Align_Enum values.
                    tmpPrintModelDetailListForBottom = tmpPrintModelDetailList.Where(p => p.isline == 4).ToList();
                    foreach (t_print_detailDto item in tmpPrintModelDetailListForBottom)
                    {
                        int iparea = 0;
                        switch (item.align)
                        {
                            case 1:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_LEFT;
                                break;
                            case 2:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_RIGHT;
                                break;
                            case 3:
                                iparea = (int)Print_Align_Enum.PRN_ALIGN_CENTER;
                                break;
                        }
                        item.align = iparea;
                    }
                }
                // Records the line width used for this ticket, which is the value every separator
                // and title is built against.
                SeviceLayer.Log4NetService.NotesToFile("ilinewords " + ilinewordstemp.ToString());

                // The logo and title block is produced only for real printing, and never for the
                // staffunionfoodmanageropermodelbyidResp layout, even when that layout is not a
                // preview.
                if (!bpreview && iRepType != ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbyidResp))
                {
                    // A header row with field mealcode and a non-blank imageurl adds one image
                    // entry. Its file name is pcode_parea_field.jpg, so pcode A1 with parea 1
                    // gives A1_1_mealcode.jpg. The image size comes from the row, and the text
                    // stays empty. The break keeps it to one logo even if several rows match.
                    if (tmpPrintModelDetailListForSumTotal != null && oneitem != null)
                    {
                        PrnTicketInfo oneprnmodel = new PrnTicketInfo();
                        foreach (var itemList in tmpPrintModelDetailListForSumTotal)
                        {
                            if (itemList.field == "mealcode" && !string.IsNullOrWhiteSpace(itemList.imageurl))
                            {
                                oneprnmodel.sPrnLogoPath = itemList.pcode + "_" + itemList.parea + "_" + itemList.field + ".jpg";
                                oneprnmodel.imageheigth = itemList.imageheigth;
                                oneprnmodel.imagewidth = itemList.imagewidth;
                                oneprnmodel.sPrnLineStr = "";
                                tmpPrintResult.Add(oneprnmodel);
                                break;
                            }
                        }
                    }
                    // The title line is always font 16, bold and double height. Its centring width
                    // comes from GetCenterCharLength with font 16. The third argument is 0 for the
                    // direct USB and LPT1 printers and 2 for all others, so the two kinds of
                    // printer can get different title widths.
                    if (tmpPrinterParam != null && ((tmpPrinterParam?.PrnPortType == "USB" && tmpPrinterParam?.PrnDrvByUSB == "1") || tmpPrinterParam?.PrnPortType == "LPT1"))
                    {
                        int icenterch = GetCenterCharLength(ilinewordstemp, 16, 0, 1, false);
                        PrnTicketInfo onecode = new PrnTicketInfo();
                        // On a reprint, two spaces are appended to modelname before centring. A
                        // blank modelname still yields a line built only from spaces, so the title
                        // entry is always added. A null ActPrnSendModel follows the first-print
                        // rules.
                        if (ActPrnSendModel != null)
                        {
                            if (ActPrnSendModel.TicketRePrint)
                            {
                                if (string.IsNullOrWhiteSpace(modelname))
                                {
                                    onecode.sPrnLineStr = StringExtensions.SubStringByCharCenter("" + "  " + "", icenterch, " " + "", 1);
                                }
                                else
                                {
                                    onecode.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname + "  " + "", icenterch, " " + "", 1);
                                }
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(modelname))
                                {
                                    onecode.sPrnLineStr = StringExtensions.SubStringByCharCenter("" + "  " + "", icenterch, "   " + "", 1);
                                }
                                else
                                {
                                    onecode.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname, icenterch, " " + "", 1);
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(modelname))
                            {
                                onecode.sPrnLineStr = StringExtensions.SubStringByCharCenter("" + "  " + "", icenterch, "   " + "", 1);
                            }
                            else
                            {
                                onecode.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname, icenterch, " " + "", 1);
                            }
                        }
                        // These title settings are fixed and do not come from the template. A
                        // template change cannot alter the title's font, boldness or height.
                        onecode.iUnderLine = 0;
                        onecode.iPrnFontNo = 16;
                        onecode.iSolid = 1;
                        onecode.iHeigtTimes = 2;
                        tmpPrintResult.Add(onecode);
                    }
                    else
                    {
                        // On the other printers, both the text and the filler passed to
                        // SubStringByCharCenter differ in their runs of spaces between the reprint
                        // and first-print cases. Changing those runs changes the returned title
                        // line.
                        int icenterch2 = GetCenterCharLength(ilinewordstemp, 16, 2, 1, false);
                        PrnTicketInfo onecode2 = new PrnTicketInfo();
                        if (ActPrnSendModel != null)
                        {
                            if (ActPrnSendModel.TicketRePrint)
                            {
                                if (string.IsNullOrWhiteSpace(modelname))
                                {
                                    onecode2.sPrnLineStr = StringExtensions.SubStringByCharCenter("" + "     " + "" + "  " + "", icenterch2, "              " + "", 1);
                                }
                                else
                                {
                                    onecode2.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname + "     " + "" + "  " + "", icenterch2, "           " + "", 1);
                                }
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(modelname))
                                {
                                    onecode2.sPrnLineStr = StringExtensions.SubStringByCharCenter("" + "     " + "" + "   " + "", icenterch2, "     " + "", 1);
                                }
                                else
                                {
                                    onecode2.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname, icenterch2, "          " + "", 1);
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(modelname))
                            {
                                onecode2.sPrnLineStr = StringExtensions.SubStringByCharCenter("" + "     " + "" + "   " + "", icenterch2, "     " + "", 1);
                            }
                            else
                            {
                                onecode2.sPrnLineStr = StringExtensions.SubStringByCharCenter(modelname, icenterch2, "          " + "", 1);
                            }
                        }
                        onecode2.iUnderLine = 0;
                        onecode2.iPrnFontNo = 16;
                        onecode2.iSolid = 1;
                        onecode2.iHeigtTimes = 2;
                        tmpPrintResult.Add(onecode2);
                    }
                }

                // Fills the header rows from oneitem. Each row is either printed when it closes a
                // group or held as a pending column.
                if (tmpPrintModelDetailListForSumTotal != null && oneitem != null)
                {
                    foreach (var item1 in tmpPrintModelDetailListForSumTotal)
                    {
                        // IsNumberField decides two things: whether the value is reformatted by
                        // SetNumberFormatForDish using the row's bnumberic, and whether a zero
                        // value is suppressed.
                        bool bfield1 = IsNumberField(item1.field);
                        stemp = "";
                        // The property is looked up on oneitem's runtime type by the row's field
                        // name. GetProperty is case-sensitive. When no property matches, the whole
                        // row is skipped: it produces no line and imaxcount2 is not incremented,
                        // so it does not take up a column.
                        PropertyInfo property = ((object)oneitem).GetType().GetProperty(item1.field);
                        if (property != null)
                        {
                            string tmpstrval = "";
                            var val = property.GetValue(oneitem, null);
                            if (val != null)
                            {
                                tmpstrval = val.ToString();
                                if (bfield1 == true)
                                {
                                    tmpstrval = SetNumberFormatForDish(item1.bnumberic, tmpstrval);
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(tmpstrval))
                            {
                                // A numeric field whose formatted value evaluates to 0, such as
                                // 0.00, leaves stemp empty, and so does a null or blank value.
                                // Non-numeric fields are kept whenever their value is non-blank.
                                if ((bfield1 == true && GetDecimalValue(tmpstrval) != 0) || (bfield1 == false))
                                {
                                    if (iRepType == ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbyidResp))
                                    {
                                        // For totalsum and sendsum, a value whose decimal value
                                        // is 0 or less is blanked: 0 and -3 print nothing,
                                        // while 5 stays, and 12.50 keeps its amount. A value that
                                        // cannot be read throws and is
                                        // replaced by 0.00. That replacement still prints, because
                                        // suppression was decided before this step.
                                        if (item1.field == "totalsum" || item1.field == "sendsum")
                                        {
                                            try
                                            {
                                                if (GetDecimalValue(tmpstrval) <= 0)
                                                {
                                                    tmpstrval = "";
                                                }
                                            }
                                            catch
                                            {
                                                tmpstrval = "0.00";
                                            }
                                        }
                                        // In preview, the label and value are joined with a
                                        // full-width colon, and pcode uses a fixed label instead
                                        // of item.text. When printing, the label and value are
                                        // joined with the literal [*]. distype and moneytype print
                                        // the bare value.
                                        if (bpreview)
                                        {
                                            if (item1.field != "pcode")
                                            {
                                                stemp = item1.text + "：" + tmpstrval;
                                            }
                                            else
                                            {
                                                stemp = "編號：" + tmpstrval;
                                            }
                                        }
                                        else
                                        {
                                            if (item1.field != "distype" && item1.field != "moneytype")
                                            {
                                                stemp = item1.text + "[*]" + tmpstrval;
                                            }
                                            else
                                            {
                                                stemp = tmpstrval;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The same total rule applies to the other layouts. Here
                                        // only distype prints its bare value, and every other
                                        // field, moneytype included, gets its label followed by
                                        // [*].
                                        if (item1.field == "totalsum" || item1.field == "sendsum")
                                        {
                                            try
                                            {
                                                if (GetDecimalValue(tmpstrval) <= 0)
                                                {
                                                    tmpstrval = "";
                                                }
                                            }
                                            catch
                                            {
                                                tmpstrval = "0.00";
                                            }
                                        }

                                        if (item1.field == "distype")
                                        {
                                            stemp = tmpstrval;
                                        }
                                        else
                                        {
                                            stemp = item1.text + "[*]" + tmpstrval;
                                        }
                                    }
                                }
                            }
                            // PrnItemWordCutAndLine takes the row text, its textlength and
                            // maxlength, and writes stemp4 and iallcount. SplitStrByLen then
                            // splits stemp4 into lines for that width and the rewritten align.
                            // Each row becomes one column in liststrs. Its filler width is the
                            // full line width, not the row's own width.
                            PrnTicketInfo tmpPrnModel = new PrnTicketInfo();
                            stemp3 = stemp;
                            stemp = "";
                            int IChByByteLen = item1.textlength;
                            PrnItemWordCutAndLine(stemp3, IChByByteLen, item1.maxlength, ref stemp4, ref iallcount);
                            strs = SplitStrByLen(stemp4, IChByByteLen, item1.align);
                            liststrs.Add(strs);
                            intlens.Add(ilinewordstemp);
                            // A row with autoline 1 closes the group: all pending columns,
                            // including this one, are merged side by side into output lines. Rows
                            // without autoline wait as columns for the next autoline row.
                            if (item1.autoline == 1)
                            {
                                imaxcount = 1;
                                // Finds the height of the group, which is the most lines any
                                // pending column has. Since imaxcount starts at 1, the group is at
                                // least one line tall.
                                for (int i3 = 0; i3 < imaxcount2; i3++)
                                {
                                    if (liststrs[i3].Count >= imaxcount)
                                    {
                                        imaxcount = liststrs[i3].Count;
                                    }
                                }
                                // Pads each shorter column with filler lines so that every column
                                // has imaxcount entries. For example, with columns of 2 and 1
                                // lines, the second gets one filler line built from stemp5 at its
                                // intlens width.
                                for (int i3 = 0; i3 < imaxcount2; i3++)
                                {
                                    imaxcount1 = liststrs[i3].Count - imaxcount;
                                    if (imaxcount1 < 0)
                                    {
                                        for (int j1 = 0; j1 < 0 - imaxcount1; j1++)
                                        {
                                            liststrs[i3].Add(StringExtensions.SubStringByCharRight(stemp5, intlens[i3], " "));
                                        }
                                    }
                                }
                                // Output line i3 is the i3-th line of every pending column
                                // concatenated in row order. Columns ["a1","a2"] and ["b1",
                                // filler] give "a1b1" and "a2" followed by the filler. Each line
                                // takes font, bold, height, align and underline from the closing
                                // row, not from the other columns.
                                for (int i3 = 0; i3 < imaxcount; i3++)
                                {
                                    stemp = "";
                                    for (int j1 = 0; j1 < imaxcount2; j1++)
                                    {
                                        stemp = stemp + liststrs[j1][i3];
                                    }
                                    strs1.Add(stemp);
                                    tmpPrnModel = new PrnTicketInfo();
                                    tmpPrnModel.sPrnLineStr = stemp;
                                    tmpPrnModel.iUnderLine = item1.downline;
                                    tmpPrnModel.iLinePrnWordWidth = ilinewords;
                                    if (bpreview)
                                    {
                                        tmpPrnModel.iPrnFontNo = item1.fontsize;
                                    }
                                    else
                                    {
                                        tmpPrnModel.iPrnFontNo = item1.fontsize;
                                    }
                                    tmpPrnModel.iSolid = item1.strong;
                                    tmpPrnModel.LabelAlign = item1.align;
                                    tmpPrnModel.iHeigtTimes = item1.fonttype;
                                    // Lines that are empty or whitespace are dropped together with
                                    // their separator. A row whose value was suppressed therefore
                                    // prints nothing, even if it is marked for a separator.
                                    if (!string.IsNullOrWhiteSpace(stemp))
                                    {
                                        tmpPrintResult.Add(tmpPrnModel);
                                        // A downline row adds a separator at font 9, built from "
                                        // " with "-" as filler across the full width. The other
                                        // blocks build their separators the other way round, from
                                        // "-" with " " as filler.
                                        if (item1.downline == 1)
                                        {
                                            PrnTicketInfo prnTicketInfoMsg2 = new PrnTicketInfo();
                                            prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter(" ", ilinewordstemp, "-", 1);
                                            prnTicketInfoMsg2.iUnderLine = 0;
                                            prnTicketInfoMsg2.iPrnFontNo = 9;
                                            prnTicketInfoMsg2.iSolid = 0;
                                            prnTicketInfoMsg2.iHeigtTimes = 0;
                                            tmpPrintResult.Add(prnTicketInfoMsg2);
                                        }
                                    }
                                }
                                // Ends the group. Together with the increment below, imaxcount2
                                // becomes 1 and liststrs is empty, which restores the invariant.
                                // If the last header row has no autoline, its columns stay pending
                                // and are merged into the first group of the next block.
                                imaxcount2 = 0;
                                intlens.Clear();
                                intlens1.Clear();
                                liststrs.Clear();
                            }
                            imaxcount2++;
                        }
                    }
                }

                // The dish block is skipped when twoitemlist is null or empty, and for the strno,
                // selfunit and currunit layouts.
                if (tmpPrintModelDetailListForNameProperty != null)
                {
                    if (twoitemlist != null && twoitemlist.Count() > 0 && iRepType != ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbystrnoResp) && iRepType != ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbyselfunitResp) && iRepType != ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbycurrunitResp))
                    {
                        // The multibyunitandpcode layout prints dishes only when the
                        // ZtPrintDetailFlag in orderDishesParam is exactly "T".
                        if (!(iRepType == ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbymultibyunitandpcodeResp) && CommBusiness.orderDishesParam.ZtPrintDetailFlag != "T"))
                        {
                            // The byid layout prints only the first entry of twoitemlist, because
                            // j allows just one pass. Each template row is printed on its own
                            // lines as a label with a full-width colon, without the column heading
                            // or separators.
                            if (iRepType == ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbyidResp))
                            {
                                int j = 1;
                                foreach (var item in twoitemlist)
                                {
                                    if (j <= 1)
                                    {
                                        foreach (var item1 in tmpPrintModelDetailListForNameProperty)
                                        {
                                            stemp = "";
                                            bool bfield1 = IsNumberField(item1.field);
                                            // Properties are looked up on the dish entry's runtime
                                            // type by exact field name. A missing property skips
                                            // the row, the same as in the header block.
                                            PropertyInfo property = ((object)item).GetType().GetProperty(item1.field);
                                            if (property != null)
                                            {
                                                string tmpstrval = "";
                                                var val = property.GetValue(item, null);
                                                if (val != null)
                                                {
                                                    tmpstrval = val.ToString();
                                                    if (bfield1 == true)
                                                    {
                                                        tmpstrval = SetNumberFormatForDish(item1.bnumberic, tmpstrval);
                                                    }
                                                }
                                                if (!string.IsNullOrWhiteSpace(tmpstrval))
                                                {
                                                    if ((bfield1 == true && GetDecimalValue(tmpstrval) != 0) || (bfield1 == false))
                                                    {
                                                        // imei_or_dateserial and dishlist print the bare
                                                        // value with no label. Every other field is prefixed
                                                        // with its template text.
                                                        if (item1.field != "imei_or_dateserial" && item1.field != "dishlist")
                                                        {
                                                            stemp = item1.text + "：" + tmpstrval;
                                                        }
                                                        else
                                                        {
                                                            stemp = tmpstrval;
                                                        }
                                                    }
                                                }
                                                // A value that is blank, or zero for a numeric
                                                // field, leaves stemp empty. It is still wrapped and
                                                // split, but the empty lines it produces are dropped
                                                // when appended.
                                                PrnTicketInfo prnTicketInfoMsg = new PrnTicketInfo();
                                                if (string.IsNullOrWhiteSpace(stemp))
                                                {
                                                    stemp = "";
                                                }
                                                stemp3 = stemp;
                                                stemp = "";
                                                int IChByByteLen = item1.textlength;
                                                PrnItemWordCutAndLine(stemp3, IChByByteLen, item1.maxlength, ref stemp4, ref iallcount);
                                                strs = SplitStrByLen(stemp4, IChByByteLen, item1.align);
                                                liststrs.Add(strs);
                                                // Filler for this column uses the full line width,
                                                // the same as the header block.
                                                intlens.Add(ilinewordstemp);
                                                // There is no autoline check here, so every row
                                                // closes its own group. Normally that is a single
                                                // column, but header columns still pending from the
                                                // previous block are merged in the first time.
                                                imaxcount = 1;
                                                for (int i3 = 0; i3 < imaxcount2; i3++)
                                                {
                                                    if (liststrs[i3].Count >= imaxcount)
                                                    {
                                                        imaxcount = liststrs[i3].Count;
                                                    }
                                                }

                                                for (int i3 = 0; i3 < imaxcount2; i3++)
                                                {
                                                    imaxcount1 = liststrs[i3].Count - imaxcount;
                                                    if (imaxcount1 < 0)
                                                    {
                                                        for (int j1 = 0; j1 < 0 - imaxcount1; j1++)
                                                        {
                                                            liststrs[i3].Add(StringExtensions.SubStringByCharRight(stemp5, intlens[i3], " "));
                                                        }
                                                    }
                                                }
                                                for (int i3 = 0; i3 < imaxcount; i3++)
                                                {
                                                    stemp = "";
                                                    for (int j1 = 0; j1 < imaxcount2; j1++)
                                                    {
                                                        stemp = stemp + liststrs[j1][i3];
                                                    }
                                                    strs1.Add(stemp);
                                                    prnTicketInfoMsg = new PrnTicketInfo();
                                                    prnTicketInfoMsg.sPrnLineStr = stemp;
                                                    prnTicketInfoMsg.iUnderLine = item1.downline;
                                                    if (bpreview)
                                                    {
                                                        prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                                    }
                                                    else
                                                    {
                                                        prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                                    }
                                                    prnTicketInfoMsg.iSolid = item1.strong;
                                                    prnTicketInfoMsg.LabelAlign = item1.align;
                                                    prnTicketInfoMsg.iHeigtTimes = item1.fonttype;
                                                    prnTicketInfoMsg.iLinePrnWordWidth = ilinewords;
                                                    if (!string.IsNullOrWhiteSpace(stemp))
                                                    {
                                                        tmpPrintResult.Add(prnTicketInfoMsg);
                                                        if (item1.downline == 1)
                                                        {
                                                            PrnTicketInfo prnTicketInfoMsg2 = new PrnTicketInfo();
                                                            prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewordstemp, " ", 1);
                                                            prnTicketInfoMsg2.iUnderLine = 0;
                                                            prnTicketInfoMsg2.iPrnFontNo = 9;
                                                            prnTicketInfoMsg2.iSolid = 0;
                                                            prnTicketInfoMsg2.iHeigtTimes = 0;
                                                            tmpPrintResult.Add(prnTicketInfoMsg2);
                                                        }
                                                    }
                                                }
                                                // The reset followed by the increment leaves
                                                // imaxcount2 at 1 with an empty liststrs, ready for
                                                // the next row.
                                                imaxcount2 = 0;
                                                intlens.Clear();
                                                intlens1.Clear();
                                                liststrs.Clear();
                                                imaxcount2++;
                                            }
                                        }
                                    }
                                    j++;
                                }
                            }
                            else
                            {
                                // Other layouts print a separator, the schemecode heading and a
                                // second separator before the dishes. The heading uses the
                                // captured ifirstch font and ifirstfonttype height and is never
                                // bold. Both separators use the same width, since ilinewordstemp
                                // is a copy of ilinewords that is never changed.
                                PrnTicketInfo prnTicketInfoMsg2 = new PrnTicketInfo();
                                prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewordstemp, " ", 1);
                                prnTicketInfoMsg2.iUnderLine = 0;
                                prnTicketInfoMsg2.iPrnFontNo = 9;
                                prnTicketInfoMsg2.iSolid = 0;
                                prnTicketInfoMsg2.iHeigtTimes = 0;
                                tmpPrintResult.Add(prnTicketInfoMsg2);
                                prnTicketInfoMsg2 = new PrnTicketInfo();
                                prnTicketInfoMsg2.sPrnLineStr = schemecode;
                                prnTicketInfoMsg2.iUnderLine = 0;
                                if (bpreview)
                                {
                                    prnTicketInfoMsg2.iPrnFontNo = ifirstch;
                                }
                                else
                                {
                                    prnTicketInfoMsg2.iPrnFontNo = ifirstch;
                                }
                                prnTicketInfoMsg2.iSolid = 0;
                                prnTicketInfoMsg2.iHeigtTimes = ifirstfonttype;
                                tmpPrintResult.Add(prnTicketInfoMsg2);
                                prnTicketInfoMsg2 = new PrnTicketInfo();
                                prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewords, " ", 1);
                                prnTicketInfoMsg2.iUnderLine = 0;
                                prnTicketInfoMsg2.iPrnFontNo = 9;
                                prnTicketInfoMsg2.iSolid = 0;
                                prnTicketInfoMsg2.iHeigtTimes = 0;
                                tmpPrintResult.Add(prnTicketInfoMsg2);
                                // Every dish entry is run through every dish template row, so the
                                // rows between autoline markers lay out one dish across columns,
                                // line after line.
                                foreach (var item in twoitemlist)
                                {
                                    foreach (var item1 in tmpPrintModelDetailListForNameProperty)
                                    {
                                        // Rows whose field contains the literal <<<兌>>> are
                                        // skipped entirely for dish values. They add no column and
                                        // do not advance imaxcount2.
                                        if (item1.field.Contains("<<<兌>>>") == false)
                                        {
                                            stemp = "";
                                            // Replace removes every capital S in the field name,
                                            // not just a trailing one. A field XS reads property
                                            // X, and a name with an inner S changes further.
                                            // IsNumberField below still receives the unmodified
                                            // field name.
                                            PropertyInfo property = ((object)item).GetType().GetProperty(item1.field.Replace("S", ""));
                                            stemp3 = "";
                                            bool bfield1 = IsNumberField(item1.field);
                                            if (property != null)
                                            {
                                                var val = property.GetValue(item, null);
                                                if (val != null)
                                                {
                                                    stemp3 = val.ToString();
                                                }
                                                if (bfield1 == true)
                                                {
                                                    // In the mealsid layout, a numeric mealcode is
                                                    // blanked rather than formatted, so that column
                                                    // prints as filler. Other numeric fields are
                                                    // formatted as usual. Zero values are not suppressed
                                                    // in this block.
                                                    if (iRepType == ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbymealsidResp))
                                                    {
                                                        if (item1.field == "mealcode")
                                                        {
                                                            stemp3 = "";
                                                        }
                                                        else
                                                        {
                                                            stemp3 = SetNumberFormatForDish(item1.bnumberic, stemp3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        stemp3 = SetNumberFormatForDish(item1.bnumberic, stemp3);
                                                    }
                                                }
                                                // mcodeeatsumname gets a fixed label with a
                                                // full-width colon only when it has a value.
                                                // Otherwise the column stays empty. Every other
                                                // field prints its bare value without its template
                                                // text.
                                                if (item1.field == "mcodeeatsumname")
                                                {
                                                    if (!string.IsNullOrEmpty(stemp3))
                                                    {
                                                        stemp = "人數：" + stemp3;
                                                    }
                                                }
                                                else
                                                {
                                                    stemp = stemp3;
                                                }
                                                PrnTicketInfo prnTicketInfoMsg = new PrnTicketInfo();
                                                stemp3 = stemp;
                                                stemp = "";
                                                // Unlike the other blocks, filler here uses the
                                                // row's own textlength. A short column is therefore
                                                // padded to its own width, which keeps the columns
                                                // on the following lines in place.
                                                int IChByByteLen = item1.textlength;
                                                PrnItemWordCutAndLine(stemp3, IChByByteLen, item1.maxlength, ref stemp4, ref iallcount);
                                                strs = SplitStrByLen(stemp4, IChByByteLen, item1.align);
                                                liststrs.Add(strs);
                                                intlens.Add(item1.textlength);
                                                // Dish rows are grouped by autoline exactly like the
                                                // header. Each autoline row emits the merged lines
                                                // for the columns since the previous one.
                                                if (item1.autoline == 1)
                                                {
                                                    imaxcount = 1;
                                                    for (int i3 = 0; i3 < imaxcount2; i3++)
                                                    {
                                                        if (liststrs[i3].Count >= imaxcount)
                                                        {
                                                            imaxcount = liststrs[i3].Count;
                                                        }
                                                    }
                                                    for (int i3 = 0; i3 < imaxcount2; i3++)
                                                    {
                                                        imaxcount1 = liststrs[i3].Count - imaxcount;
                                                        if (imaxcount1 < 0)
                                                        {
                                                            for (int j1 = 0; j1 < 0 - imaxcount1; j1++)
                                                            {
                                                                liststrs[i3].Add(StringExtensions.SubStringByCharRight(stemp5, intlens[i3], " "));
                                                            }
                                                        }
                                                    }
                                                    for (int i3 = 0; i3 < imaxcount; i3++)
                                                    {
                                                        stemp = "";
                                                        for (int j1 = 0; j1 < imaxcount2; j1++)
                                                        {
                                                            stemp = stemp + liststrs[j1][i3];
                                                        }
                                                        strs1.Add(stemp);
                                                        prnTicketInfoMsg = new PrnTicketInfo();
                                                        prnTicketInfoMsg.sPrnLineStr = stemp;
                                                        prnTicketInfoMsg.iUnderLine = item1.downline;
                                                        if (bpreview)
                                                        {
                                                            prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                                        }
                                                        else
                                                        {
                                                            prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                                        }
                                                        prnTicketInfoMsg.iSolid = item1.strong;
                                                        prnTicketInfoMsg.LabelAlign = item1.align;
                                                        prnTicketInfoMsg.iHeigtTimes = item1.fonttype;
                                                        prnTicketInfoMsg.iLinePrnWordWidth = ilinewords;
                                                        if (!string.IsNullOrWhiteSpace(stemp))
                                                        {
                                                            tmpPrintResult.Add(prnTicketInfoMsg);
                                                            if (item1.downline == 1)
                                                            {
                                                                PrnTicketInfo prnTicketInfoMsg3 = new PrnTicketInfo();
                                                                prnTicketInfoMsg3.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewordstemp, " ", 1);
                                                                prnTicketInfoMsg3.iUnderLine = 0;
                                                                prnTicketInfoMsg3.iPrnFontNo = 9;
                                                                prnTicketInfoMsg3.iSolid = 0;
                                                                prnTicketInfoMsg3.iHeigtTimes = 0;
                                                                tmpPrintResult.Add(prnTicketInfoMsg3);
                                                            }
                                                        }
                                                    }
                                                    // The group is reset inside the autoline branch
                                                    // only, so columns that are still pending carry over
                                                    // to the next dish entry's rows.
                                                    imaxcount2 = 0;
                                                    intlens.Clear();
                                                    intlens1.Clear();
                                                    liststrs.Clear();
                                                }
                                                imaxcount2++;
                                            }
                                        }
                                    }
                                }
                                // Closes the dish section with a full-width line built from "*"
                                // with space filler at font 9. It is added even when every dish
                                // line was dropped as blank.
                                prnTicketInfoMsg2 = new PrnTicketInfo();
                                prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter("*", ilinewords, " ", 1);
                                prnTicketInfoMsg2.iUnderLine = 0;
                                prnTicketInfoMsg2.iPrnFontNo = 9;
                                prnTicketInfoMsg2.iSolid = 0;
                                prnTicketInfoMsg2.iHeigtTimes = 0;
                                tmpPrintResult.Add(prnTicketInfoMsg2);
                            }
                        }
                    }
                }
                // Fills the summary block from threeitem. Each row is merged on its own, with no
                // autoline grouping.
                if (tmpPrintModelDetailListForSumTotalLine2 != null && threeitem != null)
                {
                    foreach (var item1 in tmpPrintModelDetailListForSumTotalLine2)
                    {
                        stemp = "";
                        bool bfield1 = IsNumberField(item1.field);
                        PropertyInfo property = ((object)threeitem).GetType().GetProperty(item1.field);
                        if (property != null)
                        {
                            string tmpstrval = "";
                            var val = property.GetValue(threeitem, null);
                            if (val != null)
                            {
                                tmpstrval = val.ToString();
                                if (bfield1 == true)
                                {
                                    tmpstrval = SetNumberFormatForDish(item1.bnumberic, tmpstrval);
                                }
                            }
                            // In the byid layout, a row whose field contains <<<兌>>> prints its
                            // template text alone. strcode prints its bare value. Any other field
                            // prints label and value, with zero numeric values and blank values
                            // suppressed.
                            if (iRepType == ((int)NetDataTransferTypeEnum.staffunionfoodmanageropermodelbyidResp))
                            {
                                if (item1.field.Contains("<<<兌>>>"))
                                {
                                    stemp = item1.text;
                                }
                                else if (item1.field == "strcode")
                                {
                                    stemp = tmpstrval;
                                }
                                else if (!string.IsNullOrWhiteSpace(tmpstrval) && ((bfield1 == true && GetDecimalValue(tmpstrval) != 0) || (bfield1 == false)))
                                {
                                    stemp = item1.text + "：" + tmpstrval;
                                }
                            }
                            else
                            {
                                // In other layouts, strcode prints only its label and colon, with
                                // the value left out. A pcode row with an imageurl adds an image
                                // entry named pcode_parea_field.jpg. That row's text stays empty,
                                // so it produces no text line, and it still passes through the
                                // merge below.
                                if (item1.field.Contains("<<<兌>>>"))
                                {
                                    stemp = item1.text;
                                }
                                else if (item1.field == "strcode")
                                {
                                    stemp = item1.text + "：";
                                }
                                else if (item1.field == "pcode" && !string.IsNullOrWhiteSpace(item1.imageurl))
                                {
                                    PrnTicketInfo oneprnmodel = new PrnTicketInfo();
                                    oneprnmodel.sPrnLogoPath = item1.pcode + "_" + item1.parea + "_" + item1.field + ".jpg";
                                    oneprnmodel.imageheigth = item1.imageheigth;
                                    oneprnmodel.imagewidth = item1.imagewidth;
                                    oneprnmodel.sPrnLineStr = "";
                                    tmpPrintResult.Add(oneprnmodel);
                                }
                                else if (!string.IsNullOrWhiteSpace(tmpstrval))
                                {
                                    if ((bfield1 == true && GetDecimalValue(tmpstrval) != 0) || (bfield1 == false))
                                    {
                                        stemp = item1.text + "：" + tmpstrval;
                                    }
                                }
                            }
                            // Rows with no text still go through wrapping and merging, but their
                            // blank lines are dropped when appended.
                            PrnTicketInfo prnTicketInfoMsg = new PrnTicketInfo();
                            if (string.IsNullOrWhiteSpace(stemp))
                            {
                                stemp = "";
                            }
                            stemp3 = stemp;
                            stemp = "";
                            int IChByByteLen = item1.textlength;
                            PrnItemWordCutAndLine(stemp3, IChByByteLen, item1.maxlength, ref stemp4, ref iallcount);
                            strs = SplitStrByLen(stemp4, IChByByteLen, item1.align);
                            liststrs.Add(strs);
                            // Filler width is the full line width, as in the header block.
                            intlens.Add(ilinewordstemp);
                            imaxcount = 1;

                            // The height of the single-row group is taken from liststrs. Any
                            // columns still pending from earlier blocks are included, so they
                            // merge with the first row here.
                            for (int i3 = 0; i3 < imaxcount2; i3++)
                            {
                                if (liststrs[i3].Count >= imaxcount)
                                {
                                    imaxcount = liststrs[i3].Count;
                                }
                            }

                            for (int i3 = 0; i3 < imaxcount2; i3++)
                            {
                                imaxcount1 = liststrs[i3].Count - imaxcount;
                                if (imaxcount1 < 0)
                                {
                                    for (int j1 = 0; j1 < 0 - imaxcount1; j1++)
                                    {
                                        liststrs[i3].Add(StringExtensions.SubStringByCharRight(stemp5, intlens[i3], " "));
                                    }
                                }
                            }
                            // Each merged line takes its style from this row. A separator built
                            // from "-" follows it when downline is 1.
                            for (int i3 = 0; i3 < imaxcount; i3++)
                            {
                                stemp = "";
                                for (int j1 = 0; j1 < imaxcount2; j1++)
                                {
                                    stemp = stemp + liststrs[j1][i3];
                                }
                                strs1.Add(stemp);
                                prnTicketInfoMsg = new PrnTicketInfo();
                                prnTicketInfoMsg.sPrnLineStr = stemp;
                                prnTicketInfoMsg.iUnderLine = item1.downline;
                                if (bpreview)
                                {
                                    prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                }
                                else
                                {
                                    prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                }
                                prnTicketInfoMsg.iSolid = item1.strong;
                                prnTicketInfoMsg.LabelAlign = item1.align;
                                prnTicketInfoMsg.iHeigtTimes = item1.fonttype;
                                prnTicketInfoMsg.iLinePrnWordWidth = ilinewords;
                                if (!string.IsNullOrWhiteSpace(stemp))
                                {
                                    tmpPrintResult.Add(prnTicketInfoMsg);
                                    if (item1.downline == 1)
                                    {
                                        PrnTicketInfo prnTicketInfoMsg2 = new PrnTicketInfo();
                                        prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewordstemp, " ", 1);
                                        prnTicketInfoMsg2.iUnderLine = 0;
                                        prnTicketInfoMsg2.iPrnFontNo = 9;
                                        prnTicketInfoMsg2.iSolid = 0;
                                        prnTicketInfoMsg2.iHeigtTimes = 0;
                                        tmpPrintResult.Add(prnTicketInfoMsg2);
                                    }
                                }
                            }
                            // Resets to the empty group with imaxcount2 at 1, so every summary row
                            // forms its own group.
                            imaxcount2 = 0;
                            intlens.Clear();
                            intlens1.Clear();
                            liststrs.Clear();
                            imaxcount2++;
                        }
                    }
                }
                // Fills the bottom block from fouritem. The label, strcode and logo rules are
                // those of the summary block's non-byid branch, applied whatever iRepType is.
                if (tmpPrintModelDetailListForBottom != null && fouritem != null)
                {
                    foreach (var item1 in tmpPrintModelDetailListForBottom)
                    {
                        stemp = "";
                        bool bfield1 = IsNumberField(item1.field);
                        PropertyInfo property = ((object)fouritem).GetType().GetProperty(item1.field);
                        if (property != null)
                        {
                            string tmpstrval = "";
                            var val = property.GetValue(fouritem, null);
                            if (val != null)
                            {
                                tmpstrval = val.ToString();
                                if (bfield1 == true)
                                {
                                    tmpstrval = SetNumberFormatForDish(item1.bnumberic, tmpstrval);
                                }
                            }

                            // <<<兌>>> rows print fixed template text. strcode prints its label and
                            // colon with no value. A pcode row with an imageurl becomes an image
                            // entry. Any other field shows a label and value only when the value
                            // is non-blank and, for numeric fields, non-zero.
                            if (item1.field.Contains("<<<兌>>>"))
                            {
                                stemp = item1.text;
                            }
                            else if (item1.field == "strcode")
                            {
                                stemp = item1.text + "：";
                            }
                            else if (item1.field == "pcode" && !string.IsNullOrWhiteSpace(item1.imageurl))
                            {
                                PrnTicketInfo oneprnmodel = new PrnTicketInfo();
                                oneprnmodel.sPrnLogoPath = item1.pcode + "_" + item1.parea + "_" + item1.field + ".jpg";
                                oneprnmodel.imageheigth = item1.imageheigth;
                                oneprnmodel.imagewidth = item1.imagewidth;
                                oneprnmodel.sPrnLineStr = "";
                                tmpPrintResult.Add(oneprnmodel);
                            }
                            else if (!string.IsNullOrWhiteSpace(tmpstrval))
                            {
                                if ((bfield1 == true && GetDecimalValue(tmpstrval) != 0) || (bfield1 == false))
                                {
                                    stemp = item1.text + "：" + tmpstrval;
                                }
                            }
                            // Each bottom row is wrapped to its textlength and split by its align.
                            // Its filler width is the full line.
                            PrnTicketInfo prnTicketInfoMsg = new PrnTicketInfo();
                            stemp3 = stemp;
                            stemp = "";
                            int IChByByteLen = item1.textlength;
                            PrnItemWordCutAndLine(stemp3, IChByByteLen, item1.maxlength, ref stemp4, ref iallcount);
                            strs = SplitStrByLen(stemp4, IChByByteLen, item1.align);
                            liststrs.Add(strs);
                            intlens.Add(ilinewordstemp);
                            imaxcount = 1;

                            for (int i3 = 0; i3 < imaxcount2; i3++)
                            {
                                if (liststrs[i3].Count >= imaxcount)
                                {
                                    imaxcount = liststrs[i3].Count;
                                }
                            }

                            for (int i3 = 0; i3 < imaxcount2; i3++)
                            {
                                imaxcount1 = liststrs[i3].Count - imaxcount;
                                if (imaxcount1 < 0)
                                {
                                    for (int j1 = 0; j1 < 0 - imaxcount1; j1++)
                                    {
                                        liststrs[i3].Add(StringExtensions.SubStringByCharRight(stemp5, intlens[i3], " "));
                                    }
                                }
                            }
                            // Output lines take the row's font, bold, height and align.
                            // Whitespace-only lines and their separators are dropped.
                            for (int i3 = 0; i3 < imaxcount; i3++)
                            {
                                stemp = "";
                                for (int j1 = 0; j1 < imaxcount2; j1++)
                                {
                                    stemp = stemp + liststrs[j1][i3];
                                }
                                strs1.Add(stemp);
                                prnTicketInfoMsg = new PrnTicketInfo();
                                prnTicketInfoMsg.sPrnLineStr = stemp;
                                prnTicketInfoMsg.iUnderLine = item1.downline;
                                if (bpreview)
                                {
                                    prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                }
                                else
                                {
                                    prnTicketInfoMsg.iPrnFontNo = item1.fontsize;
                                }
                                prnTicketInfoMsg.iSolid = item1.strong;
                                prnTicketInfoMsg.LabelAlign = item1.align;
                                prnTicketInfoMsg.iHeigtTimes = item1.fonttype;
                                prnTicketInfoMsg.iLinePrnWordWidth = ilinewords;
                                if (!string.IsNullOrWhiteSpace(stemp))
                                {
                                    tmpPrintResult.Add(prnTicketInfoMsg);
                                    if (item1.downline == 1)
                                    {
                                        PrnTicketInfo prnTicketInfoMsg2 = new PrnTicketInfo();
                                        prnTicketInfoMsg2.sPrnLineStr = StringExtensions.SubStringByCharCenter("-", ilinewordstemp, " ", 1);
                                        prnTicketInfoMsg2.iUnderLine = 0;
                                        prnTicketInfoMsg2.iPrnFontNo = 9;
                                        prnTicketInfoMsg2.iSolid = 0;
                                        prnTicketInfoMsg2.iHeigtTimes = 0;
                                        tmpPrintResult.Add(prnTicketInfoMsg2);
                                    }
                                }
                            }
                            // Leaves the shared column state empty with imaxcount2 at 1 after each
                            // bottom row.
                            imaxcount2 = 0;
                            intlens.Clear();
                            intlens1.Clear();
                            liststrs.Clear();
                            imaxcount2++;
                        }
                    }
                }
            }
            // Holds the lines of every block that had rows and data. When the query returned rows
            // but none of them matched the data, only the logo, title and fixed separator lines
            // remain.
            return tmpPrintResult;
        }
    }
}
