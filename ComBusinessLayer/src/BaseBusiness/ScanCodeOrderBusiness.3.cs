/*
 * Turns scan-to-order online orders into local sales or table orders. Orders come in two ways:
 * pushed as JSON messages through Update, or pulled from the server through GetUnFinishOrder. Both
 * add them to UnFinishList under a lock on that list. Init starts a BackgroundWorker whose endless
 * loop takes pending entries (orderstatus 1, autogenedflag 0) oldest first, sends paid ones to
 * HavePaidOrder and unpaid ones to NoPaymentOrder, and then marks the list entry. HavePaidOrder
 * saves a finished local sale, uploads it and prints tickets, while NoPaymentOrder opens a table
 * or adds dishes to an open one; on success each reports status "2" to the server and sets
 * orderstatus to 2, which takes the order out of the worker's filter.
 */
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Every helper is an instance field created with the object, so the worker, Update and
    /// GetUnFinishOrder only share pending orders when they are called on the same instance.
    /// </summary>
    public class ScanCodeOrderBusiness : IScanCodeOrderBusiness
    {
        ISaleMasterTmpBusiness SaleMasterTmpBus = new SaleMasterTmpBusiness();
        ISaleMasterBusiness SaleMasterBus = new SaleMasterBusiness();
        IApiSaleMasterTmpBusiness ApiSaleMasterBus = new ApiSaleMasterTmpBusiness();
        IApiSaleDetailTmpBusiness ApiSaleDetail = new ApiSaleDetailTmpBusiness();
        IProductWarnBusiness ProductWarnDetailBus = new ProductWarnBusiness();
        IApiProductWarnBusiness ApiProductWarnBusiness = new ApiProductWarnBusiness();
        /// <summary>
        /// Shared between the worker thread and the callers of Update and GetUnFinishOrder, so
        /// every read and write of it in this class locks the list itself. Entries stay in the list
        /// after handling and drop out of the worker's filter once orderstatus leaves 1 or
        /// autogenedflag becomes 1.
        /// </summary>
        List<app_sale_masterDto> UnFinishList = new List<app_sale_masterDto>();
        ISaleDetailTmpBusiness SaleDetailTmpBus = new SaleDetailTmpBusiness();
        IHostTableMasterTmpBusiness TableMasterTmpBus = new HostTableMasterTmpBusiness();
        IHostProductWarnTmpBusiness ProductWarnBusiness = new HostProductWarnTmpBusiness();
        IHostTableDetailTmpBusiness TableDetailBus = new HostTableDetailTmpBusiness();
        IPrintService PrintService = new PrintService();
        IPrnModelBusiness PrnModelBus = new PrnModelBusiness();
        /// <summary>
        /// Created on first use in UpOrderStatusTask and kept, so repeated Init calls reuse the
        /// same worker.
        /// </summary>
        BackgroundWorker worker;
        /// <summary>
        /// Starting the worker is the only setup step; pending orders are not processed until this
        /// has been called.
        /// </summary>
        public void Init()
        {
            UpOrderStatusTask();
        }

        private void UpOrderStatusTask()
        {
            // Event handlers are attached only when the worker is created, so a second Init does
            // not attach them twice.
            if (worker == null)
            {
                Log4NetService.NotesToFile("删除临时表--扫码点单上送订单--线程初始化！");
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += WorkerDoUpOrder;
                worker.RunWorkerCompleted += WorkCompleted;
            }

            // The IsBusy check keeps a second Init from throwing on RunWorkerAsync while the loop
            // is running, and because the loop never returns, the worker stays busy after its
            // first start.
            if (worker != null && !worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }

        }

        /// <summary>
        /// Runs on the worker thread: each pass takes a snapshot of pending orders, handles them
        /// one at a time, then waits before the next pass.
        /// </summary>
        private void WorkerDoUpOrder(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                if (UnFinishList != null)
                {
                    List<app_sale_masterDto> allUnPayOrder;
                    // FindAll builds a new list under the lock, so handling happens outside it;
                    // the list holds the same order objects, so status changes made by the
                    // handlers land on the entries in UnFinishList.
                    lock (UnFinishList)
                    {
                        allUnPayOrder = this.UnFinishList.FindAll(u => u.orderstatus == 1 && u.autogenedflag == 0);
                    }
                    if (allUnPayOrder != null && allUnPayOrder.Count() > 0)
                    {
                        int allcount = 0;
                        // Update and GetUnFinishOrder insert new orders at index 0, so sorting by
                        // createtime restores oldest-first handling.
                        allUnPayOrder = allUnPayOrder.OrderBy(a => a.createtime).ToList();
                        foreach (app_sale_masterDto item in allUnPayOrder)
                        {
                            try
                            {
                                // An order without detail lines is skipped without counting toward
                                // allcount and stays pending, so it is looked at again on every
                                // pass.
                                if (item.detail == null)
                                {
                                    continue;
                                }
                                Log4NetService.NotesToFile("【扫码点单】" + item.billno + "开始上送更新订单线程进行处理");
                                allcount++;
                                bool needToCreateTable = false;
                                // A paystatus other than 0 or 1 runs neither handler, and the
                                // entry falls through with needToCreateTable still false.
                                if (item.paystatus == 1)
                                {
                                    // The bool result is not used; a successful HavePaidOrder has
                                    // already set item.orderstatus to 2, and that alone removes
                                    // the order from the next snapshot.
                                    HavePaidOrder(item);
                                }
                                else if (item.paystatus == 0)
                                {
                                    // A non-null result means the table was opened or the dishes
                                    // were added and the server status update succeeded.
                                    if (NoPaymentOrder(item, EnumTableStatus.PendingPayment) != null)
                                    {
                                        needToCreateTable = true;
                                    }
                                }

                                app_sale_masterDto localonlineOrder;
                                lock (UnFinishList)
                                {
                                    // Looked up again under the lock by saleid; since the snapshot
                                    // shares objects, this is normally the same object as item.
                                    localonlineOrder = UnFinishList.FirstOrDefault(c => c.saleid == item.saleid && c.autogenedflag == 0);
                                }

                                if (localonlineOrder != null)
                                {
                                    // autogenedflag 1 keeps the order out of the filter even if
                                    // orderstatus were still 1.
                                    if (needToCreateTable)
                                    {
                                        localonlineOrder.autogenedflag = 1;
                                        localonlineOrder.orderstatus = item.orderstatus;
                                        Log4NetService.NotesToFile("【扫码点单】" + item.billno + "处理完成，订单进行更新！");
                                    }
                                    else
                                    {
                                        // Reached by paid orders as well as failed unpaid ones;
                                        // for a paid order that succeeded, the orderstatus of 2
                                        // already excludes it, and a failure with orderstatus
                                        // still 1 is retried next pass.
                                        localonlineOrder.autogenedflag = 0;
                                        Log4NetService.NotesToFile("【扫码点单】" + item.billno + "处理完成，扫码点单处理失败失败，下次会继续处理！");
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("【扫码点单】" + item.billno + "处理完成=更新状态失败，查询本地没有" + item.billno + "无法更新提审标志！");
                                }

                                // Pauses one second between orders but not after the last one
                                // counted: with three processable orders it sleeps after the first
                                // and second only.
                                if (allcount != allUnPayOrder.Count)
                                {
                                    Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception ends handling of this order only; the loop moves
                                // on, and the order stays pending if its status was not changed.
                                Log4NetService.NotesToFile("【扫码点单】" + item.billno + "处理完成，订单进行更新状态失败：" + ex.ToString());
                            }

                        }
                    }
                }
                // Half a second between passes; the loop has no exit condition.
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Requests cancellation on the worker that raised the completion event.
        /// </summary>
        private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            worker.CancelAsync();
        }
        /// <summary>
        /// 已付款订单处理
        /// </summary>
        /// <returns></returns>
        public bool HavePaidOrder(app_sale_masterDto appsaleMaster)
        {
            //如果是开台餐台
            if (CommBusiness.tableParam.TableWaitClearStatus == "1" && needUpLocTable(appsaleMaster))
            {
                //扫码点单-开台
                var newtableMasterDto = NoPaymentOrder(appsaleMaster, EnumTableStatus.Opened);
                // Opened is passed so that a free table is opened with the paid dishes; a null
                // result means the table step failed, and no sale is saved.
                if (newtableMasterDto == null)
                {
                    Log4NetService.NotesToFile("【扫码点单】开台处理已付款失败");
                    return false;
                }

                // The opened table is then handed to TableToBeClear with false; failure here also
                // stops before the sale is saved.
                var saveRet = TableMasterTmpBus.TableToBeClear(newtableMasterDto, false);

                if (saveRet.Success)
                {
                    Log4NetService.NotesToFile("【扫码点单】开台处理已付款成功");
                }
                else
                {
                    Log4NetService.NotesToFile("【扫码点单】【保存扫码点单临时单据到本地】：" + saveRet.Message);
                    return false;
                }
            }
            // The local sale gets its own bill number from GenBillNo, while mallbillid keeps the
            // platform's number; getLocalBillCount later matches on mallbillid.
            t_sale_master sale_master = DtoMapper.Convert<app_sale_masterDto, t_sale_master>(appsaleMaster);
            sale_master.billno = CommBusiness.GenBillNo();   //订单原始编号
            sale_master.mallbillid = appsaleMaster.billno;  //商城生成的订单编号
            sale_master.billdate = CommBusiness.GetDateTimeNow();
            // Bill type 3 is the same type NoPaymentOrder writes on temporary table masters.
            sale_master.billtype = 3;
            // payment takes the amount actually paid (rramt) and retailamt the order amount (amt),
            // so an order of 50 paid with 45 stores payment 45 and retailamt 50.
            sale_master.payment = appsaleMaster.rramt;
            sale_master.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            sale_master.opername = CommBusiness.systemParam.SysUserModel.name;
            sale_master.cashname = CommBusiness.systemParam.SysUserModel.name;
            sale_master.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            sale_master.servername = CommBusiness.systemParam.SysUserModel.name;
            sale_master.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            sale_master.retailamt = appsaleMaster.amt;
            sale_master.machno = CommBusiness.MachNo;   //收银机
            // Only orders on one of the two fixed table ids checked in needUpLocTable carry the
            // flow number as takecode here.
            if (!needUpLocTable(appsaleMaster))
            {
                sale_master.takecode = appsaleMaster.flowno;
            }
            List<t_sale_detail> sale_detail = new List<t_sale_detail>();
            List<t_sale_cook> cooklist = new List<t_sale_cook>();
            //sale_payway =>t_sale_payway
            List<t_sale_payway> sale_payway = new List<t_sale_payway>();
            // Each payment row is tied to the new sale's saleid, with rate 1, client type "C" and
            // the current user as operator and creator.
            foreach (app_sale_paywayDto item in appsaleMaster.payInfos)
            {
                t_sale_payway tmp = DtoMapper.Convert<app_sale_paywayDto, t_sale_payway>(item);
                tmp.saleid = sale_master.saleid;
                tmp.rramt = item.payamt;
                tmp.rate = 1;
                tmp.machno = CommBusiness.MachNo;
                tmp.clienttype = "C";
                tmp.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                tmp.opername = CommBusiness.systemParam.SysUserModel.name;
                tmp.createname = CommBusiness.systemParam.SysUserModel.name;
                tmp.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                sale_payway.Add(tmp);
            }
            // Each parent line is added first, followed by its combo children. A child's cook
            // options only become its cooktext, while the parent's options also become t_sale_cook
            // rows, each with a fresh cookonlyid.
            foreach (var child in appsaleMaster.detail)
            {
                t_sale_detail master_detail = DtoMapper.Convert<app_sale_detailDto, t_sale_detail>(child);
                master_detail.saleid = sale_master.saleid;
                master_detail.billno = sale_master.billno;
                master_detail.productcode = child.barcode;
                master_detail.productname = child.name;

                master_detail.spec = child.specname;
                master_detail.specname = child.specname;
                master_detail.specid = child.specid;
                master_detail.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                master_detail.opername = CommBusiness.systemParam.SysUserModel.name;
                master_detail.createname = CommBusiness.systemParam.SysUserModel.name;
                master_detail.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                sale_detail.Add(master_detail);
                if (child.combList != null)
                {
                    foreach (app_sale_detailDto achild in child.combList)
                    {
                        t_sale_detail comb_detail = DtoMapper.Convert<app_sale_detailDto, t_sale_detail>(achild);
                        comb_detail.saleid = sale_master.saleid;
                        comb_detail.billno = sale_master.billno;
                        comb_detail.productcode = achild.barcode;
                        comb_detail.productname = achild.name;

                        var tempcooks = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(achild.cookList);
                        comb_detail.cooktext = SaleDetailTmpBus.GetCookDesc(tempcooks);//菜品做法（特殊要求）
                        sale_detail.Add(comb_detail);
                    }
                }
                if (child.cookList != null)
                {
                    List<t_sale_cook_tmpDto> cookTmp = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(child.cookList);
                    foreach (t_sale_cook_tmpDto citem in cookTmp)
                    {
                        citem.saleid = sale_master.saleid;
                        citem.cookonlyid = CommBusiness.GetPrimaryID();
                        t_sale_cook temp = DtoMapper.Convert<t_sale_cook_tmpDto, t_sale_cook>(citem);
                        cooklist.Add(temp);
                    }
                    // The line was already added to sale_detail; since the list holds the same
                    // object, this cooktext reaches the saved order.
                    master_detail.cooktext = SaleDetailTmpBus.GetCookDesc(cookTmp);
                }
            }
            //1 插入本地
            if (SaleMasterBus.SaveOrder(sale_master, sale_detail, sale_payway, null, cooklist, 1))
            {
                // A failed server status update is only logged; the local sale is still treated as
                // done, and orderstatus becomes 2 below.
                BusinessResult updateRet = ApiSaleMasterBus.UpdateOrderStatus(appsaleMaster.billno, "2");
                if (!updateRet.Success)
                {
                    Log4NetService.NotesToFile("【扫码点单】【更新扫码点单订单状态为已处理】：" + updateRet.Message);
                }
                // Runs only after the local save succeeded, so the upload never sees an order that
                // failed to save.
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();//提交到服务器
                // Setting orderstatus to 2 on the shared object is what removes this order from
                // the worker's next snapshot.
                appsaleMaster.orderstatus = 2;   //订单完成处理
            }
            else
            {
                Log4NetService.NotesToFile("【扫码点单】【保存扫码点单订单到本地失败】" + appsaleMaster.billno);
                // Returning before orderstatus changes leaves the order at 1, so the worker tries
                // it again on a later pass.
                return false;
            }

            #region  打印机日志
            //添加打印日志
            List<t_sale_detail_tmpDto> printdt = new List<t_sale_detail_tmpDto>();
            // Print data is built from the saved sale; failures in this region are logged or
            // ignored and never change the return value.
            List<t_sale_paywayDto> printws = new List<t_sale_paywayDto>();
            // Bundles the sale's header data with its table id, the form SavePrintLog and the
            // ticket templates take.
            tableMasterTmpDto tableMaster = new tableMasterTmpDto();
            try
            {
                if (sale_detail != null)
                {
                    foreach (var item in sale_detail)
                    {
                        printdt.Add(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(item));
                    }
                }
                // Every line is marked with printflag 1 before the print log is saved.
                if (printdt != null)
                {
                    foreach (var item in printdt)
                    {
                        item.printflag = 1;
                    }
                }
                if (sale_master != null)
                {
                    // tableMaster.tmp comes from the saved master, then gets the delivery, bag,
                    // customer and takecode fields that the local sale does not hold.
                    tableMaster.tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(sale_master);
                }
                tableMaster.tmp.psprice = appsaleMaster.psprice;
                tableMaster.tmp.bagamt = appsaleMaster.bagamt;
                tableMaster.tmp.customername = appsaleMaster.customername;
                tableMaster.tmp.tel = appsaleMaster.tel;
                tableMaster.tmp.address = appsaleMaster.address;
                tableMaster.tmp.takecode = appsaleMaster.flowno;
                tableMaster.tableid = appsaleMaster.tableid;
                Log4NetService.NotesToFile("【扫码点单】【开始保存打印日志！】");
                // Any exception from the conversions or SavePrintLog is caught just below and
                // logged by message only.
                PrintService.SavePrintLog(tableMaster, printdt);
            }
            catch (Exception ex) { Log4NetService.NotesToFile("保存打印单打印日志出错，原因：" + ex.Message); }
            try
            {
                Log4NetService.NotesToFile("【扫码点单】【开始保存打印信息】");
                // Tickets are printed only when payment rows exist; otherwise only a log line is
                // written.
                if (sale_payway != null && sale_payway.Count() > 0)
                {
                    foreach (var item in sale_payway)
                    {
                        printws.Add(DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(item));
                    }
                    // Template 14 is printed once per line, then template 2 once for the whole
                    // order; a sale with three lines gives three template 14 prints and one
                    // template 2 print.
                    foreach (var item in printdt)
                    {
                        var labelPrn = new object[] { tableMaster.tmp, item };
                        PrnModelBus.PrintAllTicketInfo(14, ArrayData: labelPrn);
                    }

                    var unPrn = new object[] { tableMaster.tmp, printdt, printws };
                    var result = PrnModelBus.PrintAllTicketInfo(2, ArrayData: unPrn);
                    if (!result.Success)
                    {
                        Log4NetService.NotesToFile("【操作本地单据】【打印小票出错，原因：】" + result.Message);
                    }
                }
                else
                {
                    Log4NetService.NotesToFile("【扫码点单】【打印小票出错，原因：】付款明细为空");
                }
            }
            catch { }
            #endregion

            #region //推送
            List<t_productwarn_detail_tmpDto> ProductWarnList = new List<t_productwarn_detail_tmpDto>();
            // Only lines whose id is 0 are checked for product warnings.
            var ret = ProductWarnDetailBus.JudgeOrderProductWarnDetail(printdt.Where(c => c.id == 0).ToList(), false);
            if (ret.Success)
            {
                if (ret.Data != null)
                {
                    // The push runs on a thread-pool task, so order handling does not wait for it,
                    // and its failures are not seen here.
                    Task.Run(() =>
                    {
                        ProductWarnList = ret.Data as List<t_productwarn_detail_tmpDto>;
                        ProductWarnDetailBus.ReplaceProductWarnListEntrance(ProductWarnList.ToList(), false);//推送
                    });
                }
            }
            else
            {
                Log4NetService.NotesToFile("【转换推送失败】: " + ret.Message);
                // A failed warning check is logged and still returns true, the same result as the
                // success path.
                return true;
            }
            #endregion
            return true;
        }
        /// <summary>
        /// 挂账餐台----按餐台处理，或则按流水号处理
        /// </summary>
        /// <param name="appsaleMaster"></param>
        /// <param name="tablestatus"></param>
        /// <returns></returns>
        public tableMasterTmpDto NoPaymentOrder(app_sale_masterDto appsaleMaster, EnumTableStatus tablestatus)
        {
            //1 根据餐台ID获取到下单信息
            BusinessResult ret = TableDetailBus.GetDetailListByTableid(appsaleMaster.tableid);
            // Without the table's current state nothing is written, and null tells the caller the
            // order was not handled.
            if (!ret.Success)
            {
                Log4NetService.NotesToFile("【扫码点单】--【开台】【获取餐台明细失败原因：】" + ret.Message);
                return null;
            }
            // Built fresh on each call; its tmp is replaced below either by a new master or by the
            // table's existing one.
            tableMasterTmpDto tableMasterNew = new tableMasterTmpDto();
            tableMasterNew.person = appsaleMaster.personnum;
            tableMasterNew.tableid = appsaleMaster.tableid;
            tableMasterNew.tmp.saleid = appsaleMaster.saleid;

            // A null ArrayData means the table has no current order, so a new master with the
            // online saleid is made; otherwise element 0 is the table's existing master and
            // element 1, used further down, is its lines.
            if (ret.ArrayData == null)
            {
                tableMasterNew.tmp = new t_sale_master_tmpDto();
                tableMasterNew.tmp.saleid = appsaleMaster.saleid;
            }
            else
            {
                tableMasterNew.tmp = ((object[])ret.ArrayData)[0] as t_sale_master_tmpDto;
            }
            // Guest count, table, amounts, member and delivery data from the online order
            // overwrite the matching fields on the master, whether it is new or existing.
            tableMasterNew.tmp.personnum = appsaleMaster.personnum; //就餐人数
            tableMasterNew.tmp.person = appsaleMaster.personnum;

            tableMasterNew.tmp.tablecode = appsaleMaster.tablecode;
            tableMasterNew.code = appsaleMaster.tablecode;
            tableMasterNew.tmp.retailamt = appsaleMaster.amt;//应收金额
            tableMasterNew.tmp.amt = appsaleMaster.amt;//应收金额
            tableMasterNew.tmp.billtype = 3;//微生活订单
            tableMasterNew.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid;
            tableMasterNew.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
            tableMasterNew.tmp.deliverfee = appsaleMaster.psprice;
            tableMasterNew.tmp.machno = CommBusiness.MachNo;
            tableMasterNew.tmp.mallbillid = appsaleMaster.billno;
            tableMasterNew.tmp.sid = appsaleMaster.sid;
            tableMasterNew.tmp.spid = appsaleMaster.spid;
            tableMasterNew.tmp.vipid = appsaleMaster.vipid;
            tableMasterNew.tmp.billdate = CommBusiness.GetNow();
            tableMasterNew.tmp.remark = appsaleMaster.remark;
            tableMasterNew.tmp.vipmobile = appsaleMaster.vipmobile;
            tableMasterNew.tmp.vipname = appsaleMaster.vipname;
            tableMasterNew.tmp.vipno = appsaleMaster.vipno;
            tableMasterNew.tmp.tablename = appsaleMaster.tablename;
            tableMasterNew.tmp.takecode = appsaleMaster.flowno;

            // Combo children are added before their parent line here. Their cook options get the
            // saleid but no cookonlyid, while the parent's options get both.
            List<t_sale_detail_tmpDto> SaleDetailTmpDtoList = new List<t_sale_detail_tmpDto>();
            foreach (var child in appsaleMaster.detail)
            {
                t_sale_detail_tmpDto master_detail = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(child);
                master_detail.saleid = tableMasterNew.tmp.saleid;
                master_detail.productcode = child.barcode;
                master_detail.productname = child.name;

                master_detail.spec = child.specname;
                master_detail.specname = child.specname;
                master_detail.specid = child.specid;
                if (child.combList != null)
                {
                    foreach (app_sale_detailDto achild in child.combList)
                    {
                        t_sale_detail_tmpDto comb_detail = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(achild);
                        comb_detail.saleid = tableMasterNew.tmp.saleid;
                        comb_detail.productcode = achild.barcode;
                        comb_detail.productname = achild.name;
                        if (achild.cookList != null)
                        {
                            comb_detail.cooklist = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(achild.cookList);
                            comb_detail.cooklist.ForEach(i => i.saleid = tableMasterNew.tmp.saleid);
                            comb_detail.cooktext = SaleDetailTmpBus.GetCookDesc(comb_detail.cooklist);
                        }
                        SaleDetailTmpDtoList.Add(comb_detail);
                    }
                }
                if (child.cookList != null)
                {
                    List<t_sale_cook_tmpDto> cookTmp = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(child.cookList);
                    foreach (t_sale_cook_tmpDto citem in cookTmp)
                    {
                        citem.saleid = tableMasterNew.tmp.saleid;
                        citem.cookonlyid = CommBusiness.GetPrimaryID();
                    }
                    master_detail.cooklist = cookTmp;
                    master_detail.cooktext = SaleDetailTmpBus.GetCookDesc(cookTmp);
                }
                SaleDetailTmpDtoList.Add(master_detail);
            }
            // A table in PendingClear state gets a full open-with-dishes call, passing the status
            // from the caller: PendingPayment from the worker, Opened from HavePaidOrder.
            if (tableMasterNew.tmp.tablestatus == EnumTableStatus.PendingClear)
            {
                Log4NetService.NotesToFile("【扫码点单】【开始开台处理：】" + tableMasterNew.tmp.tablename);
                tableMasterNew.tmp.machno = CommBusiness.MachNo;
                // A failure returns null before the print log and before the server status update.
                var appObj = TableMasterTmpBus.TableOpeFullOrderDishes(tableMasterNew, SaleDetailTmpDtoList, tablestatus);
                if (!appObj.Success)
                {
                    Log4NetService.NotesToFile("【" + tableMasterNew.tmp.tablename + "】保存开台信息出错：" + appObj.Message);
                    return null;
                }
                try
                {
                    // Print log errors are ignored, so they never fail the order.
                    PrintService.SavePrintLog(tableMasterNew, SaleDetailTmpDtoList);
                }
                catch { }
            }
            else
            {
                // Otherwise the new lines join the table's existing lines. GetMaxSeqNo's result
                // goes on every new line, so the whole batch shares one seq value; if it returns
                // 4, each added line gets seq 4.
                List<t_sale_detail_tmpDto> list = (((object[])ret.ArrayData)[1]) as List<t_sale_detail_tmpDto>;
                int seq = SaleDetailTmpBus.GetMaxSeqNo(list);
                SaleDetailTmpDtoList.ForEach(c => c.seq = seq);
                list.AddRange(SaleDetailTmpDtoList);

                // MasterCalc gets the merged list, old and new lines together, before
                // upSaleMasterTmp saves master and lines with false.
                SaleMasterTmpBus.MasterCalc(tableMasterNew, list);
                var upRet = TableMasterTmpBus.upSaleMasterTmp(tableMasterNew, list,false);
                if (!upRet.Success)
                {
                    Log4NetService.NotesToFile("【" + tableMasterNew.tmp.tablename + "】添加菜单出错：" + upRet.Message);
                    return null;
                }
                try
                {
                    PrintService.SavePrintLog(tableMasterNew, list);
                }
                catch { }
            }

            Log4NetService.NotesToFile("【" + tableMasterNew.tmp.tablename + "】服务器完成开台或则加菜");
            // The order is marked handled on the server only after the local table write
            // succeeded.
            var ApiRet = this.ApiSaleMasterBus.UpdateOrderStatus(appsaleMaster.billno, "2");
            if (!ApiRet.Success)
            {
                Log4NetService.NotesToFile("【" + tableMasterNew.tmp.tablename + "】更新临时单订单状态出错：" + ApiRet.Message);
                // A failed status update returns null even though the table was already written,
                // so the worker leaves the order's autogenedflag at 0.
                return null;
            }
            // Setting orderstatus to 2 on the caller's object, which the worker later copies onto
            // the list entry, takes the order out of the pending filter.
            appsaleMaster.orderstatus = 2;

            Log4NetService.NotesToFile("【" + tableMasterNew.tmp.tablename + "】【扫码点单】完成已付款给更新成功！");

            #region //推送
            List<t_productwarn_detail_tmpDto> ProductWarnList = new List<t_productwarn_detail_tmpDto>();
            // Only the newly added lines with id 0 are checked, not the lines that were already on
            // the table.
            var ret1 = ProductWarnDetailBus.JudgeOrderProductWarnDetail(SaleDetailTmpDtoList.Where(c => c.id == 0).ToList(), false);
            if (ret1.Success)
            {
                if (ret1.Data != null)
                {
                    Task.Run(() =>
                    {
                        ProductWarnList = ret1.Data as List<t_productwarn_detail_tmpDto>;
                        ProductWarnDetailBus.ReplaceProductWarnListEntrance(ProductWarnList.ToList(), false);//推送
                    });
                }
            }
            else
            {
                Log4NetService.NotesToFile("【转换推送失败】: " + ret1.Message);
            }
            #endregion

            // Raises the table-refresh callback only when one has been assigned.
            if (MsgBusiness.UpdateTableAction != null)
            {
                MsgBusiness.UpdateTableAction();
            }
            // The returned object is what HavePaidOrder passes to TableToBeClear.
            return tableMasterNew;
        }
        /// <summary>
        /// 收到扫码点单消息更新
        /// </summary>
        /// <param name="obj"></param>
        public void Update(Newtonsoft.Json.Linq.JObject obj)
        {
            string data = string.Empty;
            // A message without a non-blank DATA field is ignored without sound or logging.
            if (obj[CmdConstants.DATA] != null && !string.IsNullOrWhiteSpace(obj[CmdConstants.DATA].ToString()))
            {
                data = obj[CmdConstants.DATA].ToString();
            }
            if (string.IsNullOrWhiteSpace(data))
                return;

            // The sound plays before deserializing, so it also plays for data that turns out to
            // have no saleid.
            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewOrder);

            // Uses the shared serializer settings from ClientSynBusiness.
            app_sale_masterDto orderData = Newtonsoft.Json.JsonConvert.DeserializeObject<app_sale_masterDto>(data, ClientSynBusiness.JsonSeriSetting);
            if (orderData != null && !string.IsNullOrWhiteSpace(orderData.saleid))
            {
                app_sale_masterDto localonlineOrder;
                lock (UnFinishList)
                {
                    // Matched by saleid alone, so an entry already handled still counts as present
                    // and the push is not queued again.
                    localonlineOrder = UnFinishList.FirstOrDefault(c => c.saleid == orderData.saleid);
                }
                if (localonlineOrder == null)
                {
                    //临时单异常情况
                    int count = getLocalBillCount(orderData.billno);
                    // A count above zero means a finished local sale already carries this platform
                    // bill number, so the order is not queued.
                    if (count > 0)
                    {
                        //说明该单已经处理过
                        Log4NetService.NotesToFile("【扫码点单】收到扫码点单推送订单" + orderData.billno + "该单已在本地存在获取已经处理过，不重复的处理！");
                        return;
                    }
                    // The list is checked again under the lock because it was released during the
                    // database query, and a GetUnFinishOrder call may have added the same saleid
                    // in the meantime.
                    lock (UnFinishList)
                    {
                        if (!UnFinishList.Any(c => c.saleid == orderData.saleid))
                        {
                            // Newest first here; the worker re-sorts by createtime.
                            UnFinishList.Insert(0, orderData);
                        }
                    }
                }
                else
                {
                    // The pushed data does not replace the existing entry; only a log line is
                    // written.
                    Log4NetService.NotesToFile("【扫码点单】收到扫码点单推送消息" + orderData.billno + "该单已存在" + orderData.saleid + "更新完成状态为2");
                }
            }
        }
        /// <summary>
        /// 查询本地单据
        /// </summary>
        /// <returns></returns>
        public int getLocalBillCount(string billno)
        {
            // Single quotes are doubled and null becomes empty, because the value is placed inside
            // a quoted literal in the SQL text.
            string safeBillno = (billno ?? string.Empty).Replace("'", "''");
            // Counts local sales of the current store (GetSID) whose mallbillid is the platform
            // bill number and whose orderstatus is 2.
            object ret = SeviceLayer.DbService.DbHelper.ExecuteScalar(@"select COUNT(id) from sale_master where sid='" + CommBusiness.GetSID() + "' and mallbillid='" + safeBillno + "' and orderstatus=2");
            // A null scalar result counts as zero.
            if (ret != null)
            {
                return Convert.ToInt32(ret);
            }
            return 0;
        }
        /// <summary>
        /// 获取扫码点单
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetUnFinishOrder()
        {
            bool oprstatus = false;
            string msg = "";
            // Read before the merge and without the lock, so the count comparison below tells
            // whether this call added anything.
            int allCount = UnFinishList.Count;
            List<app_sale_masterDto> dataRows = null;
            try
            {
                Dictionary<string, string> paraDic = new Dictionary<string, string>();
                paraDic.Add(CmdConstants.CMD, CmdConstants.API_COMMAND_ONLINEORDER_BYSID);
                paraDic.Add(CmdConstants.BODY, "");
                paraDic.Add(CmdConstants.VERSION, CmdConstants.API_VERSION);
                // Posts the by-sid online order command; a null or blank reply leaves the result
                // unsuccessful with an empty message.
                string strResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + CmdConstants.API_COMMAND_POST, paraDic,10);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    Newtonsoft.Json.Linq.JObject o = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(strResult, ClientSynBusiness.JsonSeriSetting);
                    // Success is set as soon as the server reports success, even if the body holds
                    // no rows.
                    if (ClientSynBusiness.isSuccess(o))
                    {
                        oprstatus = true;
                        if (o[CmdConstants.BODY] != null && !string.IsNullOrWhiteSpace(o[CmdConstants.BODY].ToString()) && o[CmdConstants.BODY][CmdConstants.DATAROWS] != null && !string.IsNullOrWhiteSpace(o[CmdConstants.BODY][CmdConstants.DATAROWS].ToString()))
                        {
                            // Deserialized without the shared serializer settings, unlike Update.
                            dataRows = Newtonsoft.Json.JsonConvert.DeserializeObject<List<app_sale_masterDto>>(o[CmdConstants.BODY][CmdConstants.DATAROWS].ToString());
                            if (dataRows != null && dataRows.Count > 0)
                            {
                                lock (UnFinishList)
                                {
                                    foreach (var item in dataRows)
                                    {
                                        // Only saleids not already listed are inserted, each at
                                        // index 0, so repeated polls add nothing twice.
                                        if (!this.UnFinishList.Any(i => i.saleid == item.saleid))
                                        {
                                            UnFinishList.Insert(0, item);
                                        }
                                    }
                                }
                                //有新单播放下
                                if (UnFinishList.Count > allCount)
                                {
                                    // Plays the new-order sound once per poll however many orders
                                    // were added, and only if at least one was.
                                    PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewOrder);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The server's ERROR field becomes the message.
                        msg = o[CmdConstants.ERROR].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including parse errors, gives an unsuccessful result carrying the
                // exception message.
                msg = ex.Message;
                Log4NetService.NotesToFile("【扫码点单】【获取服务器未完成订单失败，原因：】" + ex.ToString());
            }
            // dataRows holds every row the server returned, including ones already in
            // UnFinishList, and is null when nothing was parsed.
            return new BusinessResult(oprstatus, msg, dataRows);
        }
        /// <summary>
        /// 是否为实际餐台（非外卖、墙吧默认餐台）
        /// </summary>
        /// <returns></returns>
        private bool needUpLocTable(app_sale_masterDto a)
        {
            // Returns true for any table id other than the two fixed ids; HavePaidOrder uses it to
            // decide whether to open a table and whether to set takecode.
            if (!a.tableid.Equals("5197742238216019969") && !a.tableid.Equals("5197742263749353985"))
            {
                return true;
            }
            //5197742238216019969 外卖默认餐台
            //5197742263749353985 墙吧默认餐台
            return false;
        }
    }
}
