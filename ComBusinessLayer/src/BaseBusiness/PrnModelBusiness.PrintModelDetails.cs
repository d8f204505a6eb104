/*
 * Builds the ordered list of print entries for one ticket or label from a stored print template
 * and the order values passed in. The template rows for the given pcode and the current sid are
 * read from t_print_detail and sorted into four sections by parea: 1 for the header, 2 for the
 * dish lines, and 3 and 4 for further blocks. Each section's align codes are remapped in place
 * before use. A single pass then walks the rows in parea and SORT order. For each row it reads the
 * named field from the matching value object by reflection, formats it with the row's label, wraps
 * it to the row's textlength and queues it as a column. Queued columns become printed lines, with
 * optional dashed separators and image entries, whenever a row with autoline 1 closes the line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using SeviceLayer.DbService;
using Models.PrintModels;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 标签打印
        /// </summary>
        public List<PrnTicketInfo> GetPrintModelDetailList(PrnSendModel ActPrnSendModel, int iRepType, string pcode, string modelname,
                                                           int ilinewords, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem, string sSignName, bool bpreview = false, PrinterParam tmpPrinterParam = null)
        {
            // Holds every PrnTicketInfo produced below in print order: text lines, separator lines
            // and image entries. It is returned as built, so when there are no enabled template
            // rows, or iRepType is 100, the caller gets an empty list.
            List<PrnTicketInfo> PrnTicketList = new List<PrnTicketInfo>();
            long lPcode;
            // Parsing and re-formatting the code means only a plain integer is placed into the SQL
            // text. For example, " 0012" becomes "12". Anything that is not an integer becomes the
            // word NULL, and because pcode=NULL never matches a row in SQL, both queries then come
            // back with no rows.
            string sPcode = long.TryParse(pcode, out lPcode) ? lPcode.ToString() : "NULL";
            // Reads the enabled template rows only, ordered by section and then by SORT. This is
            // the order in which the main loop emits lines, so the rows that share one printed
            // line must sit next to each other, with the autoline row last.
            List<t_print_detailDto> printmodeldetails = DbHelper.ExecuteList<t_print_detailDto>(string.Format("select * from t_print_detail where pcode={0} and sid={1} and isEnable=1 order by parea, SORT ", sPcode, CommBusiness.GetSID()));
            // Reads the same template without the isEnable filter, so disabled rows are included
            // too. It is used only to rebuild the header line placed above the dish lines. Its
            // rows are separate objects from printmodeldetails, so they get neither the ilinewords
            // default width nor the align remapping.
            List<t_print_detailDto> printmodeldetails_big = DbHelper.ExecuteList<t_print_detailDto>(string.Format("select * from t_print_detail where pcode={0} and sid={1} order by parea, SORT ", sPcode, CommBusiness.GetSID()));
            if (printmodeldetails != null && printmodeldetails.Count() > 0)
            {
                foreach (t_print_detailDto item in printmodeldetails)
                {
                    // A stored textlength of 0 means the row spans the whole line, so it takes the
                    // paper width before any wrapping is done. For example, on a 32-character line
                    // a row stored with 0 is given textlength 32.
                    if (item.textlength == 0)
                    {
                        item.textlength = ilinewords;
                    }
                }
            }
            //签名
            string sFieldSignName = sSignName;
            //1
            List<t_print_detailDto> modelone = new List<t_print_detailDto>();
            //2
            List<t_print_detailDto> modeltwo = new List<t_print_detailDto>();
            //3
            List<t_print_detailDto> modelthree = new List<t_print_detailDto>();
            //4
            List<t_print_detailDto> modelfour = new List<t_print_detailDto>();
            // Receives a copy of the enabled rows and drives the main loop below.
            List<t_print_detailDto> modelall = new List<t_print_detailDto>();
            //最终这一行内容
            string sLineText = "";
            // The paper width in characters. It is never reassigned, so it always equals
            // ilinewords. It is used as the separator width and as the filler width for columns in
            // sections 1, 3 and 4.
            int iLinePrnWordWidth = ilinewords;
            // Takes the formatted text of the current row, which frees sLineText to be reused as
            // the merged output line.
            string s2 = "";
            // Receives a count back from PrnItemWordCutAndLine through its ref parameter.
            int iLineTextSubLen = 1;
            //拆分后的一行
            string sPrnOneitemSplitLine = "";
            // Holds the pieces of the current row's text, one for each printed line the row needs.
            // The whole list becomes one column entry in listprnstrs.
            List<string> splitlist = new List<string>();
            // Holds the columns queued for the line being built, one list of pieces per template
            // row, in row order. It is shared by all four sections, so a line not closed in one
            // section carries on into the next. It is emptied only when a row with autoline 1
            // flushes it.
            List<List<string>> listprnstrs = new List<List<string>>();
            // Collects every merged line text, including the whitespace-only ones that never reach
            // PrnTicketList.
            List<string> listprnlines = new List<string>();
            List<int> iwidthlist = new List<int>();
            // Holds the filler width for each queued column and is kept index-aligned with
            // listprnstrs. Sections 1, 3 and 4 push the full line width. The type 14 dish path
            // does the same, while the other dish paths push each row's own textlength.
            List<int> linepadding = new List<int>();
            // Holds the number of printed lines the current group needs: the largest piece count
            // among its columns, and never less than 1.
            int maxplaceholder = 1;
            int iLineCountSub = 1;
            // Counts the queued columns, including the one just added. Each row queues its column
            // before the count is read and increments it afterwards. For example: the first row is
            // queued, so Count is 1 and iupdown is 1; without autoline it becomes 2; the next row
            // is queued and Count is also 2.
            int iupdown = 1;
            // Is never assigned again in this method, so the filler pieces added to short columns
            // are built from this empty string padded to each column's width.
            string proiddishnames = "";
            // Is set at the first section-2 row so that the opening separator and the header line
            // are emitted only once.
            bool isComboflag = false;
            // Is set at the first section-2 row so that all dish lines are produced only once,
            // even though the main loop visits every section-2 template row.
            bool isWfSortTwoPrn = false;
            // Holds the font settings for the header line above the dish lines. The values 8, 0
            // and 0 are the fallbacks when nothing below sets them.
            int iBigItemLength = 8;
            int iBigItemfonttype = 0;
            int iBigItemStrong = 0;
            // With iRepType 100 nothing is laid out and the empty list is returned. A null row
            // list has the same result.
            if (printmodeldetails != null && iRepType != 100)
            {
                // Ensures the closing separator after the dish lines is added only once.
                bool isSortTwoBasePrn = false;
                // ToList copies references only. So modelall shares its row objects with modelone,
                // modelthree and modelfour, and the in-place align remapping below is exactly what
                // the main loop later reads from tpdi.
                modelall = printmodeldetails.ToList();
                // For report type 14, rows outside sections 1, 3 and 4 are remapped here. The
                // per-section passes below remap sections 1, 3 and 4 once each.
                if (iRepType == 14)
                { //二维码
                    foreach (var item in modelall.Where(o => o.parea != 1 && o.parea != 3 && o.parea != 4))
                    {
                        int iAlignTmp = 0;
                        // Stored align codes are translated in place: 1 becomes 0, 2 stays 2, 3
                        // becomes 1, and any other value, including 0, becomes 0. The same table
                        // is used in every section below.
                        switch (item.align)
                        {
                            case 1:
                                iAlignTmp = 0; //标签
                                break;
                            case 2:
                                iAlignTmp = 2;
                                break;
                            case 3:
                                iAlignTmp = 1;
                                break;
                        }
                        item.align = iAlignTmp;
                    }
                }
                // Section 1 rows are remapped with the same table. Because they are the same
                // objects as in modelall, the main loop passes the remapped code to SplitStrByLen
                // and LabelAlign.
                if (printmodeldetails.Where(o => o.parea == 1).Count() > 0)
                {
                    modelone = printmodeldetails.Where(o => o.parea == 1).ToList();
                    foreach (var item in modelone)
                    {
                        int iAlignTmp = 0;
                        switch (item.align)
                        {
                            case 1:
                                iAlignTmp = 0; //标签
                                break;
                            case 2:
                                iAlignTmp = 2;
                                break;
                            case 3:
                                iAlignTmp = 1;
                                break;
                        }
                        item.align = iAlignTmp;
                    }
                }
                string itemstr = "";
                // For section 2, besides remapping, the two passes below build the text and font
                // settings of the header line placed above the dish lines.
                if (printmodeldetails.Where(o => o.parea == 2).Count() > 0)
                {
                    // modeltwo is the row list the dish loops walk for every dish. It is produced
                    // by ObjectCopierExtensions.DeepClone from the section-2 rows, and the
                    // remapping in this block is applied to its rows.
                    modeltwo = ObjectCopierExtensions.DeepClone(printmodeldetails.Where(o => o.parea == 2).ToList());
                    // Counts the autoline rows seen so far, including the current one, so the test
                    // <= 1 admits rows up to, but not including, the second autoline row. For
                    // example, autoline flags 0,1,0,1,0 give counts 0,1,1,2,2, so the first three
                    // rows are admitted.
                    int fontstrewidth = 0;
                    foreach (var item in modeltwo)
                    {
                        if (item.autoline == 1)
                        {
                            fontstrewidth++;
                        }
                        if (fontstrewidth <= 1)
                        {
                            // For a system printer driven over USB, or an LPort printer, this
                            // first pass takes the font size and type from each admitted row, with
                            // the last one winning. It also appends the row's label text aligned
                            // by its raw align code. Other printers only record size, type and
                            // strong here and get their text in the second pass.
                            if (tmpPrinterParam != null && ((tmpPrinterParam?.PrnPortType == "USB" && tmpPrinterParam?.PrnDrvByUSB == "1") || tmpPrinterParam?.PrnPortType == "LPT1"))
                            {
                                iBigItemLength = item.fontsize;
                                iBigItemfonttype = item.fonttype;
                                // This switch still sees the raw codes 1, 2 and 3, because this
                                // row's remapping happens only at the end of the same iteration.
                                switch (item.align)
                                {
                                    case 1:
                                        #region
                                        // Only the listed fields contribute, and each appends the
                                        // row's label text, not an order value, cut or filled to
                                        // textlength. With align 1 the text field passes an empty
                                        // fill string, and every other field passes a space.
                                        switch (item.field)
                                        {
                                            case "text":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, "");
                                                break;
                                            case "numbercount":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "timesarch":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "pprintcount":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "paybackno":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "bogusstr":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "copyprintstr":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "checkcode":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                        }
                                        break;
                                    #endregion
                                    case 2:
                                        #region
                                        // Centre alignment passes the same fill and a final
                                        // argument of 1 for every listed field.
                                        switch (item.field)
                                        {
                                            case "text":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "numbercount":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "timesarch":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "pprintcount":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "paybackno":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "bogusstr":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "copyprintstr":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                            case "checkcode":
                                                itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                                break;
                                        }
                                        break;
                                    #endregion
                                    case 3:
                                        #region
                                        // SubStringByCharLeft is used for align 3. Here bogusstr
                                        // passes an empty fill string, and every other field
                                        // passes a space.
                                        switch (item.field)
                                        {
                                            case "text":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                            case "numbercount":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                            case "timesarch":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                            case "pprintcount":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                            case "paybackno":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                            case "bogusstr":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, "");
                                                break;
                                            case "copyprintstr":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                            case "checkcode":
                                                itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                                break;
                                        }
                                        break;
                                    #endregion
                                    default:
                                        #region
                                        // Any other raw code is treated like align 1, except that
                                        // the text field also passes a space fill.
                                        switch (item.field)
                                        {
                                            case "text":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "numbercount":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "timesarch":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "pprintcount":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "paybackno":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "bogusstr":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "copyprintstr":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                            case "checkcode":
                                                itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                                break;
                                        }
                                        break;
                                        #endregion
                                }
                            }
                            else
                            {
                                // For other printers this pass only records the last admitted
                                // row's size, type and strong. The same rows add their text in the
                                // second pass.
                                iBigItemLength = item.fontsize;
                                iBigItemfonttype = item.fonttype;
                                iBigItemStrong = item.strong;
                            }
                        }
                        // Remaps this row in place with the shared table, so the second pass and
                        // the dish loops see the new code.
                        int iAlignTmp = 0;
                        switch (item.align)
                        {
                            case 1:
                                iAlignTmp = 0; //标签
                                break;
                            case 2:
                                iAlignTmp = 2;
                                break;
                            case 3:
                                iAlignTmp = 1;
                                break;
                        }
                        item.align = iAlignTmp;
                    }
                    // A second pass over the same admitted rows, with the autoline count
                    // restarted. It appends label text only for printers that are neither USB
                    // system printers nor LPort printers, so each admitted row contributes its
                    // text exactly once.
                    fontstrewidth = 0;
                    foreach (var item in modeltwo)
                    {
                        if (item.autoline == 1)
                        {
                            fontstrewidth++;
                        }
                        if (fontstrewidth <= 1)
                        {
                            if (tmpPrinterParam != null)
                            {
                                if ((tmpPrinterParam?.PrnPortType == "USB" && tmpPrinterParam?.PrnDrvByUSB == "1") || tmpPrinterParam?.PrnPortType == "LPT1")
                                {
                                    // Skips the row because the first pass has already appended
                                    // its text for this kind of printer.
                                    continue;
                                }
                            }
                            // By now align holds the remapped codes 0, 1 or 2. So case 1 here is a
                            // row that was stored as 3, case 2 is a row stored as 2, and a row
                            // stored as 1 falls to default.
                            switch (item.align)
                            {
                                case 1:
                                    #region
                                    switch (item.field)
                                    {
                                        case "text":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "numbercount":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "timesarch":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "pprintcount":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "paybackno":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "bogusstr":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "copyprintstr":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "checkcode":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                    }
                                    break;
                                #endregion
                                case 2:
                                    #region
                                    switch (item.field)
                                    {
                                        case "text":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "numbercount":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "timesarch":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "pprintcount":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "paybackno":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "bogusstr":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "copyprintstr":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                        case "checkcode":
                                            itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                            break;
                                    }
                                    break;
                                #endregion
                                case 3:
                                    #region
                                    switch (item.field)
                                    {
                                        case "text":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "numbercount":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "timesarch":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "pprintcount":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "paybackno":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "bogusstr":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "copyprintstr":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                        case "checkcode":
                                            itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                            break;
                                    }
                                    break;
                                #endregion
                                default:
                                    #region
                                    switch (item.field)
                                    {
                                        case "text":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "numbercount":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "timesarch":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "pprintcount":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "paybackno":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "bogusstr":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "copyprintstr":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                        case "checkcode":
                                            itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                            break;
                                    }
                                    break;
                                    #endregion
                            }
                        }
                    }
                    // Whenever printmodeldetails_big has rows, the header text and its font
                    // settings are rebuilt here from scratch. This replaces whatever the two
                    // passes above produced.
                    if (printmodeldetails_big != null && printmodeldetails_big.Count() > 0)
                    {
                        itemstr = "";
                        // The header's size, type and strong are the maxima over every template
                        // row, enabled or not and from any section, not only the stopflag rows.
                        // For example, rows with fontsize 8, 12 and 10 give 12. The Count check
                        // above keeps Max from running on an empty list.
                        iBigItemLength = printmodeldetails_big.Max(o => o.fontsize);
                        iBigItemfonttype = printmodeldetails_big.Max(o => o.fonttype);
                        iBigItemStrong = printmodeldetails_big.Max(o => o.strong);
                        // Only rows with stopflag 1 add their label text. These rows are not
                        // remapped, so their raw codes apply: 1 and unknown codes use
                        // SubStringByCharRight, 2 uses SubStringByCharCenter and 3 uses
                        // SubStringByCharLeft. Each uses a space fill and the row's stored
                        // textlength.
                        foreach (var item in printmodeldetails_big)
                        {
                            if (item.stopflag == 1)
                            {
                                switch (item.align)
                                {
                                    case 1:
                                        itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                        break;
                                    case 2:
                                        itemstr += StringExtensions.SubStringByCharCenter(item.text, item.textlength, " ", 1);
                                        break;
                                    case 3:
                                        itemstr += StringExtensions.SubStringByCharLeft(item.text, item.textlength, " ");
                                        break;
                                    default:
                                        itemstr += StringExtensions.SubStringByCharRight(item.text, item.textlength, " ");
                                        break;
                                }
                            }
                        }
                    }
                }
                // Section 3 rows are remapped in place with the shared table, and the main loop
                // sees the new codes.
                if (printmodeldetails.Where(o => o.parea == 3).Count() > 0)
                {
                    modelthree = printmodeldetails.Where(o => o.parea == 3).ToList();
                    foreach (var item in modelthree)
                    {
                        int iAlignTmp = 0;
                        switch (item.align)
                        {
                            case 1:
                                iAlignTmp = 0; //标签
                                break;
                            case 2:
                                iAlignTmp = 2;
                                break;
                            case 3:
                                iAlignTmp = 1;
                                break;
                        }
                        item.align = iAlignTmp;
                    }
                }
                // Section 4 rows are remapped in place the same way.
                if (printmodeldetails.Where(o => o.parea == 4).Count() > 0)
                {
                    modelfour = printmodeldetails.Where(o => o.parea == 4).ToList();
                    foreach (var item in modelfour)
                    {
                        int iAlignTmp = 0;
                        switch (item.align)
                        {
                            case 1:
                                iAlignTmp = 0; //标签
                                break;
                            case 2:
                                iAlignTmp = 2;
                                break;
                            case 3:
                                iAlignTmp = 1;
                                break;
                        }
                        item.align = iAlignTmp;
                    }
                }
                // Logs the line width before any row is laid out.
                SeviceLayer.Log4NetService.NotesToFile("iLinSub=" + iLinePrnWordWidth.ToString());
                // This is the main pass: every enabled row is visited once in parea and SORT
                // order, and each section block below acts only on rows of its own parea. The
                // column queue, iupdown and the once-only flags all carry over from row to row and
                // across sections.
                foreach (t_print_detailDto tpdi in modelall)
                {
                    //Parea=1
                    if (modelone != null && oneitem != null)
                    {
                        // modelone is never null here, so this block depends only on oneitem.
                        // Without oneitem, section-1 rows add nothing, not even empty columns.
                        t_print_detailDto tpd1 = tpdi;
                        if (tpd1.parea == 1)
                        {
                            // CheckFieldNumberic decides two things: whether the value goes
                            // through GetSpecItem with the row's bnumberic setting, and whether a
                            // zero value is treated as empty.
                            bool ifNumberic = IsSpecialConvert(tpd1.field); //是否有特殊数字处理
                            sLineText = "";
                            // The row's field names a property of oneitem. A field with no such
                            // property adds no column, so that row leaves the queue and iupdown
                            // untouched.
                            PropertyInfo pi1 = oneitem.GetType().GetProperty(tpd1.field);
                            if (pi1 != null)
                            {
                                string tmp_1_1 = "";
                                object t_1_1 = pi1.GetValue(oneitem, null);
                                // A null property value leaves tmp_1_1 empty, which sends the row
                                // to the empty-value branch further down.
                                if (t_1_1 != null)
                                {
                                    tmp_1_1 = t_1_1.ToString();
                                    if (ifNumberic)
                                    {
                                        //保留几位小数
                                        tmp_1_1 = AutoConvertAmount(tpd1.bnumberic, tmp_1_1);
                                    }
                                }
                                // Inside this block the three-part test reduces to one rule:
                                // non-numeric fields always pass, and numeric fields pass only
                                // when ToDecimal2 gives a nonzero value. A zero amount therefore
                                // produces no text at all, while a blank value goes to the
                                // empty-value branch below.
                                if (!string.IsNullOrWhiteSpace(tmp_1_1))
                                {
                                    //最多2位小数
                                    if (!ifNumberic || (ifNumberic && ToDecimalDef(tmp_1_1) != Convert.ToDecimal(0)) || ifNumberic == false)
                                    {
                                        // Report type 14 has its own label rules, including a
                                        // separate preview variant.
                                        if (iRepType == 14)
                                        {
                                            #region
                                            // Count fields are clamped. Anything Convert.ToInt16
                                            // rejects, and anything 0 or below, prints as 0. For
                                            // example, "-2", "2.5", "abc" and "40000", which
                                            // overflows Int16, all become "0", while "3" stays
                                            // "3".
                                            if (tpd1.field == "numbercount" || tpd1.field == "times")
                                            {
                                                try
                                                {
                                                    if (Convert.ToInt16(tmp_1_1) <= 0)
                                                    {
                                                        tmp_1_1 = "0";
                                                    }
                                                }
                                                catch
                                                {
                                                    tmp_1_1 = "0";
                                                }
                                            }
                                            // In preview, every field except checkcode prints as
                                            // "label:value", or as the bare value when the row has
                                            // no label text.
                                            if (bpreview)
                                            {
                                                if (tpd1.field != "checkcode")
                                                {
                                                    if (!string.IsNullOrWhiteSpace(tpd1.text))
                                                    {
                                                        sLineText = tpd1.text + ":" + tmp_1_1;
                                                    }
                                                    else
                                                    {
                                                        sLineText = tmp_1_1;
                                                    }
                                                }
                                                else
                                                {
                                                    // This branch is reached only when the field is
                                                    // exactly checkcode. The byaccno test therefore
                                                    // fails, and the row prints the signature name
                                                    // passed in as sSignName.
                                                    if (tpd1.field.Contains("byaccno") || tpd1.field.Contains("bytableno"))
                                                    {
                                                        sLineText = tpd1.text;
                                                    }
                                                    else if (tpd1.field.Contains("checkcode"))
                                                    {
                                                        sLineText = sFieldSignName;
                                                    }
                                                    else
                                                    {
                                                        sLineText = "     " + tmp_1_1;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // When not previewing, a body row prints its raw
                                                // value without its label. Every other field prints
                                                // "label:value", or the bare value when the label is
                                                // blank.
                                                if (tpd1.field != "body")
                                                {
                                                    if (!string.IsNullOrWhiteSpace(tpd1.text))
                                                    {
                                                        sLineText = tpd1.text + ":" + tmp_1_1;
                                                    }
                                                    else
                                                    {
                                                        sLineText = tmp_1_1;
                                                    }
                                                }
                                                else
                                                {
                                                    if (tpd1.field.Contains("byaccno") || tpd1.field.Contains("bytableno"))
                                                    {
                                                        sLineText = tpd1.text;
                                                    }
                                                    else if (tpd1.field.Contains("checkcode"))
                                                    {
                                                        sLineText = sFieldSignName;
                                                    }
                                                    else
                                                    {
                                                        sLineText = tmp_1_1;
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            #region
                                            // Applies the same clamping of count fields as the
                                            // type 14 path.
                                            if (tpd1.field == "numbercount" || tpd1.field == "times")
                                            {
                                                try
                                                {
                                                    if (Convert.ToInt16(tmp_1_1) <= 0)
                                                    {
                                                        tmp_1_1 = "0";
                                                    }
                                                }
                                                catch
                                                {
                                                    tmp_1_1 = "0";
                                                }
                                            }
                                            // The order of tests matters. A field equal to
                                            // checkcode prints its value. A field containing
                                            // byaccno prints only the label. A field that merely
                                            // contains checkcode prints the label, with a
                                            // bracketed suffix and a line break appended when
                                            // ActPrnSendModel.TicketRePrint is set.
                                            if (tpd1.field == "checkcode")
                                            {
                                                sLineText = tmp_1_1;
                                            }
                                            else if (tpd1.field.Contains("byaccno"))
                                            {
                                                sLineText = tpd1.text;
                                            }
                                            else if (tpd1.field.Contains("checkcode"))
                                            {
                                                if (ActPrnSendModel != null)
                                                {
                                                    if (ActPrnSendModel.TicketRePrint)
                                                    {
                                                        sLineText = tpd1.text + "[重印]\r\n";
                                                    }
                                                    else
                                                    {
                                                        sLineText = tpd1.text;
                                                    }
                                                }
                                                else
                                                {
                                                    sLineText = tpd1.text;
                                                }
                                            }
                                            else if (tpd1.field.Contains("checkcode"))
                                            {
                                                sLineText = sFieldSignName;
                                            }
                                            else if (!string.IsNullOrWhiteSpace(tpd1.text))
                                            {
                                                // Any other field prints as "label:value", or as the
                                                // value alone when the row has no label text.
                                                sLineText = tpd1.text + ":" + tmp_1_1;
                                            }
                                            else
                                            {
                                                sLineText = tmp_1_1;
                                            }
                                            #endregion
                                        }
                                    }
                                }
                                else
                                {
                                    // For empty or zero values, byaccno rows still print their
                                    // label, so they appear even without data.
                                    if (tpd1.field.Contains("byaccno"))
                                    {
                                        sLineText = tpd1.text;
                                    }
                                    else if (tpd1.field.Contains("checkcode"))
                                    {
                                        // For fields containing checkcode, the label's suffixes
                                        // come from ActPrnSendModel. With TicketAddPrint, only
                                        // report type 3 gets suffixes: two when TicketRePrint is
                                        // also set, one otherwise. Without TicketAddPrint,
                                        // TicketRePrint adds its single suffix. A null
                                        // ActPrnSendModel prints the bare label. For example,
                                        // TicketAddPrint plus TicketRePrint with iRepType 5 prints
                                        // the bare label.
                                        if (ActPrnSendModel != null)
                                        {
                                            if (ActPrnSendModel.TicketAddPrint)
                                            {
                                                if (iRepType == 3)
                                                {
                                                    if (ActPrnSendModel.TicketRePrint)
                                                    {
                                                        sLineText = tpd1.text + "[追加][重印]\r\n";
                                                    }
                                                    else
                                                    {
                                                        sLineText = tpd1.text + "[追加]\r\n";
                                                    }
                                                }
                                                else
                                                {
                                                    sLineText = tpd1.text;
                                                }
                                            }
                                            else if (ActPrnSendModel.TicketRePrint)
                                            {
                                                sLineText = tpd1.text + "[重印]\r\n";
                                            }
                                            else
                                            {
                                                sLineText = tpd1.text;
                                            }
                                        }
                                        else
                                        {
                                            sLineText = tpd1.text;
                                        }
                                    }
                                    else if (tpd1.field == "vipcardimage" && !string.IsNullOrWhiteSpace(tpd1.imageurl))
                                    {
                                        // A vipcardimage row with an imageurl becomes an image
                                        // entry whose file name is built from pcode, parea and
                                        // field. For example, pcode 12 in section 1 gives
                                        // "12_1_vipcardimage.png". It is added at once, ahead of
                                        // any text line still queued, and the row still queues an
                                        // empty text column below.
                                        PrnTicketInfo ptimgvipcardimage = new PrnTicketInfo();
                                        ptimgvipcardimage.sPrnLogoPath = tpd1.pcode + "_" + tpd1.parea + "_" + tpd1.field + ".png";
                                        ptimgvipcardimage.imageheigth = tpd1.imageheigth;
                                        ptimgvipcardimage.imagewidth = tpd1.imagewidth;
                                        ptimgvipcardimage.sPrnLineStr = "";
                                        PrnTicketList.Add(ptimgvipcardimage);
                                    }
                                    else if (tpd1.field.Contains("checkcode"))
                                    {
                                        sLineText = sFieldSignName;
                                    }
                                }
                                //拆分sLineText
                                //不足的**补齐到原来的长度
                                //创建成 PrnTicketInfo 的模型
                                PrnTicketInfo pti = new PrnTicketInfo();
                                // Moves the row's text into s2 and clears sLineText, because
                                // sLineText is reused below to hold each merged output line.
                                s2 = sLineText;
                                sLineText = "";
                                int sLinetextLength = tpd1.textlength;
                                // PrnItemWordCutAndLine prepares the text against textlength and
                                // maxlength and returns it through sPrnOneitemSplitLine.
                                // SplitStrByLen then splits that into the row's pieces using the
                                // remapped align. An empty text still queues a column.
                                PrnItemWordCutAndLine(s2, sLinetextLength, tpd1.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, tpd1.align);
                                // The row becomes one column of the pending line, and the full
                                // line width is recorded as that column's filler width.
                                listprnstrs.Add(splitlist);
                                linepadding.Add(iLinePrnWordWidth);
                                // autoline 1 closes the line: every queued column, including this
                                // one, is merged and emitted, and then the queue is emptied.
                                // Columns still queued when the main loop ends are never emitted.
                                if (tpd1.autoline == 1)
                                {
                                    #region
                                    //补齐
                                    maxplaceholder = 1;
                                    // Finds the largest piece count among the queued columns.
                                    // Because iupdown equals listprnstrs.Count at this point,
                                    // every index is valid.
                                    for (int i = 0; i < iupdown; i++)
                                    {
                                        if (listprnstrs[i].Count >= maxplaceholder)
                                        {
                                            maxplaceholder = listprnstrs[i].Count;
                                        }
                                    }
                                    // Shorter columns get filler pieces until every column has
                                    // maxplaceholder entries. For example, columns with 2, 1 and 3
                                    // pieces get 1, 2 and 0 fillers. When every column is empty,
                                    // each still gets one filler, which gives one line that is
                                    // dropped below if it is only whitespace.
                                    for (int i = 0; i < iupdown; i++)
                                    {
                                        iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                        if (iLineCountSub < 0)
                                        {
                                            for (int j = 0; j < 0 - iLineCountSub; j++)
                                            {
                                                listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                            }
                                        }
                                    }
                                    //循环一行打印的品名【当前面板最大行数】
                                    for (int i = 0; i < maxplaceholder; i++)
                                    {
                                        // Line i is piece i of each column joined left to right in
                                        // template order. In the example above this yields three
                                        // lines.
                                        sLineText = "";
                                        //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                        for (int j = 0; j < iupdown; j++)
                                        {
                                            sLineText += listprnstrs[j][i];
                                        }
                                        listprnlines.Add(sLineText);
                                        pti = new PrnTicketInfo();
                                        pti.sPrnLineStr = sLineText;
                                        // Every merged line takes its underline, font size,
                                        // strong, align and fonttype from the row that closed it,
                                        // not from the earlier columns in it.
                                        pti.iUnderLine = tpd1.downline;
                                        pti.iLinePrnWordWidth = ilinewords;
                                        if (bpreview)
                                        {
                                            pti.iPrnFontNo = tpd1.fontsize;
                                        } else {
                                            pti.iPrnFontNo = tpd1.fontsize;
                                        }
                                        pti.iSolid = tpd1.strong;
                                        pti.LabelAlign = tpd1.align;
                                        pti.iHeigtTimes = tpd1.fonttype;
                                        // Whitespace-only lines are dropped along with their
                                        // separator. A kept line whose row has downline 1 is
                                        // followed by a dashed separator line in font 9, as wide
                                        // as the paper.
                                        if (!string.IsNullOrWhiteSpace(sLineText))
                                        {
                                            PrnTicketList.Add(pti);
                                            if (tpd1.downline == 1)
                                            {
                                                PrnTicketInfo pti1 = new PrnTicketInfo();
                                                pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                pti1.iUnderLine = 0;
                                                pti1.iPrnFontNo = 9;
                                                pti1.iSolid = 0;
                                                pti1.iHeigtTimes = 0;
                                                PrnTicketList.Add(pti1);
                                            }
                                        }
                                    }
                                    //还原值
                                    iupdown = 0;
                                    // Clearing both lists together keeps linepadding index-aligned
                                    // with listprnstrs for the next line.
                                    linepadding.Clear();
                                    iwidthlist.Clear();
                                    listprnstrs.Clear();
                                    #endregion
                                }
                                // After a flush this turns the reset 0 back into 1, which matches
                                // the count once the next row adds its column.
                                iupdown++;
                            }
                        }
                    }
                    //Parea=2
                    if (modeltwo != null)
                    {
                        // Dish lines are skipped when twoitemlist is null or empty, and for report
                        // types 9 and 13.
                        if (twoitemlist != null && twoitemlist.Count() > 0 && iRepType != 9 && iRepType != 13)
                        {
                            // Report type 18 prints dish lines only when
                            // orderDishesParam.ZtPrintDetailFlag is "1". Every other type passes
                            // this test.
                            if (iRepType != 18 || CommBusiness.orderDishesParam.ZtPrintDetailFlag == "1")
                            {
                                // Report type 14 lays out only the first dish, using the current
                                // template row, and it does so on every section-2 row the main
                                // loop reaches.
                                if (iRepType == 14)
                                {
                                    #region
                                    int ihavered2 = 1;
                                    foreach (t_print_valuetwoDto tpd2 in twoitemlist)
                                    {
                                        // ihavered2 is 1 for the first dish and 2 afterwards, so
                                        // the loop breaks as soon as it reaches the second dish.
                                        if (ihavered2 > 1) //取消打印2,3,4.....票
                                        {
                                            break;
                                        }
                                        t_print_detailDto tpd1 = tpdi;
                                        // For rows of other sections the loop body does nothing,
                                        // apart from advancing the dish counter.
                                        if (tpd1.parea == 2)
                                        {
                                            sLineText = "";
                                            bool ifNumberic = IsSpecialConvert(tpd1.field);//是否有特殊数字处理
                                            // The value is read from the first dish's property
                                            // named by the field. A missing property queues
                                            // nothing for this row.
                                            PropertyInfo pi1 = tpd2.GetType().GetProperty(tpd1.field);
                                            if (pi1 != null)
                                            {
                                                string tmp_1_1 = "";
                                                object t_1_1 = pi1.GetValue(tpd2, null);
                                                if (t_1_1 != null)
                                                {
                                                    tmp_1_1 = t_1_1.ToString();
                                                    if (ifNumberic)
                                                    {
                                                        //保留几位小数
                                                        tmp_1_1 = AutoConvertAmount(tpd1.bnumberic, tmp_1_1);
                                                    }
                                                }
                                                if (!string.IsNullOrWhiteSpace(tmp_1_1))
                                                {
                                                    //最多2位小数
                                                    if (!ifNumberic || (ifNumberic && ToDecimalDef(tmp_1_1) != Convert.ToDecimal(0)) || ifNumberic == false)
                                                    {
                                                        // Dish type and dish name print without their label.
                                                        // Other fields print "label:value", or the value
                                                        // alone when the label is blank. As in section 1,
                                                        // blank or zero numeric values leave the text empty.
                                                        if (tpd1.field != "dishtypename" && tpd1.field != "dishname")
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(tpd1.text))
                                                            {
                                                                sLineText = tpd1.text + ":" + tmp_1_1;
                                                            }
                                                            else
                                                            {
                                                                sLineText = tmp_1_1;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            sLineText = tmp_1_1;
                                                        }
                                                    }
                                                }
                                                PrnTicketInfo pti = new PrnTicketInfo();
                                                s2 = sLineText;
                                                // Whitespace-only text is turned into an empty
                                                // string before splitting, so the row still takes
                                                // its place in the line as an empty column.
                                                if (string.IsNullOrWhiteSpace(s2))
                                                {
                                                    s2 = "";
                                                }
                                                sLineText = "";
                                                int sLinetextLength = tpd1.textlength;
                                                PrnItemWordCutAndLine(s2, sLinetextLength, tpd1.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                                splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, tpd1.align);
                                                listprnstrs.Add(splitlist);
                                                // On this path the filler width is the full line
                                                // width, as in sections 1, 3 and 4. The other dish
                                                // paths use each row's textlength instead.
                                                linepadding.Add(iLinePrnWordWidth);
                                                // The line is merged the same way as in section 1,
                                                // and the merged lines use this row's font,
                                                // underline and align settings.
                                                if (tpd1.autoline == 1)
                                                {
                                                    #region
                                                    //补齐
                                                    maxplaceholder = 1;
                                                    for (int i = 0; i < iupdown; i++)
                                                    {
                                                        if (listprnstrs[i].Count >= maxplaceholder)
                                                        {
                                                            maxplaceholder = listprnstrs[i].Count;
                                                        }
                                                    }
                                                    for (int i = 0; i < iupdown; i++)
                                                    {
                                                        iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                                        if (iLineCountSub < 0)
                                                        {
                                                            for (int j = 0; j < 0 - iLineCountSub; j++)
                                                            {
                                                                listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                                            }
                                                        }
                                                    }
                                                    //循环一行打印的品名【当前面板最大行数】
                                                    for (int i = 0; i < maxplaceholder; i++)
                                                    {
                                                        sLineText = "";
                                                        //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                                        for (int j = 0; j < iupdown; j++)
                                                        {
                                                            sLineText += listprnstrs[j][i];
                                                        }
                                                        listprnlines.Add(sLineText);
                                                        pti = new PrnTicketInfo();
                                                        pti.sPrnLineStr = sLineText;
                                                        pti.iUnderLine = tpd1.downline;
                                                        if (bpreview)
                                                        {
                                                            pti.iPrnFontNo = tpd1.fontsize;
                                                        }
                                                        else
                                                        {
                                                            pti.iPrnFontNo = tpd1.fontsize;
                                                        }
                                                        pti.iSolid = tpd1.strong;
                                                        pti.LabelAlign = tpd1.align;
                                                        pti.iHeigtTimes = tpd1.fonttype;
                                                        pti.iLinePrnWordWidth = ilinewords;
                                                        if (!string.IsNullOrWhiteSpace(sLineText))
                                                        {
                                                            PrnTicketList.Add(pti);
                                                            if (tpd1.downline == 1)
                                                            {
                                                                PrnTicketInfo pti1 = new PrnTicketInfo();
                                                                pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                                pti1.iUnderLine = 0;
                                                                pti1.iPrnFontNo = 9;
                                                                pti1.iSolid = 0;
                                                                pti1.iHeigtTimes = 0;
                                                                PrnTicketList.Add(pti1);
                                                            }
                                                        }
                                                    }
                                                    //还原值
                                                    iupdown = 0;
                                                    linepadding.Clear();
                                                    iwidthlist.Clear();
                                                    listprnstrs.Clear();
                                                    #endregion
                                                }
                                                iupdown++;
                                            }
                                        }
                                        ihavered2++;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region
                                    // Runs only at the first section-2 row. It adds a dashed
                                    // separator and then, when header text was built, the header
                                    // line with the iBigItem font settings followed by a second
                                    // separator.
                                    if (tpdi.parea == 2 && !isComboflag) { //是否第一次---------菜品详细---------
                                        isComboflag = true;
                                        PrnTicketInfo ptielse = new PrnTicketInfo();
                                        ptielse.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                        ptielse.iUnderLine = 0;
                                        ptielse.iPrnFontNo = 9;
                                        ptielse.iSolid = 0;
                                        ptielse.iHeigtTimes = 0;
                                        PrnTicketList.Add(ptielse);
                                        if (!string.IsNullOrWhiteSpace(itemstr))
                                        {
                                            ptielse = new PrnTicketInfo();
                                            ptielse.sPrnLineStr = itemstr;
                                            ptielse.iUnderLine = 0;
                                            if (bpreview)
                                            {
                                                ptielse.iPrnFontNo = iBigItemLength;
                                            }
                                            else
                                            {
                                                ptielse.iPrnFontNo = iBigItemLength;
                                            }
                                            ptielse.iSolid = iBigItemStrong;
                                            ptielse.iHeigtTimes = iBigItemfonttype;
                                            PrnTicketList.Add(ptielse);
                                            ptielse = new PrnTicketInfo();
                                            // This separator's width comes from ilinewords, which
                                            // always equals iLinePrnWordWidth, so it matches the
                                            // first separator.
                                            ptielse.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", ilinewords, "-", 1);
                                            ptielse.iUnderLine = 0;
                                            ptielse.iPrnFontNo = 9;
                                            ptielse.iSolid = 0;
                                            ptielse.iHeigtTimes = 0;
                                            PrnTicketList.Add(ptielse);
                                        }
                                    }
                                    // Records the dish type names already printed, so each type
                                    // heading appears only once per dish group.
                                    List<string> proiddishnames_list = new List<string>();
                                    // Dishes are split into a plain group and a combo group, and
                                    // each group is sorted and printed separately.
                                    List<t_print_valuetwoDto> tmpn2_1_1 = new List<t_print_valuetwoDto>(); ///一般盒子
                                    List<t_print_valuetwoDto> tmpn2_1_2 = new List<t_print_valuetwoDto>(); ///套餐盒子
                                    // The type list supplies each dish type's isort for ordering.
                                    // It is queried each time the main loop reaches this point,
                                    // including for rows of other sections.
                                    List<t_bi_typeDto> listupdif = productBusiness.QueryAllType();
                                    // All dish lines are produced at the first section-2 row. For
                                    // later rows the block is skipped, because the dish loops have
                                    // already applied every modeltwo row to each dish.
                                    if (tpdi.parea == 2 && !isWfSortTwoPrn) { //是否第一次---------菜品详细---------
                                        isWfSortTwoPrn = true;
                                        // If any section-2 row's field contains proiddishnames,
                                        // dishes are grouped and sorted by type. Otherwise they
                                        // print in the order given, without type grouping.
                                        if (modeltwo.Where(o => o.parea == 2 && o.field.Contains("proiddishnames")).Count() > 0)
                                        {
                                            foreach (var item in twoitemlist)
                                            {
                                                // Each dish gets protypesort from the type whose
                                                // typenameid matches its dishtypeid. Dishes without
                                                // a matching type get 1000000 and sort after every
                                                // typed dish. The assignment changes the dish
                                                // objects in the caller's twoitemlist.
                                                if (listupdif.Where(o => o.typenameid == item.dishtypeid).Count() > 0)
                                                {
                                                    item.protypesort = listupdif.Where(o => o.typenameid == item.dishtypeid).FirstOrDefault().isort;
                                                }
                                                else
                                                {
                                                    item.protypesort = 1000000;
                                                }
                                                // && binds tighter than ||, so a dish counts as a
                                                // combo item when comboflag is "1", or when it is
                                                // "0" with a non-blank combid. For example, "0" with
                                                // combid "" is a plain dish, while "0" with combid
                                                // "A7" is a combo item.
                                                if ((item.comboflag == "0") && !string.IsNullOrWhiteSpace(item.combid) || item.comboflag == "1")
                                                {
                                                    tmpn2_1_2.Add(item);
                                                }
                                                else
                                                {
                                                    tmpn2_1_1.Add(item);
                                                }
                                            }
                                            proiddishnames_list = new List<string>();
                                            //菜品列表---一般
                                            if (tmpn2_1_1.Count() > 0)
                                            {
                                                // Plain dishes print in type order. OrderBy is
                                                // stable, so dishes of the same type keep the order
                                                // they had in twoitemlist.
                                                foreach (var dish in tmpn2_1_1.OrderBy(o => o.protypesort).ToList())
                                                {
                                                    // Every section-2 template row is applied to each
                                                    // dish in turn, so each dish yields its own block of
                                                    // lines laid out like the template.
                                                    foreach (var item_2 in modeltwo)
                                                    {
                                                        // Rows whose field contains modeltwo_temp are
                                                        // skipped and add no column.
                                                        if (!item_2.field.Contains("modeltwo_temp"))
                                                        {
                                                            sLineText = "";
                                                            // The 2_1_1. prefix is removed from the field to get
                                                            // the dish property name. For example,
                                                            // "2_1_1.dishname" reads dishname, and a field
                                                            // without the prefix is used as it stands.
                                                            PropertyInfo pi2 = (dish).GetType().GetProperty(item_2.field.Replace("2_1_1.", ""));
                                                            string tmp2_2_1 = "";
                                                            bool ifNumberic = IsSpecialConvert(item_2.field);
                                                            if (pi2 != null)
                                                            {
                                                                object t2_2_1 = pi2.GetValue(dish, null);
                                                                if (t2_2_1 != null)
                                                                {
                                                                    tmp2_2_1 = t2_2_1.ToString();
                                                                }
                                                                // Numeric fields go through GetSpecItem with the
                                                                // row's bnumberic. This path has no zero test, so a
                                                                // zero value prints as GetSpecItem returns it.
                                                                if (ifNumberic)
                                                                {
                                                                    if (iRepType == 12) //外卖退菜不现实“-”号
                                                                    {
                                                                        //保留几位小数
                                                                        tmp2_2_1 = AutoConvertAmount(item_2.bnumberic, tmp2_2_1);
                                                                    }
                                                                    else
                                                                    {
                                                                        //保留几位小数
                                                                        tmp2_2_1 = AutoConvertAmount(item_2.bnumberic, tmp2_2_1);
                                                                    }
                                                                }
                                                                // A proiddishnames value prints with a leading colon
                                                                // and no label, so "x" prints ":x". An empty value
                                                                // leaves the column blank.
                                                                if (item_2.field == "proiddishnames")
                                                                {
                                                                    if (!string.IsNullOrEmpty(tmp2_2_1))
                                                                    {
                                                                        sLineText = ":" + tmp2_2_1;
                                                                    }
                                                                }
                                                                else if (item_2.field == "dishtypename")
                                                                {
                                                                    // Type headings print only for the first dish of
                                                                    // each type, tracked through proiddishnames_list.
                                                                    // With exactly one dish, the heading is left out
                                                                    // entirely when GetPrintOrderSortTypeFlag returns
                                                                    // "2". For example, dishes of types Hot, Hot and
                                                                    // Cold print the heading for the first and third
                                                                    // dish only.
                                                                    if (twoitemlist.Count() == 1)
                                                                    {
                                                                        if (CommBusiness.GetPrintOrderSortTypeFlag() != "2")
                                                                        {
                                                                            if (proiddishnames_list.IndexOf(tmp2_2_1) >= 0)
                                                                            {
                                                                                sLineText = "";
                                                                            }
                                                                            else
                                                                            {
                                                                                sLineText = tmp2_2_1;
                                                                            }
                                                                            proiddishnames_list.Add(tmp2_2_1);
                                                                        }
                                                                        else
                                                                        {
                                                                            sLineText = "";
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (proiddishnames_list.IndexOf(tmp2_2_1) >= 0)
                                                                        {
                                                                            sLineText = "";
                                                                        }
                                                                        else
                                                                        {
                                                                            sLineText = tmp2_2_1;
                                                                        }
                                                                        proiddishnames_list.Add(tmp2_2_1);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    sLineText = tmp2_2_1;
                                                                }
                                                                PrnTicketInfo pti = new PrnTicketInfo();
                                                                s2 = sLineText;
                                                                sLineText = "";
                                                                int sLinetextLength = item_2.textlength;
                                                                PrnItemWordCutAndLine(s2, sLinetextLength, item_2.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                                                splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, item_2.align);
                                                                listprnstrs.Add(splitlist);
                                                                // Each dish column uses its own textlength as its
                                                                // filler width. A short column in a multi-line dish
                                                                // entry is therefore padded to exactly its width,
                                                                // and the columns after it stay aligned. For
                                                                // example, a 16-wide name column gets 16-wide
                                                                // fillers.
                                                                linepadding.Add(item_2.textlength);

                                                                // The dish row with autoline 1 emits the merged
                                                                // lines for this dish using its own font settings,
                                                                // then clears the queue for the next line or dish.
                                                                if (item_2.autoline == 1)
                                                                {
                                                                    #region
                                                                    //补齐
                                                                    maxplaceholder = 1;
                                                                    // Finds the largest piece count among the queued
                                                                    // columns for this dish line. It is at least 1, so
                                                                    // an all-empty line still gets one filler line.
                                                                    for (int i = 0; i < iupdown; i++)
                                                                    {
                                                                        if (listprnstrs[i].Count >= maxplaceholder)
                                                                        {
                                                                            maxplaceholder = listprnstrs[i].Count;
                                                                        }
                                                                    }
                                                                    for (int i = 0; i < iupdown; i++)
                                                                    {
                                                                        iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                                                        if (iLineCountSub < 0)
                                                                        {
                                                                            for (int j = 0; j < 0 - iLineCountSub; j++)
                                                                            {
                                                                                listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                                                            }
                                                                        }
                                                                    }
                                                                    //循环一行打印的品名【当前面板最大行数】
                                                                    for (int i = 0; i < maxplaceholder; i++)
                                                                    {
                                                                        sLineText = "";
                                                                        //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                                                        for (int j = 0; j < iupdown; j++)
                                                                        {
                                                                            sLineText += listprnstrs[j][i];
                                                                        }
                                                                        listprnlines.Add(sLineText);
                                                                        pti = new PrnTicketInfo();
                                                                        pti.sPrnLineStr = sLineText;
                                                                        pti.iUnderLine = item_2.downline;
                                                                        if (bpreview)
                                                                        {
                                                                            pti.iPrnFontNo = item_2.fontsize;
                                                                        }
                                                                        else
                                                                        {
                                                                            pti.iPrnFontNo = item_2.fontsize;
                                                                        }
                                                                        pti.iSolid = item_2.strong;
                                                                        pti.LabelAlign = item_2.align;
                                                                        pti.iHeigtTimes = item_2.fonttype;
                                                                        pti.iLinePrnWordWidth = ilinewords;
                                                                        // Whitespace-only dish lines are dropped together
                                                                        // with any separator that would follow them.
                                                                        if (!string.IsNullOrWhiteSpace(sLineText))
                                                                        {
                                                                            PrnTicketList.Add(pti);
                                                                            if (item_2.downline == 1)
                                                                            {
                                                                                PrnTicketInfo pti1 = new PrnTicketInfo();
                                                                                pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                                                pti1.iUnderLine = 0;
                                                                                pti1.iPrnFontNo = 9;
                                                                                pti1.iSolid = 0;
                                                                                pti1.iHeigtTimes = 0;
                                                                                PrnTicketList.Add(pti1);
                                                                            }
                                                                        }
                                                                    }
                                                                    //还原值
                                                                    iupdown = 0;
                                                                    linepadding.Clear();
                                                                    iwidthlist.Clear();
                                                                    listprnstrs.Clear();
                                                                    #endregion
                                                                }
                                                                iupdown++;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The seen-types list is reset, so the combo group
                                            // prints its own type headings even for types already
                                            // shown among the plain dishes.
                                            proiddishnames_list = new List<string>();
                                            //菜品列表---套餐
                                            if (tmpn2_1_2.Count() > 0)
                                            {
                                                // Each OrderBy re-sorts the whole sequence, and LINQ
                                                // ordering is stable, so the last key decides and
                                                // the earlier keys only break ties. The final order
                                                // is protypesort, then comboflag descending, then
                                                // combid. For example, of two dishes with equal type
                                                // sort, the one with comboflag "1" prints first.
                                                foreach (var dish in tmpn2_1_2.OrderBy(o => o.combid).OrderByDescending(o => o.comboflag).OrderBy(o => o.protypesort))
                                                {
                                                    foreach (var item_2 in modeltwo)
                                                    {
                                                        if (!item_2.field.Contains("modeltwo_temp"))
                                                        {
                                                            sLineText = "";
                                                            // The 2_1_2. prefix is removed here to get the dish
                                                            // property name.
                                                            PropertyInfo pi2 = (dish).GetType().GetProperty(item_2.field.Replace("2_1_2.", ""));
                                                            string tmp2_2_1 = "";
                                                            bool ifNumberic = IsSpecialConvert(item_2.field);
                                                            if (pi2 != null)
                                                            {
                                                                object t2_2_1 = pi2.GetValue(dish, null);
                                                                if (t2_2_1 != null)
                                                                {
                                                                    tmp2_2_1 = t2_2_1.ToString();
                                                                }
                                                                if (ifNumberic)
                                                                {
                                                                    if (iRepType == 12)
                                                                    {
                                                                        //保留几位小数
                                                                        tmp2_2_1 = AutoConvertAmount(item_2.bnumberic, tmp2_2_1);
                                                                    }
                                                                    else
                                                                    {
                                                                        //保留几位小数
                                                                        tmp2_2_1 = AutoConvertAmount(item_2.bnumberic, tmp2_2_1);
                                                                    }
                                                                }
                                                                if (item_2.field == "proiddishnames")
                                                                {
                                                                    if (!string.IsNullOrEmpty(tmp2_2_1))
                                                                    {
                                                                        sLineText = ":" + tmp2_2_1;
                                                                    }
                                                                }
                                                                else if (item_2.field == "dishtypename")
                                                                {
                                                                    // Both branches behave the same way: a type heading
                                                                    // prints only for the first combo dish of that type,
                                                                    // whatever its comboflag.
                                                                    if (dish.comboflag == "0")
                                                                    {
                                                                        if (proiddishnames_list.IndexOf(tmp2_2_1) >= 0)
                                                                        {
                                                                            sLineText = "";
                                                                        }
                                                                        else
                                                                        {
                                                                            sLineText = tmp2_2_1;
                                                                        }
                                                                        proiddishnames_list.Add(tmp2_2_1);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (proiddishnames_list.IndexOf(tmp2_2_1) >= 0)
                                                                        {
                                                                            sLineText = "";
                                                                        }
                                                                        else
                                                                        {
                                                                            sLineText = tmp2_2_1;
                                                                        }
                                                                        proiddishnames_list.Add(tmp2_2_1);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    sLineText = tmp2_2_1;
                                                                }
                                                                PrnTicketInfo pti = new PrnTicketInfo();
                                                                s2 = sLineText;
                                                                sLineText = "";
                                                                int sLinetextLength = item_2.textlength;
                                                                PrnItemWordCutAndLine(s2, sLinetextLength, item_2.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                                                splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, item_2.align);
                                                                listprnstrs.Add(splitlist);
                                                                // Combo dish columns also use their row's textlength
                                                                // as the filler width.
                                                                linepadding.Add(item_2.textlength);
                                                                if (item_2.autoline == 1)
                                                                {
                                                                    #region
                                                                    //补齐
                                                                    maxplaceholder = 1;
                                                                    for (int i = 0; i < iupdown; i++)
                                                                    {
                                                                        if (listprnstrs[i].Count >= maxplaceholder)
                                                                        {
                                                                            maxplaceholder = listprnstrs[i].Count;
                                                                        }
                                                                    }
                                                                    for (int i = 0; i < iupdown; i++)
                                                                    {
                                                                        iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                                                        if (iLineCountSub < 0)
                                                                        {
                                                                            for (int j = 0; j < 0 - iLineCountSub; j++)
                                                                            {
                                                                                listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                                                            }
                                                                        }
                                                                    }
                                                                    //循环一行打印的品名【当前面板最大行数】
                                                                    for (int i = 0; i < maxplaceholder; i++)
                                                                    {
                                                                        sLineText = "";
                                                                        //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                                                        for (int j = 0; j < iupdown; j++)
                                                                        {
                                                                            sLineText += listprnstrs[j][i];
                                                                        }
                                                                        listprnlines.Add(sLineText);
                                                                        pti = new PrnTicketInfo();
                                                                        pti.sPrnLineStr = sLineText;
                                                                        pti.iUnderLine = item_2.downline;
                                                                        if (bpreview)
                                                                        {
                                                                            pti.iPrnFontNo = item_2.fontsize;
                                                                        }
                                                                        else
                                                                        {
                                                                            pti.iPrnFontNo = item_2.fontsize;
                                                                        }
                                                                        pti.iSolid = item_2.strong;
                                                                        pti.LabelAlign = item_2.align;
                                                                        pti.iHeigtTimes = item_2.fonttype;
                                                                        pti.iLinePrnWordWidth = ilinewords;
                                                                        if (!string.IsNullOrWhiteSpace(sLineText))
                                                                        {
                                                                            PrnTicketList.Add(pti);
                                                                            if (item_2.downline == 1)
                                                                            {
                                                                                PrnTicketInfo pti1 = new PrnTicketInfo();
                                                                                pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                                                pti1.iUnderLine = 0;
                                                                                pti1.iPrnFontNo = 9;
                                                                                pti1.iSolid = 0;
                                                                                pti1.iHeigtTimes = 0;
                                                                                PrnTicketList.Add(pti1);
                                                                            }
                                                                        }
                                                                    }
                                                                    //还原值
                                                                    iupdown = 0;
                                                                    linepadding.Clear();
                                                                    iwidthlist.Clear();
                                                                    listprnstrs.Clear();
                                                                    #endregion
                                                                }
                                                                iupdown++;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a proiddishnames row, dishes print in
                                            // twoitemlist order and no type heading is suppressed,
                                            // so each dish prints its type name again.
                                            foreach (var item in twoitemlist)
                                            {
                                                foreach (var item_2 in modeltwo)
                                                {
                                                    if (!item_2.field.Contains("modeltwo_temp"))
                                                    {
                                                        sLineText = "";
                                                        // The 2_base. prefix is removed here to get the dish
                                                        // property name.
                                                        PropertyInfo pi2 = (item).GetType().GetProperty(item_2.field.Replace("2_base.", ""));
                                                        string tmp2_2_1 = "";
                                                        bool ifNumberic = IsSpecialConvert(item_2.field);
                                                        if (pi2 != null)
                                                        {
                                                            object t2_2_1 = pi2.GetValue(item, null);
                                                            if (t2_2_1 != null)
                                                            {
                                                                tmp2_2_1 = t2_2_1.ToString();
                                                            }
                                                            if (ifNumberic)
                                                            {
                                                                if (iRepType == 12)
                                                                {
                                                                    //保留几位小数
                                                                    tmp2_2_1 = AutoConvertAmount(item_2.bnumberic, tmp2_2_1);
                                                                }
                                                                else
                                                                {
                                                                    //保留几位小数
                                                                    tmp2_2_1 = AutoConvertAmount(item_2.bnumberic, tmp2_2_1);
                                                                }
                                                            }
                                                            // Uses the same colon formatting as the grouped
                                                            // paths. Every other field prints its value with no
                                                            // label.
                                                            if (item_2.field == "proiddishnames")
                                                            {
                                                                if (!string.IsNullOrEmpty(tmp2_2_1))
                                                                {
                                                                    sLineText = ":" + tmp2_2_1;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                sLineText = tmp2_2_1;
                                                            }
                                                            PrnTicketInfo pti = new PrnTicketInfo();
                                                            s2 = sLineText;
                                                            sLineText = "";
                                                            int sLinetextLength = item_2.textlength;
                                                            PrnItemWordCutAndLine(s2, sLinetextLength, item_2.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                                            splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, item_2.align);
                                                            listprnstrs.Add(splitlist);
                                                            // Filler width here is also the row's own
                                                            // textlength.
                                                            linepadding.Add(item_2.textlength);
                                                            if (item_2.autoline == 1)
                                                            {
                                                                #region
                                                                //补齐
                                                                maxplaceholder = 1;
                                                                for (int i = 0; i < iupdown; i++)
                                                                {
                                                                    if (listprnstrs[i].Count >= maxplaceholder)
                                                                    {
                                                                        maxplaceholder = listprnstrs[i].Count;
                                                                    }
                                                                }
                                                                for (int i = 0; i < iupdown; i++)
                                                                {
                                                                    iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                                                    if (iLineCountSub < 0)
                                                                    {
                                                                        for (int j = 0; j < 0 - iLineCountSub; j++)
                                                                        {
                                                                            listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                                                        }
                                                                    }
                                                                }
                                                                //循环一行打印的品名【当前面板最大行数】
                                                                for (int i = 0; i < maxplaceholder; i++)
                                                                {
                                                                    sLineText = "";
                                                                    //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                                                    for (int j = 0; j < iupdown; j++)
                                                                    {
                                                                        sLineText += listprnstrs[j][i];
                                                                    }
                                                                    listprnlines.Add(sLineText);
                                                                    pti = new PrnTicketInfo();
                                                                    pti.sPrnLineStr = sLineText;
                                                                    pti.iUnderLine = item_2.downline;
                                                                    if (bpreview)
                                                                    {
                                                                        pti.iPrnFontNo = item_2.fontsize;
                                                                    }
                                                                    else
                                                                    {
                                                                        pti.iPrnFontNo = item_2.fontsize;
                                                                    }
                                                                    pti.iSolid = item_2.strong;
                                                                    pti.LabelAlign = item_2.align;
                                                                    pti.iHeigtTimes = item_2.fonttype;
                                                                    pti.iLinePrnWordWidth = ilinewords;
                                                                    if (!string.IsNullOrWhiteSpace(sLineText))
                                                                    {
                                                                        PrnTicketList.Add(pti);
                                                                        if (item_2.downline == 1)
                                                                        {
                                                                            PrnTicketInfo pti1 = new PrnTicketInfo();
                                                                            pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                                            pti1.iUnderLine = 0;
                                                                            pti1.iPrnFontNo = 9;
                                                                            pti1.iSolid = 0;
                                                                            pti1.iHeigtTimes = 0;
                                                                            PrnTicketList.Add(pti1);
                                                                        }
                                                                    }
                                                                }
                                                                //还原值
                                                                iupdown = 0;
                                                                linepadding.Clear();
                                                                iwidthlist.Clear();
                                                                listprnstrs.Clear();
                                                                #endregion
                                                            }
                                                            iupdown++;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // After the first section-2 row has produced every dish line,
                                    // a closing dashed separator is added once. Later section-2
                                    // rows add nothing more.
                                    if (tpdi.parea == 2 && !isSortTwoBasePrn) {
                                        isSortTwoBasePrn = true;
                                        PrnTicketInfo ptielse = new PrnTicketInfo();
                                        ptielse.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", ilinewords, "-", 1);
                                        ptielse.iUnderLine = 0;
                                        ptielse.iPrnFontNo = 9;
                                        ptielse.iSolid = 0;
                                        ptielse.iHeigtTimes = 0;
                                        PrnTicketList.Add(ptielse);
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                    //Parea=3
                    if (modelthree != null && threeitem != null)
                    {
                        // modelthree is never null here, so section 3 depends only on threeitem
                        // being supplied.
                        t_print_detailDto tpd3 = tpdi;
                        if (tpd3.parea == 3)
                        {
                            sLineText = "";
                            bool ifNumberic = IsSpecialConvert(tpd3.field);//是否有特殊数字处理
                            // A field with no matching property on threeitem adds no column for
                            // that row.
                            PropertyInfo pi3 = threeitem.GetType().GetProperty(tpd3.field);
                            if (pi3 != null)
                            {
                                string tmp_3_1 = "";
                                object t_3_1 = pi3.GetValue(threeitem, null);
                                if (t_3_1 != null)
                                {
                                    tmp_3_1 = t_3_1.ToString();
                                    if (ifNumberic)
                                    {
                                        //保留几位小数
                                        tmp_3_1 = AutoConvertAmount(tpd3.bnumberic, tmp_3_1);
                                    }
                                }
                                // The type 14 path: any field containing checkcode or byaccno
                                // prints its label, vipcardimage becomes an image entry, and
                                // copyprintstr prints its bare value. Other fields print as
                                // "label:value" unless blank or numeric zero.
                                if (iRepType == 14)
                                {
                                    #region
                                    // The label is printed whatever the value, so these rows
                                    // appear even when the value is empty.
                                    if (tpd3.field.Contains("checkcode") || tpd3.field.Contains("byaccno"))
                                    {
                                        sLineText = tpd3.text;
                                    }
                                    else if (tpd3.field.Contains("checkcode"))
                                    {
                                        sLineText = sFieldSignName;
                                    }
                                    else if (tpd3.field == "vipcardimage" && !string.IsNullOrWhiteSpace(tpd3.imageurl))
                                    {
                                        PrnTicketInfo ptimgvipcardimage = new PrnTicketInfo();
                                        ptimgvipcardimage.sPrnLogoPath = tpd3.pcode + "_" + tpd3.parea + "_" + tpd3.field + ".png";
                                        ptimgvipcardimage.imageheigth = tpd3.imageheigth;
                                        ptimgvipcardimage.imagewidth = tpd3.imagewidth;
                                        ptimgvipcardimage.sPrnLineStr = "";
                                        PrnTicketList.Add(ptimgvipcardimage);
                                    }
                                    else if (tpd3.field == "copyprintstr")
                                    {
                                        // copyprintstr prints its value with no label and without
                                        // the zero test.
                                        sLineText = tmp_3_1 ;
                                    }
                                    else if (!string.IsNullOrWhiteSpace(tmp_3_1) && ((ifNumberic && ToDecimalDef(tmp_3_1) != Convert.ToDecimal(0)) || !ifNumberic))
                                    {
                                        if (!string.IsNullOrWhiteSpace(tpd3.text))
                                        {
                                            sLineText = tpd3.text + ":" + tmp_3_1;
                                        }
                                        else
                                        {
                                            sLineText = tmp_3_1;
                                        }
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region
                                    // For other report types, checkcode and byaccno fields still
                                    // print only their label, as in the type 14 path.
                                    if (tpd3.field.Contains("checkcode") || tpd3.field.Contains("byaccno"))
                                    {
                                        sLineText = tpd3.text;
                                    }
                                    else if (tpd3.field.Contains("checkcode"))
                                    {
                                        sLineText = sFieldSignName;
                                    }
                                    else if (tpd3.field == "pprintcount")
                                    {
                                        // pprintcount prints only its label followed by a colon.
                                        // The value itself is left out.
                                        sLineText = tpd3.text + ":";
                                    }
                                    else if (tpd3.field == "vipcardimage" && !string.IsNullOrWhiteSpace(tpd3.imageurl))
                                    {
                                        PrnTicketInfo ptimgvipcardimage = new PrnTicketInfo();
                                        ptimgvipcardimage.sPrnLogoPath = tpd3.pcode + "_" + tpd3.parea + "_" + tpd3.field + ".png";
                                        ptimgvipcardimage.imageheigth = tpd3.imageheigth;
                                        ptimgvipcardimage.imagewidth = tpd3.imagewidth;
                                        ptimgvipcardimage.sPrnLineStr = "";
                                        PrnTicketList.Add(ptimgvipcardimage);
                                    }
                                    else if (!string.IsNullOrWhiteSpace(tmp_3_1))
                                    {
                                        // copyprintstr prints "label:value" even when its value is
                                        // numeric zero, because it skips the zero test used for
                                        // other fields.
                                        if (tpd3.field == "copyprintstr")
                                        {
                                            if (!string.IsNullOrWhiteSpace(tpd3.text))
                                            {
                                                sLineText = tpd3.text + ":" + tmp_3_1;
                                            }
                                            else
                                            {
                                                sLineText = tmp_3_1;
                                            }
                                        }
                                        else if ((ifNumberic && ToDecimalDef(tmp_3_1) != Convert.ToDecimal(0)) || !ifNumberic)
                                        {
                                            // Other fields print only when non-numeric or nonzero,
                                            // as "label:value", or as the bare value when the
                                            // label is blank.
                                            if (!string.IsNullOrWhiteSpace(tpd3.text))
                                            {
                                                sLineText = tpd3.text + ":" + tmp_3_1;
                                            }
                                            else
                                            {
                                                sLineText = tmp_3_1;
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                PrnTicketInfo pti = new PrnTicketInfo();
                                s2 = sLineText;
                                // Whitespace-only text is turned into an empty string, so the row
                                // still queues an empty column.
                                if (string.IsNullOrWhiteSpace(s2))
                                {
                                    s2 = "";
                                }
                                sLineText = "";
                                int sLinetextLength = tpd3.textlength;
                                // Rows whose field is exactly checkcode are split by
                                // SplitStrBySpecItem around the [CHECKCODE] marker, passing the
                                // label and its byte length. Every other row goes through the
                                // usual cut and split.
                                if (tpd3.field == "checkcode")
                                {
                                    int dystextlen = 0;
                                    if (!string.IsNullOrWhiteSpace(tpd3.text))
                                    {
                                        // The length is counted in bytes of the system default
                                        // encoding. A three-letter ASCII label gives 3, while
                                        // under a double-byte ANSI code page each CJK character
                                        // counts 2.
                                        dystextlen = Encoding.Default.GetBytes(tpd3.text).Length;
                                    }
                                    splitlist = SplitStrBySpecItem(s2, "[CHECKCODE]", tpd3.text, dystextlen, sLinetextLength, tpd3.align);
                                }
                                else
                                {
                                    PrnItemWordCutAndLine(s2, sLinetextLength, tpd3.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                    splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, tpd3.align);
                                }
                                listprnstrs.Add(splitlist);
                                // As in section 1, the filler width is the full line width.
                                linepadding.Add(iLinePrnWordWidth);
                                if (tpd3.autoline == 1)
                                {
                                    #region
                                    //补齐
                                    maxplaceholder = 1;
                                    for (int i = 0; i < iupdown; i++)
                                    {
                                        if (listprnstrs[i].Count >= maxplaceholder)
                                        {
                                            maxplaceholder = listprnstrs[i].Count;
                                        }
                                    }
                                    for (int i = 0; i < iupdown; i++)
                                    {
                                        iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                        if (iLineCountSub < 0)
                                        {
                                            for (int j = 0; j < 0 - iLineCountSub; j++)
                                            {
                                                listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                            }
                                        }
                                    }
                                    //循环一行打印的品名【当前面板最大行数】
                                    for (int i = 0; i < maxplaceholder; i++)
                                    {
                                        sLineText = "";
                                        //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                        for (int j = 0; j < iupdown; j++)
                                        {
                                            sLineText += listprnstrs[j][i];
                                        }
                                        listprnlines.Add(sLineText);
                                        pti = new PrnTicketInfo();
                                        pti.sPrnLineStr = sLineText;
                                        pti.iUnderLine = tpd3.downline;
                                        if (bpreview)
                                        {
                                            pti.iPrnFontNo = tpd3.fontsize;
                                        }
                                        else
                                        {
                                            pti.iPrnFontNo = tpd3.fontsize;
                                        }
                                        pti.iSolid = tpd3.strong;
                                        pti.LabelAlign = tpd3.align;
                                        pti.iHeigtTimes = tpd3.fonttype;
                                        pti.iLinePrnWordWidth = ilinewords;
                                        if (!string.IsNullOrWhiteSpace(sLineText))
                                        {
                                            PrnTicketList.Add(pti);
                                            if (tpd3.downline == 1)
                                            {
                                                PrnTicketInfo pti1 = new PrnTicketInfo();
                                                // Section 3 passes a dash as the fill string for
                                                // this separator, like every other section.
                                                pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                pti1.iUnderLine = 0;
                                                pti1.iPrnFontNo = 9;
                                                pti1.iSolid = 0;
                                                pti1.iHeigtTimes = 0;
                                                PrnTicketList.Add(pti1);
                                            }
                                        }
                                    }
                                    //还原值
                                    iupdown = 0;
                                    linepadding.Clear();
                                    iwidthlist.Clear();
                                    listprnstrs.Clear();
                                    #endregion
                                }
                                iupdown++;
                            }
                        }
                    }
                    //Parea=4
                    if (modelfour != null && fouritem != null)
                    {
                        // modelfour is never null here, so section 4 depends only on fouritem
                        // being supplied.
                        t_print_detailDto tpd4 = tpdi;
                        if (tpd4.parea == 4)
                        {
                            sLineText = "";
                            bool ifNumberic = IsSpecialConvert(tpd4.field);//是否有特殊数字处理
                            // A field with no matching property on fouritem adds no column for
                            // that row.
                            PropertyInfo pi4 = fouritem.GetType().GetProperty(tpd4.field);
                            if (pi4 != null)
                            {
                                string tmp_4_1 = "";
                                object t_4_1 = pi4.GetValue(fouritem, null);
                                if (t_4_1 != null)
                                {
                                    tmp_4_1 = t_4_1.ToString();
                                    if (ifNumberic)
                                    {
                                        //保留几位小数
                                        tmp_4_1 = AutoConvertAmount(tpd4.bnumberic, tmp_4_1);
                                    }
                                }
                                // Any field containing checkcode prints only its label, whatever
                                // the value.
                                if (tpd4.field.Contains("checkcode"))
                                {
                                    sLineText = tpd4.text;
                                }
                                else if (tpd4.field == "pprintcount")
                                {
                                    // pprintcount prints its label and a colon, but not the value.
                                    sLineText = tpd4.text + ":";
                                }
                                else if (tpd4.field == "vipcardimage" && !string.IsNullOrWhiteSpace(tpd4.imageurl))
                                {
                                    // The file name is built the same way as in section 1, so
                                    // pcode 12 in section 4 gives "12_4_vipcardimage.png".
                                    PrnTicketInfo ptimgvipcardimage = new PrnTicketInfo();
                                    ptimgvipcardimage.sPrnLogoPath = tpd4.pcode + "_" + tpd4.parea + "_" + tpd4.field + ".png";
                                    ptimgvipcardimage.imageheigth = tpd4.imageheigth;
                                    ptimgvipcardimage.imagewidth = tpd4.imagewidth;
                                    ptimgvipcardimage.sPrnLineStr = "";
                                    PrnTicketList.Add(ptimgvipcardimage);
                                }
                                else if (!string.IsNullOrWhiteSpace(tmp_4_1))
                                {
                                    //最多2位小数
                                    if ((ifNumberic && ToDecimalDef(tmp_4_1) != Convert.ToDecimal(0)) || !ifNumberic)
                                    {
                                        // Non-numeric values and nonzero numeric values print as
                                        // "label:value", or as the bare value when the label is
                                        // blank. A zero amount leaves the text empty.
                                        if (!string.IsNullOrWhiteSpace(tpd4.text))
                                        {
                                            sLineText = tpd4.text + ":" + tmp_4_1;
                                        }
                                        else
                                        {
                                            sLineText = tmp_4_1;
                                        }
                                    }
                                }
                                //拆分sLineText
                                //不足的**补齐到原来的长度
                                //创建成 PrnTicketInfo 的模型
                                PrnTicketInfo pti = new PrnTicketInfo();
                                s2 = sLineText;
                                sLineText = "";
                                int sLinetextLength = tpd4.textlength;
                                // Even an empty text is cut and split, so the row still occupies a
                                // column in the current line.
                                PrnItemWordCutAndLine(s2, sLinetextLength, tpd4.maxlength, ref sPrnOneitemSplitLine, ref iLineTextSubLen);
                                splitlist = SplitStrByLen(sPrnOneitemSplitLine, sLinetextLength, tpd4.align);
                                listprnstrs.Add(splitlist);
                                // Section 4 columns are padded to the full line width, like
                                // sections 1 and 3.
                                linepadding.Add(iLinePrnWordWidth);

                                // The row with autoline 1 merges and emits every queued column,
                                // including any left over from earlier sections.
                                if (tpd4.autoline == 1)
                                {
                                    #region
                                    //补齐
                                    maxplaceholder = 1;
                                    for (int i = 0; i < iupdown; i++)
                                    {
                                        if (listprnstrs[i].Count >= maxplaceholder)
                                        {
                                            maxplaceholder = listprnstrs[i].Count;
                                        }
                                    }
                                    for (int i = 0; i < iupdown; i++)
                                    {
                                        iLineCountSub = listprnstrs[i].Count - maxplaceholder;
                                        if (iLineCountSub < 0)
                                        {
                                            for (int j = 0; j < 0 - iLineCountSub; j++)
                                            {
                                                listprnstrs[i].Add(StringExtensions.SubStringByCharRight(proiddishnames, linepadding[i], " "));
                                            }
                                        }
                                    }
                                    //循环一行打印的品名【当前面板最大行数】
                                    for (int i = 0; i < maxplaceholder; i++)
                                    {
                                        sLineText = "";
                                        //循环一行打印的品名【当前面板行数中的每一列的数据】拆分前的数据
                                        for (int j = 0; j < iupdown; j++)
                                        {
                                            sLineText += listprnstrs[j][i];
                                        }
                                        listprnlines.Add(sLineText);
                                        pti = new PrnTicketInfo();
                                        pti.sPrnLineStr = sLineText;
                                        pti.iUnderLine = tpd4.downline;
                                        if (bpreview)
                                        {
                                            pti.iPrnFontNo = tpd4.fontsize;
                                        }
                                        else
                                        {
                                            pti.iPrnFontNo = tpd4.fontsize;
                                        }
                                        pti.iSolid = tpd4.strong;
                                        pti.LabelAlign = tpd4.align;
                                        pti.iHeigtTimes = tpd4.fonttype;
                                        pti.iLinePrnWordWidth = ilinewords;
                                        if (!string.IsNullOrWhiteSpace(sLineText))
                                        {
                                            PrnTicketList.Add(pti);
                                            if (tpd4.downline == 1)
                                            {
                                                PrnTicketInfo pti1 = new PrnTicketInfo();
                                                pti1.sPrnLineStr = StringExtensions.SubStringByCharCenter("--------", iLinePrnWordWidth, "-", 1);
                                                pti1.iUnderLine = 0;
                                                pti1.iPrnFontNo = 9;
                                                pti1.iSolid = 0;
                                                pti1.iHeigtTimes = 0;
                                                PrnTicketList.Add(pti1);
                                            }
                                        }
                                    }
                                    //还原值
                                    iupdown = 0;
                                    linepadding.Clear();
                                    iwidthlist.Clear();
                                    listprnstrs.Clear();
                                    #endregion
                                }
                                // Counts this row's column, or after a flush brings the reset
                                // count back to 1.
                                iupdown++;
                            }
                        }
                    }
                }
            }
            // The list holds text lines, separators and image entries in the order they were
            // added.
            return PrnTicketList;
        }
    }
}
