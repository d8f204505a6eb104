/*
 * Handles orders that customers place by scanning a table code: it caches them from the cloud and
 * turns each one into local till data. Orders arrive in scanOrderList in three ways: a pushed JSON
 * message (Update), a poll of unfinished orders (GetUnFinishOrder), or a paged query
 * (GetAllScanOrderList), which replaces the whole list. A background worker started by Init walks
 * that list while both OrderScanFlag and ScanOrderAutoGetFlag are set. ConfirmScanOrder does the
 * same for a single order on request. Paid orders go to FornowOrder (held on the table with their
 * payment) or to HavePaidOrder (saved as a finished sale); unpaid ones go to NoPaymentOrder. Each
 * path reports the new status to the cloud, queues tickets on background tasks and checks stock
 * warnings. The autogenedflag on each cached order (0 pending, 1 done, -1 failed) keeps an order
 * from being processed twice.
 */
using AutoMapper;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Models.DtoModels.ScanOrder;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ComBusinessLayer.BaseBusiness
{
  /// <summary>
  /// All state lives in instance fields, so every instance has its own collaborators, its own order
  /// cache and its own background worker; Init must run for automatic processing to start.
  /// </summary>
  public class ScanCodeOrderBusiness : IScanCodeOrderBusiness
  {
    /// <summary>
    /// Each collaborator is created directly by the field initializer and used only through its
    /// interface; nothing in this class ever replaces them.
    /// </summary>
    private ISaleMasterTmpBusiness saleMasterTmpBusi = new SaleMasterTmpBusiness();
    private ISaleMasterBusiness saleMasterBusi = new SaleMasterBusiness();
    private IApiSaleMasterTmpBusiness apiSaleMasterTmpBusi = new ApiSaleMasterTmpBusiness();
    private IApiSaleDetailTmpBusiness apiSaleDetailTmpBusi = new ApiSaleDetailTmpBusiness();
    private IProductWarnBusiness productWarnBusi = new ProductWarnBusiness();
    private IApiProductWarnBusiness productWarnApiBusi = new ApiProductWarnBusiness();
    /// <summary>
    /// Cache of cloud orders shared by the worker thread and the UI-facing methods. Update and
    /// GetUnFinishOrder insert at index 0, so the newest arrivals come first. GetAllScanOrderList
    /// swaps in a whole new list; reads and inserts are taken under scanOrderLock. An entry's
    /// autogenedflag decides whether the worker still picks it up.
    /// </summary>
    private List<app_sale_masterDto> scanOrderList = new List<app_sale_masterDto>();
    private readonly object scanOrderLock = new object();
    private IApiPrintBusiness apiPrintBusi = new ApiPrintBusiness();
    private IPayBusiness payBusi = new PayBusiness();
    private ISaleDetailTmpBusiness saleDetailTmpBusi = new SaleDetailTmpBusiness();
    private IHostTableMasterTmpBusiness hostTableMasterTmpBusi = new HostTableMasterTmpBusiness();
    private IHostProductWarnTmpBusiness hostProductWarnTmpBusi = new HostProductWarnTmpBusiness();
    private IHostTableDetailTmpBusiness hostTableDetailTmpBusi = new HostTableDetailTmpBusiness();
    private IPrintService printServiceBusi = new PrintService();
    private IPrnModelBusiness prnModelBusi = new PrnModelBusiness();
    private ITableBusiness tableBusi = new TableBusiness();
    private IParamBusiness paramBusi = new ParamBusiness();
    /// <summary>
    /// Starts true, and Init also falls back to true when SCAN_ORDER_AUTOGET is missing or blank,
    /// so automatic processing is on unless the parameter is set to something other than "1".
    /// </summary>
    private bool scanOrderAutoGetFlag = true;
    /// <summary>
    /// Starts false and only becomes true once SCAN_ORDER_STATUS is "1" or
    /// SetScanBusinessAutoGetFlag(true) is called; the worker does nothing while it is false.
    /// </summary>
    private bool orderScanFlag;
    /// <summary>
    /// Invoked on the worker thread after an order has been generated automatically, so the UI can
    /// redraw its list.
    /// </summary>
    private Action refreshScanOrderAction;
    /// <summary>
    /// Created once on the first StartScanOrderWorker call and then reused.
    /// </summary>
    private BackgroundWorker scanOrderWorker;

    /// <summary>
    /// Second gate checked by the worker loop on each pass; SetScanOrderAutoGetFlag writes it.
    /// </summary>
    public bool ScanOrderAutoGetFlag
    {
      get
      {
        return this.scanOrderAutoGetFlag;
      }
      set
      {
        this.scanOrderAutoGetFlag = value;
      }
    }

    /// <summary>
    /// First gate checked by the worker loop; SetScanBusinessAutoGetFlag writes it.
    /// </summary>
    public bool OrderScanFlag
    {
      get
      {
        return this.orderScanFlag;
      }
      set
      {
        this.orderScanFlag = value;
      }
    }

    /// <summary>
    /// Also set through RefreshScanOrder; null means no refresh callback is made.
    /// </summary>
    public Action RefreshScanOrderAction
    {
      get
      {
        return this.refreshScanOrderAction;
      }
      set
      {
        this.refreshScanOrderAction = value;
      }
    }

    /// <summary>
    /// Reads the store parameters that control automatic processing, may start a one-off blacklist
    /// cleanup on a thread-pool task, and then starts the polling worker. Call it once, after
    /// CommBusiness has its system parameters and SID, because the worker and the order paths read
    /// them.
    /// </summary>
    public void Init()
    {
      Models.DBModels.t_bi_parameter scanOrderAutoGet = this.paramBusi.GetParameter(CommBusiness.SID, "SCAN_ORDER_AUTOGET", "");
      // Example: value "1" sets the flag to true, "0" sets it to false, and a blank value or a
      // missing row leaves it true.
      if (scanOrderAutoGet != null && !string.IsNullOrWhiteSpace(scanOrderAutoGet.value))
        this.ScanOrderAutoGetFlag = scanOrderAutoGet.value == "1";
      else
        this.ScanOrderAutoGetFlag = true;
      // If this parameter is missing, OrderScanFlag keeps its current value, which is false on a
      // fresh instance.
      Models.DBModels.t_bi_parameter scanOrderStatus = this.paramBusi.GetParameter(CommBusiness.SID, "SCAN_ORDER_STATUS", "");
      if (scanOrderStatus != null)
        this.OrderScanFlag = scanOrderStatus.value == "1";
      // Blacklist cleanup runs only when BLACKLIST_AUTOCLOSE is exactly "1" and BLACKLIST_INTERVAL
      // has a value; the interval is read as a whole number of days.
      Models.DBModels.t_bi_parameter blacklistAutoClose = this.paramBusi.GetParameter(CommBusiness.SID, "BLACKLIST_AUTOCLOSE", "0");
      Models.DBModels.t_bi_parameter blacklistInterval = this.paramBusi.GetParameter(CommBusiness.SID, "BLACKLIST_INTERVAL", "");
      if (blacklistInterval != null && !string.IsNullOrWhiteSpace(blacklistInterval.value) && blacklistAutoClose?.value == "1")
      {
        // Runs on a separate task so the network calls for the cleanup do not hold up Init; an
        // exception inside it stays in the task and does not reach the caller.
        Task.Factory.StartNew(() =>
       {
         // int.Parse throws here if the parameter is not a plain integer, and that exception ends
         // only this task.
         this.AutomaticBlacklistRemoval(int.Parse(blacklistInterval.value));
       });
      }
      // The worker starts whatever the flags say, because it checks both flags again on every
      // pass.
      this.StartScanOrderWorker();
    }

    /// <summary>
    /// Creates the worker with its handlers the first time it is called. It starts the worker only
    /// when it is not already running, so calling this again does not start a second loop.
    /// </summary>
    private void StartScanOrderWorker()
    {
      if (this.scanOrderWorker == null)
      {
        Log4NetService.NotesToFile("new OnlineOrder");
        this.scanOrderWorker = new BackgroundWorker();
        this.scanOrderWorker.WorkerSupportsCancellation = true;
        this.scanOrderWorker.DoWork += new DoWorkEventHandler(this.ScanOrderWorker_DoWork);
        this.scanOrderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ScanOrderWorker_RunWorkerCompleted);
      }
      // IsBusy stays true for the life of the endless DoWork loop, so later calls return here.
      if (this.scanOrderWorker == null || this.scanOrderWorker.IsBusy)
        return;
      this.scanOrderWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Endless polling loop: every half second it picks pending paid or unpaid orders and generates
    /// them one at a time, oldest first. It has no exit condition, so cancellation is never
    /// observed and each pass depends only on the two flags.
    /// </summary>
    private void ScanOrderWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      while (true)
      {
        // Both flags must be true; clearing either one pauses automatic generation without
        // stopping the thread.
        if (this.scanOrderList != null && this.ScanOrderAutoGetFlag && this.OrderScanFlag)
        {
          // Picks orders in status 1 that no one has tried yet. Entries marked 1 (done) or -1
          // (failed) are left out, so a failed order is not retried automatically.
          List<app_sale_masterDto> pendingOrders;
          lock (this.scanOrderLock)
            pendingOrders = this.scanOrderList.FindAll(a =>
           {
              if (a.orderstatus == 1)
                return a.autogenedflag == 0;
              return false;
            });
          if (pendingOrders != null && pendingOrders.Count<app_sale_masterDto>() > 0)
          {
            int processedCount = 0;
            // Sorts by the createtime string with ordinal-style string ordering, which matches
            // time order only when every timestamp has the same fixed-width format.
            foreach (app_sale_masterDto item in pendingOrders.OrderBy<app_sale_masterDto, string>(c => c.createtime).ToList<app_sale_masterDto>())
            {
              // Copied into a local so the lambda below captures this exact item.
              app_sale_masterDto app = item;
              try
              {
                // Orders without details are skipped and keep autogenedflag 0, so they are looked
                // at again on every later pass.
                if (app.detail != null)
                {
                  Log4NetService.NotesToFile("ProcessScanOrder\u3000待生成订单:" + app.billno);
                  // Counts only orders that have details; the sleep at the end uses this count to
                  // tell the last one.
                  ++processedCount;
                  bool generated = false;
                  // Paid orders are held on the table through FornowOrder only when the
                  // scan-save-table flag is "0", the table is neither the take-out nor the Uber
                  // table, and miniverflag is not 1. In every other paid case they are saved as
                  // finished sales by HavePaidOrder.
                  if (app.paystatus == 1)
                  {
                    if (CommBusiness.GetScanSaveTableFlag() == "0" && app.tableid != Constants.TakeOutTable && (app.tableid != Constants.UberTable && CommBusiness.systemParam.StoreInfo.miniverflag != 1))
                      generated = this.FornowOrder(app);
                    else
                      generated = this.HavePaidOrder(app);
                  }
                  else if (app.paystatus == 0 && this.NoPaymentOrder(app, EnumTableStatus.ToBePay) != null)
                    generated = true;
                  // Looks the order up again by saleid among the entries still marked 0. If
                  // GetAllScanOrderList has swapped the list in the meantime, the entry in the
                  // current list is the one that gets updated.
                  app_sale_masterDto appSaleMasterDto;
                  lock (this.scanOrderLock)
                    appSaleMasterDto = this.scanOrderList.FirstOrDefault<app_sale_masterDto>(c =>
                   {
                     if (c.saleid == app.saleid)
                       return c.autogenedflag == 0;
                     return false;
                   });
                  if (appSaleMasterDto != null)
                  {
                    if (generated)
                    {
                      // Copies the status that the generation path wrote onto app (FornowOrder,
                      // HavePaidOrder and NoPaymentOrder set it to 2) onto the cached entry.
                      appSaleMasterDto.autogenedflag = 1;
                      appSaleMasterDto.orderstatus = app.orderstatus;
                      Log4NetService.NotesToFile("ProcessScanOrder 生成订单成功:" + app.billno);
                      if (this.RefreshScanOrderAction != null)
                        this.RefreshScanOrderAction();
                    }
                    else
                    {
                      // Marked -1 so the filter at the top of the loop leaves it out from now on.
                      appSaleMasterDto.autogenedflag = -1;
                      Log4NetService.NotesToFile("ProcessScanOrder 生成订单失败:" + app.billno);
                    }
                  }
                  else
                    Log4NetService.NotesToFile("ProcessScanOrder 生成订单中:" + app.billno + "未找到上位机订单" + app.billno);
                  // Waits one second between orders but not after the last one. Example: three
                  // pending orders get two pauses.
                  if (processedCount != pendingOrders.Count)
                    Thread.Sleep(1000);
                }
              }
              catch (Exception ex)
              {
                // An exception ends only this order's attempt; its autogenedflag stays 0, so it is
                // tried again on the next pass.
                Log4NetService.NotesToFile("ProcessScanOrder " + app.billno + ex.ToString());
              }
            }
          }
        }
        // Poll interval between passes, applied whether or not anything was processed.
        Thread.Sleep(500);
      }
    }

    /// <summary>
    /// Runs only if DoWork ever returns; CancelAsync then sets the cancel request on the worker.
    /// </summary>
    private void ScanOrderWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      ((BackgroundWorker) sender).CancelAsync();
    }

    /// <summary>
    /// Turns a paid cloud order into a finished local sale (billtype 3). It builds the master,
    /// payway, detail and cook rows, reports ORDER_PAID unless the order is already in status 2,
    /// and saves through SaveOrder. It then records cloud and local print logs, prints tickets on a
    /// background task and checks stock warnings. It returns false only when the status update or
    /// the save fails; print and stock-warning failures still return true.
    /// </summary>
    public bool HavePaidOrder(app_sale_masterDto appsaleMaster)
    {
      Models.DBModels.t_sale_master saleMaster = DtoMapper.Convert<app_sale_masterDto, Models.DBModels.t_sale_master>(appsaleMaster);
      // The local sale gets a fresh till bill number, while the cloud bill number is kept in
      // mallbillid. getLocalBillCount relies on mallbillid to tell whether an order was already
      // saved.
      saleMaster.billno = CommBusiness.GetCurrentBillNo();
      saleMaster.mallbillid = appsaleMaster.billno;
      saleMaster.billdate = CommBusiness.GetDateTimeNow();
      saleMaster.billtype = 3;
      saleMaster.payment = appsaleMaster.rramt;
      saleMaster.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
      saleMaster.opername = CommBusiness.systemParam.SysUserModel.name;
      saleMaster.cashname = CommBusiness.systemParam.SysUserModel.name;
      saleMaster.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
      saleMaster.servername = CommBusiness.systemParam.SysUserModel.name;
      saleMaster.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
      saleMaster.retailamt = appsaleMaster.amt;
      saleMaster.machno = CommBusiness.MachNo;
      // The flow number is the default take code; a non-empty takecode replaces it and sets
      // tablenobyinput to 2.
      saleMaster.takecode = appsaleMaster.flowno;
      if (!string.IsNullOrWhiteSpace(appsaleMaster.takecode))
      {
        saleMaster.tablenobyinput = 2;
        saleMaster.takecode = appsaleMaster.takecode;
      }
      List<Models.DBModels.t_sale_detail> saleDetails = new List<Models.DBModels.t_sale_detail>();
      List<Models.DBModels.t_sale_cook> cookList = new List<Models.DBModels.t_sale_cook>();
      List<Models.DBModels.t_sale_payway> paywayList = new List<Models.DBModels.t_sale_payway>();
      // Each cloud payment becomes a local payway at rate 1 with clienttype "0", tied to this
      // sale. The payment's own billno is stored in both wxclientid and voucher.
      foreach (app_sale_paywayDto payInfo in appsaleMaster.payInfos)
      {
        Models.DBModels.t_sale_payway tSalePayway = DtoMapper.Convert<app_sale_paywayDto, Models.DBModels.t_sale_payway>(payInfo);
        tSalePayway.saleid = saleMaster.saleid;
        tSalePayway.rramt = payInfo.payamt;
        tSalePayway.rate = Decimal.One;
        tSalePayway.machno = CommBusiness.MachNo;
        tSalePayway.clienttype = "0";
        tSalePayway.vipnowmoney = payInfo.nowmoney;
        tSalePayway.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSalePayway.opername = CommBusiness.systemParam.SysUserModel.name;
        tSalePayway.createname = CommBusiness.systemParam.SysUserModel.name;
        tSalePayway.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSalePayway.wxtrade = payInfo.leshua_order_id;
        tSalePayway.terminalsn = payInfo.terminalsn;
        tSalePayway.wxclientid = payInfo.billno;
        tSalePayway.voucher = payInfo.billno;
        paywayList.Add(tSalePayway);
      }
      // Top-level items keep their own quantities. A missing discount becomes 100, which the code
      // uses as its default discount value.
      foreach (app_sale_detailDto detail in appsaleMaster.detail)
      {
        Models.DBModels.t_sale_detail tSaleDetail = DtoMapper.Convert<app_sale_detailDto, Models.DBModels.t_sale_detail>(detail);
        if (!detail.discount.HasValue)
          tSaleDetail.discount = new Decimal(100);
        tSaleDetail.saleid = saleMaster.saleid;
        tSaleDetail.billno = saleMaster.billno;
        tSaleDetail.productcode = detail.barcode;
        tSaleDetail.productname = detail.name;
        tSaleDetail.spec = detail.specname;
        tSaleDetail.specname = detail.specname;
        tSaleDetail.specid = detail.specid;
        tSaleDetail.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSaleDetail.opername = CommBusiness.systemParam.SysUserModel.name;
        tSaleDetail.createname = CommBusiness.systemParam.SysUserModel.name;
        tSaleDetail.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        saleDetails.Add(tSaleDetail);
        // Combo components are added as separate rows that point back to the combo via combid and
        // combproductid. Example: a component with qty 2 inside a combo ordered twice (qty 2) is
        // saved as 4.
        if (detail.combList != null)
        {
          foreach (app_sale_detailDto comb in detail.combList)
          {
            Models.DBModels.t_sale_detail combDetail = DtoMapper.Convert<app_sale_detailDto, Models.DBModels.t_sale_detail>(comb);
            if (!comb.discount.HasValue)
              combDetail.discount = new Decimal(100);
            combDetail.saleid = saleMaster.saleid;
            combDetail.billno = saleMaster.billno;
            combDetail.productcode = comb.barcode;
            combDetail.productname = comb.name;
            combDetail.combid = detail.combid;
            combDetail.combproductid = detail.productid;
            combDetail.qty = combDetail.qty * detail.qty;
            // Component cook options only feed the cook text; unlike the top-level ones, they are
            // not added to cookList as cook rows.
            List<t_sale_cook_tmpDto> combCookList = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(comb.cookList);
            combDetail.cooktext = this.saleDetailTmpBusi.GetCookDesc(combCookList);
            saleDetails.Add(combDetail);
          }
        }
        // Each top-level cook option gets the sale id and its own primary id before conversion,
        // and the combined description is written onto the detail row.
        if (detail.cookList != null)
        {
          List<t_sale_cook_tmpDto> detailCookList = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(detail.cookList);
          foreach (t_sale_cook_tmpDto cook in detailCookList)
          {
            cook.saleid = saleMaster.saleid;
            cook.cookonlyid = CommBusiness.GetPrimaryID();
            Models.DBModels.t_sale_cook tSaleCook = DtoMapper.Convert<t_sale_cook_tmpDto, Models.DBModels.t_sale_cook>(cook);
            cookList.Add(tSaleCook);
          }
          tSaleDetail.cooktext = this.saleDetailTmpBusi.GetCookDesc(detailCookList);
        }
      }
      // Orders already in status 2 skip the remote update. This update runs before the local save,
      // so if SaveOrder then fails, the cloud order already reads ORDER_PAID.
      if (appsaleMaster.orderstatus != 2)
      {
        BusinessResult statusResult = this.apiSaleMasterTmpBusi.UpdateOrderStatus(appsaleMaster.billno, "ORDER_PAID");
        if (!statusResult.Success)
        {
          Log4NetService.NotesToFile(string.Format("HavaPaidOrder<UpdateOrderStatus>: {0}", statusResult.Message));
          return false;
        }
      }
      // A false result stops the method before anything is printed or orderstatus is changed.
      if (!this.saleMasterBusi.SaveOrder(saleMaster, saleDetails, paywayList, null, cookList, 1))
      {
        Log4NetService.NotesToFile("HavaPaidOrder SaveNoPaymentOrder");
        return false;
      }
      // Called right after a successful save, before printing, so the upload does not wait for the
      // tickets.
      UpSaleOrderBusiness.Run();
      // Status 2 is what the worker then copies onto the cached entry.
      appsaleMaster.orderstatus = 2;
      List<t_sale_detail_tmpDto> tmpDetailList = new List<t_sale_detail_tmpDto>();
      List<t_sale_paywayDto> paywayDtoList = new List<t_sale_paywayDto>();
      tableMasterTmpDto tableMasterTmpDto = new tableMasterTmpDto();
      // Rebuilds the saved rows as temporary DTOs for the print paths; failures here are only
      // logged and do not change the result.
      try
      {
        if (saleDetails != null)
        {
          foreach (Models.DBModels.t_sale_detail tSaleDetail in saleDetails)
            tmpDetailList.Add(DtoMapper.Convert<Models.DBModels.t_sale_detail, t_sale_detail_tmpDto>(tSaleDetail));
        }
        if (tmpDetailList != null)
        {
          foreach (t_sale_detail_tmpDto row in tmpDetailList)
          {
            // All rows are flagged for printing and labels so the print log and ticket paths
            // include every item.
            row.printflag = 1;
            row.labelflag = 1;
          }
        }
        if (saleMaster != null)
          tableMasterTmpDto.tmp = DtoMapper.Convert<Models.DBModels.t_sale_master, t_sale_master_tmpDto>(saleMaster);
        tableMasterTmpDto.tmp.psprice = appsaleMaster.psprice;
        tableMasterTmpDto.tmp.bagamt = appsaleMaster.bagamt;
        tableMasterTmpDto.tmp.remark = appsaleMaster.remark;
        tableMasterTmpDto.tmp.customername = appsaleMaster.customername;
        tableMasterTmpDto.tmp.tel = appsaleMaster.tel;
        tableMasterTmpDto.tmp.address = appsaleMaster.address;
        tableMasterTmpDto.tmp.takecode = appsaleMaster.takecode;
        tableMasterTmpDto.tableid = appsaleMaster.tableid;
        Log4NetService.NotesToFile("HavaPaidOrder,appsaleMaster.mealtype" + appsaleMaster.mealtype.ToString());
        tableMasterTmpDto.tmp.mealtype = appsaleMaster.mealtype;
        tableMasterTmpDto.tmp.billtype = 3;
        // Takes the area, code and name from the local table record. An unknown table falls back
        // to a fixed area id so the print model always has one.
        t_table_infoDto tableInfo = this.tableBusi.QueryTable(tableMasterTmpDto.tableid);
        if (tableInfo != null)
        {
          tableMasterTmpDto.areaid = tableInfo.areaid;
          tableMasterTmpDto.tmp.tablecode = tableInfo.code;
          tableMasterTmpDto.tmp.tablename = tableInfo.name;
        }
        else
          tableMasterTmpDto.areaid = "8096123452877821952";
        Log4NetService.NotesToFile("HavaPaidOrder,tableid " + tableMasterTmpDto.tableid + ",areaid " + tableMasterTmpDto.areaid);
        // The cloud print task is sent only when the till is online, but the local print log is
        // always saved.
        if (CommBusiness.systemParam.IsOnline && tableMasterTmpDto.tmp != null)
          this.apiPrintBusi.SendCloudPrintTask(tableMasterTmpDto.tmp, tmpDetailList, false);
        this.printServiceBusi.SavePrintLog(tableMasterTmpDto, tmpDetailList, false);
        Log4NetService.NotesToFile("HavaPaidOrder:detailList.Count=" + tmpDetailList?.Count<t_sale_detail_tmpDto>().ToString());
      }
      catch (Exception ex)
      {
        Log4NetService.NotesToFile("HavaPaidOrder SavePrintLog2 " + ex.Message);
      }
      try
      {
        Log4NetService.NotesToFile("HavaPaidOrder<PrintAllTicket1>");
        // The ticket printing runs on a thread-pool task. Exceptions thrown inside it are captured
        // by the task, so the empty catch here only covers starting it.
        Task.Run(() =>
       {
        // Nothing is printed when the order has no payways; only a log line is written.
        if (paywayList != null && paywayList.Count<Models.DBModels.t_sale_payway>() > 0)
        {
          foreach (Models.DBModels.t_sale_payway tSalePayway in paywayList)
            paywayDtoList.Add(DtoMapper.Convert<Models.DBModels.t_sale_payway, t_sale_paywayDto>(tSalePayway));
          // A kitchen ticket (type 15) is printed only when miniverflag is 2, the table is a real
          // dine-in table, and there are detail rows.
          if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打 && !string.IsNullOrWhiteSpace(tableMasterTmpDto.tmp.tableid) && (tableMasterTmpDto.tmp.tableid != Constants.TakeOutTable && tableMasterTmpDto.tmp.tableid != Constants.UberTable) && tmpDetailList != null && tmpDetailList.Count<t_sale_detail_tmpDto>() > 0)
          {
            object[] ticketArgs = new object[2]
            {
              tableMasterTmpDto.tmp,
              tmpDetailList
            };
            this.prnModelBusi.PrintAllTicketInfo(null, 15, null, null, ticketArgs, 0);
          }
          // Labels are built from a deep copy, so whatever PrintLabelInfo does to the items leaves
          // tmpDetailList unchanged for the receipt call below.
          List<t_sale_detail_tmpDto> labelList = ObjectCopierExtensions.DeepClone<List<t_sale_detail_tmpDto>>(tmpDetailList);
          // Rows with id 0 or below are left out, and so are the packing and delivery-fee
          // products, so they get no label.
          this.prnModelBusi.PrintLabelInfo(tableMasterTmpDto.tmp, labelList.Where<t_sale_detail_tmpDto>(c => c.id > 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList<t_sale_detail_tmpDto>());
          // The receipt print (type 2) also takes the payway list built at the top of this task.
          BusinessResult printResult = this.prnModelBusi.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, new object[3]
          {
            tableMasterTmpDto.tmp,
            tmpDetailList,
            paywayDtoList
          }, 0);
          if (printResult.Success)
            return;
          Log4NetService.NotesToFile("HavaPaidOrder PrintAllTicketInfo Message:" + printResult.Message);
        }
        else
          Log4NetService.NotesToFile("HavaPaidOrder PrintAllTicketInfo 无支付方式");
       });
      }
      catch
      {
      }
      List<t_productwarn_detail_tmpDto> _productwarndetaildtoList = new List<t_productwarn_detail_tmpDto>();
      // Stock warnings are checked only for rows with a positive id. The result is applied on a
      // separate task, and a failed check is logged without failing the order.
      BusinessResult warnResult = this.productWarnBusi.JudgeOrderProductWarnDetail(tmpDetailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>(), false);
      if (warnResult.Success)
      {
        if (warnResult.Data != null)
        {
          // The lambda reads warnResult after this method has returned, so the replacement
          // may finish later than the caller expects.
          Task.Run(() =>
         {
          _productwarndetaildtoList = (List<t_productwarn_detail_tmpDto>) warnResult.Data;
          this.productWarnBusi.ReplaceProductWarnListEntrance(_productwarndetaildtoList.ToList<t_productwarn_detail_tmpDto>(), false);
         });
        }
      }
      else
      {
        Log4NetService.NotesToFile("ProductWarnDetailEntrance " + warnResult.Message);
        return true;
      }
      return true;
    }

    /// <summary>
    /// Builds the same table header that HavePaidOrder prints from, without saving anything, for
    /// reprinting. It takes a fresh bill number from CommBusiness, and area, code and name are left
    /// unset because no table lookup is made.
    /// </summary>
    public tableMasterTmpDto GetTableMasterTmpDto(app_sale_masterDto appsaleMaster)
    {
      tableMasterTmpDto tableMasterTmpDto = new tableMasterTmpDto();
      Models.DBModels.t_sale_master saleMaster = DtoMapper.Convert<app_sale_masterDto, Models.DBModels.t_sale_master>(appsaleMaster);
      saleMaster.billno = CommBusiness.GetCurrentBillNo();
      saleMaster.mallbillid = appsaleMaster.billno;
      saleMaster.billdate = CommBusiness.GetDateTimeNow();
      saleMaster.billtype = 3;
      saleMaster.payment = appsaleMaster.rramt;
      saleMaster.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
      saleMaster.opername = CommBusiness.systemParam.SysUserModel.name;
      saleMaster.cashname = CommBusiness.systemParam.SysUserModel.name;
      saleMaster.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
      saleMaster.servername = CommBusiness.systemParam.SysUserModel.name;
      saleMaster.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
      saleMaster.retailamt = appsaleMaster.amt;
      saleMaster.machno = CommBusiness.MachNo;
      saleMaster.takecode = appsaleMaster.flowno;
      if (!string.IsNullOrWhiteSpace(appsaleMaster.takecode))
      {
        saleMaster.tablenobyinput = 2;
        saleMaster.takecode = appsaleMaster.takecode;
      }
      if (saleMaster != null)
        tableMasterTmpDto.tmp = DtoMapper.Convert<Models.DBModels.t_sale_master, t_sale_master_tmpDto>(saleMaster);
      tableMasterTmpDto.tmp.psprice = appsaleMaster.psprice;
      tableMasterTmpDto.tmp.bagamt = appsaleMaster.bagamt;
      tableMasterTmpDto.tmp.remark = appsaleMaster.remark;
      tableMasterTmpDto.tmp.customername = appsaleMaster.customername;
      tableMasterTmpDto.tmp.tel = appsaleMaster.tel;
      tableMasterTmpDto.tmp.address = appsaleMaster.address;
      tableMasterTmpDto.tmp.takecode = appsaleMaster.takecode;
      tableMasterTmpDto.tableid = appsaleMaster.tableid;
      tableMasterTmpDto.tmp.mealtype = appsaleMaster.mealtype;
      tableMasterTmpDto.tmp.billtype = 3;
      return tableMasterTmpDto;
    }

    /// <summary>
    /// Maps only the top-level items for reprinting; combo components and cook text are not added,
    /// so a reprint lists fewer rows than the original tickets.
    /// </summary>
    public List<t_sale_detail_tmpDto> GetSaleDetail(app_sale_masterDto appsaleMaster)
    {
      List<t_sale_detail_tmpDto> saleDetailList = new List<t_sale_detail_tmpDto>();
      foreach (app_sale_detailDto detail in appsaleMaster.detail)
      {
        t_sale_detail_tmpDto tSaleDetailTmpDto = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(detail);
        if (!detail.discount.HasValue)
          tSaleDetailTmpDto.discount = new Decimal(100);
        tSaleDetailTmpDto.productcode = detail.barcode;
        tSaleDetailTmpDto.productname = detail.name;
        tSaleDetailTmpDto.spec = detail.specname;
        tSaleDetailTmpDto.specname = detail.specname;
        tSaleDetailTmpDto.specid = detail.specid;
        tSaleDetailTmpDto.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSaleDetailTmpDto.opername = CommBusiness.systemParam.SysUserModel.name;
        tSaleDetailTmpDto.createname = CommBusiness.systemParam.SysUserModel.name;
        tSaleDetailTmpDto.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        saleDetailList.Add(tSaleDetailTmpDto);
      }
      return saleDetailList;
    }

    /// <summary>
    /// Same mapping as the payway loop in HavePaidOrder, except that saleid and voucher are not
    /// set.
    /// </summary>
    public List<t_sale_paywayDto> GetSalePaywayInfo(app_sale_masterDto appsaleMaster)
    {
      List<t_sale_paywayDto> dtoList = new List<t_sale_paywayDto>();
      foreach (app_sale_paywayDto payInfo in appsaleMaster.payInfos)
      {
        t_sale_paywayDto tSalePaywayDto = DtoMapper.Convert<app_sale_paywayDto, t_sale_paywayDto>(payInfo);
        tSalePaywayDto.rramt = payInfo.payamt;
        tSalePaywayDto.rate = Decimal.One;
        tSalePaywayDto.machno = CommBusiness.MachNo;
        tSalePaywayDto.clienttype = "0";
        tSalePaywayDto.vipnowmoney = payInfo.nowmoney;
        tSalePaywayDto.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSalePaywayDto.opername = CommBusiness.systemParam.SysUserModel.name;
        tSalePaywayDto.createname = CommBusiness.systemParam.SysUserModel.name;
        tSalePaywayDto.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSalePaywayDto.wxtrade = payInfo.leshua_order_id;
        tSalePaywayDto.terminalsn = payInfo.terminalsn;
        tSalePaywayDto.wxclientid = payInfo.billno;
        dtoList.Add(tSalePaywayDto);
      }
      return dtoList;
    }

    /// <summary>
    /// Reprints an order from the cloud data alone. The kitchen ticket follows the same conditions
    /// as the automatic paths and is skipped while TableWaitClearStatus is "0". The receipt is
    /// printed only if a local sale exists for this cloud bill number.
    /// </summary>
    public void ReprintPrintScanOrder(app_sale_masterDto appsaleMaster)
    {
      tableMasterTmpDto tableMasterTmpDto = this.GetTableMasterTmpDto(appsaleMaster);
      List<t_sale_paywayDto> salePaywayInfo = this.GetSalePaywayInfo(appsaleMaster);
      List<t_sale_detail_tmpDto> saleDetail = this.GetSaleDetail(appsaleMaster);
      if (CommBusiness.tableParam.TableWaitClearStatus == "0")
      {
        Log4NetService.NotesToFile("打印厨打时,如果桌次状态:待清台,则默认不打印厨打");
      }
      else if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打 && !string.IsNullOrWhiteSpace(tableMasterTmpDto.tmp.tableid) && (tableMasterTmpDto.tmp.tableid != Constants.TakeOutTable && tableMasterTmpDto.tmp.tableid != Constants.UberTable) && saleDetail != null && saleDetail.Count<t_sale_detail_tmpDto>() > 0)
      {
        object[] ticketArgs = new object[2]
        {
          tableMasterTmpDto.tmp,
          saleDetail
        };
        this.prnModelBusi.PrintAllTicketInfo(null, 15, null, null, ticketArgs, 0);
      }
      // Orders never saved locally get no receipt reprint; the method returns quietly.
      if (!this.saleMasterBusi.IsExistRCOrder(appsaleMaster.billno))
        return;
      PrnSendModel prnSendModel = new PrnSendModel();
      // TicketRePrint marks the receipt as a reprint to the print model.
      prnSendModel.TicketRePrint = true;
      object[] receiptArgs = new object[3]
      {
        tableMasterTmpDto.tmp,
        saleDetail,
        salePaywayInfo
      };
      BusinessResult printResult = this.prnModelBusi.PrintAllTicketInfo(prnSendModel, (int)EnumTicketType.Checkout, null, null, receiptArgs, 0);
      if (printResult.Success)
        return;
      Log4NetService.NotesToFile("PrintTicket message：" + printResult.Message);
    }

    /// <summary>
    /// Adds an unpaid order to its table. A table in status 0 is opened with the new items in
    /// tablestatus. On a table that is already open, the items are appended as a new round with the
    /// totals recalculated and the status reported as ORDER_COOKED. Returns the table header on
    /// success, or null when the lookup, save or status update fails.
    /// </summary>
    public tableMasterTmpDto NoPaymentOrder(
      app_sale_masterDto appsaleMaster,
      EnumTableStatus tablestatus)
    {
      // The result's ArrayData is read as an object array: index 0 holds the table's current
      // master and index 1 its current detail rows.
      BusinessResult detailListByTableid = this.hostTableDetailTmpBusi.GetDetailListByTableid(appsaleMaster.tableid);
      if (!detailListByTableid.Success)
      {
        Log4NetService.NotesToFile("NoPaymentOrder.GetDetailListByTableid " + detailListByTableid.Message);
        return null;
      }
      tableMasterTmpDto tableMasterTmpDto = new tableMasterTmpDto();
      List<t_sale_detail_tmpDto> detailList = new List<t_sale_detail_tmpDto>();
      // Fills tableMasterTmpDto.tmp and detailList from the cloud order and the table's current
      // master.
      this.FillTableMaster(appsaleMaster, detailListByTableid, tableMasterTmpDto, detailList);
      // Status 0 means the table has no open order, so it is opened with this order's items.
      if (tableMasterTmpDto.tmp.tablestatus == EnumTableStatus.Free)
      {
        Log4NetService.NotesToFile("NoPaymentOrder 桌次状态:" + tableMasterTmpDto.tmp.tablename + "已清台,更新为已点菜");
        tableMasterTmpDto.tmp.machno = CommBusiness.MachNo;
        // The table name is kept and written back after TableOpeFullOrderDishes, so the log lines
        // and tickets below show the name from the cloud order.
        string tablename = tableMasterTmpDto.tmp.tablename;
        BusinessResult openResult = this.hostTableMasterTmpBusi.TableOpeFullOrderDishes(tableMasterTmpDto, detailList, tablestatus, true);
        if (!openResult.Success)
        {
          Log4NetService.NotesToFile("[NoPaymentOrder] " + tableMasterTmpDto.tmp.tablename + " " + openResult.Message);
          return null;
        }
        tableMasterTmpDto.tmp.billtype = 3;
        if (appsaleMaster != null)
          tableMasterTmpDto.tmp.mealtype = appsaleMaster.mealtype;
        tableMasterTmpDto.tmp.tablename = tablename;
        // A newly opened table reports ORDER_ACCEPTED, while the append branch below reports
        // ORDER_COOKED. A failure here returns null after the table has already been saved
        // locally.
        BusinessResult statusResult = this.apiSaleMasterTmpBusi.UpdateOrderStatus(appsaleMaster.billno, "ORDER_ACCEPTED");
        if (!statusResult.Success)
        {
          Log4NetService.NotesToFile("UpdateOrderStatus " + statusResult.Message);
          return null;
        }
        try
        {
          if (CommBusiness.systemParam.IsOnline && tableMasterTmpDto.tmp != null)
            this.apiPrintBusi.SendCloudPrintTask(tableMasterTmpDto.tmp, detailList, false);
          // Both the print log and the tickets include only rows with a positive id.
          this.printServiceBusi.SavePrintLog(tableMasterTmpDto, detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>(), false);
          Log4NetService.NotesToFile("NoPaymentOrder SavePrintLog:detailList.Count=" + detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>().Count.ToString());
          // Kitchen ticket and labels are printed on a background task, under the same dine-in
          // table and miniverflag checks as in HavePaidOrder.
          Task.Run(() =>
         {
          if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打 && !string.IsNullOrWhiteSpace(tableMasterTmpDto.tmp.tableid) && (tableMasterTmpDto.tmp.tableid != Constants.TakeOutTable && tableMasterTmpDto.tmp.tableid != Constants.UberTable))
          {
           List<t_sale_detail_tmpDto> printRows = detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>();
           if (printRows != null && printRows.Count<t_sale_detail_tmpDto>() > 0)
           {
            object[] ticketArgs = new object[2]
            {
             tableMasterTmpDto.tmp,
             printRows
            };
            this.prnModelBusi.PrintAllTicketInfo(null, 15, null, null, ticketArgs, 0);
           }
          }
          this.prnModelBusi.PrintLabelInfo(tableMasterTmpDto.tmp, detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList<t_sale_detail_tmpDto>());
         });
        }
        catch
        {
        }
      }
      else
      {
        // Existing rows come from index 1 of the lookup; a missing array or entry becomes an empty
        // list, so GetMaxSeqNo and AddRange always get a list.
        List<t_sale_detail_tmpDto> tableDetailList = (detailListByTableid.ArrayData == null || detailListByTableid.ArrayData[1] == null ? null : detailListByTableid.ArrayData[1] as List<t_sale_detail_tmpDto>) ?? new List<t_sale_detail_tmpDto>();
        // Every new row gets the seq value from GetMaxSeqNo. The filters below that use seq >= max
        // then pick this round's rows (and any existing rows at or above that value) for printing.
        int max = this.saleDetailTmpBusi.GetMaxSeqNo(tableDetailList);
        detailList.ForEach(c => c.seq = max);
        tableDetailList.AddRange(detailList);
        // MasterCalc recomputes the master from the full list of old and new rows, so the totals
        // cover the whole table and not only this order.
        this.saleMasterTmpBusi.MasterCalc(tableMasterTmpDto, tableDetailList, false);
        // Both print flags are set on the master before it is saved, along with billtype 3 and the
        // meal type.
        tableMasterTmpDto.tmp.printcpdflag = 1;
        tableMasterTmpDto.tmp.printkdflag = 1;
        tableMasterTmpDto.tmp.billtype = 3;
        if (appsaleMaster != null)
          tableMasterTmpDto.tmp.mealtype = appsaleMaster.mealtype;
        // On failure nothing has been reported to the cloud yet, so the method returns null and
        // the order stays pending remotely.
        BusinessResult saveResult = this.hostTableMasterTmpBusi.upSaleMasterTmp(tableMasterTmpDto, tableDetailList, false);
        if (!saveResult.Success)
        {
          Log4NetService.NotesToFile("NoPaymentOrder " + tableMasterTmpDto.tmp.tablename + " " + saveResult.Message);
          return null;
        }
        BusinessResult statusResult = this.apiSaleMasterTmpBusi.UpdateOrderStatus(appsaleMaster.billno, "ORDER_COOKED");
        if (!statusResult.Success)
        {
          Log4NetService.NotesToFile("UpdateOrderStatus " + statusResult.Message);
          return null;
        }
        try
        {
          if (CommBusiness.systemParam.IsOnline && tableMasterTmpDto.tmp != null)
            this.apiPrintBusi.SendCloudPrintTask(tableMasterTmpDto.tmp, tableDetailList, false);
          // Only rows of this round are logged and printed, so items the table ordered earlier are
          // not sent to the kitchen again.
          this.printServiceBusi.SavePrintLog(tableMasterTmpDto, tableDetailList.Where<t_sale_detail_tmpDto>(c => c.id > 0 && c.seq >= max).ToList<t_sale_detail_tmpDto>(), false);
          Log4NetService.NotesToFile("NoPaymentOrder SavePrintLog:detailList.Count=" + tableDetailList.Where<t_sale_detail_tmpDto>(c => c.id > 0 && c.seq >= max).ToList<t_sale_detail_tmpDto>().Count.ToString());
          Task.Run(() =>
         {
          if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打 && !string.IsNullOrWhiteSpace(tableMasterTmpDto.tmp.tableid) && (tableMasterTmpDto.tmp.tableid != Constants.TakeOutTable && tableMasterTmpDto.tmp.tableid != Constants.UberTable))
          {
           List<t_sale_detail_tmpDto> printRows = tableDetailList.Where<t_sale_detail_tmpDto>(c => c.id > 0 && c.seq >= max).ToList<t_sale_detail_tmpDto>();
           if (printRows != null && printRows.Count > 0)
           {
            object[] ticketArgs = new object[2]
            {
             tableMasterTmpDto.tmp,
             printRows
            };
            this.prnModelBusi.PrintAllTicketInfo(null, 15, null, null, ticketArgs, 0);
           }
          }
          // Labels use the same round filter and also leave out the packing and delivery-fee
          // products.
          this.prnModelBusi.PrintLabelInfo(tableMasterTmpDto.tmp, tableDetailList.Where<t_sale_detail_tmpDto>(c =>
         {
           if (c.id > 0 && c.seq >= max && c.productid != Constants.packproductid)
             return c.productid != Constants.psproductid;
           return false;
         }).ToList<t_sale_detail_tmpDto>());
         });
        }
        catch
        {
        }
      }
      Log4NetService.NotesToFile("NoPaymentOrder<订单待接单(已收银,已落单的),直接接单之后订单状态变成待制作> 桌次状态:" + tableMasterTmpDto.tmp.tablename + "已餐完,更新为待买单");
      // Both branches reach here only after a successful save and status update; status 2 is
      // copied onto the cached entry by the caller.
      appsaleMaster.orderstatus = 2;
      Log4NetService.NotesToFile("NoPaymentOrder 桌次状态:" + tableMasterTmpDto.tmp.tablename + "保存成功");
      List<t_productwarn_detail_tmpDto> _productwarndetaildtoList = new List<t_productwarn_detail_tmpDto>();
      // The stock warning check covers only this order's new rows with a positive id; a failure is
      // logged but the header is still returned.
      BusinessResult warnResult = this.productWarnBusi.JudgeOrderProductWarnDetail(detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>(), false);
      if (warnResult.Success)
      {
        if (warnResult.Data != null)
        {
          Task.Run(() =>
         {
          _productwarndetaildtoList = (List<t_productwarn_detail_tmpDto>) warnResult.Data;
          this.productWarnBusi.ReplaceProductWarnListEntrance(_productwarndetaildtoList.ToList<t_productwarn_detail_tmpDto>(), false);
         });
        }
      }
      else
        Log4NetService.NotesToFile("ProductWarnDetailEntrance " + warnResult.Message);
      // Tells the table view to refresh after either branch.
      if (MsgBusiness.UpdateTableAction != null)
        MsgBusiness.UpdateTableAction();
      return tableMasterTmpDto;
    }

    /// <summary>
    /// Maps a cloud order onto a table header and detail rows. The master comes from index 0 of the
    /// lookup result, or is a new one holding the cloud saleid when there is no array. Detail rows
    /// are appended to the caller's list, including combo components with multiplied quantities,
    /// and every row is flagged for printing and labels.
    /// </summary>
    private void FillTableMaster(
      app_sale_masterDto appsaleMaster,
      BusinessResult dbres,
      tableMasterTmpDto tablemaster,
      List<t_sale_detail_tmpDto> detailList)
    {
      // The area comes from the local table record; an unknown table id gets the same fixed
      // fallback area id used in HavePaidOrder.
      tablemaster.person = appsaleMaster.personnum;
      tablemaster.tableid = appsaleMaster.tableid;
      t_table_infoDto tableInfo = this.tableBusi.QueryTable(tablemaster.tableid);
      if (tableInfo != null)
        tablemaster.areaid = tableInfo.areaid;
      else
        tablemaster.areaid = "8096123452877821952";
      tablemaster.tmp.saleid = appsaleMaster.saleid;
      // With no array data, a new master is created and only the saleid comes from the cloud.
      // Otherwise the existing master is reused and its fields are overwritten below, keeping its
      // own saleid.
      if (dbres.ArrayData == null)
      {
        tablemaster.tmp = new t_sale_master_tmpDto();
        tablemaster.tmp.saleid = appsaleMaster.saleid;
      }
      else
        tablemaster.tmp = dbres.ArrayData[0] as t_sale_master_tmpDto;
      tablemaster.tmp.personnum = appsaleMaster.personnum;
      tablemaster.tmp.person = appsaleMaster.personnum;
      tablemaster.tmp.tablecode = appsaleMaster.tablecode;
      tablemaster.code = appsaleMaster.tablecode;
      // retailamt and amt are set to this order's amount only; on an open table, the later
      // MasterCalc call in the callers recomputes the totals.
      tablemaster.tmp.retailamt = appsaleMaster.amt;
      tablemaster.tmp.amt = appsaleMaster.amt;
      tablemaster.tmp.billtype = 3;
      tablemaster.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid;
      tablemaster.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
      tablemaster.tmp.deliverfee = appsaleMaster.psprice;
      tablemaster.tmp.machno = CommBusiness.MachNo;
      tablemaster.tmp.mallbillid = appsaleMaster.billno;
      tablemaster.tmp.sid = appsaleMaster.sid;
      tablemaster.tmp.spid = appsaleMaster.spid;
      tablemaster.tmp.vipid = appsaleMaster.vipid;
      tablemaster.tmp.billdate = CommBusiness.GetNow();
      tablemaster.tmp.remark = appsaleMaster.remark;
      tablemaster.tmp.vipmobile = appsaleMaster.vipmobile;
      tablemaster.tmp.vipname = appsaleMaster.vipname;
      tablemaster.tmp.vipno = appsaleMaster.vipno;
      tablemaster.tmp.tablename = appsaleMaster.tablename;
      tablemaster.name = appsaleMaster.tablename;
      tablemaster.tmp.takecode = appsaleMaster.takecode;
      tablemaster.tmp.mealtype = appsaleMaster.mealtype;
      tablemaster.tmp.onlinecode = appsaleMaster.onlinecode;
      // createtime becomes paytime through DateTime.Parse, which throws on text it cannot read,
      // and that ends the caller's attempt.
      if (!string.IsNullOrWhiteSpace(appsaleMaster.createtime))
        tablemaster.tmp.paytime = DateTime.Parse(appsaleMaster.createtime);
      foreach (app_sale_detailDto detail in appsaleMaster.detail)
      {
        t_sale_detail_tmpDto tSaleDetailTmpDto = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(detail);
        if (!detail.discount.HasValue)
          tSaleDetailTmpDto.discount = new Decimal(100);
        // Rows take the saleid of the master chosen above, so on an open table they join the
        // existing sale.
        tSaleDetailTmpDto.saleid = tablemaster.tmp.saleid;
        tSaleDetailTmpDto.productcode = detail.barcode;
        tSaleDetailTmpDto.productname = detail.name;
        tSaleDetailTmpDto.spec = detail.specname;
        tSaleDetailTmpDto.specname = detail.specname;
        tSaleDetailTmpDto.specid = detail.specid;
        if (detail.cookList != null)
        {
          List<t_sale_cook_tmpDto> cooklist = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(detail.cookList);
          foreach (t_sale_cook_tmpDto cook in cooklist)
          {
            cook.saleid = tablemaster.tmp.saleid;
            // Each top-level cook option gets its own primary id; component cook options below get
            // only the saleid.
            cook.cookonlyid = CommBusiness.GetPrimaryID();
          }
          tSaleDetailTmpDto.cooklist = cooklist;
          tSaleDetailTmpDto.cooktext = this.saleDetailTmpBusi.GetCookDesc(cooklist);
        }
        detailList.Add(tSaleDetailTmpDto);
        if (detail.combList != null)
        {
          foreach (app_sale_detailDto comb in detail.combList)
          {
            t_sale_detail_tmpDto combDetail = DtoMapper.Convert<app_sale_detailDto, t_sale_detail_tmpDto>(comb);
            if (!comb.discount.HasValue)
              combDetail.discount = new Decimal(100);
            combDetail.saleid = tablemaster.tmp.saleid;
            combDetail.productcode = comb.barcode;
            combDetail.productname = comb.name;
            combDetail.combid = detail.combid;
            combDetail.combproductid = detail.productid;
            // Example: component qty 1 in a combo of qty 3 becomes 3.
            combDetail.qty = combDetail.qty * detail.qty;
            if (comb.cookList != null)
            {
              combDetail.cooklist = DtoMapper.Convert<List<app_sale_cookDto>, List<t_sale_cook_tmpDto>>(comb.cookList);
              combDetail.cooklist.ForEach(i => i.saleid = tablemaster.tmp.saleid);
              combDetail.cooktext = this.saleDetailTmpBusi.GetCookDesc(combDetail.cooklist);
            }
            detailList.Add(combDetail);
          }
        }
      }
      if (detailList == null)
        return;
      // Every row of this order is marked for kitchen printing and labels.
      foreach (t_sale_detail_tmpDto row in detailList)
      {
        row.printflag = 1;
        row.labelflag = 1;
      }
    }

    /// <summary>
    /// Handles a pushed message whose returnObject is one order as JSON. It plays the new-order
    /// sound, then adds the order to the front of the cache unless its saleid is already cached or
    /// a local sale already uses its bill number.
    /// </summary>
    public void Update(JObject obj)
    {
      string orderJson = "";
      if (obj["returnObject"] != null && !string.IsNullOrWhiteSpace(obj["returnObject"].ToString()))
        orderJson = obj["returnObject"].ToString();
      if (string.IsNullOrWhiteSpace(orderJson))
        return;
      // The sound plays before the duplicate checks, so a repeated push still plays it.
      PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewOrder);
      app_sale_masterDto sMaster = JsonConvert.DeserializeObject<app_sale_masterDto>(orderJson, ClientSynBusiness.JsonSeriSetting);
      // A message that does not parse to an order with a saleid is dropped.
      if (sMaster == null || string.IsNullOrWhiteSpace(sMaster.saleid))
        return;
      lock (this.scanOrderLock)
      {
        if (this.scanOrderList.FirstOrDefault<app_sale_masterDto>(c => c.saleid == sMaster.saleid) == null)
        {
          // An order already saved locally is not cached again, so the worker cannot generate it a
          // second time.
          if (this.getLocalBillCount(sMaster.billno) > 0)
          {
            Log4NetService.NotesToFile("扫码点单WebSocket推消息：" + sMaster.billno + "已生成本地订单");
            return;
          }
          this.scanOrderList.Insert(0, sMaster);
          return;
        }
      }
      Log4NetService.NotesToFile("扫码点单WebSocket推消息：" + sMaster.billno + "已存在,saleid:" + sMaster.saleid);
    }

    /// <summary>
    /// Counts local sales whose mallbillid equals the given cloud bill number in the current store.
    /// Single quotes in billno are doubled before being placed in the SQL text; a null billno is
    /// formatted as an empty string.
    /// </summary>
    public int getLocalBillCount(string billno)
    {
      object billCount = DbHelper.ExecuteScalar(string.Format("select COUNT(*) from t_sale_master where mallbillid='{0}' and sid='{1}'", billno?.Replace("'", "''"), CommBusiness.GetSID()));
      if (billCount != null)
        return Convert.ToInt32(billCount);
      return 0;
    }

    /// <summary>
    /// Fetches the store's orders in status 1 from the cloud and adds those whose saleid is not yet
    /// cached to the front of the list. Success means the server answered with success; Data holds
    /// the fetched page, not the merged cache.
    /// </summary>
    public BusinessResult GetUnFinishOrder()
    {
      bool success = false;
      string message = "";
      // The cache size is taken before merging, so the sound plays only when at least one new
      // order was added.
      int count = this.scanOrderList.Count;
      List<app_sale_masterDto> appSaleMasterDtoList = null;
      try
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("sid", CommBusiness.GetSID().ToString());
        dictionary.Add("spid", CommBusiness.GetSPID().ToString());
        dictionary.Add("orderstatus", "1");
        // Passes 10 as the request's timeout argument.
        string requestResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/isv/boh/api/app/fm/order/list", dictionary, 10);
        if (!string.IsNullOrWhiteSpace(requestResult))
        {
          JObject jobject = (JObject) JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
          if (ClientSynBusiness.isSuccess(jobject))
          {
            success = true;
            if (jobject["returnObject"] != null && !string.IsNullOrWhiteSpace(jobject["returnObject"].ToString()) && jobject["returnObject"]["pageList"] != null && !string.IsNullOrWhiteSpace(jobject["returnObject"]["pageList"].ToString()))
            {
              appSaleMasterDtoList = JsonConvert.DeserializeObject<List<app_sale_masterDto>>(jobject["returnObject"]["pageList"].ToString());
              if (appSaleMasterDtoList != null && appSaleMasterDtoList.Count > 0)
              {
                using (List<app_sale_masterDto>.Enumerator enumerator = appSaleMasterDtoList.GetEnumerator())
                {
                  while (enumerator.MoveNext())
                  {
                    app_sale_masterDto current = enumerator.Current;
                    // Merging by saleid keeps orders already cached, together with their
                    // autogenedflag, and does not overwrite them with the server copy.
                    lock (this.scanOrderLock)
                    {
                      if (!this.scanOrderList.Any<app_sale_masterDto>(c => c.saleid == current.saleid))
                        this.scanOrderList.Insert(0, current);
                    }
                  }
                }
                if (this.scanOrderList.Count > count)
                  PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewOrder);
              }
            }
          }
          else
            message = jobject["returnMsg"].ToString();
        }
      }
      catch (Exception ex)
      {
        message = ex.Message;
        Log4NetService.NotesToFile("GetUnFinishOrder " + ex.ToString());
      }
      return new BusinessResult(success, message, appSaleMasterDtoList);
    }

    /// <summary>
    /// Fetches table orders paid through scan-code payment and settles each one that is not already
    /// PAID. When the scan-save-table flag is "0", the payment is recorded on the open table and
    /// the table is moved to pre-paid. Otherwise a finished sale is saved, a receipt is printed
    /// when there are payways, and the table is cleared or set to wait for clearing.
    /// </summary>
    public void SaveSanCodePaySaleMaster()
    {
      BusinessResult scanCodePaySaleMaster = this.GetSanCodePaySaleMaster();
      if (!scanCodePaySaleMaster.Success)
      {
        Log4NetService.NotesToFile(scanCodePaySaleMaster.Message);
      }
      else
      {
        List<tableMasterTmpDto> dataList = scanCodePaySaleMaster.Data as List<tableMasterTmpDto>;
        if (dataList == null || dataList.Count == 0)
          return;
        foreach (tableMasterTmpDto dto in dataList)
        {
          int prePaid;
          if (dto.tmp != null)
          {
            // prePaid becomes 1 only when the master's tablestatus is PrePaid; masters already PrePaid are
            // skipped.
            EnumTableStatus? tablestatus = dto.tmp.tablestatus;
            EnumTableStatus enumTableStatus = EnumTableStatus.PrePaid;
            prePaid = tablestatus.GetValueOrDefault() == enumTableStatus & tablestatus.HasValue ? 1 : 0;
          }
          else
            prePaid = 0;
          if (prePaid == 0)
          {
            // The table ids and code are copied from the master so the table operations below find
            // the right table.
            dto.newtableid = dto.tmp.tableid;
            dto.tableid = dto.tmp.tableid;
            dto.code = dto.tmp.tablecode;
            if (CommBusiness.GetScanSaveTableFlag() == "0")
            {
              // One new fornowid is given to all rows that do not have one yet. Rows that already
              // have a fornowid keep it and are not passed with this payment.
              string fornowId = CommBusiness.GetVarcharPrimaryID();
              List<t_sale_detail_tmpDto> newRows = dto.tmp.detailList.Where<t_sale_detail_tmpDto>(c => string.IsNullOrWhiteSpace(c.fornowid)).ToList<t_sale_detail_tmpDto>() ?? new List<t_sale_detail_tmpDto>();
              newRows.ForEach(i => i.fornowid = fornowId);
              BusinessResult fornowResult = this.payBusi.SavePayawyFornow(dto.tmp, fornowId, newRows, new ObservableCollection<t_sale_paywayDto>(dto.payways));
              // The table is moved to pre-paid after the payment has been recorded; a failed save
              // is logged and the table is skipped.
              if (!fornowResult.Success)
              {
                Log4NetService.NotesToFile("SavePayawyFornow SaveSanCodePaySaleMaster：" + fornowResult.Message);
                continue;
              }
              this.hostTableMasterTmpBusi.TableToBePrePaid(dto);
              Task.Run(() =>
             {
              // Kitchen printing (type 1) happens only when SCAN_ORDER_DADIFLAG is "1", and it
              // runs on a background task.
              if (CommBusiness.GetParameterValue("SCAN_ORDER_DADIFLAG", "") == "1")
              {
               object[] printArgs = new object[3]
               {
                dto.tmp,
                dto.tmp.detailList,
                dto.payways
               };
               BusinessResult printResult = this.prnModelBusi.PrintAllTicketInfo(null, 1, null, null, printArgs, 0);
               if (printResult.Success)
                return;
               Log4NetService.NotesToFile("开启扫码点单自动打单 打印厨打信息不成功：" + printResult.Message);
              }
             });
            }
            else
            {
              // The sale gets a fresh till bill number, which is also written back to dto.tmp so
              // the receipt shows it, along with the current time and the table code as tableno.
              Models.DBModels.t_sale_master saleMaster = DtoMapper.Convert<t_sale_master_tmpDto, Models.DBModels.t_sale_master>(dto.tmp);
              saleMaster.billno = CommBusiness.GetCurrentBillNo();
              saleMaster.billdate = DateTime.Now;
              saleMaster.tableno = dto.tmp.tablecode;
              dto.tmp.billno = saleMaster.billno;
              List<Models.DBModels.t_sale_detail> saleDetails = DtoMapper.Convert<t_sale_detail_tmpDto, Models.DBModels.t_sale_detail>(dto.tmp.detailList);
              List<Models.DBModels.t_sale_payway> paywayList = DtoMapper.Convert<t_sale_paywayDto, Models.DBModels.t_sale_payway>(dto.payways);
              List<Models.DBModels.t_sale_cook> cookList = new List<Models.DBModels.t_sale_cook>();
              foreach (t_sale_detail_tmpDto detail in dto.tmp.detailList)
              {
                // Cook rows are collected from every detail's cook list; details whose conversion
                // gives null add nothing.
                List<Models.DBModels.t_sale_cook> detailCookList = DtoMapper.Convert<t_sale_cook_tmpDto, Models.DBModels.t_sale_cook>(detail.cooklist);
                if (detailCookList != null)
                  cookList.AddRange(detailCookList);
              }
              // SaveOrder is called here with 2 as its last argument, where HavePaidOrder passes
              // 1. A failed save is logged and the bill is skipped, so its table is not cleared.
              if (!this.saleMasterBusi.SaveOrder(saleMaster, saleDetails, paywayList, null, cookList, 2))
              {
                Log4NetService.NotesToFile(string.Format("SaveOrder SaveSanCodePaySaleMaster：billno={0},saleid={1}", saleMaster.billno, saleMaster.saleid));
                continue;
              }
              else if (dto.payways.Count<t_sale_paywayDto>() > 0)
              {
                Log4NetService.NotesToFile("扫码点单自动结账 自动打印结账单开始");
                object[] printArgs = new object[3]
                {
                  dto.tmp,
                  dto.tmp.detailList,
                  dto.payways
                };
                BusinessResult printResult = this.prnModelBusi.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, printArgs, 0);
                if (!printResult.Success)
                  Log4NetService.NotesToFile("扫码点单自动结账 自动打印结账单 打印失败：" + printResult.Message);
              }
              // Runs after every successful save in this branch.
              UpSaleOrderBusiness.Run();
              dto.newtableid = dto.tmp.tableid;
              dto.tableid = dto.tmp.tableid;
              dto.code = dto.tmp.tablecode;
              // TableWaitClearStatus "0" leaves the table waiting to be cleared; any other value
              // clears it at once.
              if (CommBusiness.tableParam.TableWaitClearStatus == "0")
                this.hostTableMasterTmpBusi.TableToBeClear(dto, true);
              else
                this.hostTableMasterTmpBusi.TableClear(dto, true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Asks the cloud for scan-code-paid table orders. It returns success with an empty list when
    /// returnCode is "200" but orderList is missing, and false with returnMsg when the server
    /// reports a failure.
    /// </summary>
    public BusinessResult GetSanCodePaySaleMaster()
    {
      bool success = false;
      List<tableMasterTmpDto> tableMasterTmpDtoList = new List<tableMasterTmpDto>();
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("sid", CommBusiness.GetSID().ToString());
      dictionary.Add("spid", CommBusiness.GetSPID().ToString());
      JObject jobject = (JObject) JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/isv/boh/api/app/fm/order/getOrderBySanCodePay", dictionary, 0), ClientSynBusiness.JsonSeriSetting);
      if (jobject != null && jobject["returnCode"].ToString() == "200" && jobject["returnObject"] != null)
      {
        success = true;
        if (jobject["returnObject"]["orderList"] != null)
          tableMasterTmpDtoList = JsonConvert.DeserializeObject<List<tableMasterTmpDto>>(jobject["returnObject"]["orderList"].ToString());
        return new BusinessResult(success, "", tableMasterTmpDtoList);
      }
      if (jobject != null && jobject["returnMsg"] != null)
      {
        string message = jobject["returnMsg"].ToString();
        return new BusinessResult(success, message);
      }
      // Reached when the reply has neither a success code nor a returnMsg; the result's state then
      // depends on BusinessResult's default constructor.
      return new BusinessResult();
    }

    /// <summary>
    /// Queries one page of orders by status, meal type and time range. A non-empty page replaces
    /// the whole scanOrderList, so the worker and GetStatusNums then see only that page. The result
    /// carries total, pages and the page's orders.
    /// </summary>
    public BusinessResult GetAllScanOrderList(
      string orderstatus,
      DateTime starttime,
      DateTime endtime,
      int page,
      int pagesize,
      string mealtype)
    {
      string message = "";
      try
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // An empty status or meal type is left out of the request entirely.
        if (!string.IsNullOrWhiteSpace(orderstatus))
          dictionary.Add("billstatus", orderstatus);
        if (!string.IsNullOrWhiteSpace(mealtype))
          dictionary.Add("mealtype", mealtype);
        // Times are sent as 24-hour text, e.g. 2:05 pm becomes 14:05:00.
        dictionary.Add("starttime", starttime.ToString("yyyy-MM-dd HH:mm:ss"));
        dictionary.Add("endtime", endtime.ToString("yyyy-MM-dd HH:mm:ss"));
        dictionary.Add("pagenum", page.ToString());
        dictionary.Add("pagesize", pagesize.ToString());
        dictionary.Add("sid", CommBusiness.GetSID().ToString());
        dictionary.Add("spid", CommBusiness.GetSPID().ToString());
        string requestResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/isv/boh/api/sync/flow/scan/order/list", dictionary, "", 0);
        if (!string.IsNullOrWhiteSpace(requestResult))
        {
          JObject jobject = (JObject) JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
          if (ClientSynBusiness.isSuccess(jobject))
          {
            List<app_sale_masterDto> appSaleMasterDtoList = null;
            if (jobject["returnObject"] != null && !string.IsNullOrWhiteSpace(jobject["returnObject"].ToString()))
            {
              if (jobject["returnObject"]["pageList"] != null && !string.IsNullOrWhiteSpace(jobject["returnObject"]["pageList"].ToString()))
              {
                appSaleMasterDtoList = JsonConvert.DeserializeObject<List<app_sale_masterDto>>(jobject["returnObject"]["pageList"].ToString());
                // An empty page leaves the cache as it was. The new entries come straight from the
                // server, so their autogenedflag values are whatever the JSON holds.
                if (appSaleMasterDtoList != null && appSaleMasterDtoList.Count > 0)
                  this.scanOrderList = appSaleMasterDtoList;
              }
              // total and pages are read with int.Parse; a missing or non-numeric value throws and
              // is turned into a failure by the catch below.
              int total = int.Parse(jobject["returnObject"]["total"].ToString());
              int pages = int.Parse(jobject["returnObject"]["pages"].ToString());
              ScanOrderDto scanOrderDto = new ScanOrderDto()
              {
                pages = pages,
                total = total,
                ScanOrderList = appSaleMasterDtoList
              };
              return new BusinessResult(true, "", scanOrderDto);
            }
          }
          else
          {
            message = jobject["returnMsg"].ToString();
            Log4NetService.NotesToFile("GetAllScanOrderList " + message);
            return new BusinessResult(false, message);
          }
        }
        // Reached when the reply is empty or has no returnObject.
        return new BusinessResult(false, "");
      }
      catch (Exception ex)
      {
        message = ex.Message;
        Log4NetService.NotesToFile("GetAllScanOrderList " + message);
        return new BusinessResult(false, message);
      }
    }

    /// <summary>
    /// Sets OrderScanFlag, one of the two gates of the worker loop.
    /// </summary>
    public void SetScanBusinessAutoGetFlag(bool flag)
    {
      Log4NetService.NotesToFile("扫码点单 SetScanBusinessAutoGetFlag flag:" + flag.ToString());
      this.OrderScanFlag = flag;
    }

    /// <summary>
    /// Sets ScanOrderAutoGetFlag, the other gate of the worker loop.
    /// </summary>
    public void SetScanOrderAutoGetFlag(bool flag)
    {
      Log4NetService.NotesToFile("扫码点单 SetScanOrderAutoGetFlag flag:" + flag.ToString());
      this.ScanOrderAutoGetFlag = flag;
    }

    /// <summary>
    /// Asks the cloud to cancel the order with this bill number; the cache is not changed here.
    /// </summary>
    public BusinessResult CancelOrder(string billno)
    {
      bool success = false;
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("billno", billno);
      JObject jobject = (JObject) JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/isv/boh/api/app/fm/order/cancel", dictionary, 0), ClientSynBusiness.JsonSeriSetting);
      if (jobject != null && jobject["returnCode"].ToString() == "200" && jobject["returnObject"] != null)
      {
        success = true;
        return new BusinessResult(success, "");
      }
      if (jobject != null && jobject["returnMsg"] != null)
      {
        string message = jobject["returnMsg"].ToString();
        return new BusinessResult(success, message);
      }
      return new BusinessResult();
    }

    /// <summary>
    /// Generates one order on request through the same paid and unpaid paths as the worker. Unlike
    /// the worker, it sends every paid order to FornowOrder when the scan-save-table flag is "0",
    /// whatever the table or miniverflag, and it does not call RefreshScanOrderAction.
    /// </summary>
    public BusinessResult ConfirmScanOrder(app_sale_masterDto appsaleMaster)
    {
      try
      {
        // An order without details fails at once and leaves the cache untouched.
        if (appsaleMaster.detail == null)
          return new BusinessResult(false, "订单菜品信息为空");
        Log4NetService.NotesToFile("开启扫码点单自动点餐 ConfirmScanOrder" + appsaleMaster.billno);
        bool generated = false;
        if (appsaleMaster.paystatus == 1)
        {
          if (CommBusiness.GetScanSaveTableFlag() == "0")
            generated = this.FornowOrder(appsaleMaster);
          else
            generated = this.HavePaidOrder(appsaleMaster);
        }
        else if (appsaleMaster.paystatus == 0 && this.NoPaymentOrder(appsaleMaster, EnumTableStatus.ToBePay) != null)
          generated = true;
        // Only a cached entry still at autogenedflag 0 is updated; an entry already marked 1 or -1
        // is left as it is.
        app_sale_masterDto appSaleMasterDto;
        lock (this.scanOrderLock)
          appSaleMasterDto = this.scanOrderList.FirstOrDefault<app_sale_masterDto>(c =>
         {
           if (c.saleid == appsaleMaster.saleid)
             return c.autogenedflag == 0;
           return false;
         });
        if (appSaleMasterDto != null)
        {
          if (generated)
          {
            appSaleMasterDto.autogenedflag = 1;
            appSaleMasterDto.orderstatus = appsaleMaster.orderstatus;
            Log4NetService.NotesToFile("开启扫码点单自动点餐 生成订单成功:" + appsaleMaster.billno);
          }
          else
          {
            appSaleMasterDto.autogenedflag = -1;
            Log4NetService.NotesToFile("开启扫码点单自动点餐 生成订单失败:" + appsaleMaster.billno);
          }
        }
        else
          Log4NetService.NotesToFile("开启扫码点单自动点餐 生成订单中:" + appsaleMaster.billno + "未找到上位机订单" + appsaleMaster.billno);
        // Returns success once no exception was thrown, even when generation failed; the outcome
        // shows only in autogenedflag and the log.
        return new BusinessResult(true, "");
      }
      catch (Exception ex)
      {
        Log4NetService.NotesToFile("开启扫码点单自动点餐 生成订单失败:" + appsaleMaster.billno + ",ex：" + ex.ToString());
        return new BusinessResult(false, "开启扫码点单自动点餐 生成订单失败:" + appsaleMaster.billno + ",ex：" + ex.ToString());
      }
    }

    /// <summary>
    /// Fetches blacklisted orders matching the filters in a single request with pagesize 10000 and
    /// a timeout argument of 30. Success with an empty list means the server answered but sent no
    /// pageList.
    /// </summary>
    public BusinessResult GetBlockOrderList(GetBlockOrderParmDto getBlockOrderParmDto)
    {
      List<BlockOrderDto> blockOrderDtoList = new List<BlockOrderDto>();
      try
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("billno", getBlockOrderParmDto.billno);
        dictionary.Add("tel", getBlockOrderParmDto.tel);
        dictionary.Add("wxname", getBlockOrderParmDto.wxname);
        dictionary.Add("starttime", getBlockOrderParmDto.starttime.ToString("yyyy-MM-dd HH:mm:ss"));
        dictionary.Add("endtime", getBlockOrderParmDto.endtime.ToString("yyyy-MM-dd HH:mm:ss"));
        dictionary.Add("pagesize", "10000");
        string requestResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/isv/boh/api/sync/flow/scan/order/blacklist/list", dictionary, 30);
        if (!string.IsNullOrWhiteSpace(requestResult))
        {
          JObject jobject = (JObject) JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
          if (ClientSynBusiness.isSuccess(jobject))
          {
            if (jobject["returnObject"] != null && !string.IsNullOrWhiteSpace(jobject["returnObject"].ToString()))
            {
              if (jobject["returnObject"]["pageList"] != null && !string.IsNullOrWhiteSpace(jobject["returnObject"]["pageList"].ToString()))
                blockOrderDtoList = JsonConvert.DeserializeObject<List<BlockOrderDto>>(jobject["returnObject"]["pageList"].ToString());
              return new BusinessResult(true, "", blockOrderDtoList);
            }
          }
          else
          {
            string message = jobject["returnMsg"].ToString();
            Log4NetService.NotesToFile("黑名单订单列表【GetBlockOrderList】 " + message);
            return new BusinessResult(false, message);
          }
        }
        return new BusinessResult(false, "");
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        Log4NetService.NotesToFile("黑名单订单列表【GetBlockOrderList】 " + message);
        return new BusinessResult(false, message);
      }
    }

    /// <summary>
    /// Adds the customer identified by openid to the blacklist, with the order's billno sent
    /// alongside.
    /// </summary>
    public BusinessResult BlockByAppOrder(string openid, string billno)
    {
      bool success = false;
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("openid", openid);
      dictionary.Add("billno", billno);
      JObject jobject = (JObject) JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/isv/boh/api/sync/flow/scan/order/blacklist/create", dictionary, 0), ClientSynBusiness.JsonSeriSetting);
      if (jobject != null && jobject["returnCode"].ToString() == "200" && jobject["returnObject"] != null)
      {
        success = true;
        return new BusinessResult(success, "");
      }
      if (jobject != null && jobject["returnMsg"] != null)
      {
        string message = jobject["returnMsg"].ToString();
        return new BusinessResult(success, message);
      }
      return new BusinessResult();
    }

    /// <summary>
    /// Removes the customer identified by openid from the blacklist.
    /// </summary>
    public BusinessResult UnBlockByAppOrder(string openid)
    {
      bool success = false;
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("openid", openid);
      JObject jobject = (JObject) JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/isv/boh/api/sync/flow/scan/order/blacklist/cancel", dictionary, 0), ClientSynBusiness.JsonSeriSetting);
      if (jobject != null && jobject["returnCode"].ToString() == "200" && jobject["returnObject"] != null)
      {
        success = true;
        return new BusinessResult(success, "");
      }
      if (jobject != null && jobject["returnMsg"] != null)
      {
        string message = jobject["returnMsg"].ToString();
        return new BusinessResult(success, message);
      }
      return new BusinessResult();
    }

    /// <summary>
    /// Loads every blacklisted order from a start date of 1900 and unblocks each customer whose
    /// entry is at least day whole days old. The results of the unblock calls are ignored.
    /// </summary>
    public void AutomaticBlacklistRemoval(int day)
    {
      BusinessResult blockOrderList = this.GetBlockOrderList(new GetBlockOrderParmDto()
      {
        starttime = new DateTime(1900, 1, 1, 0, 0, 0)
      });
      if (!blockOrderList.Success)
        return;
      // The cast assumes Data is a List of BlockOrderDto, which GetBlockOrderList always returns
      // on success.
      foreach (BlockOrderDto blockOrderDto in blockOrderList.Data as List<BlockOrderDto>)
      {
        // TimeSpan.Days counts whole days only. Example: with day 3, an entry created 2 days 20
        // hours ago gives 2 and stays; one created 3 days 1 hour ago gives 3 and is unblocked.
        if ((DateTime.Now - blockOrderDto.createtime).Days >= day)
          this.UnBlockByAppOrder(blockOrderDto.openid);
      }
    }

    /// <summary>
    /// Counts cached orders in the given status that are still pending (autogenedflag 0), so orders
    /// already generated or failed are not counted.
    /// </summary>
    public int GetStatusNums(int status)
    {
      lock (this.scanOrderLock)
        return this.scanOrderList.Where<app_sale_masterDto>(c =>
       {
         if (c.orderstatus == status)
           return c.autogenedflag == 0;
         return false;
       }).Count<app_sale_masterDto>();
    }

    public void RefreshScanOrder(Action action)
    {
      this.RefreshScanOrderAction = action;
    }

    /// <summary>
    /// Holds a paid order on its table together with its payment. It adds all items under one
    /// fornowid, opening the table when its status is 0 or appending a new round otherwise, and
    /// refuses a PAID table. It then saves the payment with SavePayawyFornow, reports ORDER_COOKED,
    /// prints and checks stock warnings. It returns false when the lookup, table save, payment save
    /// or status update fails.
    /// </summary>
    public bool FornowOrder(app_sale_masterDto appsaleMaster)
    {
      BusinessResult detailListByTableid = this.hostTableDetailTmpBusi.GetDetailListByTableid(appsaleMaster.tableid);
      if (!detailListByTableid.Success)
      {
        Log4NetService.NotesToFile("开启扫码点单自动点餐 FornowOrder " + detailListByTableid.Message);
        return false;
      }
      tableMasterTmpDto tablemaster = new tableMasterTmpDto();
      List<t_sale_detail_tmpDto> detailList = new List<t_sale_detail_tmpDto>();
      this.FillTableMaster(appsaleMaster, detailListByTableid, tablemaster, detailList);
      // One id groups all of this order's rows with the payment saved below, so the payment can be
      // matched to exactly these items.
      string fornowId = CommBusiness.GetVarcharPrimaryID();
      foreach (t_sale_detail_tmpDto row in detailList)
        row.fornowid = fornowId;
      if (tablemaster.tmp.tablestatus == EnumTableStatus.Free)
      {
        Log4NetService.NotesToFile("开启扫码点单自动点餐 桌次状态: " + tablemaster.tmp.tablename + "已清台,更新为已点菜");
        tablemaster.tmp.machno = CommBusiness.MachNo;
        string tablename = tablemaster.tmp.tablename;
        // A newly opened table is set to ToBePay; NoPaymentOrder instead uses the status its
        // caller passes.
        BusinessResult openResult = this.hostTableMasterTmpBusi.TableOpeFullOrderDishes(tablemaster, detailList, EnumTableStatus.ToBePay, true);
        if (!openResult.Success)
        {
          Log4NetService.NotesToFile("开启扫码点单自动点餐 [FornowOrder.TableOpeFullOrderDishes] " + tablemaster.tmp.tablename + " " + openResult.Message);
          return false;
        }
        tablemaster.tmp.billtype = 3;
        if (appsaleMaster != null)
          tablemaster.tmp.mealtype = appsaleMaster.mealtype;
        tablemaster.tmp.tablename = tablename;
      }
      else
      {
        // A table already PrePaid is refused before anything is saved.
        if (tablemaster.tmp.tablestatus == EnumTableStatus.PrePaid)
        {
          Log4NetService.NotesToFile("开启扫码点单自动点餐 已清桌次不能操作");
          return false;
        }
        // Unlike NoPaymentOrder, a null cast result at index 1 is not replaced with an empty list
        // here.
        List<t_sale_detail_tmpDto> tableDetailList = detailListByTableid.ArrayData == null || detailListByTableid.ArrayData[1] == null ? new List<t_sale_detail_tmpDto>() : detailListByTableid.ArrayData[1] as List<t_sale_detail_tmpDto>;
        // New rows share the value from GetMaxSeqNo, and MasterCalc then recomputes the master
        // over old and new rows together.
        int max = this.saleDetailTmpBusi.GetMaxSeqNo(tableDetailList);
        detailList.ForEach(c => c.seq = max);
        tableDetailList.AddRange(detailList);
        this.saleMasterTmpBusi.MasterCalc(tablemaster, tableDetailList, false);
        tablemaster.tmp.printcpdflag = 1;
        tablemaster.tmp.printkdflag = 1;
        tablemaster.tmp.billtype = 3;
        if (appsaleMaster != null)
          tablemaster.tmp.mealtype = appsaleMaster.mealtype;
        BusinessResult saveResult = this.hostTableMasterTmpBusi.upSaleMasterTmp(tablemaster, tableDetailList, false);
        if (!saveResult.Success)
        {
          Log4NetService.NotesToFile("开启扫码点单自动点餐 [FornowOrder.upSaleMasterTmp] " + tablemaster.tmp.tablename + " " + saveResult.Message);
          return false;
        }
      }
      Log4NetService.NotesToFile("开启扫码点单自动点餐 桌次状态:" + tablemaster.tmp.tablename + "保存成功");
      // Set before the payment is saved, so even when this method returns false later,
      // appsaleMaster already shows status 2.
      appsaleMaster.orderstatus = 2;
      ObservableCollection<t_sale_paywayDto> paywayDtos = new ObservableCollection<t_sale_paywayDto>();
      foreach (app_sale_paywayDto payInfo in appsaleMaster.payInfos)
      {
        t_sale_paywayDto tSalePaywayDto = DtoMapper.Convert<app_sale_paywayDto, t_sale_paywayDto>(payInfo);
        tSalePaywayDto.saleid = tablemaster.tmp.saleid;
        tSalePaywayDto.rramt = payInfo.payamt;
        tSalePaywayDto.rate = Decimal.One;
        tSalePaywayDto.machno = CommBusiness.MachNo;
        // clienttype is "1" here, while HavePaidOrder uses "0" for the same cloud payments.
        tSalePaywayDto.clienttype = "1";
        tSalePaywayDto.vipnowmoney = payInfo.nowmoney;
        tSalePaywayDto.operid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSalePaywayDto.opername = CommBusiness.systemParam.SysUserModel.name;
        tSalePaywayDto.createname = CommBusiness.systemParam.SysUserModel.name;
        tSalePaywayDto.createid = CommBusiness.systemParam.SysUserModel.userid.ToString();
        tSalePaywayDto.wxtrade = payInfo.leshua_order_id;
        tSalePaywayDto.terminalsn = payInfo.terminalsn;
        tSalePaywayDto.wxclientid = payInfo.billno;
        tSalePaywayDto.voucher = payInfo.billno;
        paywayDtos.Add(tSalePaywayDto);
      }
      // The payment is tied to this order's rows through the shared fornowid. Only when it is
      // saved is ORDER_COOKED sent to the cloud.
      BusinessResult paymentResult = this.payBusi.SavePayawyFornow(tablemaster.tmp, fornowId, detailList, paywayDtos);
      if (paymentResult.Success)
      {
        BusinessResult statusResult = this.apiSaleMasterTmpBusi.UpdateOrderStatus(appsaleMaster.billno, "ORDER_COOKED");
        if (!statusResult.Success)
        {
          Log4NetService.NotesToFile("开启扫码点单自动点餐 UpdateOrderStatus " + statusResult.Message);
          return false;
        }
        try
        {
          if (CommBusiness.systemParam.IsOnline && tablemaster.tmp != null)
            this.apiPrintBusi.SendCloudPrintTask(tablemaster.tmp, detailList, false);
          // Print log, cloud print and tickets all cover only this order's rows with a positive
          // id, not the table's earlier rounds.
          this.printServiceBusi.SavePrintLog(tablemaster, detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>(), false);
          Log4NetService.NotesToFile("开启扫码点单自动点餐 FornowOrder SavePrintLog:detailList.Count=" + detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>().Count.ToString());
          Task.Run(() =>
         {
          if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打 && !string.IsNullOrWhiteSpace(tablemaster.tmp.tableid) && (tablemaster.tmp.tableid != Constants.TakeOutTable && tablemaster.tmp.tableid != Constants.UberTable))
          {
           List<t_sale_detail_tmpDto> printRows = detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>();
           if (printRows != null && printRows.Count > 0)
           {
            object[] printArgs = new object[2]
            {
             tablemaster.tmp,
             printRows
            };
            this.prnModelBusi.PrintAllTicketInfo(null, 15, null, null, printArgs, 0);
           }
          }
          this.prnModelBusi.PrintLabelInfo(tablemaster.tmp, detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList<t_sale_detail_tmpDto>());
         });
          // A second task prints the order with its payments (type 1) only when
          // SCAN_ORDER_DADIFLAG is "1", independently of the kitchen ticket task above.
          Task.Run(() =>
         {
          if (CommBusiness.GetParameterValue("SCAN_ORDER_DADIFLAG", "") != "1")
           return;
          object[] printArgs = new object[3]
          {
           tablemaster.tmp,
           detailList,
           paywayDtos.ToList<t_sale_paywayDto>()
          };
          BusinessResult printResult = this.prnModelBusi.PrintAllTicketInfo(null, 1, null, null, printArgs, 0);
          if (printResult.Success)
           return;
          Log4NetService.NotesToFile("开启扫码点单自动点餐 打印厨打信息不成功：" + printResult.Message);
         });
        }
        catch
        {
        }
      }
      else
      {
        Log4NetService.NotesToFile("开启扫码点单自动点餐 FornowOrder SaveFornow: " + paymentResult.Success.ToString() + paymentResult.Message);
        return false;
      }
      Log4NetService.NotesToFile("开启扫码点单自动点餐 桌次状态:" + tablemaster.tmp.tablename + "点餐完,更新为待清台");
      List<t_productwarn_detail_tmpDto> _productwarndetaildtoList = new List<t_productwarn_detail_tmpDto>();
      // As in the other paths, a failed stock warning check is only logged; the method still
      // returns true.
      BusinessResult warnResult = this.productWarnBusi.JudgeOrderProductWarnDetail(detailList.Where<t_sale_detail_tmpDto>(c => c.id > 0).ToList<t_sale_detail_tmpDto>(), false);
      if (warnResult.Success)
      {
        if (warnResult.Data != null)
        {
          Task.Run(() =>
         {
          _productwarndetaildtoList = (List<t_productwarn_detail_tmpDto>) warnResult.Data;
          this.productWarnBusi.ReplaceProductWarnListEntrance(_productwarndetaildtoList.ToList<t_productwarn_detail_tmpDto>(), false);
         });
        }
      }
      else
        Log4NetService.NotesToFile("开启扫码点单自动点餐 ProductWarnDetailEntrance " + warnResult.Message);
      // Refreshes the table view before reporting success.
      if (MsgBusiness.UpdateTableAction != null)
        MsgBusiness.UpdateTableAction();
      return true;
    }
  }
}
