/*
 * Turns a delivery platform order into a local sale and runs one background loop over two shared
 * order lists. SaveBill checks every order line against local products, builds the sale master,
 * details, payways, flow record and cook rows, prints labels, scans stock warnings, then hands
 * everything to nTmj53Hxyx0.SaveOrder. Init starts a BackgroundWorker whose DoWork loop never
 * returns. Each pass accepts lm3j5b87XqS entries and refunds Dqsj5yYkHgC entries whose
 * autogenedflag is 0, then sets the flag to 1 on success or -1 on failure or skip, so each order
 * is tried once. Update parses a pushed JSON message and inserts the order at the head of
 * lm3j5b87XqS, where the loop finds it on a later pass if its flag is 0.
 */
using MoneyIntFunc;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MivoDor.location.baidu;
using Common.Compare;
using System.Threading;
using System.Threading.Tasks;
using ComBusinessLayer.WebApiBusiness;
using Models.NetModels;
using Models.DBModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
     public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// 保存零售外卖首单
        /// </summary>
        public bool SaveBill(t_takeout_order_master_ModelDto orderMaster, t_bi_paywayDto CODPayModel = null)
        {
            // The whole order is serialized into the log before any check, so an order that is
            // rejected below still leaves a full trace.
            Log4NetService.NotesToFile("零售首单：" + orderMaster.sort + " " + orderMaster.orderview + " " + Newtonsoft.Json.JsonConvert.SerializeObject(orderMaster));

            //验证菜品
            foreach (var item in orderMaster.detail)
            {
                var product = GetTakeOutProduct(orderMaster, item);

                // One missing product rejects the whole order with false before anything is built,
                // printed or saved.
                if (product == null)
                {
                    Log4NetService.NotesToFile("零售首单本地未找到该商品：" + item.name);
                    return false;
                }
            }

            // The master is built first because the details, payways and flow record all read
            // saleid, payment, sid or spid from it.
            t_sale_master saleMaster = GetSaleMaster(orderMaster);
            var saleDetail = GetSaleDetailList(orderMaster, saleMaster);
            var listPayWay = GetSalePaywayList(orderMaster, saleMaster.payment, saleMaster.saleid);
            var flowInfo = NewTakeOutFlowInfo(orderMaster, saleMaster);
            // This is null when no platform line carries cook notes, and SaveOrder receives that
            // null.
            var saleCook = GetSaleCook(orderMaster, saleDetail);

            List<t_sale_detail_tmpDto> printDetail = new List<t_sale_detail_tmpDto>();
            var payInfo = new List<t_sale_paywayDto>();
            tableMasterTmpDto tableTmp = new tableMasterTmpDto();

            // Printing has its own try, so a print failure is only logged and the stock scan and
            // save still run.
            try
            {
                if (saleDetail != null)
                {
                    foreach (var item in saleDetail)
                    {
                        // The converted lines in printDetail are reused below as the input to the
                        // stock warning scan.
                        printDetail.Add(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(item));
                    }
                }

                if (saleMaster != null)
                {
                    tableTmp.tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(saleMaster);
                }

                if (printDetail != null)
                {
                    foreach (var item in printDetail)
                    {
                        // Every line is flagged printflag 1 before it is handed to the print log.
                        item.printflag = 1;
                    }
                }

                // Delivery fee, bag amount, customer and discount fields come straight from the
                // platform order, because the sale master copy does not hold them.
                tableTmp.tmp.psprice = orderMaster.deliverfee;
                tableTmp.tmp.bagamt = orderMaster.packageamt;
                tableTmp.tmp.customername = orderMaster.customer;
                tableTmp.tmp.tel = orderMaster.phonelist;
                tableTmp.tmp.address = orderMaster.address;
                // The pickup number is the platform sort value as text, so sort 12 prints as "12".
                tableTmp.tmp.takecode = orderMaster.sort.ToString();  //取餐号
                tableTmp.tmp.takeoutfavour = orderMaster.takeoutfavour;  //外卖优惠
                tableTmp.tmp.shopfavour = orderMaster.shopfavour;  //到店优惠
          
                // A fixed table id is used because a takeout order has no dine-in table.
                tableTmp.tableid = "外卖";
   
                Log4NetService.NotesToFile("零售首单开始打印标签" );
                R3Lj5wPlm0L.SavePrintLog(tableTmp, printDetail);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("零售首单外卖零售单打印标签异常：" + ex.Message);
            }
            
      
            try
            {
                Log4NetService.NotesToFile("零售首单开始自动预估出餐时间" );
                Thread main = new Thread(new ThreadStart(delegate
                {
                }));

                main.SetApartmentState(ApartmentState.STA);
                main.IsBackground = true;
                main.Start();
            }
            catch
            {
            }

            #region 扫描库存预警

            List<t_productwarn_detail_tmpDto> productWarnDetail = new List<t_productwarn_detail_tmpDto>();

            // Only lines not marked isdelete are checked for stock warnings.
            var tempSaleDetail = printDetail.Where(n => !n.isdelete).ToList();
            var jugdeResult = U9fj5Mcywr2.JudgeOrderProductWarnDetail(tempSaleDetail, false);
            if (jugdeResult.Success)
            {
                if (jugdeResult.Data != null)
                {
                    // The SMS batch runs on a thread-pool task so the save does not wait for it.
                    // It starts only when the check succeeds and returns data.
                    Task.Run(() =>
                    {
                        U9fj5Mcywr2.BatchSmsForProductWarn();
                    });
                }
            }
            else
            {
                // On a failed check the message is logged and the method returns false without
                // reaching SaveOrder.
                Log4NetService.NotesToFile("零售首单" + jugdeResult.Message);
                return false;
            }

            #endregion 扫描库存预警

            // Labels are already printed at this point, so the return value reflects only the
            // save.
            return nTmj53Hxyx0.SaveOrder(saleMaster, saleDetail, listPayWay, flowInfo, saleCook);
        }

        /// <summary>
        /// 添加零售零售流水信息
        /// </summary>
        public t_takeout_flow NewTakeOutFlowInfo(t_takeout_order_master_ModelDto orderMaster, t_sale_master saleMaster)
        {
            // The flow record links the local saleid to the platform order number orderview, and
            // copies the customer details and the platform timestamps one to one.
            t_takeout_flow flowInfo = new t_takeout_flow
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

            return flowInfo;
        }

        public List<t_sale_cook> GetSaleCook(t_takeout_order_master_ModelDto orderMaster, List<t_sale_detail> saledetail)
        {
            // Cook rows are built only when at least one line has a cook_desc that is neither
            // blank nor "[]". In that case every sale detail gets a row from its cooktext,
            // including lines without notes. For example, two lines with "[]" and blank give null.
            if (orderMaster.detail.Any(a => !String.IsNullOrWhiteSpace(a.cook_desc) && a.cook_desc != "[]"))
            {
                List<t_sale_cook> saleCook = new List<t_sale_cook>();
                foreach (var d in saledetail)
                {
                    saleCook.Add(new t_sale_cook()
                    {
                        onlyid = d.onlyid,
                        saleid = d.saleid,
                        name = d.cooktext,
                        sid = CommBusiness.SID,
                        spid = CommBusiness.SPID
                    });
                }

                return saleCook;
            }

            return null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Init may be called repeatedly, because AutoRefreshOrderBG creates the worker only
            // once and starts it only when it is not busy.
            AutoRefreshOrderBG();
        }

        void AutoRefreshOrderBG()
        {
            if (dfmj5tlw20p == null)
            {
                Log4NetService.NotesToFile("2.外卖_AutoRefreshOrderBG 启动订单录入线程");
                dfmj5tlw20p = new BackgroundWorker();
                // Cancellation support must be on, since the completed handler calls CancelAsync,
                // which throws InvalidOperationException on a worker without it.
                dfmj5tlw20p.WorkerSupportsCancellation = true;
                dfmj5tlw20p.DoWork += new DoWorkEventHandler(bwAutoGetOrder_DoWork);
                dfmj5tlw20p.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwAutoGetOrder_RunWorkerCompleted);
            }

            if (dfmj5tlw20p != null)
            {
                if (dfmj5tlw20p.IsBusy == false)
                {
                    dfmj5tlw20p.RunWorkerAsync();
                }
            }
        }

        void bwAutoGetOrder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            bw.CancelAsync();
        }

        void bwAutoGetOrder_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // The accept section depends on GetOrderAutoGetFlag, but the refund section below
                // runs on every pass regardless.
                if (GetOrderAutoGetFlag())
                {
                    // 自动接单
                    if (lm3j5b87XqS != null)
                    {
                        // Only pending entries are taken, so an order already marked 1 or -1 is
                        // never accepted again by this loop.
                        List<t_takeout_order_master_ModelDto> list;
                        lock (lm3j5b87XqS)
                        {
                            list = lm3j5b87XqS.FindAll(n => n.autogenedflag == 0);
                        }

                        if (list != null && list.Count > 0)
                        {
                            // iLoop counts handled orders so the one-second pause is skipped after
                            // the last one. With three orders it sleeps after the first and second
                            // only.
                            int iLoop = 0;

                            // order by createtime------------------
                            list = list.OrderBy(x => x.ordercreatetime).ToList();

                            foreach (var item in list)
                            {
                                try
                                {
                                    Log4NetService.NotesToFile("零售首单自动解单1------>" + item.sort + " " + item.orderview);
                                    iLoop++;

                                    // 同意出单
                                    int result = AutoGenOrder(item);

                                    
                                    // 更新订单
                                    t_takeout_order_master_ModelDto model;
                                    lock (lm3j5b87XqS)
                                    {
                                        model = lm3j5b87XqS.FirstOrDefault(n => n.orderid == item.orderid);
                                    }
                                    // The entry is found again by comparing orderid with
                                    // item.orderid. When nothing matches, only a log line is
                                    // written and the entry's flag stays 0, so it is tried again
                                    // on a later pass.
                                    if (model != null)
                                    {
                                        if (result > 0)
                                        {
                                            // Status and confirm time are copied from item once
                                            // AutoGenOrder has returned a positive result.
                                            model.autogenedflag = 1;
                                            model.orderstatus = item.orderstatus;
                                            model.orderconfirmtime = item.orderconfirmtime;
                                            Log4NetService.NotesToFile("零售首单自动解单 成功------>" + item.sort + " " + item.orderview);
                                            // After a success the sale info is uploaded and the
                                            // order view is refreshed through the optional
                                            // callback.
                                            UpSaleOrderBusiness.UpLoadSaleInfo(false); 
                                            MsgBusiness.RefreshOutOrderAction?.Invoke();
                                        }
                                        else
                                        {
                                            // Any result of zero or below marks the order failed,
                                            // and only -2 also fetches fresh order data from the
                                            // platform.
                                            model.autogenedflag = -1;

                                            if (result == -2)
                                            {
                                                // 获取订单信息
                                                var busunessResult = GetOrderInfo(item);
                                                if (busunessResult.Success)
                                                {
                                                    t_takeout_order_master_ModelDto incomingOrder = (t_takeout_order_master_ModelDto)busunessResult.Data;

                                                    // The fetched order overwrites the queued entry,
                                                    // including its autogenedflag, unless its status is
                                                    // Takeout_OrderStautsEnum.已接单未生成零售单.
                                                    if (incomingOrder.orderstatus != (int)Takeout_OrderStautsEnum.已接单未生成零售单)
                                                    {
                                                        model.CopyValue(incomingOrder);
                                                    }
                                                }
                                            }
                                            Log4NetService.NotesToFile("零售首单自动解单 失败------>" + item.sort + " " + item.orderview);
                                        }
                                    }
                                    else
                                    {
                                        Log4NetService.NotesToFile("零售首单自动解单 成功------>账单明细找不到托管账单,理论上可直接接单" + item.sort + " " + item.orderview + " " + item.orderid);
                                    }

                                    if (iLoop != list.Count)
                                    {
                                        Thread.Sleep(1000);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception thrown before the flag is set leaves the entry
                                    // at 0, so it is retried on a later pass, and the one-second
                                    // pause is skipped for it.
                                    Log4NetService.NotesToFile("零售首单自动解单失败------>" + item.sort + " " + item.orderview + " " + ex.ToString());
                                }
                            }
                        }
                    }
                }

                #region 自动退款零售首单

                // Cancelled orders are refunded here whether or not auto accept is on.
                if (Dqsj5yYkHgC != null && Dqsj5yYkHgC.Count() > 0)
                {
                    var list = Dqsj5yYkHgC.FindAll(n => n.autogenedflag == 0);

                    if (list != null && list.Count > 0)
                    {
                        int iLoop = 0;

                        // order by createtime------------------
                        list = list.OrderBy(x => x.ordercreatetime).ToList();

                        foreach (var item in list)
                        {
                            try
                            {
                                // The takeout value picks the local bill type, 1 giving 6 and 2
                                // giving 5, with anything else left at 0. Update uses the same
                                // mapping.
                                int takeOutSaleType = 0;

                                if (item.takeout == 1)
                                {
                                    takeOutSaleType = 6;
                                }
                                else if (item.takeout == 2)
                                {
                                    takeOutSaleType = 5;
                                }

                                // An order that already has a local refund bill is marked -1 and
                                // skipped, so it is never refunded twice.
                                if (getReturnBillCount(item.orderview, takeOutSaleType) > 0)
                                {
                                    item.autogenedflag = -1;
                                    Log4NetService.NotesToFile("零售首单自动退款:外卖零售单已退款------>" + item.sort + " " + item.orderview);
                                    continue;
                                }

                                // Without a local sale for this order there is nothing to refund,
                                // so it is marked -1 and skipped.
                                if (getLocalBillCount(item.orderview, takeOutSaleType) <= 0)
                                {
                                    item.autogenedflag = -1;
                                    Log4NetService.NotesToFile("零售首单自动退款:该外卖零售单本地未找到------>" + item.sort + " " + item.orderview);
                                    continue;
                                }

                                Log4NetService.NotesToFile("零售首单自动退款------>" + item.sort + " " + item.orderview);
                                // iLoop counts only orders that passed both checks but is compared
                                // with the full list count. With three orders where the first is
                                // skipped, it sleeps after the last one too.
                                iLoop++;

                                // 退款
                                var cancelResult = SaveReturnBill(item);

                                // 更新订单
                                if (cancelResult)
                                {
                                    item.autogenedflag = 1;
                                    Log4NetService.NotesToFile("零售首单自动退款 成功------>" + item.sort + " " + item.orderview);
                                    UpSaleOrderBusiness.UpLoadSaleInfo(false);
                                    if(MsgBusiness.RefreshOutOrderAction != null)
                                    {
                                        MsgBusiness.RefreshOutOrderAction.Invoke();  
                                    }
                                }
                                else
                                {
                                    // A failed refund is marked -1 and is not retried by this
                                    // loop.
                                    item.autogenedflag = -1;
                                    Log4NetService.NotesToFile("零售首单自动退款 失败------>" + item.sort + " " + item.orderview);
                                }

                                if (iLoop != list.Count)
                                {
                                    Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("零售首单自动退款 失败------>" + item.sort + " " + item.orderview + " " + ex.ToString());
                            }
                        }
                    }
                }
                #endregion

                // The half-second pause keeps the loop from spinning when both lists have nothing
                // pending.
                Thread.Sleep(500);
            }
        }


        /// <summary>
        /// 更新列表
        /// </summary>
        /// <param name="obj">同步消息</param>
        public void Update(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("外卖同步订单：" + obj);
            }

            string content = string.Empty;

            // A message without a non-blank Content field returns without touching the queue.
            if (obj["Content"] != null && !string.IsNullOrWhiteSpace(obj["Content"].ToString()))
            {
                content = obj["Content"].ToString();
            }

            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }

            // 解析-----------------------
            var order = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(content, ClientSynBusiness.JsonSeriSetting);

            if (order != null && !string.IsNullOrWhiteSpace(order.orderid))
            {
                // Duplicates are detected by orderid among queued orders, and a repeat push is
                // only logged.
                if (lm3j5b87XqS.FirstOrDefault(n => n.orderid == order.orderid) == null)
                {
                    int takeOutSaleType = 0;

                    if (order.takeout == 1)
                    {
                        takeOutSaleType = 6;
                        // The alert plays before the booked and business-hours checks, so it
                        // sounds even for an order that is then rejected.
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewELMOrder);
                    }
                    else if (order.takeout == 2)
                    {
                        takeOutSaleType = 5;
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewMTOrder);
                    }

                    // An order that already has a local sale of the mapped type is not queued
                    // again.
                    if (getLocalBillCount(order.orderview, takeOutSaleType) > 0)
                    {
                        Log4NetService.NotesToFile("零售首单收单:该订单已成单------>" + order.sort + " " + order.orderview + " 不再收录该单");
                        return;
                    }

                    // Only a negative result from a60j5ibRayw rejects the order, so zero or above
                    // lets it through.
                    if (a60j5ibRayw(order) < 0)
                    {
                        Log4NetService.NotesToFile("零售首单收单:该订单不在营业范围内------>" + order.sort + " " + order.orderview + " 不再收录该单");
                        return;
                    }

                    // The newest order goes to the head of the queue, but the loop re-sorts
                    // pending orders by ordercreatetime, so queue position does not decide
                    // processing order.
                    lock (lm3j5b87XqS)
                    {
                        lm3j5b87XqS.Insert(0, order);
                    }
                }
                else
                {
                    Log4NetService.NotesToFile("零售首单收单:订单已存在当前队列------>" + order.sort + " " + order.orderview + " 不再收录该单 " + order.orderid);
                }
            }
        }



    }
}
