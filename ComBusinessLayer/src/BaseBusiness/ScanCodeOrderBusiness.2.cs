/*
 * Turns scan-code orders from an online service into local sales and open-table bills, and prints
 * their tickets. Orders reach the shared list either from Update, which handles a pushed callback,
 * or from GetUnFinishOrder, which polls the server. A BackgroundWorker started by Init keeps
 * scanning that list. For each new order it calls HavePaidOrder for paid orders or NoPaymentOrder
 * for unpaid ones, then marks the cached entry so it is not picked up again. Both paths write to
 * the local database, report the new order status back, print on separate STA threads and queue
 * stock-warning updates on a Task. SaveSanCodePaySaleMaster is a separate pull-and-book path for
 * table bills that were paid online, and it finishes by clearing each table.
 */
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.HttpService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 扫码点单业务
    /// </summary>
    public class ScanCodeOrderBusiness : IScanCodeOrderBusiness
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            CheckThread();
        }

        #region 处理自动完成已完成订单(后台线程)


        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        private IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IApiSaleDetailTmpBusiness apiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();
        private IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        private IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        /// <summary>
        /// Shared cache of online orders, read by the worker thread and filled by Update and
        /// GetUnFinishOrder, which insert at index 0. Nothing here removes entries. Handled orders
        /// stay with autogenedflag set to 1 or -1, so the saleid checks in Update and
        /// GetUnFinishOrder still stop them from being added again.
        /// </summary>
        private List<app_sale_masterDto> list = new List<app_sale_masterDto>();
        private ISaleDetailTmpBusiness detailTmpBusiness = new SaleDetailTmpBusiness();
        private IHostTableMasterTmpBusiness tableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        private IHostProductWarnTmpBusiness hostProductWarnBusiness = new HostProductWarnTmpBusiness();
        private IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        private IPrintService PrintService = new PrintService();
        private IPrnModelBusiness PrnBusiness = new PrnModelBusiness();
        private ITableBusiness tableBuss = new TableBusiness();


        /// <summary>
        /// Created once by CheckThread and reused for the life of this instance.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// 启动一个异步任务，更新自动完成订单
        /// </summary>
        private void CheckThread()
        {
            // The worker is built only on the first call, so the DoWork and RunWorkerCompleted
            // handlers are attached once even if Init is called many times.
            if (worker == null)
            {
                Log4NetService.NotesToFile("初始化介入新订单后台任务");
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += DoWorkBarcode;
                worker.RunWorkerCompleted += CompletedWorkBarcode;
            }
            // BackgroundWorker throws if RunWorkerAsync is called while it is running, so the
            // IsBusy test makes repeated Init calls harmless.
            if (worker != null && !worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// 异步任务执行结束后调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CompletedWorkBarcode(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs only if DoWorkBarcode ends, and its endless loop ends only when an
            // exception escapes the per-order catch. IsBusy is then false, so a later Init starts
            // the worker again.
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.CancelAsync();
        }

        /// <summary>
        /// 后台执行更新自动完成订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DoWorkBarcode(object sender, DoWorkEventArgs e)
        {
            // Polling loop that never exits on its own and rescans the shared list every 500 ms.
            while (true)
            {
                if (list != null)
                {
                    // Only orders with orderstatus 1 that have not been handled (autogenedflag 0)
                    // qualify. Both handlers set orderstatus to 2 on the same object once they get
                    // far enough, and the flag update below sets autogenedflag to 1 or -1, so a
                    // handled order drops out of the next scan.
                    List<app_sale_masterDto> Finishlist;
                    lock (list)
                    {
                        Finishlist = list.FindAll(c => c.orderstatus == 1 && c.autogenedflag == 0);
                    }
                    if (Finishlist != null && Finishlist.Count() > 0)
                    {
                        int k = 0;
                        // Oldest orders are handled first, so tickets come out in the order the
                        // guests placed them.
                        Finishlist = Finishlist.OrderBy(c => c.createtime).ToList();
                        foreach (var item in Finishlist)
                        {
                            // An order without lines is skipped without touching its flags, so it
                            // is looked at again on every pass.
                            if(item.detail== null)
                            {
                                continue;
                            }
                            try
                            {
                                Log4NetService.NotesToFile("处理订单状态：" + item.billno + "开始...");
                                k++;
                                bool sale = false;
                                // An order whose paystatus is neither 1 nor 0 runs no handler,
                                // keeps sale false and is marked -1 below.
                                if (item.paystatus == 1)
                                {
                                    //已支付订单处理
                                    sale = HavePaidOrder(item);
                                }
                                else
                                if (item.paystatus == 0)
                                {
                                    //未支付订单:未付款，部分付款
                                    if (NoPaymentOrder(item, EnumTableStatus.UnPayment) != null)
                                    {
                                        sale = true;
                                    }
                                }

                                // The lookup requires autogenedflag 0, so only an entry not yet
                                // marked by another pass gets the result written to it.
                                app_sale_masterDto model;
                                lock (list)
                                {
                                    model = list.FirstOrDefault(c => c.saleid == item.saleid && c.autogenedflag == 0);
                                }
                                if (model != null)
                                {
                                    if (sale)
                                    {
                                        model.autogenedflag = 1;
                                        model.orderstatus = item.orderstatus;
                                        Log4NetService.NotesToFile("处理订单状态：" + item.billno + "结束 入账成功...");
                                    }
                                    else
                                    {
                                        // A value of -1 keeps a failed order out of later scans.
                                        // It is not retried automatically.
                                        model.autogenedflag = -1;
                                        Log4NetService.NotesToFile("处理订单状态：" + item.billno + "结束 入账失败...");
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("处理订单状态：" + item.billno + "结束 未查询到订单：" + item.billno);
                                }
                                // k counts the orders actually processed. With three orders the
                                // loop sleeps after the first and the second but not after the
                                // third, which spaces out printing and server calls.
                                if (k != Finishlist.Count)
                                {
                                    //等待1s
                                    Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception thrown before the flags are set leaves
                                // autogenedflag at 0. If orderstatus is still 1, the same order is
                                // tried again on the next pass.
                                Log4NetService.NotesToFile("处理订单状态出错：" + item.billno + "-->" + ex.ToString());
                            }
                        }
                    }
                }
                Thread.Sleep(500);
            }
        }



        /// <summary>
        /// 处理已完成(已付款)订单
        /// </summary>
        /// <param name="appsaleMaster"></param>
        /// <returns>true-入账成功 false-入账失败</returns>
        public bool HavePaidOrder(app_sale_masterDto appsaleMaster)
        {
            #region 有可能正在清台

            //如果是清台后付款方式，那么修改餐桌状态=已结账
            if (CommBusiness.tableParam.TableWaitClearStatus == (int)EnumTableWaitClearStatus.ClearAfterPaid)
            {
                // With clear-after-paid tables, a paid table order is first put on its table with
                // PaidUp status and then queued for clearing. This happens before any sale is
                // booked, and a failure in either step returns false and books nothing.
                if (IsTableOrder(appsaleMaster))
                {
                    // NoPaymentOrder returns null on any failure, and the same call also prints
                    // kitchen and label tickets for the new lines.
                    Models.DtoModels.tableMasterTmpDto clearTableDto = NoPaymentOrder(appsaleMaster, EnumTableStatus.PaidUp);

                    if (clearTableDto == null)
                    {
                        Log4NetService.NotesToFile("清台执行失败");
                        return false;
                    }

                    //清台后付款方式---开始清台（扫码点单专用方法）
                    BusinessResult result = tableMasterTmpBusiness.TableToBeClear(clearTableDto, false);
                    // The false argument to TableToBeClear marks this as the scan-code call, as
                    // the comment above it states.
                    if (result.Success)
                        Log4NetService.NotesToFile("清台成功 开始入账");
                    else
                    {
                        
                        Log4NetService.NotesToFile("清台执行失败-->" + result.Message);
                        return false;
                    }
                }
            }
            #endregion

            //处理完单的主表
            t_sale_master sale_master = DtoMapper.Convert<app_sale_masterDto, t_sale_master>(appsaleMaster);

            // A fresh local bill number is used. The online number is kept in mallbillid, which
            // getLocalBillCount later looks up to avoid booking the same online order twice.
            sale_master.billno = CommBusiness.GetCurrentBillNo();
            sale_master.mallbillid = appsaleMaster.billno;

            sale_master.billdate = CommBusiness.GetDateTimeNow();
            // Bill type 3 marks the sale as a scan-code order in the local history.
            sale_master.billtype = 3;              //订单类型 1-标准订单 2-挂单 3-扫码点单
            // The online rramt is stored as payment, and amt becomes retailamt two lines further
            // down.
            sale_master.payment = appsaleMaster.rramt;//多交金额
            sale_master.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            sale_master.opername = CommBusiness.systemParam.SysUserModel.name;
            sale_master.cashname = CommBusiness.systemParam.SysUserModel.name;
            sale_master.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            sale_master.servername = CommBusiness.systemParam.SysUserModel.name;
            sale_master.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            sale_master.retailamt = appsaleMaster.amt;
            sale_master.machno = CommBusiness.MachNo;

            // Orders on the union table or the typed-in table constant are not table orders. They
            // are marked with tablenobyinput 2 and carry the pickup code instead of a table.
            if (!IsTableOrder(appsaleMaster))
            {
                sale_master.tablenobyinput = 2;
                sale_master.takecode = appsaleMaster.takecode;      //取餐码 与取餐器编码一致
            }

            List<t_sale_detail> detail_List = new List<t_sale_detail>();
            List<t_sale_cook> cook_List = new List<t_sale_cook>();

            //支付方式
            List<t_sale_payway> paywayList = new List<t_sale_payway>();


            // Each online payment becomes one local payway row linked to the new saleid, with rate
            // 1 and the current login as operator. payInfos must not be null here, because foreach
            // does not allow it.
            foreach (var pay in appsaleMaster.payInfos)
            {
                t_sale_payway paywayModel = DtoMapper.Convert<app_sale_paywayDto, t_sale_payway>(pay);
                paywayModel.saleid = sale_master.saleid;
                // The paid amount is copied into rramt, so each payway records exactly what the
                // guest paid online.
                paywayModel.rramt = pay.payamt;
                paywayModel.rate = 1;
                paywayModel.machno = CommBusiness.MachNo;
                paywayModel.clienttype = 2;
                paywayModel.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                paywayModel.opername = CommBusiness.systemParam.SysUserModel.name;
                paywayModel.createname = CommBusiness.systemParam.SysUserModel.name;
                paywayModel.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                // The external payment order id is kept in wxtrade so the local payment can be
                // matched to the online transaction.
                paywayModel.wxtrade = pay.leshua_order_id;

                paywayList.Add(paywayModel);
            }

            foreach (var item in appsaleMaster.detail)
            {
                t_sale_detail salemodel = DtoMapper.Convert<app_sale_detailDto, t_sale_detail>(item);
                // A line without a discount is stored with discount 100.
                if (!item.discount.HasValue)
                {
                    salemodel.discount = 100;
                }
                salemodel.saleid = sale_master.saleid;
                salemodel.billno = sale_master.billno;
                salemodel.productcode = item.barcode;
                salemodel.productname = item.name;
                salemodel.spec = item.specname;
                salemodel.specname = item.specname;
                salemodel.specid = item.specid;
                salemodel.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                salemodel.opername = CommBusiness.systemParam.SysUserModel.name;
                salemodel.createname = CommBusiness.systemParam.SysUserModel.name;
                salemodel.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();

                detail_List.Add(salemodel);

                // Combo parts are added as their own detail rows right after the parent. They
                // carry the parent's combid and productid so they can be grouped back under it.
                if (item.combList != null)
                {
                    foreach (var item2 in item.combList)
                    {
                        t_sale_detail salemodel2 = DtoMapper.Convert<app_sale_detailDto, t_sale_detail>(item2);
                        if (!item2.discount.HasValue)
                        {
                            salemodel2.discount = 100;
                        }
                        salemodel2.saleid = sale_master.saleid;
                        salemodel2.billno = sale_master.billno;
                        salemodel2.productcode = item2.barcode;
                        salemodel2.productname = item2.name;
                        salemodel2.combid = item.combid;
                        salemodel2.combproductid = item.productid;
                        // Cooking options on a combo part only become the cooktext description on
                        // that row. Only top-level lines below produce separate t_sale_cook rows.
                        List<t_sale_cook_tmpDto> tmpCookList = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(item2.cookList);
                        salemodel2.cooktext = detailTmpBusiness.GetCookDesc(tmpCookList);
                        detail_List.Add(salemodel2);
                    }
                }
                // Top-level cooking options become cook rows linked to the sale, and each row gets
                // a new primary id from GetPrimaryID. The same list also builds the line's
                // cooktext.
                if (item.cookList != null)
                {
                    List<t_sale_cook_tmpDto> tmpCookList = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(item.cookList);
                    foreach (var cook in tmpCookList)
                    {
                        cook.saleid = sale_master.saleid;
                        cook.cookonlyid = CommBusiness.GetPrimaryID();
                        t_sale_cook cook_model = DtoMapper.Convert<t_sale_cook_tmpDto, t_sale_cook>(cook);
                        cook_List.Add(cook_model);
                    }

                    salemodel.cooktext = detailTmpBusiness.GetCookDesc(tmpCookList);
                }

            }

            // The server is moved to PrintOrder before anything is saved. If that report fails,
            // the method returns false and nothing is booked locally. An order already at
            // PrintOrder skips the call.
            if (appsaleMaster.orderstatus != (int)EnumOrderStatus.PrintOrder) //1-未接单，2-已打印，3-制作中，4-配送中，5-已配送，6-已完成，7无效订单
            {
                //修改订单状态-已打印
                BusinessResult result = apiSaleMasterTmpBusiness.UpdateOrderStatus(appsaleMaster.billno, (int)EnumOrderStatus.PrintOrder);
                if (!result.Success)
                {
                    Log4NetService.NotesToFile("处理入账修改订单状态失败-->" + result.Message);
                    return false;
                }
            }

            // The whole bill is saved together: master, lines, payways and cook rows. The final
            // argument is 1 here and 2 in SaveSanCodePaySaleMaster.
            if (!saleMasterBusiness.SaveOrder(sale_master, detail_List, paywayList, null, cook_List, 1))
            {
                Log4NetService.NotesToFile("处理入账订单保存失败");
                return false;
            }

            //上传销售单据
            UpSaleOrderBusiness.Run();

            #region 打印

            // Setting status 2 on the cached object also removes it from the worker's orderstatus
            // == 1 filter.
            appsaleMaster.orderstatus = 2;
            #region 构造 接口api
            // The print model is rebuilt from the saved rows. A failure in the try block below is
            // only logged, so printing and stock warnings still run with whatever has been built
            // so far.
            List<Models.DtoModels.t_sale_detail_tmpDto> tmpdetail = new List<t_sale_detail_tmpDto>();
            List<Models.DtoModels.t_sale_paywayDto> tmppay = new List<t_sale_paywayDto>();
            tableMasterTmpDto tableMasterTmpDto = new tableMasterTmpDto();

            try
            {
                if (detail_List != null)
                {
                    foreach (var item in detail_List)
                    {
                        tmpdetail.Add(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(item));
                    }
                }
                if (tmpdetail != null)
                {
                    foreach (var x in tmpdetail)
                    {
                        // Every line is flagged for both kitchen printing and label printing.
                        x.printflag = 1;
                        x.labelflag = 1;
                    }
                }


                if (sale_master != null)
                {
                    tableMasterTmpDto.tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(sale_master);
                }

                #region 扫码点单特殊金额信息
                // The delivery fee, bag fee, remark and guest contact fields are not part of the
                // sale model, so they are copied onto the print header directly from the online
                // order.
                tableMasterTmpDto.tmp.psprice = appsaleMaster.psprice;  //配送费
                tableMasterTmpDto.tmp.bagamt = appsaleMaster.bagamt;    //打包费用
                tableMasterTmpDto.tmp.remark = appsaleMaster.remark;    //订单备注
                #endregion

                #region 特殊属性处理,历史订单属性
                tableMasterTmpDto.tmp.customername = appsaleMaster.customername; //扫码点单名称
                tableMasterTmpDto.tmp.tel = appsaleMaster.tel;                   //扫码点单电话(客户电话)
                tableMasterTmpDto.tmp.address = appsaleMaster.address;           //扫码点单地址
                tableMasterTmpDto.tmp.takecode = appsaleMaster.takecode;         //扫码点单取餐码
                #endregion

                #region 还原扫码点单特殊属性
                tableMasterTmpDto.tableid = appsaleMaster.tableid;          // 仅非商场订单有用

                tableMasterTmpDto.tmp.mealtype = appsaleMaster.mealtype;  // 外带要不要不扎收

                tableMasterTmpDto.tmp.billtype = (int)EnumBillType.ScanCode; //订单类型 3-扫码点单

                //如果是前厅桌码扫码 反查区域名称、桌台信息
                var tableModel = tableBuss.QueryTable(tableMasterTmpDto.tableid);
                // When the table is found, its area, code and name go on the ticket. Otherwise the
                // order is printed as if it came from the door area.
                if (tableModel != null)
                {
                    tableMasterTmpDto.areaid = tableModel.areaid;
                    tableMasterTmpDto.tmp.tablecode = tableModel.code;
                    tableMasterTmpDto.tmp.tablename = tableModel.name;
                }
                else
                {
                    tableMasterTmpDto.areaid = EnumTableArea.doorarea;  //统一区域处理为前厅
                }
                Log4NetService.NotesToFile("入账单:" + tableMasterTmpDto.tableid + "区域:" + tableMasterTmpDto.areaid);

                #endregion

                #region 保存打印日志
                // The print log is saved before the print thread starts, so it is recorded even if
                // a printer fails later.
                PrintService.SavePrintLog(tableMasterTmpDto, tmpdetail);
                Log4NetService.NotesToFile("IsFirstPrintFlag = " + tmpdetail?.Count());
                #endregion
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("订单构造 合并接口数据错误->" + ex.Message);
            }
            #endregion

            //打印 前厅 自动入账单

            #region  打印模式判断，不打印了模式，主商场 服务器情况

            try
            {
                Log4NetService.NotesToFile("30秒退同步打印");
                // Printing runs on a background STA thread that nobody waits for, so this method
                // returns before the tickets are out. The catch below only covers creating and
                // starting the thread, not what happens inside it.
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    // The payways are converted inside the thread. If the order has no payways,
                    // nothing is printed: no kitchen ticket, no labels and no receipt.
                    if (paywayList != null && paywayList.Count() > 0)
                    {
                        foreach (var pay in paywayList)
                        {
                            tmppay.Add(DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(pay));
                        }

                        // The CRLabel ticket is printed only in production mode and only for a
                        // real table, meaning a non-empty tableid that is neither the union table
                        // constant nor the typed-in table constant.
                        if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumMiniVerFlag.Production && !string.IsNullOrWhiteSpace(tableMasterTmpDto.tmp.tableid) && tableMasterTmpDto.tmp.tableid != Constants.uniontableid && tableMasterTmpDto.tmp.tableid != Constants.totlebyinput)
                        {
                            if (tmpdetail?.Count() > 0)
                            {
                                object[] templateData = new object[] { tableMasterTmpDto.tmp, tmpdetail };
                                PrnBusiness.PrintAllTicketInfo(null, (int)EnumPrintTag.CRLabel, null, null, templateData, 0);
                            }
                        }

                        List<Models.DtoModels.t_sale_detail_tmpDto> labellist = new List<t_sale_detail_tmpDto>();
                        // Labels are built from a separate list produced by
                        // ObjectCopierExtensions.DeepClone, not from tmpdetail itself, and
                        // tmpdetail is then passed to the receipt.
                        labellist = ObjectCopierExtensions.DeepClone(tmpdetail);

                        // Labels skip lines with id 0 and the pack and delivery fee products, so
                        // only real dishes get labels.
                        PrnBusiness.PrintLabelInfo(tableMasterTmpDto.tmp, labellist.Where(c => c.id > 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList());
                        object[] data = new object[] { tableMasterTmpDto.tmp, tmpdetail, tmppay };
                        // The receipt template receives the header, all lines and the payways, in
                        // that array order.
                        BusinessResult result = PrnBusiness.PrintAllTicketInfo(null, (int)EnumPrintTag.Invoice, null, null, data, 0);
                        if (!result.Success)
                        {
                            Log4NetService.NotesToFile("打印失败->" + result.Message);
                            return;
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("支付方式为空");
                    }
                }));
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            catch
            {
                //省略掉。。
            }
            #endregion

            #endregion

            #region 处理库存预警超卖预警
            //处理库存预警
            List<t_productwarn_detail_tmpDto> detailModel = new List<t_productwarn_detail_tmpDto>();
            // Stock warnings are checked only for lines with id 0. The update then runs on a Task,
            // so the method does not wait for it.
            var judgeResult = productWarnBusiness.JudgeOrderProductWarnDetail(tmpdetail?.Where(c => c.id == 0)?.ToList(), false);
            if (judgeResult.Success)
            {
                if (judgeResult.Data != null)
                {
                    Task.Run(() =>
                    {
                        #region 处理超卖提醒
                        detailModel = judgeResult.Data as List<t_productwarn_detail_tmpDto>;
                        productWarnBusiness.ReplaceProductWarnListEntrance(detailModel.ToList(), false);
                        #endregion
                    });
                }
            }
            else
            {
                Log4NetService.NotesToFile("处理库存预警超卖预警失败" + judgeResult.Message);
                // A warning failure does not undo the sale. The method still returns true, because
                // the booking and the status report have already succeeded.
                return true;
            }
            #endregion
            return true;
        }


        /// <summary>
        /// 处理未完成(未付款、已支付)订单
        /// </summary>
        /// <param name="appsaleMaster"></param>
        /// <param name="tablestatus"></param>
        /// <returns></returns>
        public Models.DtoModels.tableMasterTmpDto NoPaymentOrder(app_sale_masterDto appsaleMaster, EnumTableStatus tablestatus)
        {

            //查询餐桌菜品
            BusinessResult result = hostTableDetailTmpBusiness.GetDetailListByTableid(appsaleMaster.tableid);
            // If the table's current bill cannot be read, the method returns null and nothing is
            // changed. A null return is how both callers detect failure.
            if (!result.Success)
            {
                Log4NetService.NotesToFile("未付款入账查询餐桌菜品 ->" + result.Message);
                return null;
            }
            // The returned tableMasterTmpDto is the table bill as it stands after this order has
            // been added. HavePaidOrder passes it on to TableToBeClear.
            tableMasterTmpDto tableMasterTmp = new tableMasterTmpDto();

            tableMasterTmp.person = appsaleMaster.personnum;
            tableMasterTmp.tableid = appsaleMaster.tableid;

            //如果是前厅桌码扫码 反查区域名称、桌台信息
            var tableModel = tableBuss.QueryTable(tableMasterTmp.tableid);
            // If the table cannot be found, the area falls back to the door area, the same rule
            // HavePaidOrder uses.
            if (tableModel != null)
            {
                tableMasterTmp.areaid = tableModel.areaid;
            }
            else
            {
                tableMasterTmp.areaid = EnumTableArea.doorarea;  //统一区域处理为前厅
            }

            tableMasterTmp.tmp.saleid = appsaleMaster.saleid;

            // With no existing bill data, a new header is created with the online saleid.
            // Otherwise the table's existing header is reused, so the new lines join that bill
            // under the bill's own saleid.
            if (result.ArrayData == null)
            {
                tableMasterTmp.tmp = new t_sale_master_tmpDto();
                tableMasterTmp.tmp.saleid = appsaleMaster.saleid;
            }
            else
            {
                tableMasterTmp.tmp = ((object[])result.ArrayData)[0] as t_sale_master_tmpDto;
            }

            // The fields below overwrite the header with the online order's guests, table,
            // amounts, member, pickup code and the current cashier. On an occupied table, the
            // amounts are recalculated afterwards by MasterCalc.
            tableMasterTmp.tmp.personnum = appsaleMaster.personnum;
            tableMasterTmp.tmp.person = appsaleMaster.personnum;
            tableMasterTmp.tmp.tablecode = appsaleMaster.tablecode;
            tableMasterTmp.code = appsaleMaster.tablecode;
            tableMasterTmp.tmp.retailamt = appsaleMaster.amt;
            tableMasterTmp.tmp.amt = appsaleMaster.amt;
            tableMasterTmp.tmp.billtype = (int)EnumBillType.ScanCode;  //订单类型 1-标准订单 2-挂单 扫码点单
            tableMasterTmp.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid;
            tableMasterTmp.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
            tableMasterTmp.tmp.deliverfee = appsaleMaster.psprice;
            tableMasterTmp.tmp.machno = CommBusiness.MachNo;
            // The online order number is kept in mallbillid so the table bill can be traced back
            // to the online order.
            tableMasterTmp.tmp.mallbillid = appsaleMaster.billno;                      //商场订单号 省的回调bug中处理
            tableMasterTmp.tmp.sid = appsaleMaster.sid;
            tableMasterTmp.tmp.spid = appsaleMaster.spid;
            tableMasterTmp.tmp.vipid = appsaleMaster.vipid;
            tableMasterTmp.tmp.billdate = CommBusiness.GetNow();
            tableMasterTmp.tmp.remark = appsaleMaster.remark;
            tableMasterTmp.tmp.vipmobile = appsaleMaster.vipmobile;     //扫码点单电话(星选会员...)
            tableMasterTmp.tmp.vipname = appsaleMaster.vipname;
            tableMasterTmp.tmp.vipno = appsaleMaster.vipno;
            tableMasterTmp.tmp.tablename = appsaleMaster.tablename;
            tableMasterTmp.name = appsaleMaster.tablename;
            tableMasterTmp.tmp.takecode = appsaleMaster.takecode;       //取餐码 与取餐器编码一致
            tableMasterTmp.tmp.mealtype = appsaleMaster.mealtype;  // 外带要不要不扎收
            tableMasterTmp.tmp.billtype = (int)EnumBillType.ScanCode;  //订单类型 1-标准订单 2-挂单 3-扫码点单
            #region 处理订单菜品
            List<t_sale_detail_tmpDto> saleDetailTmpList = new List<t_sale_detail_tmpDto>();
            // Each online line and each of its combo parts becomes a temp detail row under the
            // header's saleid. A missing discount again becomes 100.
            foreach (var data in appsaleMaster.detail)
            {
                t_sale_detail_tmpDto saleDetailTmp = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(data);
                if (!data.discount.HasValue)
                {
                    saleDetailTmp.discount = 100;
                }
                saleDetailTmp.saleid = tableMasterTmp.tmp.saleid;
                saleDetailTmp.productcode = data.barcode;
                saleDetailTmp.productname = data.name;
                saleDetailTmp.spec = data.specname;
                saleDetailTmp.specname = data.specname;
                saleDetailTmp.specid = data.specid;

                if (data.cookList != null)
                {
                    List<t_sale_cook_tmpDto> tmpCookList = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(data.cookList);

                    foreach (var cook in tmpCookList)
                    {
                        // Top-level cook rows get a new cookonlyid, while combo-part cook rows
                        // below only get the saleid.
                        cook.saleid = tableMasterTmp.tmp.saleid;
                        cook.cookonlyid = CommBusiness.GetPrimaryID();
                    }

                    saleDetailTmp.cooklist = tmpCookList;
                    saleDetailTmp.cooktext = detailTmpBusiness.GetCookDesc(tmpCookList);
                }

                saleDetailTmpList.Add(saleDetailTmp);

                if (data.combList != null)
                {
                    foreach (var combItem in data.combList)
                    {
                        t_sale_detail_tmpDto combTmp = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(combItem);
                        if (!combItem.discount.HasValue)
                        {
                            combTmp.discount = 100;
                        }
                        combTmp.saleid = tableMasterTmp.tmp.saleid;
                        combTmp.productcode = combItem.barcode;
                        combTmp.productname = combItem.name;
                        // Combo parts carry the parent's combid and productid, as in
                        // HavePaidOrder.
                        combTmp.combid = data.combid;
                        combTmp.combproductid = data.productid;

                        //套菜详细需要做法
                        if (combItem.cookList != null)
                        {
                            combTmp.cooklist = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(combItem.cookList);

                            combTmp.cooklist.ForEach(i => { i.saleid = tableMasterTmp.tmp.saleid; });

                            combTmp.cooktext = detailTmpBusiness.GetCookDesc(combTmp.cooklist);
                        }

                        saleDetailTmpList.Add(combTmp);
                    }
                }
            }
            //修正数据
            if (saleDetailTmpList != null)
            {
                // All new lines are flagged for kitchen and label printing. The printing steps
                // below then pick them out by id and seq.
                foreach (var x in saleDetailTmpList)
                {
                    x.printflag = 1;
                    x.labelflag = 1;
                }
            }
            #endregion

            // An unused table is opened together with the new lines. tablestatus is UnPayment when
            // called from the worker and PaidUp when called from HavePaidOrder.
            if (tableMasterTmp.tmp.tablestatus == EnumTableStatus.UnUsed)
            {
                #region 餐桌未开台则开台
                Log4NetService.NotesToFile(tableMasterTmp.tmp.tablename + "开台 ");
                tableMasterTmp.tmp.machno = CommBusiness.MachNo;
                //获取static定义的餐桌
                var tableName = tableMasterTmp.tmp.tablename;

                //开台操作
                BusinessResult resultFullOrderDishes = tableMasterTmpBusiness.TableOpeFullOrderDishes(tableMasterTmp, saleDetailTmpList, tablestatus);
                // If the table cannot be opened, the method returns null before anything is
                // printed or reported to the server.
                if (!resultFullOrderDishes.Success)
                {
                    Log4NetService.NotesToFile("未付款入账单： " + tableMasterTmp.tmp.tablename + " 添加菜品失败 ->" + resultFullOrderDishes.Message);
                    return null;
                }
                // The table name saved before the open call is put back, so the log lines and
                // tickets below use the name from the online order.
                tableMasterTmp.tmp.tablename = tableName;

                #region 开台直接打印厨房制作单
                try
                {
                    // Only lines with a positive id are logged and printed.
                    PrintService.SavePrintLog(tableMasterTmp, saleDetailTmpList?.Where(c => c.id > 0).ToList());
                    Log4NetService.NotesToFile("IsFirstPrintFlag = " + saleDetailTmpList?.Where(c => c.id > 0).Count());

                    // Kitchen and label printing run on a background STA thread that nobody waits
                    // for. The kitchen ticket follows the same production and real-table rule as
                    // HavePaidOrder, and labels skip the pack and delivery fee products.
                    Thread thread = new Thread(new ThreadStart(() =>
                    {
                        if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumMiniVerFlag.Production && !string.IsNullOrWhiteSpace(tableMasterTmp.tmp.tableid) && tableMasterTmp.tmp.tableid != Constants.uniontableid && tableMasterTmp.tmp.tableid != Constants.totlebyinput)
                        {
                            if (saleDetailTmpList?.Where(c => c.id > 0).Count() > 0)
                            {
                                object[] templateData = new object[] { tableMasterTmp.tmp, saleDetailTmpList.Where(c => c.id > 0)?.ToList() };
                                PrnBusiness.PrintAllTicketInfo(null, (int)EnumPrintTag.CRLabel, null, null, templateData, 0);
                            }
                        }
                        var data = saleDetailTmpList.Where(i => i.id > 0 && i.productid != Constants.packproductid && i.productid != Constants.psproductid)?.ToList();
                        PrnBusiness.PrintLabelInfo(tableMasterTmp.tmp, data);
                    }));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                }
                catch
                {
                    //省略不报了
                }
                #endregion

                #endregion
            }
            else
            {
                // For an occupied table, the new lines are added to the existing ones as one new
                // round. Every new line gets seqNo from GetMaxSeqNo, the whole bill is
                // recalculated and saved, and only that round is printed.
                var detailList = ((object[])result.ArrayData)[1] as List<t_sale_detail_tmpDto>;

                //取当前菜品的下一个序号
                int seqNo = detailTmpBusiness.GetMaxSeqNo(detailList);

                //更新菜品序号
                saleDetailTmpList.ForEach(c => c.seq = seqNo);
                // Appending to the existing list keeps earlier rounds, so MasterCalc and
                // upSaleMasterTmp work on the full bill and not just the new lines.
                detailList.AddRange(saleDetailTmpList);

                #region 修改菜品信息
                // MasterCalc recalculates the header over every line, replacing the amt that was
                // copied from the online order above.
                saleMasterTmpBusiness.MasterCalc(tableMasterTmp, detailList);
                #endregion

                BusinessResult saveResult = tableMasterTmpBusiness.upSaleMasterTmp(tableMasterTmp, detailList, false);
                // If the save fails, the method returns null before anything is printed or
                // reported to the server.
                if (!saveResult.Success)
                {
                    Log4NetService.NotesToFile("处理入账单： " + tableMasterTmp.tmp.tablename + " 修改菜品失败->" + saveResult.Message);
                    return null;
                }

                //打印新增菜品厨房制作单
                try
                {
                    // The filter id > 0 and seq not below seqNo picks out the new round. If
                    // GetMaxSeqNo gives 3 for a bill whose rounds are 1 and 2, only the lines just
                    // given seq 3 are logged and printed.
                    PrintService.SavePrintLog(tableMasterTmp, detailList.Where(c => c.id > 0 && !(c.seq < seqNo))?.ToList());
                    Log4NetService.NotesToFile("IsFirstPrintFlag = " + detailList.Where(c => c.id > 0 && !(c.seq < seqNo))?.Count());

                    Thread thread = new Thread(new ThreadStart(() =>
                    {
                        if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumMiniVerFlag.Production && !string.IsNullOrWhiteSpace(tableMasterTmp.tmp.tableid) && tableMasterTmp.tmp.tableid != Constants.uniontableid && tableMasterTmp.tmp.tableid != Constants.totlebyinput)
                        {
                            // This uses the same production and real-table rule as the new-table
                            // branch, applied only to the new round.
                            if (detailList.Where(c => c.id > 0 && !(c.seq < seqNo))?.Count() > 0)
                            {
                                object[] templateData = new object[] { tableMasterTmp.tmp, detailList.Where(c => c.id > 0 && !(c.seq < seqNo))?.ToList() };
                                PrnBusiness.PrintAllTicketInfo(null, (int)EnumPrintTag.CRLabel, null, null, templateData, 0);
                            }
                        }
                        // Labels go to the new round only, without the pack and delivery fee
                        // products.
                        var data = detailList.Where(c => c.id > 0 && !(c.seq < seqNo) && c.productid != Constants.packproductid && c.productid != Constants.psproductid)?.ToList();
                        PrnBusiness.PrintLabelInfo(tableMasterTmp.tmp, data);
                    }));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                }
                catch
                {
                    //省略不报了
                }
            }

            Log4NetService.NotesToFile(tableMasterTmp.tmp.tablename + "入完成");

            //修改订单状态-制作中
            BusinessResult statusResult = apiSaleMasterTmpBusiness.UpdateOrderStatus(appsaleMaster.billno, (int)EnumOrderStatus.NowMaking);
            // The server is told the order is being made. If that fails, the method returns null
            // even though the table has already been updated locally.
            if (!statusResult.Success)
            {
                Log4NetService.NotesToFile("未付款单入账单失败： " + statusResult.Message);
                return null;
            }
            // Setting status 2 on the cached object takes it out of the worker's scan.
            appsaleMaster.orderstatus = 2;

            Log4NetService.NotesToFile(tableMasterTmp.tmp.tablename + "打印完成");

            //处理库存预警
            #region 处理库存预警
            List<t_productwarn_detail_tmpDto> detailModel = new List<t_productwarn_detail_tmpDto>();
            // Stock warnings are checked for the new lines with id 0, and the update runs on a
            // Task. A failure here is only logged and does not change the return value.
            var judgeResult = productWarnBusiness.JudgeOrderProductWarnDetail(saleDetailTmpList?.Where(c => c.id == 0)?.ToList(), false);
            if (judgeResult.Success)
            {
                if (judgeResult.Data != null)
                {
                    Task.Run(() =>
                    {
                        detailModel = judgeResult.Data as List<t_productwarn_detail_tmpDto>;
                        productWarnBusiness.ReplaceProductWarnListEntrance(detailModel.ToList(), false);
                    });
                }
            }
            else
            {
                Log4NetService.NotesToFile("处理库存预警超卖预警失败" + judgeResult.Message);
            }
            #endregion

            // The registered table-refresh callback runs only if one has been set, so the table
            // view can show the new lines.
            if (MsgBusiness.UpdateTableAction != null)
            {
                MsgBusiness.UpdateTableAction();
            }
            // A non-null return means the table was updated and the server status was reported.
            // DoWorkBarcode counts this as a successful booking.
            return tableMasterTmp;
        }
        #endregion


        #region 扫码点单 处理IOT回调信息处理
        /// <summary>
        /// 根据回调信息，新增或修改订单
        /// </summary>
        /// <param name="obj"></param>
        public void Update(JObject obj)
        {
            // A callback without an OrderInfo value, or with only whitespace in it, is ignored
            // before any sound is played.
            var orderinfo = "";
            if (obj["OrderInfo"] != null && !string.IsNullOrWhiteSpace(obj["OrderInfo"].ToString()))
            {
                orderinfo = obj["OrderInfo"].ToString();
            }
            if (string.IsNullOrWhiteSpace(orderinfo))
            {
                return;
            }
            //播放声音
            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewOrder);

            // The payload is deserialized with the same settings used for other server exchanges.
            // Orders without a saleid are dropped.
            app_sale_masterDto appmodel = JsonConvert.DeserializeObject<app_sale_masterDto>(orderinfo, ClientSynBusiness.JsonSeriSetting);
            if (appmodel != null && !string.IsNullOrWhiteSpace(appmodel.saleid))
            {
                //判断下是否已经存在,不存在新增
                app_sale_masterDto modelsalename;
                lock (list)
                {
                    modelsalename = list.FirstOrDefault(c => c.saleid == appmodel.saleid);
                }
                // An order is added only when its saleid is not cached and no local sale already
                // carries its online bill number. This keeps a repeated callback from booking the
                // same order twice.
                if (modelsalename == null)
                {
                    //判断下本地数据是否存在，存在不添加到缓存
                    if (getLocalBillCount(appmodel.billno) > 0)
                    {
                        // This covers orders booked earlier and then lost from the cache, for
                        // example after the program restarts.
                        Log4NetService.NotesToFile("订单号：" + appmodel.billno + "本地订单已存在，不重复添加");
                        return;
                    }
                    // New orders go to the front of the list. The worker sorts by createtime
                    // anyway, so their position in the list does not decide the handling order.
                    lock (list)
                    {
                        if (!list.Any(c => c.saleid == appmodel.saleid))
                        {
                            list.Insert(0, appmodel);
                        }
                    }
                }
                else
                {
                    // A duplicate saleid is logged and ignored. The cached entry is not updated
                    // with the new payload.
                    Log4NetService.NotesToFile("订单号：" + appmodel.billno + "已存在,不可重复添加 再次请求,ID=" + appmodel.saleid + "--" + "订单状态=");
                }
            }
        }

        /// <summary>
        /// 获取本地单据数量
        /// </summary>
        /// <returns></returns>
        public int getLocalBillCount(string billno)
        {
            // Single quotes in the bill number are doubled so the value stays inside its SQL
            // literal. The query matches the current store's sid and the online number saved in
            // mallbillid.
            string sql = string.Format("select billno from t_sale_master where sid = '{0}' and mallbillid = '{1}' ", CommBusiness.GetSID(), (billno ?? string.Empty).Replace("'", "''"));
            object obj = DbHelper.ExecuteScalar(sql);
            // The scalar result is the billno of the first matching local sale converted to int,
            // and a null result gives 0. Callers treat any positive value as already booked.
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }

            return 0;
        }
        #endregion

        /// <summary>
        /// 查询销售未完成订单
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetUnFinishOrder()
        {
            #region 订单形式
            bool result = false;
            string msg = "";

            //autoStatus 1:自动完成  0：手动完成
            //先查询已生成list 去重复
            int i = list.Count;
            List<app_sale_masterDto> sale_Master = null;
            #region 手动操作订单状态
            try
            {
                // autoStatus 0 asks the server for orders to be completed by hand, and maxstatus
                // caps the statuses it returns at the invalid-order value. The final argument to
                // ZMHttpRequest is 10.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("sid", CommBusiness.GetSID());
                dic.Add("maxstatus", ((int)EnumOrderStatus.Invalidorder).ToString());
                dic.Add("autoStatus", "0");
                string strResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + Constants.SERVER_GETWAITORDERINFO, dic, 10);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    JObject obj_result = (JObject)JsonConvert.DeserializeObject(strResult, ClientSynBusiness.JsonSeriSetting);
                    // A success response with no appOrderDetailDtoList still returns Success with
                    // null Data.
                    if (ClientSynBusiness.isSuccess(obj_result))
                    {
                        result = true;
                        if (obj_result["Data"] != null && !string.IsNullOrWhiteSpace(obj_result["Data"].ToString())
                            && obj_result["Data"]["appOrderDetailDtoList"] != null && !string.IsNullOrWhiteSpace(obj_result["Data"]["appOrderDetailDtoList"].ToString()))
                        {
                            sale_Master = JsonConvert.DeserializeObject<List<app_sale_masterDto>>(obj_result["Data"]["appOrderDetailDtoList"].ToString());
                            if (sale_Master != null && sale_Master.Count > 0)
                            {
                                lock (list)
                                {
                                    foreach (var item in sale_Master)
                                    {
                                        // Orders are merged by saleid. An order already in the cache
                                        // keeps its local flags and status.
                                        if (!list.Any(c => c.saleid == item.saleid))
                                        {
                                            list.Insert(0, item);
                                        }
                                    }
                                }
                                if (list.Count > i)
                                {
                                    //上报单据号 音频播放 
                                    PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewOrder);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On a server error, the server's Msg text becomes the result message and
                        // result stays false.
                        msg = obj_result["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported only through the message and the log. If the server call
                // had already succeeded, result stays true.
                msg = ex.Message;
                Log4NetService.NotesToFile("获取扫码点单失败->" + ex.ToString());
            }
            #endregion
            // The returned Data is the full server list, including orders that were already
            // cached, not just the ones added now.
            return new BusinessResult(result, msg, sale_Master);
            #endregion


        }

        /// <summary>
        /// 是否桌台订单
        /// </summary>
        /// <param name="appsaleMaster"></param>
        /// <returns>true 桌台订单</returns>
        private bool IsTableOrder(app_sale_masterDto appsaleMaster)
        {
            // Any tableid other than the union table constant and the typed-in table constant
            // counts as a table order. A null tableid throws here.
            if (!appsaleMaster.tableid.Equals(Constants.uniontableid) && !appsaleMaster.tableid.Equals(Constants.totlebyinput))
            {
                return true;
            }
            return false;
        }







        #region 自助管家查询收款单 打印小票入账 ---针对自助管家订单
        /// <summary>
        /// 打印小票入账
        /// </summary>
        public void SaveSanCodePaySaleMaster()
        {

            // Orders that were paid online against a table bill are fetched, booked as local sales
            // and their tables are cleared. A fetch failure is only logged.
            BusinessResult result = GetSanCodePaySaleMaster();
            if (!result.Success)
            {
                Log4NetService.NotesToFile(result.Message);
                return;
            }

            // This local list hides the cached order field of the same name. It holds the table
            // bills returned by the server.
            List<tableMasterTmpDto> list = result.Data as List<tableMasterTmpDto>;
            if (list == null || list.Count == 0)
            {
                return;
            }

            foreach (var item in list)
            {
                //仿标准保存临时表
                t_sale_master sale_master = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master>(item.tmp);
                // Each bill gets a fresh local bill number. Its lines, payways and cook rows are
                // taken from the server data as they are.
                sale_master.billno = CommBusiness.GetCurrentBillNo();
                List<t_sale_detail> detail = DtoMapper.Convert<t_sale_detail_tmpDto, t_sale_detail>(item.tmp.detailList);
                List<t_sale_payway> paymodel = DtoMapper.Convert<t_sale_paywayDto, t_sale_payway>(item.payways);

                // Cook rows are collected from every line's cooklist, skipping lines where the
                // conversion gives null.
                List<t_sale_cook> t_Sale_Cooks = new List<t_sale_cook>();
                foreach (var sale_Detail_Tmp in item.tmp.detailList)
                {
                    List<t_sale_cook> detailCooks = DtoMapper.Convert<t_sale_cook_tmpDto, t_sale_cook>(sale_Detail_Tmp.cooklist);
                    if (detailCooks != null)
                    {
                        t_Sale_Cooks.AddRange(detailCooks);
                    }
                }

                // Save mode 2 is used here, compared with 1 in HavePaidOrder. A failed save is
                // logged and the bill is skipped, so its table is not cleared.
                if (!saleMasterBusiness.SaveOrder(sale_master, detail, paymodel, null, t_Sale_Cooks, 2))
                {
                    Log4NetService.NotesToFile(sale_master.billno + "保存订单成功 " + sale_master.saleid);
                    continue;
                }

                //上传
                UpSaleOrderBusiness.Run();

                // The table id is copied from the header into both tableid and newtableid before
                // the table is cleared.
                item.newtableid = item.tmp.tableid;
                item.tableid = item.tmp.tableid;

                //如果开启了清台付款方式 ，直接走清台
                if (CommBusiness.tableParam.TableWaitClearStatus == 1)
                {
                    // A TableWaitClearStatus of 1 sends the table to the to-be-cleared state, and
                    // any other value clears it at once. Both calls pass true, unlike the
                    // scan-code call in HavePaidOrder.
                    tableMasterTmpBusiness.TableToBeClear(item, true);
                }
                else
                {
                    tableMasterTmpBusiness.TableClear(item, true);
                }
            }
        }

        /// <summary>
        /// 查询线上支付成功订单
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetSanCodePaySaleMaster()
        {
            bool result = false;
            List<tableMasterTmpDto> tableMaster = new List<tableMasterTmpDto>();

            // minstatus and maxstatus are both PrintOrder, so only scan-code bills that were
            // reported at PrintOrder status are returned.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("sid", CommBusiness.GetSID());
            dic.Add("maxstatus", ((int)EnumOrderStatus.PrintOrder).ToString());
            dic.Add("minstatus", ((int)EnumOrderStatus.PrintOrder).ToString());
            dic.Add("billtype", ((int)EnumBillType.ScanCode).ToString());
            // The final argument to ZMHttpRequest is 0 here, compared with 10 in GetUnFinishOrder.
            JObject obj = (JObject)JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + Constants.SERVER_GETWAITSALEMASTER, dic,0), ClientSynBusiness.JsonSeriSetting);

            // Success requires the server code to match the shared success code and a Data value
            // to be present. The response must contain a code field.
            if (obj != null && obj["code"].ToString() == ResCommonConstants.SuccessCode && obj["Data"] != null)
            {
                result = true;

                // With no appOrderDetailDtoList, success is returned with an empty list, so the
                // caller books nothing.
                if (obj["Data"]["appOrderDetailDtoList"] != null)
                {
                    tableMaster = JsonConvert.DeserializeObject<List<tableMasterTmpDto>>(obj["Data"]["appOrderDetailDtoList"].ToString());
                }

                return new BusinessResult(result, "", tableMaster);
            }
            else if (obj != null && obj["Data"] != null)
            {
                // A failure that includes Data returns that text as the message with Success
                // false.
                string msg = obj["Data"].ToString();
                return new BusinessResult(result, msg);
            }

            // A missing or unreadable response returns a default BusinessResult with no data or
            // message.
            return new BusinessResult();
        }

        #endregion
    }
}
