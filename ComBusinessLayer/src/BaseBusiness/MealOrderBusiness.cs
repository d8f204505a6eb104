/*
 * Turns text commands from a handheld ordering device into till actions and short text replies,
 * and also builds must-order dish lines for a seating area. MealOrderInfoProcess reads a command
 * code from the first line, reads fields at fixed character positions in the lines after it, and
 * looks up tables, products, cook options and return reasons through the service fields. Opening,
 * ordering and returning do not save anything here; the built DTOs are sent to MVVM Light
 * Messenger recipients under message tokens. A table transfer instead goes straight through the
 * table master service and then queues a print. A successful login stores the user in static
 * CommBusiness state, and a later open-table command reads that state to fill its operator fields.
 */
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Grpc.Core;
using ICSharpCode.SharpZipLib.BZip2;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography;
using System.Speech.Synthesis;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using Color = System.Drawing.Color;
using DataTable = System.Data.DataTable;
using File = System.IO.File;
using Form = System.Windows.Forms.Form;
using FormsClipboard = System.Windows.Forms.Clipboard;
using HttpStatusCode = System.Net.HttpStatusCode;
using ListViewItem = System.Windows.Forms.ListViewItem;
using Path = System.IO.Path;
using StringBuilder = System.Text.StringBuilder;
using Timer = System.Threading.Timer;



namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 点菜宝业务处理类
    /// </summary>
    public class MealOrderBusiness : IBaseBusiness.IMealOrderBusiness
    {
        #region 加载其它服务接口

        /// <summary>
        /// 桌台明细服务接口
        /// </summary>
        IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();

        /// <summary>
        /// 销售流水单服务接口
        /// </summary>
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        /// <summary>
        /// 餐台服务接口
        /// </summary>
        ITableBusiness tableBusiness = new TableBusiness();

        /// <summary>
        /// 用户服务接口
        /// </summary>
        IUserBusiness userBusiness = new UserBusiness();

        /// <summary>
        /// 商品服务消费接口
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// 销售主表服务接口
        /// </summary>
        ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        /// <summary>
        /// Supplies the return-reason list, so a reason code sent with a returned dish can be
        /// turned into its text for the detail remark.
        /// </summary>
        IReasonBusiness reasonBusiness = new ReasonBusiness();
        /// <summary>
        /// Used after a successful table transfer to save the print log for the moved dish lines.
        /// </summary>
        IPrintService printService = new PrintService();

        /// <summary>
        /// 掌上点菜宝上传相关接口
        /// </summary>
        IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        /// <summary>
        /// Gives the full table master list and performs the actual table transfer; the transfer
        /// command uses it instead of the messenger.
        /// </summary>
        IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();

        #region 套餐，必点套餐服务
        /// <summary>
        /// Source of the must-order masters read by get_must_products, which GetMustProcut uses
        /// when no list is passed in.
        /// </summary>
        IMustBusiness m_MustBusiness = new MustBusiness();
        #endregion

        #endregion




        #region 商米打印
        /// <summary>
        /// 解析并处理点菜宝指令
        /// </summary>
        /// <param name="sTmpList"></param>
        /// <returns></returns>
        public List<string> MealOrderInfoProcess(List<string> sTmpList)
        {
            // Reply lines returned to the caller. A normal reply is the echoed header line
            // followed by one status or result text.
            List<string> relist = new List<string>();

            // Any exception below is caught at the end and turned into the parse-error reply. This
            // covers lines too short for a fixed-position Substring and quantities that do not
            // convert to numbers.
            try
            {
                // Command code taken from the header line; it selects the switch case.
                string sCmdNo = "";

                string sTableNo = "";
                string sWaitorCode = "";
                string sTmpDesk = "";
                string sPerson = "";
                string sOpenWaitor = "";
                string sBarcode = "";
                string sNum = "";
                string sReason = "";
                string sQueryStr = "";
                string sRemain = "";
                string sMealOrderNo = "";
                string sYYTMsg = "";
                string sTmpAllMsg = "";
                // Login password as it arrived; it is compared as plain text with the stored user
                // password.
                string sPassWord = "";
                // Row counter used in every case so that the header at index 0 is skipped when
                // detail lines are read or joined for the log. Each command uses it only once per
                // call, so it always starts at 0.
                int iRowNum = 0;


                // Null or empty input skips all work and returns an empty reply list.
                if (sTmpList != null && sTmpList.Count > 0)
                {
                    // The first four characters of the header are the command code. A header
                    // shorter than four characters throws, and the catch replies with the parse
                    // error.
                    sCmdNo = sTmpList[0].Substring(0, 4).Trim();
                    switch (sCmdNo)
                    {
                        // Login: the second line holds space-separated fields with the user code
                        // at index 1 and the password at index 2.
                        case MealCmdDic.APP_DOWN_REGIST: //登录
                            if (sTmpList.Count > 1)
                            {
                                // Characters 5 to 7 of the header identify the sending device;
                                // here the value is only written to the log.
                                sTmpDesk = sTmpList[0].Substring(5, 3).Trim();
                                string sLocalUserCode = "";
                                sys_user user = null;
                                // The header is echoed before any check, so both the success and
                                // the error reply follow it.
                                relist.Add(sTmpList[0]);
                                // Split uses single spaces, so repeated spaces produce empty
                                // entries and move the fields. For example "L 1001 abc" gives code
                                // "1001" and password "abc", while "L  1001 abc" gives code "" and
                                // password "1001".
                                string[] sl_multibuff = sTmpList[1].Split(' ');
                                // With two or fewer fields the lookup is skipped and user stays
                                // null, so the reply becomes the user-not-found error.
                                if (sl_multibuff.Length > 2)  //++23.03.16 有可能会触发Length=2异常，进而影响到点菜宝无法登录，现改为sl_multibuff.Length>2判断语句
                                {
                                    sLocalUserCode = sl_multibuff[1].Trim();
                                    sPassWord = sl_multibuff[2].Trim();
                                    // The code is stored on the shared CommBusiness state before
                                    // the password is checked, so it holds the last attempted
                                    // login even when that attempt fails.
                                    CommBusiness.MealOrderLoginCode = sLocalUserCode;
                                    user = userBusiness.QueryUserByCode(sLocalUserCode);
                                    SeviceLayer.Log4NetService.NotesToFile("点菜宝账号：" + sLocalUserCode + "，点菜宝登录机器号：" + sTmpDesk + "，开始登录");
                                }
                                // A code with no matching user ends the case here with an error
                                // text prefixed by "Error".
                                if (user == null)
                                {
                                    relist.Add("Error" + StringExtensions.SubStringByCharLeft("用户不存在", 8, "..."));

                                    break;
                                }
                                // Both code and password must match exactly, case-sensitive and
                                // untrimmed on the stored side. Only then is the user made
                                // current.
                                if (sLocalUserCode == user.code && sPassWord == user.pwd)
                                {
                                    // This static user is what later open-table commands read to
                                    // set the operator id, name and time.
                                    CommBusiness.currentMealOrderUser = user;
                                    // A success reply is "User" followed by the user's name passed
                                    // through SubStringByCharLeft with a limit of 8 and the suffix
                                    // "...".
                                    relist.Add("User" + StringExtensions.SubStringByCharLeft(user.name, 8, "..."));

                                    break;
                                }
                                else
                                {
                                    relist.Add("Error" + StringExtensions.SubStringByCharLeft("密码错误", 8, "..."));

                                    break;
                                }
                            }
                            // Known commands with no second line fall through to here and return
                            // an empty reply list.
                            break;
                        // Open table: the second line carries the table code, the guest count and
                        // optionally the waiter code at fixed positions.
                        case MealCmdDic.APP_DOWN_TABLE_IN: //开台cmd

                            if (sTmpList.Count > 1)
                            {
                                // Device number from the header, used only in the log message
                                // below.
                                sTmpDesk = sTmpList[0].Substring(5, 3).Trim();
                                SeviceLayer.Log4NetService.NotesToFile("点菜宝开台机器号：" + sTmpDesk + "，开始开台");
                                string sMultibuff = "";

                                relist.Add(sTmpList[0]);
                                //开台指令
                                sMultibuff = sTmpList[1];
                                // The table code is the first four characters, trimmed. For
                                // example "0012 04 10086" gives "0012".
                                sTableNo = sMultibuff.Substring(0, 4).Trim();

                                // The line length is measured in bytes of the default encoding to
                                // decide which optional fields are present. The Substring calls
                                // below still count characters.
                                int iByteLen = Encoding.Default.GetBytes(sMultibuff).Length;
                                // At least 8 bytes means the two-character guest count at
                                // positions 5 and 6 is present. In the example line it is "04".
                                if (iByteLen >= 8)
                                {
                                    sPerson = sMultibuff.Substring(5, 2).Trim(); //人数
                                    if (string.IsNullOrEmpty(sPerson))
                                    {
                                        // A blank guest count defaults to one person; a missing
                                        // one does too, in the else branch.
                                        sPerson = "1";
                                    }
                                }
                                else
                                {
                                    sPerson = "1";
                                }
                                // At least 13 bytes means the five-character waiter code at
                                // positions 8 to 12 is present. In the example line it is "10086".
                                if (iByteLen >= 13)
                                {
                                    sOpenWaitor = sMultibuff.Substring(8, 5).Trim(); //点菜员编号
                                    // The waiter lookup result is stored statically even when it
                                    // is null, so an unknown code clears any earlier waiter.
                                    CommBusiness.currentMealWaitor = userBusiness.QueryUserByCode(sOpenWaitor);
                                }
                                else
                                {
                                    sOpenWaitor = "";
                                }

                                // Joins every line after the header with CRLF. The result is only
                                // used in the log entry, not in parsing.
                                foreach (string s1 in sTmpList)
                                {
                                    if (iRowNum >= 1)
                                    {
                                        sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";
                                    }
                                    iRowNum++;
                                }

                                // DTO handed to the open-table recipients; only the code, the
                                // guest count and possibly the operator fields are filled here.
                                tableMasterTmpDto table = new tableMasterTmpDto();
                                table.code = sTableNo;
                                try
                                {
                                    // A non-numeric guest count throws here. The catch then sets
                                    // the count to 1, leaves tmp.person unset and skips the
                                    // operator fields.
                                    table.person = Convert.ToInt32(sPerson);
                                    table.tmp.person = Convert.ToInt32(sPerson);
                                    // Operator fields come from the last successful login. Without
                                    // one they stay unset.
                                    if (CommBusiness.currentMealOrderUser != null)
                                    {
                                        table.operid = CommBusiness.currentMealOrderUser.operid;
                                        table.opername = CommBusiness.currentMealOrderUser.name;
                                        table.opertime = DateTime.Now;
                                    }
                                }
                                catch
                                {
                                    table.person = 1;
                                }

                                // The recipients registered for this token do the actual opening.
                                // The reply below is the success text whatever they do, because
                                // nothing comes back through Send.
                                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(table, MessageToken.RECEIVED_MEAL_OPEN_TABLE_TOKEN);

                                sMultibuff = "开台成功";
                                SeviceLayer.Log4NetService.NotesToFile("点菜宝开台原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝开台cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);

                                break;
                            }
                            break;
                        // Table transfer: the second line holds the source table code at 0 to 3
                        // and the target table code at 8 to 11.
                        case MealCmdDic.APP_DOWN_TABLE_CHANGE:
                            if (sTmpList.Count > 1)
                            {
                                string sMultibuff = "";

                                relist.Add(sTmpList[0]);
                                //转台
                                sMultibuff = sTmpList[1];
                                sTableNo = sMultibuff.Substring(0, 4).Trim(); // 当前桌台编号
                                // Despite its name, sWaitorCode holds the target table code in
                                // this case.
                                sWaitorCode = sMultibuff.Substring(8, 4).Trim(); // 要转入桌台编号

                                foreach (string s1 in sTmpList)
                                {
                                    if (iRowNum >= 1)
                                    {
                                        sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";
                                    }
                                    iRowNum++;
                                }

                                OrderMealTmpDto orderMeals = new OrderMealTmpDto();
                                tableMasterTmpDto tablemasters = new tableMasterTmpDto();
                                tablemasters.code = sTableNo;
                                // The table may not exist. tab?.tableid then passes null to the
                                // detail query, whose result decides whether the transfer goes
                                // ahead.
                                t_table_infoDto tab = tableBusiness.QueryTableByCode(sTableNo);
                                orderMeals.tablemaster = tablemasters;

                                // This detail query is used only as a success check here; its data
                                // is not read in this case.
                                BusinessResult result = hostTableDetailTmpBusiness.GetDetailListByTableid(tab?.tableid); //获取桌台详情数据

                                tableMasterTmpDto nowtable = new tableMasterTmpDto();
                                tableMasterTmpDto oldtable = new tableMasterTmpDto();
                                Models.DtoModels.WabApi.MasterTableListDto tableList = new Models.DtoModels.WabApi.MasterTableListDto();

                                if (!result.Success)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("点菜宝转台-查询桌台详情信息失败：" + result.Message);
                                    sMultibuff = "查询桌台详情信息失败";
                                }
                                else
                                {
                                    // Loads the table master list with these fixed arguments. When
                                    // the call fails or returns no data, tableList stays the empty
                                    // DTO created above.
                                    BusinessResult result1 = hostTableMasterTmpBusiness.GetTableInfoList("", "", 1000, 1, "", 1);
                                    if (result1.Success && result1.Data != null)
                                    {
                                        tableList = result1.Data as Models.DtoModels.WabApi.MasterTableListDto;
                                    }
                                    // Both tables are taken from that list by code. Note the
                                    // naming: nowtable is the source and oldtable is the target.
                                    nowtable = tableList.tableMasterTmpList.FirstOrDefault(c => c.code == sTableNo); //当前台位
                                    oldtable = tableList.tableMasterTmpList.FirstOrDefault(c => c.code == sWaitorCode); //转入台位

                                    //转台
                                    if (!saleMasterTmpBusiness.isFreeTable(oldtable))
                                    {
                                        sMultibuff = oldtable.code + "请刷新当前台位！";
                                    }
                                    else
                                    {
                                        // The transfer itself happens here. On failure the service
                                        // message becomes the reply unchanged.
                                        BusinessResult result2 = hostTableMasterTmpBusiness.TableChange(nowtable, oldtable);
                                        if (!result2.Success)
                                        {
                                            sMultibuff = result2.Message;
                                        }
                                        else
                                        {
                                            //转台打印
                                            try
                                            {
                                                List<t_sale_detail_tmpDto> bfList = null;
                                                // The source table's dish lines are read after the
                                                // transfer call, for the transfer print.
                                                bfList = TransferTableDetail(nowtable);
                                                // The print data goes on a deep copy, so the source
                                                // and target names set on tmp do not change
                                                // nowtable.
                                                tableMasterTmpDto tableMasterTmp = nowtable.DeepClone();
                                                tableMasterTmp.tmp.newtablecode = oldtable.code;
                                                tableMasterTmp.tmp.newtablename = oldtable.name;
                                                tableMasterTmp.tmp.tablecode = tableMasterTmp.code;
                                                tableMasterTmp.tmp.tablename = tableMasterTmp.name;
                                                // Marks the print task as a table transfer so the
                                                // print side can pick the transfer layout.
                                                tableMasterTmp.tmp.prodchgflag = (int)Models.EnumHelper.KTVPrintEnum.MealChangeEnum.TransTable;
                                                //任务发送给服务器
                                                if (CommBusiness.systemParam.IsOnline && tableMasterTmp.tmp != null)
                                                {
                                                    apiPrintBusiness.SendCloudPrintTask(tableMasterTmp.tmp, bfList != null ? bfList.ToList() : null, false);
                                                }

                                                //转台打印保存格式
                                                printService.SavePrintLog(tableMasterTmp, bfList, true);
                                            }
                                            catch { }

                                            sMultibuff = "转台成功";
                                        }
                                    }
                                }

                                // The log records the raw lines and the final status; the same
                                // status is the reply.
                                SeviceLayer.Log4NetService.NotesToFile("点菜宝转台原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝转台cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);

                                break;
                            }
                            break;
                        // Order dishes: every line after the header is one dish, with its table,
                        // barcode, quantity, cook codes and order number at fixed positions.
                        case MealCmdDic.APP_DOWN_MEALORDER_DISH:
                            if (sTmpList.Count > 1)
                            {
                                // Device number from the header, used only in the log.
                                sTmpDesk = sTmpList[0].Substring(5, 3).Trim();

                                SeviceLayer.Log4NetService.NotesToFile("点菜宝下单机器号：" + sTmpDesk + "，开始下单");

                                // Collects one sale detail per dish line that has a known product;
                                // it becomes the order's detail list.
                                List<t_sale_detail_tmpDto> currentDetailTmpSum = new List<t_sale_detail_tmpDto>(); // 菜品列表

                                string sMultibuff = "";
                                relist.Add(sTmpList[0]);

                                //下单指令
                                sMultibuff = sTmpList[1];
                                // Table code from the first seven characters of the first dish
                                // line.
                                sTableNo = sMultibuff.Substring(0, 7).Trim(); //台位号
                                // These first-line values are read again for each line inside the
                                // loop; only sTableNo from here is kept.
                                sBarcode = sMultibuff.Substring(8, 5).Trim();
                                sNum = sMultibuff.Substring(14, 4).Trim();
                                sQueryStr = "";

                                OrderMealTmpDto orderMeal = new OrderMealTmpDto();
                                tableMasterTmpDto master = new tableMasterTmpDto();
                                master.code = sTableNo;
                                t_table_infoDto tab = tableBusiness.QueryTableByCode(sTableNo);
                                t_bi_productDto product = new t_bi_productDto();
                                orderMeal.tablemaster = master;
                                List<t_product_cookDto> cooklist = new List<t_product_cookDto>();
                                // Set when any barcode has no product. In that case the final
                                // reply stays the missing-dish message instead of "OK".
                                bool bDishMissing = false;

                                // A failed detail query rejects the whole order with an error
                                // reply and skips the dish loop.
                                BusinessResult result = hostTableDetailTmpBusiness.GetDetailListByTableid(tab?.tableid); //获取桌台详情数据
                                if (!result.Success)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("点菜宝下单-查询桌台详情信息失败：" + result.Message);
                                    sMultibuff = "查询桌台详情信息失败";
                                }
                                else
                                {
                                    // Skips the header by row count and parses each remaining
                                    // line. A line shorter than 36 characters throws and aborts
                                    // the whole command through the outer catch.
                                    foreach (string s1 in sTmpList)
                                    {
                                        if (iRowNum >= 1)
                                        {
                                            sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";

                                            int intBarcode = 0;
                                            // The barcode at 8 to 12 is parsed as a number, so
                                            // leading zeros drop and the text is normalised. For
                                            // example "00123" becomes "123", and non-numeric text
                                            // becomes "0".
                                            int.TryParse(s1.Substring(8, 5).Trim(), out intBarcode);
                                            sBarcode = intBarcode.ToString();
                                            sNum = s1.Substring(14, 4).Trim();
                                            // Characters 19 to 30 hold four cook-option codes of
                                            // three characters each; character 35 is the order
                                            // number.
                                            sRemain = s1.Substring(19, 12);
                                            sMealOrderNo = s1.Substring(35, 1);

                                            SeviceLayer.Log4NetService.NotesToFile("点菜宝下单-菜品信息：" + sBarcode + "、" + sMealOrderNo);

                                            List<string> cookInfo = new List<string>();
                                            // A fresh cook list for each dish, so options never
                                            // carry over to the next dish.
                                            cooklist = new List<t_product_cookDto>();

                                            cookInfo.Add(sRemain.Substring(0, 3));
                                            cookInfo.Add(sRemain.Substring(3, 3));
                                            cookInfo.Add(sRemain.Substring(6, 3));
                                            cookInfo.Add(sRemain.Substring(9, 3));

                                            //菜品
                                            if (sBarcode != "0")
                                            {
                                                // Looks the dish up by the normalised barcode. When
                                                // both exist, the product is tied to the table's id.
                                                product = productBusiness.QueryProductByBarcode(sBarcode);
                                                if (tab != null && product != null)
                                                {
                                                    product.tableid = tab.tableid;
                                                }

                                                // A missing product only records the failure; the
                                                // loop goes on and the other dishes are still sent.
                                                if (product == null)
                                                {
                                                    sMultibuff = sBarcode + "响应失败，菜品信息不存在";
                                                    bDishMissing = true;
                                                }
                                                else
                                                {
                                                    // Starts the detail from the product's defaults,
                                                    // then the device quantity replaces its qty.
                                                    t_sale_detail_tmpDto detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(product);

                                                    detail.qty = Convert.ToDecimal(sNum);
                                                    // Amount is quantity times unit price. For example a
                                                    // quantity of 2 at 18.00 gives 36.00.
                                                    detail.rramt = detail.qty * detail.rrprice;

                                                    // 登陆操作员设置
                                                    detail.operid = CommBusiness.systemParam.SysUserModel?.operid;

                                                    int intCookItemNo = 0;
                                                    // Only the first cook slot decides whether options
                                                    // are read. If it parses to 0 (blank, "000" or
                                                    // non-numeric), slots two to four are ignored even
                                                    // when filled.
                                                    int.TryParse(sRemain.Substring(0, 3).Trim(), out intCookItemNo);
                                                    if (intCookItemNo.ToString() != "0")
                                                    {
                                                        foreach (string sTmpStr in cookInfo)
                                                        {
                                                            // Each slot is queried, blank ones included. A slot
                                                            // adds options only when it is non-blank and the
                                                            // query returns rows, and each row becomes one
                                                            // selected option with quantity 1.
                                                            List<t_cook_infoDto> cookmodels = productBusiness.QueryAllCookDetailInfo(sTmpStr);
                                                            if (!string.IsNullOrWhiteSpace(sTmpStr.Trim()) && cookmodels != null && cookmodels.Count() > 0)
                                                            {
                                                                foreach (t_cook_infoDto model in cookmodels)
                                                                {
                                                                    cooklist.Add(new t_product_cookDto
                                                                    {
                                                                        cookcode = model.mealordercookcode,
                                                                        IsSelected = true,
                                                                        name = model.name,
                                                                        price = model.price,
                                                                        qty = 1,
                                                                        editqtyflag = 1,
                                                                    });
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Replaces any existing options with this list and
                                                    // recalculates the detail amounts.
                                                    FillDetailCook(detail, cooklist, true);
                                                    currentDetailTmpSum.Add(detail);
                                                }
                                            }
                                            else if (s1.Length > 25)
                                            {
                                                sQueryStr = s1.Substring(19, 12);
                                            }
                                        }
                                        iRowNum++;
                                    }
                                }

                                // Details are sent only when at least one dish was built.
                                // MasterCalc runs first so the master totals match the lines the
                                // recipients receive.
                                if (currentDetailTmpSum.Count() > 0)
                                {
                                    orderMeal.tabledetaillist = currentDetailTmpSum;
                                    saleMasterTmpBusiness.MasterCalc(orderMeal.tablemaster, orderMeal.tabledetaillist, false);
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(orderMeal, MessageToken.RECEIVED_MEAL_DISPOSE_TOKEN);
                                    if (!bDishMissing)
                                    {
                                        sMultibuff = "OK";
                                    }
                                }

                                SeviceLayer.Log4NetService.NotesToFile("点菜宝下单原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝下单cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);

                                break;
                            }
                            break;
                        // Return dishes: each line after the header names a barcode, a quantity
                        // and a reason code. Lines that would return more than the table still
                        // holds are rejected.
                        case MealCmdDic.APP_DOWN_MEALORDER_DISH_RETURN: //退菜cmd

                            if (sTmpList.Count > 1)
                            {
                                List<t_sale_detail_tmpDto> currentDetailTmpSum = new List<t_sale_detail_tmpDto>(); // 菜品列表
                                List<t_sale_detail_tmpDto> targetDetailTmpSum = new List<t_sale_detail_tmpDto>();

                                OrderMealTmpDto orderMeal = new OrderMealTmpDto();
                                tableMasterTmpDto master = new tableMasterTmpDto();

                                string sMultibuff = "";
                                relist.Add(sTmpList[0]);

                                // 退菜指令
                                sMultibuff = sTmpList[1];
                                // Table code from the first seven characters of the first detail
                                // line.
                                sTableNo = sMultibuff.Substring(0, 7).Trim();
                                // Cleared so that an empty value means no error; "OK" is set only
                                // if it is still empty at the end.
                                sMultibuff = "";
                                master.code = sTableNo;
                                t_table_infoDto tab = tableBusiness.QueryTableByCode(sTableNo);
                                orderMeal.tablemaster = master;

                                // A failed detail query sets the error reply and skips line
                                // parsing. No details are built, so nothing is sent.
                                BusinessResult result = hostTableDetailTmpBusiness.GetDetailListByTableid(tab?.tableid); //获取桌台详情数据
                                if (!result.Success)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("退菜-查询桌台详情信息失败：" + result.Message);
                                    sMultibuff = "查询桌台详情信息失败";
                                }
                                else
                                {
                                    foreach (string s1 in sTmpList)
                                    {
                                        if (iRowNum >= 1)
                                        {
                                            sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";

                                            int intTmp = 0;
                                            // Barcode at 8 to 17, normalised through int parsing
                                            // like in ordering; quantity at 19 to 26 and reason
                                            // code at 33 to 42.
                                            int.TryParse(s1.Substring(8, 10).Trim(), out intTmp);
                                            sBarcode = intTmp.ToString();
                                            sNum = s1.Substring(19, 8).Trim();
                                            sYYTMsg = s1.Substring(33, 10).Trim(); //退菜原因编号

                                            sReason = "";

                                            List<t_bi_reason_infoDto> list = new List<t_bi_reason_infoDto>();
                                            // The whole reason list is fetched for every line. An
                                            // unknown code leaves the remark empty.
                                            list = reasonBusiness.QueryReasonList("");
                                            if (list != null)
                                            {
                                                if (list.FirstOrDefault(a => a.code == sYYTMsg) != null)
                                                {
                                                    sReason = list.FirstOrDefault(a => a.code == sYYTMsg).value;
                                                }
                                            }

                                            t_bi_productDto product = productBusiness.QueryProductByBarcode(sBarcode);
                                            // A missing product adds no detail and sets a failure
                                            // reply. A later check in this case may append to that
                                            // reply, but it is not replaced with "OK".
                                            if (product == null)
                                            {
                                                sMultibuff = sBarcode + "响应失败";
                                            }
                                            else
                                            {
                                                if (tab != null)
                                                {
                                                    product.tableid = tab.tableid;
                                                }

                                                t_sale_detail_tmpDto detail = new t_sale_detail_tmpDto();
                                                detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(product);

                                                // Return lines carry negative quantities. For
                                                // example a quantity of "2" becomes -2, and
                                                // CalcDetail then works out the amounts from that.
                                                detail.qty = 0 - Convert.ToDecimal(sNum);
                                                // productno keeps the normalised barcode, which is
                                                // matched against productcode in the limit check
                                                // below.
                                                detail.productno = sBarcode;
                                                detail.remark = sReason;
                                                CalcDetail(detail);

                                                currentDetailTmpSum.Add(detail);
                                            }
                                        }
                                        iRowNum++;
                                    }
                                }
                                //退菜排除超出已点的数量
                                if (currentDetailTmpSum.Count() > 0)
                                {
                                    decimal bfTmpRowNum = 0;
                                    // The table's details are read again. ArrayData[1] holds the
                                    // current dish lines used to find how much of each product is
                                    // still there.
                                    BusinessResult result2 = hostTableDetailTmpBusiness.GetDetailListByTableid(tab?.tableid); //获取桌台详情数据
                                    if (!result2.Success)
                                    {
                                        SeviceLayer.Log4NetService.NotesToFile("退菜-查询桌台详情信息失败：" + result2.Message);
                                        sMultibuff = "查询桌台详情信息失败";
                                    }
                                    else if (result2.ArrayData[1] != null)
                                    {
                                        foreach (t_sale_detail_tmpDto detail2 in currentDetailTmpSum)
                                        {
                                            List<t_sale_detail_tmpDto> lstDetailTmp = result2.ArrayData[1] as List<t_sale_detail_tmpDto>;
                                            if (lstDetailTmp != null && lstDetailTmp.Count() > 0)
                                            {
                                                //排除同样菜品核对
                                                bfTmpRowNum = lstDetailTmp.Where(c => c.productcode == detail2.productno).Sum(c => c.qty - c.subqty);

                                                // Returning more than remains rejects that line with
                                                // a message. With 2 remaining, a return of 3 is
                                                // rejected and a return of 2 is accepted.
                                                if ((0 - detail2.qty) > bfTmpRowNum)
                                                {
                                                    // Rejection messages are joined, so several
                                                    // over-limit dishes are all listed in one reply.
                                                    sMultibuff = sMultibuff + detail2.productname + "退菜已超限制;";
                                                }
                                                else
                                                {
                                                    targetDetailTmpSum.Add(detail2);
                                                }
                                            }
                                        }
                                    }

                                    if (string.IsNullOrWhiteSpace(sMultibuff))
                                    {
                                        sMultibuff = "OK";
                                    }
                                    // Only the accepted lines are totalled and sent to the
                                    // recipients.
                                    orderMeal.tabledetaillist = targetDetailTmpSum;
                                    saleMasterTmpBusiness.MasterCalc(orderMeal.tablemaster, orderMeal.tabledetaillist, false);
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(orderMeal, MessageToken.RECEIVED_MEAL_DISPOSE_TOKEN);
                                }
                                SeviceLayer.Log4NetService.NotesToFile("点菜宝退菜原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝退菜cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);
                                break;
                            }
                            break;
                        // Reprint: the second line, trimmed, is the table code. The reply is the
                        // text from MealPrePrint.
                        case MealCmdDic.APP_DOWN_MEALRECHECKEDERDISHES: // 重打cmd
                            if (sTmpList.Count > 1)
                            {
                                string sMultibuff = "";
                                relist.Add(sTmpList[0]);

                                sMultibuff = sTmpList[1];
                                sTableNo = sMultibuff.Trim();

                                foreach (string s1 in sTmpList)
                                {
                                    if (iRowNum >= 1)
                                    {
                                        sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";
                                    }
                                    iRowNum++;
                                }

                                sMultibuff = MealPrePrint(sTableNo).mealretstr;
                                SeviceLayer.Log4NetService.NotesToFile("点菜宝重打原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝重打cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);

                                break;
                            }
                            break;
                        // Settle: the second line, trimmed, is the table code. The reply is
                        // whatever text MealSettle returns.
                        case MealCmdDic.APP_DOWN_HANDLINGBILL: // 结账cmd
                            if (sTmpList.Count > 1)
                            {
                                string sMultibuff = "";
                                relist.Add(sTmpList[0]);

                                sMultibuff = sTmpList[1];
                                sTableNo = sMultibuff.Trim();

                                foreach (string s1 in sTmpList)
                                {
                                    if (iRowNum >= 1)
                                    {
                                        sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";
                                    }
                                    iRowNum++;
                                }

                                sMultibuff = MealSettle(sTableNo).mealretstr;
                                SeviceLayer.Log4NetService.NotesToFile("点菜宝结账原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝结账cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);

                                break;
                            }
                            break;
                        // Query table: builds a text summary of the table's dish lines, which goes
                        // back to the device as the reply.
                        case MealCmdDic.APP_DOWN_TABLE_QUERY: // 查台cmd
                            if (sTmpList.Count > 1)
                            {
                                string sMultibuff = "";
                                relist.Add(sTmpList[0]);

                                sMultibuff = sTmpList[1];
                                sTableNo = sMultibuff.Trim();

                                foreach (string s1 in sTmpList)
                                {
                                    if (iRowNum >= 1)
                                    {
                                        sTmpAllMsg = sTmpAllMsg + s1 + "\r\n";
                                    }
                                    iRowNum++;
                                }

                                // Starts the summary with the table code; the lines appended below
                                // use "\n" as separator.
                                sMultibuff = sTableNo + "台位菜单\n";
                                t_table_infoDto tab = tableBusiness.QueryTableByCode(sTableNo);

                                BusinessResult result = hostTableDetailTmpBusiness.GetDetailListByTableid(tab?.tableid); //获取桌台详情数据
                                if (!result.Success)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("查台-查询桌台详情信息失败：" + result.Message);
                                    // A failed query replaces the whole summary with an error
                                    // text.
                                    sMultibuff = "查询桌台详情信息失败";
                                }
                                else if (result.ArrayData[1] != null)
                                {
                                    List<t_sale_detail_tmpDto> lstDetailTmp = result.ArrayData[1] as List<t_sale_detail_tmpDto>;
                                    if (lstDetailTmp != null && lstDetailTmp.Count() > 0)
                                    {
                                        // Adds the line count and total amount with two decimals.
                                        // For example lines of 36 and 12.5 give "48.50".
                                        sMultibuff = sMultibuff + "菜品数：" + lstDetailTmp.Count.ToString() + "，合计：" + lstDetailTmp.Sum(c => c.rramt).ToString("0.00") + "\n";
                                        foreach (t_sale_detail_tmpDto item in lstDetailTmp)
                                        {
                                            // One row per dish: the name passed through
                                            // SubStringByCharRight with limit 16 and suffix "...",
                                            // then the quantity without trailing zeros. For
                                            // example 2.00 shows as "2" and 1.50 as "1.5".
                                            sMultibuff = sMultibuff + StringExtensions.SubStringByCharRight(item.productname, 16, "...") + " " + item.qty.ToString("0.##") + "\n";
                                        }
                                    }
                                    else
                                    {
                                        sMultibuff += "无点菜记录";
                                    }
                                }
                                else
                                {
                                    sMultibuff += "台位无菜单";
                                }

                                SeviceLayer.Log4NetService.NotesToFile("点菜宝查台原始数据：\r\n" + sTmpAllMsg + "\r\n点菜宝查台cmd状态：" + sMultibuff);
                                relist.Add(sMultibuff);

                                break;
                            }
                            break;
                        // Unknown codes still get a two-line reply, even when the header is the
                        // only line.
                        default:
                            string sErrMsg = "点菜宝未知指令";
                            relist.Add(sTmpList[0]);
                            relist.Add(sErrMsg);
                            SeviceLayer.Log4NetService.NotesToFile("点菜宝未知指令：" + sCmdNo);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure answers with the header echo and a fixed error text. The
                // exception message goes only to the log.
                string msgText = "点菜宝解析数据错误";

                SeviceLayer.Log4NetService.NotesToFile("点菜宝解析数据错误：" + ex.Message);
                // Entries added by the failed case stay in the list ahead of this, so the reply
                // can hold the header twice.
                relist.Add(sTmpList[0]);
                relist.Add(msgText);
            }
            return relist;
        }

        /// <summary>
        /// 获取必点商品列表
        /// </summary>
        /// <param name="areaid">开台区域</param>
        /// <param name="personnum">开台人数</param>
        /// <returns></returns>
        public List<t_sale_detail_tmpDto> GetMustProcut(string areaid, int personnum, List<t_must_masterDto> mustList = null)
        {
            // Must-order lines are built fresh each call and are not saved here.
            List<t_sale_detail_tmpDto> lstDetail = new List<t_sale_detail_tmpDto>();

            // Callers may pass a list they already have; otherwise the currently active settings
            // for the area are loaded.
            if (mustList == null)
            {
                mustList = get_must_products(areaid);
            }
            // No active settings gives an empty list, not null.
            if (mustList == null || mustList.Count == 0)
            {
                return lstDetail;
            }
            foreach (t_must_masterDto item in mustList)
            {
                // Only settings with mustrule 0 add lines; any other rule value is skipped.
                if (item.mustrule == 0)
                {
                    foreach (t_must_productDto model in item.mustproductList)
                    {
                        var product = productBusiness.QueryProduct(model.productid);
                        // musttype 0 orders one portion per guest. Any other type, or a guest
                        // count of zero or less, orders one portion.
                        if (item.musttype == 0)
                        {
                            if (personnum > 0)
                            {
                                t_sale_detail_tmpDto detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(product);
                                detail.qty = personnum;
                                // For example 4 guests and a unit price of 5.00 give quantity 4
                                // and amount 20.00.
                                detail.rramt = detail.qty * detail.rrprice;
                                lstDetail.Add(detail);

                            }
                            else
                            {
                                t_sale_detail_tmpDto detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(product);
                                detail.qty = 1;
                                detail.rramt = detail.qty * detail.rrprice;
                                lstDetail.Add(detail);
                            }
                        }
                        else
                        {
                            t_sale_detail_tmpDto detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(product);
                            detail.qty = 1;
                            detail.rramt = detail.qty * detail.rrprice;
                            lstDetail.Add(detail);
                        }
                    }
                }
            }
            return lstDetail;
        }

        #endregion

        #region 内部方法
        /// <summary>
        /// 获取当前有效的必点设置
        /// </summary>
        private List<t_must_masterDto> get_must_products(string areaid, int personnum = 0)
        {
            // The guest count defaults to 0 here, so GetMustProcut always asks for settings with
            // that value and applies its own guest rule afterwards.
            List<t_must_masterDto> list = m_MustBusiness.GetMustMaster(areaid, personnum);
            if (list == null)
            {
                return null;
            }
            // Keeps settings with dateflag 0, meaning no date limit, and those with dateflag 1
            // whose tartdate to enddate range includes now, both ends inclusive. Any other
            // dateflag value is dropped.
            list =  list.Where(i => (i.dateflag == 0 || 
                (i.dateflag == 1 && DateTime.Now>= i.tartdate && DateTime.Now <= i.enddate))).ToList();
            return list;
        }
        /// <summary>
        /// 拉取台位菜品明细
        /// </summary>
        private List<t_sale_detail_tmpDto> TransferTableDetail(tableMasterTmpDto table)
        {

            // An empty list is returned when the query fails or has no data, so the transfer print
            // still gets a list.
            List<t_sale_detail_tmpDto> arrList = new List<t_sale_detail_tmpDto>();

            
            BusinessResult Result = hostTableDetailTmpBusiness.GetDetailList(table, false);
             
            if (!Result.Success)
            {
                return arrList;
            }
            if (Result.Data == null)
            {
                return arrList;
            }
            // The detail lines come from the detailList of the returned UpSaleMasterTmpParmDto.
            arrList = (Result.Data as Models.DtoModels.WabApi.UpSaleMasterTmpParmDto).detailList;

            return arrList;
            
        }
        /// <summary>
        /// 设置菜单属性
        /// </summary>
        /// <param name="_detailDto"></param>
        /// <param name="cooklist"></param>
        private void FillDetailCook(t_sale_detail_tmpDto _detailDto, List<t_product_cookDto> cooklist, bool isClearOfficdial = true)
        {
            // A detail with no cook list gets a new empty one. An existing list is cleared only
            // when isClearOfficdial is true, and amounts are then recalculated without the old
            // options.
            if (_detailDto.cooklist == null)
            {
                _detailDto.cooklist = new List<t_sale_cook_tmpDto>();
            }
            else
            {
                if (isClearOfficdial)
                {
                    _detailDto.cooklist.Clear();
                    CalcDetail(_detailDto);
                }

            }

            // Options are matched by code and name. A new one is created and tied to the detail's
            // saleid and onlyid; an existing one only takes the new quantity.
            foreach (t_product_cookDto item in cooklist)
            {
                var cookTmp = _detailDto.cooklist.FirstOrDefault(c => c.code.Equals(item.cookcode) && c.name.Equals(item.name));
                if (cookTmp == null)
                {
                    cookTmp = saleDetailTmpBusiness.NewSaleCookTmpDto(item);
                    cookTmp.saleid = _detailDto.saleid;
                    cookTmp.onlyid = _detailDto.onlyid;
                    _detailDto.cooklist.Add(cookTmp);
                }
                else
                {
                    cookTmp.qty = item.qty;
                }

                // Amounts are recalculated after each option, so the detail stays current even if
                // a later step throws.
                CalcDetail(_detailDto);
            }
            // The option summary text is rebuilt from the final cook list after all changes.
            _detailDto.cooktext = saleDetailTmpBusiness.GetCookDesc(_detailDto.cooklist);
        }
        #endregion

        #region 计算方法
        /// <summary>
        /// 点菜宝计算方法
        /// </summary>
        /// <param name="_detailDto"></param>
        public void CalcDetail(t_sale_detail_tmpDto _detailDto)
        {
            // Delegates to the sale detail service, so order, return and option changes all use
            // the same line calculation.
            saleDetailTmpBusiness.DetailCalc(_detailDto);
        }
        #endregion

        #region 接口方法
        /// <summary>
        /// 点菜宝开台接口
        /// </summary>
        /// <param name="tableno">台位号</param>
        /// <param name="person">人数</param>
        /// <param name="waitercode">点菜员编号</param>
        /// <param name="sMealorderno">落单号</param>
        /// <param name="teafeeflag">茶位费标记</param>
        /// <returns></returns>
        public MealResult MealFounding(string tableno, string person, string waitercode, string sMealorderno, int teafeeflag = 0)
        {
            MealResult mr = new MealResult();

            try
            {
                mr.mealret = 1;
                mr.mealretstr = tableno + "开台成功";
                return mr;
            }
            catch (Exception ex)
            {
                mr.mealret = -1;
                mr.mealretstr = "点菜宝开台异常";
                SeviceLayer.Log4NetService.NotesToFile("点菜宝开台异常：" + ex.Message);
                return mr;
            }
        }

        /// <summary>
        /// 点菜宝转台接口
        /// </summary>
        /// <param name="oldTableNo">原台位号</param>
        /// <param name="newTableNo">新台位号</param>
        /// <returns></returns>
        public MealResult MealTableChange(string oldTableNo, string newTableNo)
        {
            return new MealResult();
        }

        /// <summary>
        /// 点菜宝下单接口
        /// </summary>
        /// <param name="TableNo">台位号</param>
        /// <param name="BillDetailList">菜单列表</param>
        /// <param name="BillMemo">备注</param>
        /// <returns></returns>
        public MealResult MealOrder(string TableNo, List<t_sale_detail_tmpDto> BillDetailList, string BillMemo)
        {
            MealResult mr = new MealResult();

            try
            {

                mr.mealretstr = "OK";
                return mr;
            }
            catch (Exception ex)
            {
                mr.mealret = -1;
                mr.mealretstr = "点菜宝下单异常";
                SeviceLayer.Log4NetService.NotesToFile("点菜宝下单异常：" + ex.Message);
                return mr;
            }
        }

        /// <summary>
        /// 加悬挂单
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int JudgeHangDishFlag(long id)
        {



            return 0;
        }

        /// <summary>
        /// 更新菜品明细
        /// </summary>
        /// <param name="item"></param>
        /// <param name="upFlag"></param>
        /// <returns></returns>
        public int UpdateDetail(t_sale_detail_tmpDto item, int upFlag = 0)
        {

            return 1;
        }

        /// <summary>
        /// Clamps a date to the lowest SQL Server datetime value, which is built by turning
        /// SqlDateTime.MinValue into text and back.
        /// </summary>
        public DateTime SetSqlMinDateTime(DateTime? dtCheck)
        {
            DateTime time1;
            SqlDateTime time2 = SqlDateTime.MinValue;
            time1 = Convert.ToDateTime(time2.ToString());
            // Null, equal and earlier values all return that minimum. A default DateTime, for
            // example, comes back as the SQL minimum, while any later date is returned unchanged.
            if (((dtCheck == null) || (dtCheck.GetValueOrDefault() == time1)) || (dtCheck.Value < time1))
            {
                return time1;
            }
            return dtCheck.Value;
        }

        /// <summary>
        /// 获取菜品标记
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetRemarkWords(t_sale_detail_tmpDto item)
        {
            return "";
        }

        /// <summary>
        /// 悬挂Dish
        /// </summary>
        /// <returns></returns>
        public MealResult MealSuspendDish(t_sale_detail_tmpDto CurrentBillItem)
        {

            return new MealResult();
        }
        /// <summary>
        /// 菜单悬挂接口
        /// </summary>
        /// <returns></returns>
        public MealResult MealReCall(t_sale_detail_tmpDto CurrentBillItem)
        {

            return new MealResult();
        }

        /// <summary>
        /// 退菜接口
        /// </summary>
        /// <param name="TableNo"></param>
        /// <param name="BillDetailList"></param>
        /// <returns></returns>
        public MealResult MealRefund(string TableNo, List<t_sale_detail_tmpDto> BillDetailList)
        {
            MealResult mr = new MealResult();
            if (mr.mealret >= 0)
            {
                mr.mealretstr = TableNo + "【退菜】成功!";
            }



            return mr;
        }

        /// <summary>
        /// 预打印
        /// </summary>
        /// <param name="TableNo"></param>
        /// <returns></returns>
        public MealResult MealPrePrint(string TableNo)
        {

            MealResult mr = new MealResult();
            // The reprint depends only on whether the table code exists. An unknown code returns
            // -10 with a message and never calls ShortCutPrePrint.
            t_table_infoDto table = tableBusiness.QueryTableByCode(TableNo);
            if (table != null)
            {
                // table is known to be non-null here, which ShortCutPrePrint needs because it
                // reads table.name.
                ShortCutPrePrint(table);
                mr.mealret = 1;
                // This text is what the reprint command sends back to the device.
                mr.mealretstr = "重打厨单成功";
            }
            else
            {
                mr.mealret = -10;
                mr.mealretstr = "台位不存在，无法重打";
                return mr;
            }
            return mr;



        }

        /// <summary>
        /// 重打厨单
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public void ShortCutPrePrint(t_table_infoDto table)
        {
            // Writes the table name to the log at the start of the reprint.
            SeviceLayer.Log4NetService.NotesToFile("test" + table.name + "重打厨单开始");
        }

        /// <summary>
        /// 结账接口
        /// </summary>
        /// <param name="TableNo"></param>
        /// <returns></returns>
        public MealResult MealSettle(string TableNo)
        {
            // The settle command sends back this result's mealretstr as its reply.
            MealResult mr = new MealResult();

            return mr;
        }
        #endregion


    }
}
