/*
 * Turns a batch of kitchen print-log rows into printable kitchen or bar tickets. MakeCDDTicket
 * reads the first row to choose the ticket kind and the header fields, takes column widths from
 * the requested paper width, and picks a template from the printer's bar or kitchen setting and
 * its own width. It then builds one detail line per row, with a prefixed dish name and cooking
 * notes that QuerySaleCookList supplies for the current SPID and SID. The header, detail lines and
 * total go with the template code to GetPrintModelDetailList on pMWUL7QNih5, and its result is
 * returned.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印服务实现类
    /// </summary>
    public partial class PrintService : IPrintService
    {
        /// <summary>
        /// 制作厨打打印票据 【中台版】
        /// </summary>
        /// <param name="printloglist"></param>
        /// <param name="ipagewidth"></param>
        /// <param name="printer"></param>
        /// <param name="tmpPrinterParam">称重标包打印时临时提供的打印机参数，如表结等</param>
        /// <returns></returns>
        public List<PrnTicketInfo> MakeCDDTicket(List<t_print_logDto> printloglist, int ipagewidth, t_printer_kitchen_setDto printer,
            PrinterParam tmpPrinterParam = null, bool reprintflag = false)
        {
            // Both early exits below return this list while it is still empty, so callers get an
            // empty list and never null.
            List<PrnTicketInfo> ticketlist = new List<PrnTicketInfo>();
            t_print_valueoneDto printvaluedto = new t_print_valueoneDto();
            List<t_print_valuetwoDto> printvalueTwodtolist = new List<t_print_valuetwoDto>();
            t_print_valuethreeDto printvaluethreedto = new t_print_valuethreeDto();
            t_print_valuefourDto printvaluefourdto = new t_print_valuefourDto();
            t_print_valuetwoDto printvalueTwodto = new t_print_valuetwoDto();

            // Stays 3 (the order ticket) when prodchgflag matches none of the cases in the switch
            // below.
            int iprintflag = 3;
            // 如果没有要打印的记录或者必要参数，直接返回空的票据集合
            if (printloglist == null)
            {
                Log4NetService.NotesToFile("获取到厨打票据打印记录为空!");
                return ticketlist;
            }

            if (printloglist.Count() <= 0)
            {
                Log4NetService.NotesToFile("获取到厨打票据打印记录数量为空!");
                return ticketlist;
            }

            int iprintStatus = 0;   //默认为0
            if (printloglist != null && printloglist.Count() > 0)
            {
                // Only the first row's prodchgflag decides the ticket kind, so every row in one
                // call is printed under the same mode.
                iprintStatus = printloglist[0].prodchgflag;
            }
            if (printer == null)
            {
                // A null printer is replaced with a blank DTO so that the later reads of
                // printflag, width and name do not throw.
                printer = new t_printer_kitchen_setDto();
            }
            //  1新菜  2加菜  3退菜  4改菜
            switch (iprintStatus)
            {
                case CommBusiness.PRINTMODEL_CASE_NEW:
                    iprintflag = 3;  //点菜单
                    break;
                case CommBusiness.PRINTMODEL_CASE_ADD:
                    iprintflag = 4;
                    break;
                case CommBusiness.PRINTMODEL_CASE_RETREAT:
                    iprintflag = 5;
                    break;
                case CommBusiness.PRINTMODEL_CASE_CHANGE:
                    iprintflag = 7;
                    break;
                case CommBusiness.PRINTMODEL_CASE_RETAIL:
                    iprintflag = 6;
                    break;

                case CommBusiness.PRINTMODEL_CASE_WAIMAI:
                    iprintflag = 18;
                    break;
                case CommBusiness.PRINTMODEL_CASE_EATIN:
                    iprintflag = 21;
                    break;
            }

            //92英文指引  42打印菜品名称宽度
            int ilinewidth = 42;
            int icolwidth_orderno = 14;   //点菜单单号
            int icolwidth_qty = 6;    //打印菜品数量宽度
            int icolwidth_rramt = 6;   //打印菜品金额宽度
            int icolwidth_price = 6;   //打印菜品售价宽度
            // These widths come from the ipagewidth argument, not from printer.width. An unknown
            // value falls back to the 58mm layout: 12+6+6+8 = 32.
            switch (ipagewidth)
            {
                case (int)POSPrinterWidth.Width_58:
                    icolwidth_orderno = 12;
                    icolwidth_qty = 6;
                    icolwidth_rramt = 6;
                    icolwidth_price = 8;
                    ilinewidth = 32;
                    break;
                case (int)POSPrinterWidth.Width_76:
                    icolwidth_orderno = 20;
                    icolwidth_qty = 6;
                    icolwidth_rramt = 6;
                    icolwidth_price = 8;
                    ilinewidth = 40;
                    break;
                case (int)POSPrinterWidth.Width_80:
                    icolwidth_orderno = 22;
                    icolwidth_qty = 6;
                    icolwidth_rramt = 6;
                    icolwidth_price = 8;
                    ilinewidth = 42;
                    break;
                case (int)POSPrinterWidth.Width_110:
                    icolwidth_orderno = 40;
                    icolwidth_qty = 6;
                    icolwidth_rramt = 6;
                    icolwidth_price = 8;
                    ilinewidth = 60;
                    break;
                default:    //58MM宽
                    icolwidth_orderno = 12;
                    icolwidth_qty = 6;
                    icolwidth_rramt = 6;
                    icolwidth_price = 8;
                    ilinewidth = 32;
                    break;
            }
            string KitchenCode = "";    //模板Code
            string KitchenName = "";    //模板名称
            int pcfflag = 2;  //厨打类型
            string pagewith = POSPrinterWidth.Width_80.Code();  //打印机幅宽，匹配模板 t_print_model
            //按厨打或吧台取对应类型

            if (printer.printflag == (int)WhichPrinter.Bar)
            {
                pcfflag = 2;    //吧台，匹配模板 t_print_model
            }
            else
            {
                pcfflag = 1;    //厨打
            }
            // The template's paper code comes from printer.width, and an unknown value falls back
            // to 80mm. That differs from the 58mm fallback used above for the column layout.
            switch (printer.width)
            {
                case (int)POSPrinterWidth.Width_58:
                    pagewith = POSPrinterWidth.Width_58.Code();
                    break;
                case (int)POSPrinterWidth.Width_76:
                    pagewith = POSPrinterWidth.Width_76.Code();
                    break;
                case (int)POSPrinterWidth.Width_80:
                    pagewith = POSPrinterWidth.Width_80.Code();
                    break;
                case (int)POSPrinterWidth.Width_110:
                    pagewith = POSPrinterWidth.Width_110.Code();
                    break;
                default:
                    pagewith = POSPrinterWidth.Width_80.Code();
                    break;
            }

            //根据打印类型【新菜、退菜、改菜、退零】取指定票据式样
            var tmodel = pMWUL7QNih5.GetSpecPrintModel(iprintflag, pcfflag, pagewith).
                         FirstOrDefault(x => x.flag == 1);
            if (tmodel != null)
            {
                KitchenCode = tmodel.code;
                KitchenName = tmodel.name;
            }

            //根据单据对应的厨打打印出厨打小票
            OrderDetailDto orderdetaildto = new OrderDetailDto();




            // The header mixes local settings (store name, machine number, the current time for
            // both timestamps) with values taken from the first log row.
            printvaluedto.storename = CommBusiness.systemParam.StoreInfo.name;
            printvaluedto.machno = CommBusiness.GetMachNo();
            printvaluedto.createtime = DateTime.Now.ToString(AllFormat.dateTimeSFM);
            printvaluedto.updatetime = DateTime.Now.ToString(AllFormat.dateTimeSFM);
            printvaluedto.oldtablename = printloglist[0].tablename;
            printvaluedto.oldtableno = printloglist[0].tablecode;

            printvaluedto.newtablename = printloglist[0].newtablename;
            printvaluedto.newtableno = printloglist[0].newtablecode;
            printvaluedto.person = printloglist[0].personnum.ToString();
            printvaluedto.takecode = printloglist[0].takecode;
            var printmodel = new PrnSendModel();
            // addflag 1 on the first row marks the ticket as an add-on print. The reprint mark
            // comes only from the reprintflag argument.
            printmodel.TicketAddPrint = printloglist[0].addflag == 1 ? true : false;
            printmodel.TicketRePrint = reprintflag;
            // Bill type is checked first. Delivery and eat-in bills, then retail bills, get their
            // own pickup or sell labels, and all other bills are labelled by meal type.
            if (printloglist[0].billtype == CommBusiness.PRINT_LOG_BILLTYPE_WAIMAI ||
                    printloglist[0].billtype == CommBusiness.PRINT_LOG_BILLTYPE_EAT_IN)  // 外卖  听单
            {
                if (CommBusiness.PRINT_LOG_BILLTYPE_WAIMAI == printloglist[0].billtype)
                {
                    printvaluedto.zctype = TicketFormat.TicketPickUpFood_SC.GetDescription();    //单据类型
                }
                else
                {
                    printvaluedto.zctype = TicketFormat.TicketPickUpFood_TC.GetDescription();    //单据类型
                }
            }
            else if (printloglist[0].billtype == CommBusiness.PRINT_LOG_BILLTYPE_RETAIL) // 零售
            {
                Log4NetService.NotesToFile("CDD打印的零售类型：" + printloglist[0].mealtype);
                // For retail bills, both the retail meal type and "none" print as eat-in. Every
                // other meal type prints as take-out.
                if (printloglist[0].mealtype == CommBusiness.PRINT_LOG_MEALTYPE_RETAIL ||
                    printloglist[0].mealtype == CommBusiness.PRINT_LOG_MEALTYPE_NONE)   // 堂食
                {
                    printvaluedto.zctype = TicketFormat.TicketBatchSellEatIn.GetDescription();    //单据类型
                }
                else
                {
                    printvaluedto.zctype = TicketFormat.TicketBatchSellTakeOut.GetDescription();    //单据类型
                }
            }
            else
            {
                if (printloglist[0].mealtype == CommBusiness.PRINT_LOG_MEALTYPE_EATIN) //吃饭类型(0, "无"), (1, "堂食"), (2, "打包"), (3, "外卖"),
                {
                    printvaluedto.zctype = TicketFormat.TicketEatIn.GetDescription();    //单据类型   堂食单
                }
                else if (printloglist[0].mealtype == CommBusiness.PRINT_LOG_MEALTYPE_TNL) //吃饭类型(0, "无"), (1, "堂食"), (2, "打包"), (3, "外卖"),
                {
                    // The special-kitchen pack label needs every row to have status ZC. A single
                    // row with another status gives the plain pack label.
                    if (printloglist == null || printloglist != null &&
                        printloglist.Where(x => x.status == CommBusiness.PRINT_LOG_STATUS_ZC).Count() ==
                        printloglist.Count)  //全部专厨
                    {
                        printvaluedto.zctype = TicketFormat.TicketZzFoodEatOut.GetDescription();    // 专厨打包
                    }
                    else
                    {
                        printvaluedto.zctype = TicketFormat.TicketFoodEatOut.GetDescription();    // 打包
                    }
                }
                else if (printloglist[0].mealtype == CommBusiness.PRINT_LOG_MEALTYPE_WAIMAI) //吃饭类型(0, "无"), (1, "堂食"), (2, "打包"), (3, "外卖"),
                {
                    printvaluedto.zctype = TicketFormat.TicketPickUpFood.GetDescription();    //外卖单
                }
            }

            if (printloglist != null)
            {
                printvaluedto.billno = printloglist[0].billno;
                printvaluedto.salename = printloglist[0].opername;
                printvaluedto.servername = printloglist[0].opername;
                printvaluedto.tablename = printloglist[0].tablename;
                printvaluedto.tablecode = printloglist[0].tablecode;

                //buff begin if  桌台编号   桌台名称   都为空
                var tableinfolist = QWCULzrTBCh.QueryTableListByCondition(" where code='" + (printloglist[0].tablecode ?? "").Replace("'", "''") + "'");
                // The looked-up code and name replace the log values only when the log carried no
                // table name.
                if (tableinfolist != null && tableinfolist.Count() > 0 && string.IsNullOrEmpty(printvaluedto.tablename))
                {
                    printvaluedto.tablecode = tableinfolist[0].code;
                    printvaluedto.tablename = tableinfolist[0].name;
                }
                //buff end
            }

            // This runs after the table lookup, so for table-change bills the old table from the
            // log always wins over a looked-up name.
            if (printloglist[0].dishzcflag == 1)    //换台单据 - 表示桌台菜（换桌后的）
            {
                printvaluedto.tablename = printloglist[0].oldtablename;
                printvaluedto.tablecode = printloglist[0].oldtablecode;

                printvaluedto.newtablename = printloglist[0].newtablename;
                printvaluedto.newtableno = printloglist[0].newtablecode;
            }
            //明细单据  后续加菜，数据之前打印过，之前打印过的就不需要再打印了。
            if (printloglist != null)
            {
                // Rows are grouped by table code, with groups kept in the order their first row
                // appears. Inside each group rows go from largest to smallest ipendlen, and every
                // row is kept.
                var pprintloglist = printloglist.GroupBy(x => x.tablecode)
                                   .Select(g => g.OrderByDescending(x => x.ipendlen)).SelectMany(o => o).ToList();//桌台加菜打印数据源去重

                // The line index starts at 1 and keeps counting across table groups, so it numbers
                // the whole ticket.
                int ndetailno = 1;
                foreach (var item in pprintloglist.ToList())
                {
                    string pproductname = "";
                    printvalueTwodto = new t_print_valuetwoDto();
                    printvalueTwodto.productname = item.productname;
                    printvalueTwodto.protypename = item.typename;
                    printvalueTwodto.index = (ndetailno++).ToString();
                    printvalueTwodto.unit = item.unit;
                    printvalueTwodto.comboflag = item.combflag.ToString();
                    printvalueTwodto.combgroupid = item.combgroupid;
                    printvalueTwodto.combid = item.combid;
                    // Prefixes stack in this order. A free, promoted dish with negative quantity
                    // that sits inside a set meal becomes "/退-(促)赠-" followed by the dish name.
                    if (item.presentflag == CommBusiness.PRODUCT_PRESENT_FALG_Y)   //赠送菜
                    {
                        pproductname = "赠-" + item.productname;
                    }
                    else
                    {
                        pproductname = item.productname;
                    }
                    if (item.showpromflag == CommBusiness.CHECKED_FLAG_Y)   //参与促销
                    {
                        pproductname = "(促)" + pproductname;
                    }
                    if (item.qty < 0)   //退菜标明
                    {
                        pproductname = "退-" + pproductname;
                    }

                    // A row is treated as a set-meal component when it is not itself a combo but
                    // carries a combo group id.
                    if (item.combflag == CommBusiness.PRODUCT_COMBO_FLAG_FALSE && !string.IsNullOrWhiteSpace(item.combgroupid)) // 套餐里的菜
                    {
                        pproductname = "/" + pproductname;
                    }

                    printvalueTwodto.productname = pproductname;
                    // Price, amount and quantity all use the money format, so quantities print
                    // with the same decimals as prices.
                    printvalueTwodto.price = item.rrprice.ToString(AllFormat.money);
                    printvalueTwodto.amt = item.rramt.ToString(AllFormat.money);
                    printvalueTwodto.rramt = item.rramt.ToString(AllFormat.money);
                    printvalueTwodto.rrprice = item.rrprice.ToString(AllFormat.money);
                    printvalueTwodto.qty = item.qty.ToString(AllFormat.money);


                    // These fixed-width lines use item.productname, so the prefixes above appear
                    // only in the productname field. At 80mm the name takes 22+6 = 28 characters,
                    // quantity 6 and amount 8, which totals 42.
                    printvalueTwodto.productname_qty_amt = StringExtensions.SubStringByCharRight(item.productname, icolwidth_orderno + icolwidth_qty, AllFormat.number)
                                                          + StringExtensions.SubStringByCharLeft(item.qty.ToString(AllFormat.money), icolwidth_rramt, AllFormat.number)
                                                          + StringExtensions.SubStringByCharLeft(item.rramt.ToString(AllFormat.money), icolwidth_price, AllFormat.number);

                    printvalueTwodto.productname_qty_rramt = StringExtensions.SubStringByCharRight(item.productname, icolwidth_orderno + icolwidth_qty, AllFormat.number)
                                                          + StringExtensions.SubStringByCharLeft(item.qty.ToString(AllFormat.money), icolwidth_rramt, AllFormat.number)
                                                          + StringExtensions.SubStringByCharLeft(item.rramt.ToString(AllFormat.money), icolwidth_price, AllFormat.number);
                    // With no amount column, the name absorbs that width. At 80mm it gets 22+6+8 =
                    // 36, plus quantity 6, which gives 42.
                    printvalueTwodto.productname_qty = StringExtensions.SubStringByCharRight(item.productname, icolwidth_orderno + icolwidth_qty + icolwidth_price, AllFormat.number)
                                                          + StringExtensions.SubStringByCharLeft(item.qty.ToString(AllFormat.money), icolwidth_rramt, AllFormat.number);
                    // Four columns at 80mm: name 22, price 6, quantity 6 and amount 8, for a total
                    // of 42.
                    printvalueTwodto.productname_rrprice_qty_rramt = StringExtensions.SubStringByCharRight(item.productname, icolwidth_orderno, AllFormat.number)
                                                                    + StringExtensions.SubStringByCharLeft(item.rrprice.ToString(AllFormat.money), icolwidth_qty, AllFormat.number)
                                                                    + StringExtensions.SubStringByCharLeft(item.qty.ToString(AllFormat.money), icolwidth_rramt, AllFormat.number)
                                                                    + StringExtensions.SubStringByCharLeft(item.rramt.ToString(AllFormat.money), icolwidth_price, AllFormat.number);

                    string cookdesc = "";
                    // Cooking records are queried once per row, so the number of database reads
                    // grows with the number of dishes.
                    var salecooktmplist = QuerySaleCookList(item.saleid);

                    List<t_sale_cook_tmpDto> salecooklist = new List<t_sale_cook_tmpDto>();


                    if (salecooktmplist != null)
                    {
                        // Records with flag SALECOOK_FLAG_WD_WML are excluded before the
                        // description is built.
                        salecooklist = salecooktmplist.Where(x => x.flag != CommBusiness.SALECOOK_FLAG_WD_WML).ToList();

                        if (salecooklist != null)
                        {
                            cookdesc = LTgUhS9pesj.GetCookDesc(salecooklist);
                        }
                    }
                    // If no cooking description results, the row's memoname is used instead.
                    if (string.IsNullOrWhiteSpace(cookdesc))
                    {
                        cookdesc = item.memoname;
                    }

                    // Only the temporary product falls back further, to its remark, and only when
                    // both earlier sources were blank.
                    if (item.productid == Constants.TempProductID
                        && string.IsNullOrWhiteSpace(cookdesc) && !string.IsNullOrWhiteSpace(item.remark))
                    {
                        cookdesc = item.remark;
                    }

                    Log4NetService.NotesToFile("厨打打印做法 saleid:" + item.saleid + " memo:" + cookdesc);
                    printvalueTwodto.cooktext = cookdesc;   //做法
                    printvalueTwodtolist.Add(printvalueTwodto);
                }
            }

            if (printloglist != null)
            {
                printvaluethreedto.remark = printloglist[0].remark;
                // The total adds rramt over every row in the original list, whatever ordering the
                // detail lines used.
                printvaluethreedto.sumamt = printloglist.Sum(x => x.rramt).ToString(AllFormat.money);     //打印菜品总金额
            }

            #region 生成票据明细
            // All collected pieces go to GetPrintModelDetailList together with the chosen ticket
            // kind, template, line width and printer name. Its list is what this method returns.
            ticketlist = pMWUL7QNih5.GetPrintModelDetailList(printmodel, iprintflag, KitchenCode, KitchenName,
                ilinewidth,
                printvaluedto,
                printvalueTwodtolist, printvaluethreedto, printvaluefourdto, printer.name, false, tmpPrinterParam);
            #endregion
            return ticketlist;
        }

        /// <summary>
        /// 通过销售流水号查询销售做法表
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid)
        {
            // Reads the cooking rows for one sale, limited to the current SPID and SID. The result
            // is mapped to DTOs, and null is returned only when the query result itself is null.
            var retModel = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_cook_tmp>()
              .Where(x => x.spid == CommBusiness.SPID
                           && x.sid == CommBusiness.SID && x.saleid == saleid).ToList();
            if (retModel != null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(retModel);
            }
            return null;
        }
    }
}
