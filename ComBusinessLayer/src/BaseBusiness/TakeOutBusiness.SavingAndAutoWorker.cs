/*
 * Turns a delivery-platform order into a local bill with its linked records, and runs a background
 * loop that auto-accepts pushed orders and records refunds. SaveBill checks every order line
 * against local products, then builds the bill master, lines, payments, delivery flow and kitchen
 * notes. It queues the receipt print, starts an upload task, checks stock warnings and stores the
 * bill through saleMasterBusiness.SaveOrder. Update takes push messages, drops duplicates and orders
 * already billed locally, and queues new ones in takeOutOrderList. Init starts bgwOrderAutoGenOrder, whose loop
 * polls takeOutOrderList and returnedOrderList, lists shared between the push handler and the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ComBusinessLayer.IBaseBusiness;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.IWebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using Newtonsoft.Json;
using System.ComponentModel;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// 保存外卖账单
        /// </summary>
        /// <param name="orderMaster">外卖账单</param>
        /// <param name="ordertime">下单时间</param>
        /// <returns>是否成功</returns>
        public bool SaveBill(t_takeout_order_master_ModelDto orderMaster, t_bi_paywayDto CODPayModel = null, DateTime? ordertime = null)
        {
            Log4NetService.NotesToFile("保存外卖信息：" + orderMaster.sort.ToString() + "-" + orderMaster.orderview + "-" + Newtonsoft.Json.JsonConvert.SerializeObject(orderMaster));

            // Every order line must resolve to a local product before anything is built, so one
            // unknown dish ends the save with false and no bill or print is produced.
            foreach (var ssm in orderMaster.detail)
            {
                if (GetTakeOutProduct(orderMaster, ssm) == null)
                {
                    Log4NetService.NotesToFile("保存外卖信息：菜品【" + ssm.name + "】不存在，无法保存外卖信息");
                    return false;
                }
            }

            var saleMaster = GetSaleMaster(orderMaster);
            // A supplied ordertime replaces the bill date from GetSaleMaster, and this happens
            // before saleMaster is handed to the builders below.
            if(ordertime != null)
            {
                saleMaster.billdate = ordertime.Value;
            }
            var saleDetailList = GetSaleDetailList(orderMaster, saleMaster);

            // Payment lines receive the master's payment total and saleid, which ties them to the
            // bill built above.
            var saleSaleePayway = GetSalePaywayList(orderMaster, saleMaster.payment, saleMaster.saleid);

            var takeOutFlow = NewTakeOutFlowInfo(orderMaster, saleMaster);

            // saleCook is null when no order line carries cook text, and it is passed on that way
            // to the upload and the save.
            var saleCook = GetSaleCook(orderMaster, saleDetailList);

            var saleDetailListTmp = new List<t_sale_detail_tmpDto>();

            var sslSaleMasterTmp = new List<t_sale_paywayDto>();

            var printInfo = new tableMasterTmpDto();

            #region 生成打印数据

            // Print preparation is wrapped so that any failure here is only logged, and the bill
            // is still uploaded and saved afterwards.
            try
            {
                if(saleDetailList != null)
                {
                    foreach (var ssm in saleDetailList)
                    {
                        saleDetailListTmp.Add(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(ssm));
                    }
                }
                if(saleMaster != null)
                {
                    printInfo.tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(saleMaster);
                }

                if(saleDetailListTmp != null)
                {
                    foreach (var ssm in saleDetailListTmp)
                    {
                        // Every print line is marked with printflag 1 before the print log is
                        // written.
                        ssm.printflag = 1;
                    }
                }
                // Fields that appear only on the receipt are copied from the platform order:
                // delivery fee, package amount, customer contacts, the pickup code taken from
                // sort, and both discounts; the table is the fixed takeout table.
                printInfo.tmp.psprice = orderMaster.deliverfee;
                printInfo.tmp.bagamt = orderMaster.packageamt;
                printInfo.tmp.customername = orderMaster.customer;
                printInfo.tmp.tel = orderMaster.phonelist;
                printInfo.tmp.address = orderMaster.address;
                printInfo.tmp.takecode = orderMaster.sort.ToString();
                printInfo.tmp.takeoutfavour = orderMaster.takeoutfavour;
                printInfo.tmp.shopfavour = orderMaster.shopfavour;
                printInfo.tableid = t_table_info_Business.QW_TMPTableID;

                Log4NetService.NotesToFile("外卖单小票数据准备完成");

                printService.SavePrintLog(printInfo, saleDetailListTmp);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("外卖单小票数据准备错误:" + ex.Message);
            }

            #endregion

            try
            {
                Log4NetService.NotesToFile("异步上传外卖信息开始");
                // The upload runs on a thread-pool task that is not awaited, so it runs alongside
                // the SaveOrder call below, and the empty catch only covers starting the task.
                var ThrUp = Task.Run(new Action(() => UpOrderSaleInfo(saleMaster, saleDetailList, saleSaleePayway, takeOutFlow, saleCook)));
            }
            catch
            {
            }
            #region 预警判断

            var productWarnList = new List<t_productwarn_detail_tmpDto>();

            // Only top-level lines, those with no parentsaleid, go to the warning check; for a
            // combo with two sub-items, only the combo line is checked.
            var productWarnRslt = productWarnbusiness.JudgeOrderProductWarnDetail(saleDetailListTmp.Where(ssm => ssm.parentsaleid == null).ToList());

            if (productWarnRslt.Success)
            {
                if (productWarnRslt.Data != null)
                {
                    // The warnings are stored on their own task, as the other order paths do.
                    // Nothing happens when Data is not a warning list or the list is empty.
                    var ThrPrintProductWarn = Task.Run(new Action(() =>
                    {
                        productWarnList = productWarnRslt.Data as List<t_productwarn_detail_tmpDto>;
                        if (productWarnList != null && productWarnList.Count > 0)
                        {
                            productWarnbusiness.ReplaceProductWarnListEntrance(productWarnList);
                        }
                    }));
                }
            }
            else
            {
                Log4NetService.NotesToFile("[预警判断异常]" + productWarnRslt.Message);
                return saleMasterBusiness.SaveOrder(saleMaster, saleDetailList, saleSaleePayway, takeOutFlow, saleCook);
            }

            #endregion

            // The outcome of storing the bill and its records is the method's result.
            return saleMasterBusiness.SaveOrder(saleMaster, saleDetailList, saleSaleePayway, takeOutFlow, saleCook);
        }

        /// <summary>
        /// 创建外卖信息
        /// </summary>
        /// <param name="saleMaster">账单主档</param>
        /// <param name="orderMaster">订单</param>
        /// <returns>外卖云平台账单</returns>
        public t_takeout_flow NewTakeOutFlowInfo(t_takeout_order_master_ModelDto orderMaster, t_sale_master saleMaster)
        {
            // Links the platform order to the local bill. Store ids and saleid come from the bill
            // master, while bill number, dates, takeout type, customer contact and rramt come from
            // the platform order.
            return new t_takeout_flow()
            {
                spid = saleMaster.spid,
                sid = saleMaster.sid,
                saleid = saleMaster.saleid,
                billno = orderMaster.orderview,
                billdate = orderMaster.ordercreatetime,
                takeouttype = orderMaster.takeout,
                name = orderMaster.customer,
                mobile = orderMaster.phonelist,
                address = orderMaster.address,
                rramt = orderMaster.rramt,
                createtime = orderMaster.createtime,
                updatetime = orderMaster.updatetime
            };
        }

        /// <summary>
        /// 获取厨打明细
        /// </summary>
        /// <param name="orderMaster">外卖账单</param>
        /// <param name="saledetail">本地明细</param>
        /// <returns>厨打信息</returns>
        public List<t_sale_cook> GetSaleCook(t_takeout_order_master_ModelDto orderMaster, List<t_sale_detail> saledetail)
        {
            // Returns null when no order line has cook text (its property). Otherwise it makes one kitchen note
            // per local line, keyed by onlyid and saleid, even for lines whose own cooktext is
            // empty, with store ids from CommBusiness.
            if (!orderMaster.detail.Any(sdm => !string.IsNullOrWhiteSpace(sdm.property)))
                return null;

            List<t_sale_cook> printDetail = new List<t_sale_cook>();

            foreach(var sdm in saledetail)
            {
                printDetail.Add(new t_sale_cook()
                {
                    onlyid = sdm.onlyid,
                    saleid = sdm.saleid,
                    name = sdm.cooktext,
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID
                });

            }

            return printDetail;
        }


       
        /// <summary>
        /// Entry point for the auto-accept worker; calling it again creates no second worker and
        /// does not restart one that is running.
        /// </summary>
        public void Init()
        {
            OrderAutoGenOrder();
        }

        private void OrderAutoGenOrder()
        {
            // The worker and its handlers are created once, so repeated calls never attach the
            // DoWork handler twice.
            if (bgwOrderAutoGenOrder == null)
            {
                Log4NetService.NotesToFile("启用外卖监听");
                bgwOrderAutoGenOrder = new BackgroundWorker();

                bgwOrderAutoGenOrder.WorkerSupportsCancellation = true;

                bgwOrderAutoGenOrder.DoWork += new DoWorkEventHandler(bgwOrderAutoGenOrder_DoWork);
                bgwOrderAutoGenOrder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwOrderAutoGenOrder_RunWorkerCompleted);
            }

            if(bgwOrderAutoGenOrder != null && !bgwOrderAutoGenOrder.IsBusy)
            {
                bgwOrderAutoGenOrder.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 收到外卖，刷新外卖单列表，需要自动处理的打印小票
        /// </summary>
        /// <param name="obj">回调JSON</param>
        public void Update(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("外卖订单状态推送信息: " + obj.ToString());
            }

            // The order payload is the bizdata string, and a missing or blank bizdata ends the
            // call with nothing queued.
            string json = "";
            if (obj["bizdata"] != null && !string.IsNullOrWhiteSpace(obj["bizdata"].ToString()))
            {
                json = obj["bizdata"].ToString();
            }
            if (string.IsNullOrWhiteSpace(json))
                return;

            // The payload is read with the shared ClientSynBusiness.JsonSeriSetting, and an order
            // without an orderid is ignored.
            t_takeout_order_master_ModelDto data = Newtonsoft.Json.JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(json, ClientSynBusiness.JsonSeriSetting);
            if (data != null && !string.IsNullOrWhiteSpace(data.orderid))
            {
                // Duplicates are matched by orderid against the queue, and a repeated push is only
                // logged.
                t_takeout_order_master_ModelDto ors;
                lock (takeOutOrderList) ors = takeOutOrderList.FirstOrDefault(otm => otm.orderid == data.orderid);
                if (ors == null)/**判重**/
                {
                    int gettype = 0;

                    // takeout 1 maps to local bill type 6 and takeout 2 to type 5, each with its
                    // own new-order sound. Any other value leaves gettype at 0 and plays no sound.
                    if (data.takeout == 1)
                    {
                        gettype = 6;
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewELMOrder);
                    }
                    else if (data.takeout == 2)
                    {
                        gettype = 5;
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewMTOrder);
                    }

                    //解决退单单号与本地单号相同的订单，出现自动生成及自动退款小票的问题
                    if (getLocalBillCount(data.orderview, gettype) > 0)
                    {
                        Log4NetService.NotesToFile("外卖订单-本地存在 : A" + data.sort.ToString() + "-" + data.orderview);
                        return;
                    }

                    // An order for which JudgeTakeOutShopDtail returns a negative value is logged
                    // as having no shop setting and is not queued.
                    if (JudgeTakeOutShopDtail(data) < 0)
                    {
                        Log4NetService.NotesToFile("外卖订单-门店未设置 : A" + data.sort.ToString() + "-" + data.orderview);
                        return;
                    }

                    // Inserting at index 0 keeps the newest order first in the list, while the
                    // worker re-sorts by createtime so it processes the oldest first.
                    lock (takeOutOrderList) takeOutOrderList.Insert(0, data);
                }
                else
                {
                    Log4NetService.NotesToFile("外卖订单-推送重复 " + data.sort.ToString() + "-" + data.orderview + "-" + data.orderid);

                }
            }
        }

        /// <summary>
        /// The completed handler only requests cancellation on the worker.
        /// </summary>
        private void bgwOrderAutoGenOrder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        /// <summary>
        /// Endless polling loop on the worker thread. Each pass handles pending orders, then
        /// pending refunds, then sleeps.
        /// </summary>
        private void bgwOrderAutoGenOrder_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                #region 自动处理订单

                // Orders are auto-accepted only while GetOrderAutoGetFlag is on. A pending order
                // is unconfirmed, has orderstatus 1 and autogenedflag 0; once tried, its flag
                // becomes 1 or -1, so it is not picked again.
                if (GetOrderAutoGetFlag() && takeOutOrderList != null)
                {
                    List<t_takeout_order_master_ModelDto> orderList;
                    lock (takeOutOrderList) orderList = takeOutOrderList.FindAll(otm => otm.orderconfirmtime == null && otm.orderstatus == 1 && otm.autogenedflag == 0);
                    if (orderList != null && orderList.Count() > 0)
                    {
                        int n = 0;

                        // Orders are processed oldest first by createtime.
                        orderList = orderList.OrderBy(ssm => ssm.createtime).ToList();
                        foreach (var ssm in orderList)
                        {
                            try
                            {
                                Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "开始处理");
                                n++;
                                // AutoGenOrder returns a positive value on success, and -2 marks a
                                // case where the platform's current order is fetched again.
                                var genResult = AutoGenOrder(ssm);

                                // The queued entry is found again by orderid and updated. On
                                // success it takes the status and confirm time from ssm, then
                                // triggers an upload and the list refresh when
                                // RefreshOutOrderAction is set.
                                t_takeout_order_master_ModelDto takeOurOrderReceived;
                                lock (takeOutOrderList) takeOurOrderReceived = takeOutOrderList.FirstOrDefault(otm => (otm.orderid == ssm.orderid));
                                if (takeOurOrderReceived != null)
                                {
                                    if (genResult > 0)
                                    {
                                        takeOurOrderReceived.autogenedflag = 1;
                                        takeOurOrderReceived.orderstatus = ssm.orderstatus;
                                        takeOurOrderReceived.orderconfirmtime = ssm.orderconfirmtime;
                                        Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "外卖接单状态推送至外卖服务器成功");
                                        UpSaleOrderBusiness.UpLoadSaleInfo(false);
                                        MsgBusiness.RefreshOutOrderAction?.Invoke();

                                    }
                                    else
                                    {
                                        takeOurOrderReceived.autogenedflag = -1;

                                        // On -2 the platform's current order is fetched, and if
                                        // its status is no longer 1 it is copied over the queued
                                        // entry so the list shows the platform state.
                                        if (genResult == -2)
                                        {
                                            Models.ClientModels.BusunessResult bsResult = GetOrderInfo(ssm);
                                            if (bsResult.Success)
                                            {
                                                var returnDto = (t_takeout_order_master_ModelDto)bsResult.Data;
                                                if(returnDto.orderstatus != 1)
                                                {
                                                    takeOurOrderReceived.CopyValue(returnDto);
                                                }
                                            }
                                        }

                                        Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "外卖接单状态推送至外卖服务器失败");
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "未在结果集发现：" + ssm.orderid);
                                }

                                // There is a one-second pause between consecutive orders, skipped
                                // after the last; three orders give two pauses.
                                if (n != orderList.Count)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception is logged and the loop moves to the next order. If
                                // it happened before the flag was set, autogenedflag stays 0 and
                                // the order is tried again on a later pass.
                                Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + ex.ToString());
                            }
                        }
                    }
                }

                #endregion

                #region 自动处理退单

                // Refund candidates are confirmed orders with orderstatus 2 or 4 and autogenedflag
                // 0.
                if(returnedOrderList != null && returnedOrderList.Count() > 0)
                {
                    var orderList = returnedOrderList.FindAll(otm => otm.orderconfirmtime != null && (otm.orderstatus == 2 || otm.orderstatus == 4) && otm.autogenedflag == 0);
                    if (orderList != null && orderList.Count() > 0)
                    {
                        int n = 0;

                        orderList = orderList.OrderBy(ssm => ssm.createtime).ToList();
                        foreach (var ssm in orderList)
                        {
                            try
                            {
                                int gettype = 0;

                                if (ssm.takeout == 1)
                                {
                                    gettype = 6;
                                }
                                else if (ssm.takeout == 2)
                                {
                                    gettype = 5;
                                }

                                // An order is marked -1 and skipped when a return bill already
                                // exists or no local bill exists. n counts only processed orders,
                                // so skipped ones do not shift the pause rule.
                                if (getReturnBillCount(ssm.orderview, gettype) > 0)
                                {
                                    ssm.autogenedflag = -1;
                                    Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "退单记录存在");
                                    continue;
                                }

                                if(getLocalBillCount(ssm.orderview, gettype) <= 0)
                                {
                                    ssm.autogenedflag = -1;
                                    Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "未存在外卖账单，无需自动生成退单");
                                    continue;
                                }

                                Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "开始处理");
                                n++;

                                // SaveReturnBill success sets the flag to 1 and triggers an upload
                                // and refresh, while failure sets -1; in both cases the refund is
                                // not tried again.
                                if (SaveReturnBill(ssm))
                                {
                                    ssm.autogenedflag = 1;
                                    Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "外卖收到退单并且保存成功");
                                    UpSaleOrderBusiness.UpLoadSaleInfo(false);
                                    MsgBusiness.RefreshOutOrderAction?.Invoke();
                                }
                                else
                                {
                                    ssm.autogenedflag = -1;
                                    Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + "外卖收到退单并且保存失败");
                                }

                                if (n != orderList.Count)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("A" + ssm.sort.ToString() + "-" + ssm.orderview + ex.ToString());
                            }
                        }
                    }
                }

                #endregion

                // There is a half-second pause between polling passes.
                System.Threading.Thread.Sleep(500);
            }
        }
    }
}
