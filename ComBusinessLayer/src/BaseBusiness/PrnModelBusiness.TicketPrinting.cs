/*
 * Builds one printed ticket of the kind chosen by iTmpRepType and sends it to a printer.
 * PrintAllTicketInfo first settles on a printer: the one passed in, or else the first label
 * printer for type 14 or the first pay printer for any other type. It then sets column widths from
 * the printer's width code and turns its connection flag into a PrinterParam. Ready-made content
 * lines passed in are sent as they are. Otherwise a switch unpacks the untyped arrobj array into
 * four value objects, GetPrintModelDetailList merges them with the template for the type, and
 * AllPrnContent sends the result. Each outcome, a thrown exception included, comes back as a
 * BusinessResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : ComBusinessLayer.IBaseBusiness.IPrnModelBusiness
    {
        /// <summary>
        /// 运单方法
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <param name="userprinter"></param>
        /// <param name="HasPrnTicketInfoList">自定义打印方法中的方法集合</param>
        /// <param name="arrobj"></param>
        /// <param name="subtype"></param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult PrintAllTicketInfo(PrnSendModel ActPrnSendModel, int iTmpRepType, Models.DtoModels.t_printer_kitchen_setDto userprinter = null, List<Models.PrintModels.PrnTicketInfo> HasPrnTicketInfoList = null, object[] arrobj = null, int subtype = 0)
        {
            // Any exception raised below, including a failed cast of an arrobj entry, an index
            // past the end of arrobj or a null list reaching a foreach, is caught at the end and
            // returned as a failed BusinessResult carrying the exception message. Unlike the
            // explicit failure paths, that path writes nothing to the log file.
            try
            {
                // Message returned to the caller. It stays empty on success and holds the Chinese
                // failure text on the explicit failure paths.
                string strmsg = "";
                // Receives the print lines built by GetPrintModelDetailList near the end. It is
                // only filled on the template path, not when the caller passes
                // HasPrnTicketInfoList.
                List<Models.PrintModels.PrnTicketInfo> list = new List<PrnTicketInfo>();
                // valueone collects single-valued fields such as store name, table, bill number,
                // member and operator. The switch fills only the fields its ticket type uses and
                // leaves the rest at their defaults.
                Models.DtoModels.t_print_valueoneDto valueone = new t_print_valueoneDto();
                // One entry per printed line item. Each entry is built in valsix and added in list
                // order, so the item order on paper follows the order of the source list.
                List<Models.DtoModels.t_print_valuetwoDto> valuetwo = new List<t_print_valuetwoDto>();
                // valuethree gathers amounts and totals such as goods value, discount, service
                // charge, paid amount and payment breakdown, plus store address and phone for
                // several types.
                Models.DtoModels.t_print_valuethreeDto valuethree = new t_print_valuethreeDto();
                // valuefour gathers times and people such as pay time, print time, cashier and
                // server, together with store contact details. The packing and reservation
                // delivery tickets also put their payment breakdown here.
                Models.DtoModels.t_print_valuefourDto valuefour = new t_print_valuefourDto();
                // valsix is reused as the current row. Each loop iteration replaces it with a new
                // instance before filling it, so rows already added to valuetwo are not
                // overwritten.
                Models.DtoModels.t_print_valuetwoDto valsix = new t_print_valuetwoDto();
                // index starts at 1 but is immediately overwritten with iTmpRepType, so the
                // ticket-type switch below branches on the requested template type.
                int index = 1;
                index = iTmpRepType;
                // Characters per printed line. This and the column widths on the next line are
                // replaced in every branch of the width switch below, including default, so these
                // starting values never reach the output.
                int iWidth = 42;//每行位置数
                //按对齐方式截取字符
                int rigthInt = 14, number = 6, price = 6, amt = 6;
                // Template code and name handed to GetPrintModelDetailList. They remain empty
                // strings when type 10 has no template model, which is the only type allowed to
                // proceed without one.
                string printcode = "", printname = "";
                //打印模板编号
                Models.DtoModels.t_print_modelDto modeldata = GetAllPrintModel(iTmpRepType).FirstOrDefault(l => l.id == l.id);
                // The template lookup above compares each entry's id with itself, so which model
                // is used rests on the order GetAllPrintModel returns. If no printer was passed
                // in, the code picks the first one from a list; type 14 uses the label printer
                // list, while every other type uses the pay printer list.
                if (userprinter == null)
                {
                    //取用户在当前机器上选用的打印机，如果没有选则取打印机列表中第一个
                    if (iTmpRepType == 14)
                    {
                        //打印标签类型单独处理
                        userprinter = GetPrinteLabelList()?.FirstOrDefault();
                    }
                    else
                    {
                        // The null-conditional operator turns a null list into a null printer
                        // instead of an exception. A null list and an empty list therefore both
                        // lead to the "no printer set" failure just below.
                        userprinter = GetPrinterPayList()?.FirstOrDefault();
                    }
                }
                // With no printer from either the argument or the fallback list, the call stops
                // here. It logs the message and returns failure before any template or content
                // work is done.
                if (userprinter == null)
                {
                    bool blSucc = false;
                    strmsg = "未设置打印机，打印单据失败！";
                    SeviceLayer.Log4NetService.NotesToFile("未设置打印机，打印单据失败！");
                    return new BusinessResult(blSucc, strmsg);
                }
                // The printer's width code fixes the line width and the four column widths used
                // when item rows are laid out. In every branch the columns add up to the line
                // width. For example, code 2 gives 24 + 6 + 6 + 6 = 42 characters, so a row built
                // from name, price, quantity and amount fills a 42-character line exactly.
                switch (userprinter.width)
                {
                    // Code 0: 14 + 6 + 6 + 6 = 32, giving the narrowest layout with a 14-character
                    // name column.
                    case 0:
                        rigthInt = 14;
                        number = 6;
                        price = 6;
                        amt = 6;
                        iWidth = 32;
                        break;
                    // Code 1: 22 + 6 + 6 + 6 = 40. Only the name column grows, from 14 to 22
                    // characters; the three numeric columns stay at 6.
                    case 1:
                        rigthInt = 22;
                        number = 6;
                        price = 6;
                        amt = 6;
                        iWidth = 40;
                        break;
                    // Code 2: 24 + 6 + 6 + 6 = 42, the widest layout, matching the starting value
                    // of iWidth.
                    case 2:
                        rigthInt = 24;
                        number = 6;
                        price = 6;
                        amt = 6;
                        iWidth = 42;
                        break;
                    // Any other width code falls back to the same 32-character layout as code 0,
                    // so an unexpected value still prints, in the narrow layout.
                    default:
                        rigthInt = 14;
                        number = 6;
                        price = 6;
                        amt = 6;
                        iWidth = 32;
                        break;
                }
                // Every type except 10 needs a template model; without one the call logs and
                // fails. This check runs before the HasPrnTicketInfoList shortcut, so even
                // ready-made content is refused when the template is missing for a type other than
                // 10.
                if (modeldata == null && iTmpRepType != 10)
                {
                    bool blSucc = false;
                    strmsg = "打印订单详细记录失败！";
                    SeviceLayer.Log4NetService.NotesToFile("打印订单详细记录失败！");
                    return new BusinessResult(blSucc, strmsg);
                }
                else if (modeldata != null)
                {
                    // Template code and name are copied only when a model exists. For type 10
                    // without a model they stay empty.
                    printcode = modeldata.code;
                    printname = modeldata.name;
                }
                // userprinter was already checked for null above and is not reassigned in between,
                // so execution continues in the else branch.
                if (userprinter == null)
                {
                    bool blSucc = false;
                    strmsg = "没有设置对应的打印机！";
                    SeviceLayer.Log4NetService.NotesToFile("没有设置对应的打印机！");
                    return new BusinessResult(blSucc, strmsg);
                }
                else
                {
                    // printer carries connection and layout settings to AllPrnContent. psm is a
                    // fresh send model for the physical send, separate from the ActPrnSendModel
                    // argument, which is passed only to GetPrintModelDetailList.
                    var printer = new Models.PrintModels.PrinterParam();
                    var psm = new Models.PrintModels.PrnSendModel();
                    // Maps the stored connection flag onto the port settings. Flags 1, 2 and 6 set
                    // port type "1" and flags 3 and 7 set port type "2". A flag not listed here
                    // leaves the port fields at their defaults, and the printer name, width and
                    // baud rate below are still set.
                    switch (userprinter.printflag)
                    {
                        // Flag 1: port type "1" with PrnDrvByUSB set to "Y".
                        case 1:
                            printer.PrnPortType = "1";
                            printer.PrnDrvByUSB = "Y";
                            break;
                        // Flag 2: the same port type as flag 1, but with PrnDrvByUSB set to "N".
                        case 2:
                            printer.PrnPortType = "1";
                            printer.PrnDrvByUSB = "N";
                            break;
                        // Flag 3: port type "2" with the port taken from the printer's stored
                        // comno value. PrnBaud, set after the switch from baudname, travels with
                        // it.
                        case 3:
                            printer.PrnPortType = "2";
                            printer.PrnPort = userprinter.comno;
                            break;
                        // Flag 6: port type "1" with the literal port text "打印" instead of a
                        // device port.
                        case 6:
                            printer.PrnPortType = "1";
                            printer.PrnPort = "打印";
                            break;
                        // Flag 7: a network printer addressed by its stored IP on port 9100, the
                        // common raw TCP printing port.
                        case 7:
                            printer.PrnPortType = "2";
                            printer.PrnIPAddress = userprinter.ip;
                            printer.PrnPort = "9100";
                            break;
                    }

                    // These are set for every flag, including unlisted ones. PrnWordWidth carries
                    // the line width chosen from the width code, such as "42" for code 2.
                    printer.PrnName = userprinter.divername;
                    printer.PrnWordWidth = iWidth.ToString();
                    printer.PrnBaud = userprinter.baudname;

                    // One copy per call. A caller that needs several copies has to call again.
                    psm.PrnTicketNums = 1;//打印份数

                    #region  主题通用
                    // When the caller supplies finished content lines, they are sent as they are
                    // with the printer settings above and success is returned. The template lookup
                    // by type, the switch and GetPrintModelDetailList are all skipped, so arrobj
                    // and subtype have no effect on this path.
                    if (HasPrnTicketInfoList != null)
                    {
                        AllPrnContent(HasPrnTicketInfoList, printer, psm);
                        bool blSucc = true;
                        strmsg = "";
                        return new BusinessResult(blSucc, strmsg);
                    }
                    #endregion
                    // Each case unpacks arrobj by position for its ticket type, and the positions
                    // differ between types. A case runs only when arrobj and its first entry are
                    // non-null; otherwise the value objects stay empty and the template is still
                    // rendered and sent. A type with no case here, such as 10, follows that same
                    // empty path.
                    switch (index)
                    {
                        // Type 1 expects arrobj[0] as the sale master, arrobj[1] as its detail
                        // list and arrobj[2] as its payment list.
                        case 1:
                            #region 预结取单

                            //过滤掉数组内为null的数据为不需要设置的内容
                            if (arrobj != null && arrobj[0] != null)
                            {
                                // The direct casts throw if an entry has a different type, which
                                // the outer catch turns into a failed result. A null detail entry
                                // keeps dt null, and the item loop below then throws and ends the
                                // same way.
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                List<t_sale_detail_tmpDto> dt = null;
                                List<t_sale_paywayDto> paydt = null;
                                // Entries 1 and 2 are read without a length check, so arrobj needs
                                // at least three slots. A shorter array makes the index throw and
                                // the call fails.
                                if (arrobj[1] != null)
                                {
                                    dt = (List<t_sale_detail_tmpDto>)arrobj[1];
                                }
                                if (arrobj[2] != null)
                                {
                                    paydt = (List<t_sale_paywayDto>)arrobj[2];
                                }

                                // Store name comes from the shared system parameters rather than
                                // from the sale, so every ticket shows the store this machine is
                                // configured for.
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.tablename = st.tablename;
                                valueone.tablecode = st.tablecode;
                                valueone.person = st.personnum.ToString();
                                // createtime for this type is the moment of printing, not the
                                // sale's own time. The settlement ticket below uses st.createtime
                                // instead.
                                valueone.createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.vipno = st.vipno;
                                valueone.amt = st.amt.ToString("0.00");
                                valueone.billno = st.billno;
                                // Machine number comes from CommBusiness, not from the sale
                                // record, so it identifies the printing machine.
                                valueone.machno = CommBusiness.GetMachNo();//机台号
                                valueone.opername = st.opername;//操作人 
                                valueone.personnum = st.personnum.ToString();
                                valueone.remark = st.remark;
                                valueone.servername = st.servername;
                                valueone.takecode = st.takecode;

                                //加入菜品列表
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    // Each detail line becomes one row. amt is the line's rramt
                                    // formatted to two decimals with the current culture's
                                    // separator, for example 18 becomes "18.00".
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    // Cooking notes are joined with no separator. Notes "A" and
                                    // "B" print as "AB", and a null cook list gives an empty
                                    // string.
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }

                                    }
                                    valsix.cooktext = cookname;
                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = dtone.ShowProductName;
                                    // Builds the name, quantity and amount row. The name gets
                                    // rigthInt + number characters, and quantity and amount get
                                    // price and amt characters. With width code 2 that is 30 + 6 +
                                    // 6 = 42. The next field repeats the same layout under another
                                    // key, so a template can use either name.
                                    valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    // Four-column layout: name in rigthInt, then price, quantity
                                    // and amount. With width code 0 this is 14 + 6 + 6 + 6 = 32.
                                    // If ShowProductName is null, the ?. makes the name part null,
                                    // which string concatenation treats as empty.
                                    valsix.productname_rrprice_qty_rramt =
                                        dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }
                                //加入统计
                                valuethree.payment = dt.Sum(p => p.rrprice * p.qty).ToString("0.00"); //商品价格
                                valuethree.lowamt = st.lowamt.ToString("0.00");
                                valuethree.serviceamt = st.serviceamt.ToString("0.00");
                                valuethree.amt = st.amt.ToString("0.00");
                                valuethree.dscamt = st.dscamt.ToString("0.00");//优惠
                                valuethree.payamt = st.amt.ToString("0.00");
                                // Payment breakdown as "name:amount," pairs in list order, for
                                // example "A:30.00,B:20.00,". The trailing comma is kept, and a
                                // null payment list leaves the text empty.
                                string value = "";
                                if (paydt != null)
                                {
                                    foreach (t_sale_paywayDto payone in paydt)
                                    {
                                        value += payone.payname + ":" + payone.payamt.ToString("0.00") + ",";
                                    }
                                }
                                valuethree.payinfo = value;
                                // sumamt and tablesumamt both show the master amount, so on this
                                // ticket they match amt and payamt.
                                valuethree.sumamt = st.amt.ToString("0.00");
                                valuethree.tablesumamt = st.amt.ToString("0.00");//表单总价
                                // Pay time comes from the sale's billdate while print time is the
                                // current clock. payscan is set to an empty string.
                                valuefour.paytime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.cashname = st.cashname;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.printname = st.opername;
                                valuefour.payscan = "";
                                valuefour.salename = st.servername;
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                            }

                            break;
                        #endregion
                        // Type 2 uses the same arrobj layout as type 1: master, detail list,
                        // payment list. It differs in the fields it fills and in how it shows
                        // payments and discounted items.
                        case 2:
                            #region 结账单

                            if (arrobj != null && arrobj[0] != null)
                            {
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                List<t_sale_detail_tmpDto> dt = null;
                                List<t_sale_paywayDto> paydt = null;
                                if (arrobj[1] != null)
                                {
                                    dt = (List<t_sale_detail_tmpDto>)arrobj[1];
                                }
                                if (arrobj[2] != null)
                                {
                                    paydt = (List<t_sale_paywayDto>)arrobj[2];
                                }

                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.tablename = st.tablename;
                                valueone.amt = st.amt.ToString("0.00");
                                valueone.person = st.personnum.ToString();
                                valueone.personnum = st.personnum.ToString();
                                valueone.createtime = st.createtime.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.vipno = st.vipno;
                                valueone.remark = st.remark;
                                valueone.servername = st.servername;
                                valueone.tablecode = st.tablecode;
                                // The tableid strings "9999" and "9997" switch on extra fields.
                                // "9999" copies customer name, phone and address; "9997" copies
                                // the take code. Any other tableid copies neither set.
                                if (st.tableid == "9999")
                                {
                                    valueone.customername = st.customername;
                                    valueone.tel = st.tel;
                                    valueone.address = st.address;
                                }
                                else if (st.tableid == "9997")
                                {
                                    valueone.takecode = st.takecode;
                                }

                                valueone.billno = st.billno;
                                valueone.machno = CommBusiness.GetMachNo();//机台号
                                valueone.opername = st.cashname;
                                // salecnt is the number of detail lines, not the total quantity.
                                // Three lines with quantities 2, 1 and 1 give "3". A null dt makes
                                // it null here, but the loop below then throws.
                                valueone.salecnt = dt?.Count().ToString();
                                valueone.salename = st.opername;

                                // name is declared outside the loop and reassigned on every pass,
                                // so no value carries over from one line to the next.
                                string name = "";
                                //加入菜品列表
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }
                                    }
                                    valsix.cooktext = cookname;
                                    // Lines with showdscflag equal to 1 print with a leading
                                    // asterisk. The asterisk is part of the name string, so it
                                    // takes one character of the name column.
                                    if (dtone.showdscflag == 1)
                                    {
                                        name = "*" + dtone.ShowProductName;
                                    }
                                    else
                                    {
                                        name = dtone.ShowProductName;
                                    }

                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = name;
                                    valsix.productname_qty_amt = name?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = name?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_rrprice_qty_rramt =
                                        name?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }
                                //加入统计
                                valuethree.payment = dt.Sum(p => p.rrprice * p.qty).ToString("0.00"); //商品价格
                                valuethree.lowamt = st.lowamt.ToString("0.00");
                                valuethree.serviceamt = st.serviceamt.ToString("0.00");
                                // On this ticket amt shows the master's retailamt rather than
                                // st.amt, while payamt, sumamt and tablesumamt show st.amt.
                                valuethree.amt = st.retailamt.ToString("0.00");
                                valuethree.dscamt = st.dscamt.ToString("0.00");//优惠
                                valuethree.payamt = st.amt.ToString("0.00");

                                string value = "";
                                if (paydt != null)
                                {
                                    foreach (t_sale_paywayDto payone in paydt)
                                    {
                                        // Each payment shows its amount minus change. A payment of
                                        // 100.00 with 12.00 change prints as "name:88.00,".
                                        value += payone.payname + ":" + (payone.payamt - payone.changeamt).ToString("0.00") + ",";//显示收款方式
                                    }
                                }
                                valuethree.payinfo = value;
                                // Pickup and packaging fees are filled only for tableid "9997".
                                // For other tables these fields keep their defaults.
                                if (st.tableid == "9997")
                                {
                                    valuethree.psprice = st.psprice.ToString("0.00");//自提费
                                    valuethree.bagamt = st.bagamt.ToString("0.00");// 包装费
                                }
                                valuethree.remark = st.remark;
                                valuethree.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuethree.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                                valuethree.sumamt = st.amt.ToString("0.00");//总应收
                                valuethree.tablesumamt = st.amt.ToString("0.00");//表单总价
                                // hjsr carries the master's payment figure, distinct from sumamt
                                // and payamt, which carry st.amt.
                                valuethree.hjsr = st.payment.ToString("0.00");//合计实收。
                                valuefour.paytime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.cashname = st.cashname;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.printname = st.opername;
                                valuefour.payscan = "";
                                valuefour.salename = st.servername;
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                            }

                            break;
                        #endregion
                        // Type 4 reads an order detail object from arrobj[0]. Both subtype
                        // branches fill the same fields in the same way from that object.
                        case 4:
                            #region 网站订单
                            // With subtype 1, arrobj[1] and arrobj[2] are also cast to a payment
                            // list and a detail list, which again needs at least three slots. The
                            // rows themselves come from detail.prolist, not from those lists.
                            if (subtype == 1)
                            {
                                if (arrobj != null && arrobj[0] != null)
                                {
                                    OrderDetailDto detail = (OrderDetailDto)arrobj[0];
                                    List<t_sale_paywayDto> paydt = null;
                                    List<t_sale_detail_tmpDto> dt = null;
                                    if (arrobj[1] != null)
                                    {
                                        paydt = (List<t_sale_paywayDto>)arrobj[1];
                                    }
                                    if (arrobj[2] != null)
                                    {
                                        dt = (List<t_sale_detail_tmpDto>)arrobj[2];
                                    }

                                    // arrivaltime is the current time plus three days, not a value
                                    // read from the order.
                                    valueone.arrivaltime = DateTime.Now.AddDays(3).ToString("yyyy-MM-dd HH:mm:ss");
                                    valueone.createtime = detail.createtime.ToString("yyyy-MM-dd HH:mm:ss");
                                    valueone.machno = CommBusiness.GetMachNo();
                                    valueone.person = detail.orderinfo.personnum.ToString();
                                    valueone.salename = CommBusiness.systemParam.SysUserModel.name;
                                    valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                    valueone.tablecode = detail.orderinfo.tablename;
                                    // detail.prolist must be non-null here. A null list makes the
                                    // foreach throw and the call fails through the outer catch.
                                    foreach (t_sale_detail_tmpDto dtone in detail.prolist)
                                    {
                                        valsix = new t_print_valuetwoDto();
                                        valsix.amt = dtone.rramt.ToString("0.00");
                                        string cookname = "";
                                        if (dtone.cooklist != null)
                                        {
                                            foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                            {
                                                cookname += cook.name;
                                            }

                                        }
                                        valsix.cooktext = cookname;
                                        valsix.price = dtone.rrprice.ToString("0.00");
                                        valsix.productname = dtone.ShowProductName;
                                        valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valsix.productname_rrprice_qty_rramt =
                                            dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                            StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valuetwo.Add(valsix);
                                    }
                                    valuethree.remark = detail.orderinfo.remark;
                                    // sumamt is the sum of rramt over the order lines. Lines of
                                    // 18.00 and 5.00 give "23.00". Pay time and print time both
                                    // use the current clock.
                                    valuethree.sumamt = detail.prolist?.Sum(p => p.rramt).ToString("0.00");
                                    valuefour.paytime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }
                            else
                            {
                                // Any subtype other than 1 reads only arrobj[0], so a one-element
                                // array is enough on this branch.
                                if (arrobj != null && arrobj[0] != null)
                                {
                                    OrderDetailDto detail = (OrderDetailDto)arrobj[0];
                                    valueone.arrivaltime = DateTime.Now.AddDays(3).ToString("yyyy-MM-dd HH:mm:ss");
                                    valueone.createtime = detail.createtime.ToString("yyyy-MM-dd HH:mm:ss");
                                    valueone.machno = CommBusiness.GetMachNo();
                                    valueone.person = detail.orderinfo.personnum.ToString();
                                    valueone.salename = CommBusiness.systemParam.SysUserModel.name;
                                    valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                    valueone.tablecode = detail.orderinfo.tablename;
                                    foreach (t_sale_detail_tmpDto dtone in detail.prolist)
                                    {
                                        valsix = new t_print_valuetwoDto();
                                        valsix.amt = dtone.rramt.ToString("0.00");
                                        string cookname = "";
                                        if (dtone.cooklist != null)
                                        {
                                            foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                            {
                                                cookname += cook.name;
                                            }

                                        }
                                        valsix.cooktext = cookname;
                                        valsix.price = dtone.rrprice.ToString("0.00");
                                        valsix.productname = dtone.ShowProductName;
                                        valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valsix.productname_rrprice_qty_rramt =
                                            dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                            StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valuetwo.Add(valsix);
                                    }
                                    valuethree.remark = detail.orderinfo.remark;
                                    valuethree.sumamt = detail.prolist?.Sum(p => p.rramt).ToString("0.00"); //总价
                                    valuefour.paytime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }


                            break;
                        #endregion
                        // Type 8 reads arrobj[0] as the sale master and arrobj[1] as its detail
                        // list. arrobj[2] is not read, so the payment loop below finds paydt null
                        // and payinfo ends as an empty string.
                        case 8:
                            #region 随餐订单
                            if (arrobj != null && arrobj[0] != null)
                            {
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                List<t_sale_detail_tmpDto> dt = null;
                                List<t_sale_paywayDto> paydt = null;
                                if (arrobj[1] != null)
                                {
                                    dt = (List<t_sale_detail_tmpDto>)arrobj[1];
                                }
                                // createtime on this ticket is the sale's billdate, while the pay
                                // time further down uses st.paytime.
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.tablename = st.tablename;
                                valueone.tablecode = st.tablecode;
                                valueone.person = st.personnum.ToString();
                                valueone.personnum = st.personnum.ToString();
                                valueone.createtime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.vipno = st.vipno;
                                valueone.remark = st.remark;
                                valueone.salecnt = dt?.Count().ToString();
                                valueone.salename = st.opername;
                                valueone.servername = st.servername;
                                valueone.machno = CommBusiness.GetMachNo();//机台号
                                valueone.opername = st.cashname;
                                valueone.amt = st.amt.ToString("0.00");
                                valueone.billno = st.billno;
                                //加入菜品列表
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }
                                    }
                                    valsix.cooktext = cookname;
                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = dtone.ShowProductName;
                                    valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_rrprice_qty_rramt =
                                        dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }
                                //加入统计
                                valuethree.payamt = st.amt.ToString("0.00");

                                string value = "";
                                if (paydt != null)
                                {
                                    foreach (t_sale_paywayDto payone in paydt)
                                    {
                                        value += payone.payname + ":" + payone.payamt.ToString("0.00") + ",";
                                    }
                                }
                                valuethree.payinfo = value;
                                // Here payment is the sum of rramt over the lines, not price times
                                // quantity as in types 1 and 2. It is set after payinfo, and
                                // payamt and amt both show st.amt.
                                valuethree.payment = dt.Sum(x => x.rramt).ToString("0.00");
                                valuethree.lowamt = st.lowamt.ToString("0.00");
                                valuethree.serviceamt = st.serviceamt.ToString("0.00");
                                valuethree.amt = st.amt.ToString("0.00");
                                valuethree.dscamt = st.dscamt.ToString("0.00");
                                valuethree.hjsr = st.payment.ToString("0.00");
                                valuethree.remark = st.remark;
                                valuefour.salename = st.servername;
                                valuefour.paytime = st.paytime.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.printname = st.opername;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.cashname = st.cashname;
                                valuefour.payscan = "";
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                            }
                            break;
                        #endregion
                        // Type 9 expects seven positional entries: member, payment method, user,
                        // bill number, recharge amount, bonus amount and points. Slots 1 to 6 are
                        // each read only when non-null.
                        case 9:
                            #region 充值单
                            if (arrobj != null && arrobj[0] != null)
                            {
                                Models.DtoModels.t_vip_infoDto vipModel = null;
                                Models.DtoModels.t_bi_paywayDto payModel = null;
                                Models.DBModels.sys_user sysmodel = null;
                                string billno = "";
                                // Amounts default to zero and the bill number to an empty string,
                                // so a null slot prints as 0.00 or blank. A missing member or
                                // payment method leaves vipModel or payModel null, and their
                                // fields below then throw.
                                decimal rechargeamt = 0;
                                decimal giveamt = 0;
                                decimal bonuspoints = 0;
                                if (arrobj[0] != null)
                                {
                                    vipModel = (Models.DtoModels.t_vip_infoDto)arrobj[0];
                                }
                                if (arrobj[1] != null)
                                {
                                    payModel = (Models.DtoModels.t_bi_paywayDto)arrobj[1];
                                }
                                if (arrobj[2] != null)
                                {
                                    sysmodel = (Models.DBModels.sys_user)arrobj[2];
                                }
                                if (arrobj[3] != null)
                                {
                                    billno = arrobj[3].ToString();
                                }
                                if (arrobj[4] != null)
                                {
                                    // Convert.ToDecimal accepts numeric values and numeric
                                    // strings. Text it cannot parse throws, and the call fails
                                    // through the outer catch.
                                    rechargeamt = Convert.ToDecimal(arrobj[4]);
                                }
                                if (arrobj[5] != null)
                                {
                                    giveamt = Convert.ToDecimal(arrobj[5]);
                                }
                                if (arrobj[6] != null)
                                {
                                    bonuspoints = Convert.ToDecimal(arrobj[6]);
                                }

                                valueone.vipno = vipModel.vipno;
                                valueone.amt = rechargeamt.ToString("0.00");
                                valueone.mobile = vipModel.mobile;
                                valueone.typename = vipModel.typename;
                                valueone.giveamt = giveamt.ToString("0.00");
                                // The printed balances add this recharge to the member's stored
                                // values. givemoney adds the bonus, and capitalmoney adds the
                                // recharge.
                                valueone.givemoney = ((vipModel.givemoney + giveamt)).ToString("0.00");
                                valueone.validate = vipModel.validdateText;
                                valueone.billno = billno;
                                valueone.capitalmoney = ((vipModel.capitalmoney + rechargeamt)).ToString("0.00");
                                valueone.createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                // The new total balance adds both. With a stored balance of
                                // 100.00, a recharge of 50 and a bonus of 10, it prints "160.00".
                                // bonuspoints is read but not placed in any printed field.
                                valueone.nowmoney = ((vipModel.nowmoney + rechargeamt + giveamt)).ToString("0.00");
                                valueone.machno = CommBusiness.GetMachNo();
                                valueone.payway = payModel.name;
                                valueone.payinfo = payModel.name;
                                valueone.name = vipModel.vipname;
                                valueone.remark = vipModel.memo;
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.salename = CommBusiness.systemParam.SysUserModel?.name;
                                valuethree.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuethree.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                            }
                            break;
                        #endregion
                        // Type 11 reads a reservation object from arrobj[0] and looks up its
                        // payment method by payid.
                        case 11:
                            #region 预定打印

                            if (arrobj != null && arrobj[0] != null)
                            {
                                ResevreModelDto resevreModel = (ResevreModelDto)arrobj[0];

                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.billno = resevreModel.billno;
                                valueone.arrivalmin = resevreModel.arrivalmin;
                                valueone.arrivaltime = resevreModel.arrivaltime.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.name = resevreModel.name;
                                valueone.machno = CommBusiness.GetMachNo();
                                valueone.mobile = resevreModel.mobile;
                                valueone.person = resevreModel.person;

                                valueone.tablenames = resevreModel.displaytable;//桌位
                                valueone.downpayment = resevreModel.downpayment;//定金
                                // The payment method lookup calls payBusiness once per reservation
                                // print. When the lookup returns null, the payway field is left
                                // unset instead of failing.
                                Models.DtoModels.t_bi_paywayDto payway = payBusiness.QueryPayway(resevreModel.payid);
                                if (payway != null)
                                {
                                    valueone.payway = payway.name;//付款方式
                                }
                                valueone.createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.remark = resevreModel.remark;//备注
                                valueone.salename = CommBusiness.systemParam.SysUserModel?.name;
                                // Reservation lines are optional. A null product list prints no
                                // item rows, but the store contact fields below are still filled.
                                if (resevreModel.productlist != null)
                                {
                                    foreach (t_sale_detail_tmpDto dtone in resevreModel.productlist)
                                    {
                                        valsix = new t_print_valuetwoDto();
                                        valsix.amt = dtone.rramt.ToString("0.00");
                                        string cookname = "";
                                        if (dtone.cooklist != null)
                                        {
                                            foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                            {
                                                cookname += cook.name;
                                            }
                                        }
                                        valsix.cooktext = cookname;
                                        valsix.price = dtone.rrprice.ToString("0.00");
                                        valsix.productname = dtone.ShowProductName;
                                        valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valsix.productname_rrprice_qty_rramt =
                                            dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                            StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                            StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                            StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                        valuetwo.Add(valsix);
                                    }
                                }
                                valuethree.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuethree.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                            }
                            break;
                        #endregion
                        // Type 12 reads arrobj[0] as the leave parameter and optionally arrobj[1]
                        // as its detail info.
                        case 12:
                            #region 储值交班单

                            if (arrobj != null && arrobj[0] != null)
                            {
                                SaveLeaveParameter info = (SaveLeaveParameter)arrobj[0];
                                // detailInfo starts as a new empty instance, so when arrobj[1] is
                                // null, remark takes the memo of that empty object and nothing
                                // throws.
                                LeaveDetailInfoDto detailInfo = new LeaveDetailInfoDto();
                                if (arrobj[1] != null)
                                {
                                    detailInfo = (LeaveDetailInfoDto)arrobj[1];
                                }
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.billno = info.leave.billno;
                                valueone.name = info.leave.name;
                                valueone.machno = CommBusiness.GetMachNo();
                                valueone.mobile = info.leave.mobile;
                                valueone.validate = info.leave.validate;
                                valueone.remark = detailInfo.memo;
                                valueone.createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.salename = CommBusiness.systemParam.SysUserModel.name;
                                // Each stored product is printed by quantity only.
                                // info.leave.prolist must be non-null, or the loop throws and the
                                // call fails.
                                foreach (LeaveProductDto product in info.leave.prolist)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    string ProductName = "";
                                    // Product names are looked up one product at a time through
                                    // productBusiness. A missing product or a blank name becomes
                                    // an empty string, so the layout calls below always receive a
                                    // non-null name.
                                    ProductName = productBusiness.QueryProduct(product.productid)?.name;
                                    if (string.IsNullOrWhiteSpace(ProductName))
                                    {
                                        ProductName = "";
                                    }
                                    valsix.productname = ProductName;
                                    // These layouts print name and quantity only. The name takes
                                    // rigthInt + number + amt and the quantity takes price, which
                                    // is 24 + 6 + 6 + 6 = 42 on width code 2. The three fields
                                    // share one layout, so templates that use any of them get the
                                    // same row.
                                    valsix.productname_qty_amt = StringExtensions.SubStringByCharRight(ProductName, rigthInt + number + amt) +
                                        StringExtensions.SubStringByCharLeft(product.qty.ToString("0.00"), price);
                                    valsix.productname_qty_rramt = StringExtensions.SubStringByCharRight(ProductName, rigthInt + number + amt) +
                                        StringExtensions.SubStringByCharLeft(product.qty.ToString("0.00"), price);
                                    valsix.productname_rrprice_qty_rramt =
                                        StringExtensions.SubStringByCharRight(ProductName, rigthInt + number + amt) +
                                        StringExtensions.SubStringByCharLeft(product.qty.ToString("0.00"), price);
                                    // A second layout gives the name rigthInt + amt and the
                                    // quantity number + price, which is 14 + 6 + 6 + 6 = 32 on
                                    // width code 0. The name column is narrower and the quantity
                                    // column wider.
                                    valsix.productname_inqty_qty =
                                        StringExtensions.SubStringByCharRight(ProductName, rigthInt + amt) +
                                        StringExtensions.SubStringByCharLeft(product.qty.ToString("0.00"), number + price);
                                    valsix.qty = product.qty.ToString("0.00");
                                    valuetwo.Add(valsix);
                                }
                                valuethree.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuethree.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                                valuethree.tablesumamt = "";
                                valuethree.qianming = "";
                            }
                            break;
                        #endregion
                        // Type 13 requires arrobj[0] to be non-null but reads nothing from it
                        // beyond the cast. It fills the store name and contact details, clears
                        // several header fields to empty strings, and prints no item rows.
                        case 13:
                            #region 储值交班报表单

                            if (arrobj != null && arrobj[0] != null)
                            {
                                SaveLeaveParameter info = (SaveLeaveParameter)arrobj[0];
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.billno = "";
                                valueone.tablenames = "";
                                valueone.downpayment = "";
                                valueone.payway = "";
                                valueone.salename = "";
                                valuethree.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuethree.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                                valuethree.qianming = "";//报表内为本地储值内容
                                // zdyt is set to a fixed text, and qianming is cleared just above.
                                valuethree.zdyt = "***走单***";
                            }

                            break;
                        #endregion
                        // Type 14 prints a label for a single item. It uses the label printer
                        // chosen at the top when no printer was passed in.
                        case 14:
                            #region 标签单

                            if (arrobj != null && arrobj[0] != null)
                            {
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                // dt holds at most one line, the detail in arrobj[1]. When that
                                // slot is null, dt stays empty, so no rows print, salecnt is "0"
                                // and the summed payment is "0.00", without throwing.
                                List<t_sale_detail_tmpDto> dt = new List<t_sale_detail_tmpDto>();
                                t_sale_detail_tmpDto dtOne = new t_sale_detail_tmpDto();

                                if (arrobj[1] != null)
                                {
                                    dtOne = (t_sale_detail_tmpDto)arrobj[1];
                                    dt.Add(dtOne);
                                }

                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.amt = st.amt.ToString("0.00");
                                valueone.createtime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.billno = st.billno;
                                valueone.takecode = st.takecode;
                                valueone.machno = CommBusiness.GetMachNo();
                                valueone.opername = st.cashname;
                                valueone.person = st.personnum.ToString();
                                valueone.personnum = st.personnum.ToString();
                                valueone.remark = st.remark;
                                // salecnt counts the lines in dt, so it is "1" when a detail was
                                // given and "0" otherwise.
                                valueone.salecnt = dt?.Count().ToString();
                                valueone.salename = st.opername;
                                valueone.servername = st.servername;
                                valueone.tablecode = st.tablecode;
                                valueone.tableno = st.tablename;
                                // totalamt is always "0.00" on labels, while valueone.amt carries
                                // the master amount.
                                valueone.totalamt = "0.00";//总额

                                //加入菜品列表
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }

                                    }
                                    valsix.cooktext = cookname;
                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = dtone.ShowProductName;
                                    valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_rrprice_qty_rramt =
                                        dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }

                                //加入统计
                                valuethree.amt = st.amt.ToString("0.00");
                                valuethree.dscamt = st.dscamt.ToString("0.00");
                                valuethree.hjsr = st.payment.ToString("0.00");
                                valuethree.lowamt = st.lowamt.ToString("0.00");
                                valuethree.payamt = st.payment.ToString("0.00");
                                string value = "";
                                valuethree.payinfo = value;

                                // payment sums price times quantity over the single line. A line
                                // at 12.00 × 2 gives "24.00". payinfo is an empty string, since no
                                // payment list is read for labels.
                                valuethree.payment = dt.Sum(x => x.rrprice * x.qty).ToString("0.00");
                                valuethree.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuethree.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                                valuethree.sumamt = st.amt.ToString("0.00");
                                valuethree.tablesumamt = st.amt.ToString("0.00");
                            }
                            break;
                        #endregion
                        // Type 15 reads arrobj[0] as the master and arrobj[1] as its detail list.
                        // No payment list is read, so payinfo below is empty.
                        case 15:
                            if (arrobj != null && arrobj[0] != null)
                            {
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                List<t_sale_detail_tmpDto> dt = null;
                                if (arrobj[1] != null)
                                {
                                    dt = (List<t_sale_detail_tmpDto>)arrobj[1];
                                }
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.tablename = st.tablename;
                                valueone.tablecode = st.tablecode;
                                valueone.person = st.personnum.ToString();
                                valueone.personnum = st.personnum.ToString();
                                valueone.createtime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valueone.billno = st.billno;
                                valueone.vipno = st.vipno;
                                valueone.amt = st.amt.ToString("0.00");
                                valueone.remark = st.remark;
                                valueone.salecnt = dt?.Count().ToString();
                                valueone.salename = st.opername;
                                valueone.servername = st.servername;
                                valueone.machno = CommBusiness.GetMachNo();//机台号
                                valueone.opername = st.cashname;

                                //加入菜品列表
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }
                                    }
                                    valsix.cooktext = cookname;
                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = dtone.ShowProductName;
                                    valsix.productname_qty_amt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = dtone.ShowProductName?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_rrprice_qty_rramt =
                                        dtone.ShowProductName?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }

                                //加入统计
                                valuethree.payment = dt.Sum(x => x.rrprice * x.qty).ToString("0.00");
                                valuethree.payamt = st.payment.ToString("0.00");
                                valuethree.lowamt = st.lowamt.ToString("0.00");
                                valuethree.serviceamt = st.serviceamt.ToString("0.00");
                                valuethree.amt = dt.Sum(x => x.rramt).ToString("0.00");
                                valuethree.dscamt = st.dscamt.ToString("0.00");
                                valuethree.hjsr = st.payment.ToString("0.00");
                                string value = "";
                                valuethree.payinfo = value;

                                valuethree.remark = st.remark;
                                valuefour.printname = st.opername;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.payscan = "";
                                valuefour.cashname = st.cashname;
                                valuefour.paytime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.salename = st.servername;
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;
                            }
                            break;
                        // Type 16 reads the master, detail list and payment list from
                        // arrobj[0..2], like type 2. It fills delivery fields and splits discounts
                        // into platform and shop parts.
                        case 16:
                            #region 打包出货单

                            if (arrobj != null && arrobj[0] != null)
                            {
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                List<t_sale_detail_tmpDto> dt = null;
                                List<t_sale_paywayDto> paydt = null;
                                if (arrobj[1] != null)
                                {
                                    dt = (List<t_sale_detail_tmpDto>)arrobj[1];
                                }
                                if (arrobj[2] != null)
                                {
                                    paydt = (List<t_sale_paywayDto>)arrobj[2];
                                }
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                // The take code goes into isort, and the customer name, phone and
                                // address are copied whatever the tableid, unlike type 2.
                                valueone.isort = st.takecode;
                                valueone.remark = st.remark;
                                valueone.address = st.address;
                                valueone.customer = st.customername;
                                valueone.phoneList = st.tel;
                                valueone.billno = st.billno;
                                //加入菜品列表
                                string name = "";
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }

                                    }
                                    valsix.cooktext = cookname;
                                    if (dtone.showdscflag == 1)
                                    {
                                        name = "*" + dtone.ShowProductName;
                                    }
                                    else
                                    {
                                        name = dtone.ShowProductName;
                                    }
                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = name;
                                    valsix.productname_qty_amt = name?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = name?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_rrprice_qty_rramt =
                                        name?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }

                                //加入统计
                                valuethree.sumqty = dt.Sum(x => x.qty).ToString("0.00");
                                valuethree.payment = dt.Sum(x => x.rrprice * x.qty).ToString("0.00"); //商品价格
                                valuethree.packageamt = st.bagamt.ToString("0.00");//包装费
                                valuethree.deliverfee = st.psprice.ToString("0.00");//配送费
                                valuethree.amt = st.retailamt.ToString("0.00");//零售价
                                valuethree.takeoutfavour = st.takeoutfavour.ToString("0.00");//外卖平台优惠
                                valuethree.shopfavour = st.shopfavour.ToString("0.00");//商家优惠
                                // Total discount is the sum of the platform and shop discounts.
                                // For 3.00 and 2.00 it prints "5.00".
                                valuethree.sumfavour = (st.takeoutfavour + st.shopfavour).ToString("0.00");//总优惠
                                valuethree.payamt = st.amt.ToString("0.00");

                                valuefour.paytime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.cashname = st.cashname;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.printname = st.opername;
                                valuefour.payscan = "";
                                valuefour.salename = st.servername;
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;

                                // The payment breakdown shows amount minus change, as in type 2.
                                // On this ticket it is stored on valuefour, not valuethree, so the
                                // template must read it from there.
                                string value = "";
                                if (paydt != null)
                                {
                                    foreach (t_sale_paywayDto payone in paydt)
                                    {
                                        value += payone.payname + ":" + (payone.payamt - payone.changeamt).ToString("0.00") + ",";//显示收款方式
                                    }
                                }
                                valuefour.payinfo = value;
                            }
                            break;
                        #endregion
                        // Type 17 reads the same arrobj layout and fills the same fields, with the
                        // same formulas, as type 16, so the two ticket types differ only in the
                        // template selected by iTmpRepType.
                        case 17:
                            #region 预定出货单

                            if (arrobj != null && arrobj[0] != null)
                            {
                                t_sale_master_tmpDto st = (t_sale_master_tmpDto)arrobj[0];
                                List<t_sale_detail_tmpDto> dt = null;
                                List<t_sale_paywayDto> paydt = null;
                                if (arrobj[1] != null)
                                {
                                    dt = (List<t_sale_detail_tmpDto>)arrobj[1];
                                }
                                if (arrobj[2] != null)
                                {
                                    paydt = (List<t_sale_paywayDto>)arrobj[2];
                                }
                                valueone.storename = CommBusiness.systemParam.StoreInfo.name;
                                valueone.isort = st.takecode;
                                valueone.remark = st.remark;
                                valueone.address = st.address;
                                valueone.customer = st.customername;
                                valueone.phoneList = st.tel;
                                valueone.billno = st.billno;
                                //加入菜品列表
                                string name = "";
                                foreach (t_sale_detail_tmpDto dtone in dt)
                                {
                                    valsix = new t_print_valuetwoDto();
                                    valsix.amt = dtone.rramt.ToString("0.00");
                                    string cookname = "";
                                    if (dtone.cooklist != null)
                                    {
                                        foreach (t_sale_cook_tmpDto cook in dtone.cooklist)
                                        {
                                            cookname += cook.name;
                                        }
                                    }
                                    valsix.cooktext = cookname;
                                    if (dtone.showdscflag == 1)
                                    {
                                        name = "*" + dtone.ShowProductName;
                                    }
                                    else
                                    {
                                        name = dtone.ShowProductName;
                                    }
                                    valsix.price = dtone.rrprice.ToString("0.00");
                                    valsix.productname = name;
                                    valsix.productname_qty_amt = name?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_qty_rramt = name?.SubStringByCharRight(rigthInt + number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valsix.productname_rrprice_qty_rramt =
                                        name?.SubStringByCharRight(rigthInt) +
                                        StringExtensions.SubStringByCharLeft(dtone.rrprice.ToString("0.00"), number) +
                                        StringExtensions.SubStringByCharLeft(dtone.qty.ToString("0.00"), price) +
                                        StringExtensions.SubStringByCharLeft(dtone.rramt.ToString("0.00"), amt);
                                    valuetwo.Add(valsix);
                                }

                                //加入统计
                                valuethree.sumqty = dt.Sum(x => x.qty).ToString("0.00");
                                valuethree.payment = dt.Sum(x => x.rrprice * x.qty).ToString("0.00"); //商品价格
                                valuethree.packageamt = st.bagamt.ToString("0.00");//包装费
                                valuethree.deliverfee = st.psprice.ToString("0.00");//配送费
                                valuethree.amt = st.retailamt.ToString("0.00");//零售价
                                valuethree.takeoutfavour = st.takeoutfavour.ToString("0.00");//外卖平台优惠
                                valuethree.shopfavour = st.shopfavour.ToString("0.00");//商家优惠
                                valuethree.sumfavour = (st.takeoutfavour + st.shopfavour).ToString("0.00");//总优惠
                                valuethree.payamt = st.amt.ToString("0.00");

                                valuefour.paytime = st.billdate.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.cashname = st.cashname;
                                valuefour.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                valuefour.printname = st.opername;
                                valuefour.payscan = "";
                                valuefour.salename = st.servername;
                                valuefour.storeaddress = CommBusiness.systemParam.StoreInfo.linkaddr;
                                valuefour.storemobile = CommBusiness.systemParam.StoreInfo.linkmobile;

                                string value = "";
                                if (paydt != null)
                                {
                                    foreach (t_sale_paywayDto payone in paydt)
                                    {
                                        value += payone.payname + ":" + (payone.payamt - payone.changeamt).ToString("0.00") + ",";//显示收款方式
                                    }
                                }
                                valuefour.payinfo = value;
                            }
                            break;
                            #endregion
                    }

                    // Merges the chosen template with the filled value objects into print lines.
                    // On a type with no case here, or when arrobj was missing, the value objects
                    // are still empty and only the template's fixed content has data to show.
                    list = GetPrintModelDetailList(ActPrnSendModel, iTmpRepType, printcode, printname, iWidth, valueone, valuetwo, valuethree, valuefour, "", false);

                    // Sends the generated lines with the printer settings and a single-copy send
                    // model.
                    AllPrnContent(list, printer, psm);
                    // Success means only that the lines were handed to AllPrnContent without an
                    // exception escaping; nothing here checks whether paper actually came out.
                    bool blSucc1 = true;
                    strmsg = "";
                    return new BusinessResult(blSucc1, strmsg);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including the printing calls, end here and return
                // failure with the exception's own message instead of the fixed Chinese texts used
                // above.
                bool blSucc1 = false;
                string strmsg = ex.Message;
                return new BusinessResult(blSucc1, strmsg);
            }
        }
    }
}
