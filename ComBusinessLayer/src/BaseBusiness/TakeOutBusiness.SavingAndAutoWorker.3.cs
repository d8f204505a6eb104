/*
 * Turns takeaway platform orders into local sale bills, prints their tickets, and runs a
 * background loop that auto-accepts new orders and processes refund orders. Update deserializes a
 * pushed order, rejects orders already known by orderid, local bill or JudgeIsTakeOut, and inserts
 * the rest at the front of X9bioypMEVa. Init starts the BackgroundWorker diHioI9m3qX, whose
 * endless DoWork loop picks entries whose autogenedflag is 0 from X9bioypMEVa (via AutoGenOrder)
 * and from jo0ioZ7WMPQ (via SaveReturnBill). It marks each handled entry 1 on success or -1 on
 * failure. SaveBill checks product mapping, builds the sale records, prints, checks stock warnings
 * and saves everything in one SaveOrder call.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.UI.WebControls;
using System.Windows.Interop;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// 保存外卖订单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="CODPayModel"></param>
        /// <returns></returns>
        public bool SaveBill(t_takeout_order_master_ModelDto orderMaster,t_bi_paywayDto CODPayModel = null)
        {
            // The whole incoming order is serialized into the log before anything is checked, so
            // rejected orders can still be inspected afterwards.
            SeviceLayer.Log4NetService.NotesToFile(@"【开始保存外卖订单】" + orderMaster.sort.ToString() + " - " + orderMaster.orderview + " - orderMaster--> " + JsonConvert.SerializeObject(orderMaster));

            //1，验证数据----------------------------
            //20190222，检查外卖商品
            foreach (t_takeout_order_detail_Model BillDetail in orderMaster.detail)
            {
                // Every detail line must map to a local product. The first unmapped line makes the
                // method return false before any record is built, printed or saved.
                var mapMt = GetTakeOutProduct(orderMaster,BillDetail);
                if(mapMt == null)      
                {
                    SeviceLayer.Log4NetService.NotesToFile(@"外卖商品（并未映射业务员商品）：" + BillDetail.name + "保存失败~~~");
                    return false;
                }
            }

            //生成外卖订单
            t_sale_master saleMaster = Build(orderMaster);
            // Build must run first because the later builders read its results: BuildPay takes its
            // payment and saleid, BuildTakeOut copies its keys, and BuildCook works from the
            // detail list built here.
            List<t_sale_detail> saleDetail = BuildDetail(orderMaster, saleMaster);
            List<t_sale_payway> salePayway = BuildPay(orderMaster, saleMaster.payment, saleMaster.saleid);
            t_takeout_flow takeFlow = BuildTakeOut(orderMaster, saleMaster);
            List<t_sale_cook> cookList = BuildCook(orderMaster, saleDetail);

            #region 打印订单

            // These print copies are created outside the try so that the receipt block and the
            // stock check below can still use them if label printing throws partway.
            List<t_sale_detail_tmpDto> tmpDetail = new List<t_sale_detail_tmpDto>();
            List<t_sale_paywayDto> tmpPay = new List<t_sale_paywayDto>();
            tableMasterTmpDto tmpMaster = new tableMasterTmpDto();
            try
            {
                // 明细单
                if (saleDetail != null)
                {
                    foreach (t_sale_detail t in saleDetail)
                    {
                        tmpDetail.Add(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(t));
                    }
                }
                // 总单
                if (saleMaster != null)
                {
                    tmpMaster.tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(saleMaster);
                }
                // 标记打印
                if (tmpDetail != null)
                {
                    foreach (t_sale_detail_tmpDto detail in tmpDetail)
                    {
                        // Every detail line is flagged for printing, so the kitchen print covers
                        // the whole order.
                        detail.printflag = 1;
                    }
                }

                // Takeaway-only values from the incoming order are copied onto the print header.
                // The pickup code is the order's sort number as text, and the table id is a fixed
                // label instead of a real table.
                tmpMaster.tmp.psprice = orderMaster.deliverfee; // 配送费
                tmpMaster.tmp.bagamt = orderMaster.packageamt; // 包装费
                tmpMaster.tmp.customername = orderMaster.customer; // 客户姓名
                tmpMaster.tmp.tel = orderMaster.phonelist; // 手机号码
                tmpMaster.tmp.address = orderMaster.address; // 地址
                tmpMaster.tmp.takecode = orderMaster.sort.ToString(); // 取餐号
                tmpMaster.tmp.takeoutfavour = orderMaster.takeoutfavour; // 平台补贴
                tmpMaster.tmp.shopfavour = orderMaster.shopfavour; // 门店优惠
                tmpMaster.tableid = "外卖打包";

                //20190628，修订-取餐号LBL
                //20191020，解决外卖通知不打印问题
                SeviceLayer.Log4NetService.NotesToFile(@"开始打印外卖...");
                // Any exception from building or printing the header is caught and only logged, so
                // a printer problem never stops the bill from being saved.
                aKvioFU4wYW.SavePrintLog(tmpMaster, tmpDetail);
            }
            catch (Exception e)
            {
                SeviceLayer.Log4NetService.NotesToFile(@"打印：" + e.Message);
            }

            // 外卖收款小票
            try
            {
                SeviceLayer.Log4NetService.NotesToFile(@"开始打印外卖收款...");
                // Receipts are printed only when at least one payment row was built. An order with
                // no payment rows is logged and prints nothing here.
                if (salePayway != null && salePayway.Count() > 0)
                {
                    foreach (t_sale_payway pay in salePayway)
                    {
                        tmpPay.Add(DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(pay));
                    }
                    // One ORDER_LBL label is printed per detail line, each with the shared header
                    // and that single line. For example, an order with 3 lines prints 3 labels.
                    foreach (t_sale_detail_tmpDto detail in tmpDetail)
                    {
                        object[] takeInfoObj2 = { tmpMaster.tmp, detail };
                        AJmioYDgaxJ.PrintAllTicketInfo((int)TicketType.ORDER_LBL, null, null, takeInfoObj2);
                    }
                    // 判断，支付方式 
                    // 5，美团到店自提
                    // 6，饿了么到店自提
                    object[] takeInfoObj = { tmpMaster.tmp, tmpDetail, tmpPay };
                    // The take ticket type depends on the bill type. The bill type Update assigns
                    // to Meituan orders prints ORDER_TAKE, the one it assigns to Ele.me orders
                    // prints ORDER_TAKE2, and any other bill type prints no take ticket. A failed
                    // print result is only logged.
                    if (saleMaster.billtype == (int)BillType.ORDER_SELL_MTAO_PREPARED)
                    {//商家代收
                        var takeRet = AJmioYDgaxJ.PrintAllTicketInfo((int)TicketType.ORDER_TAKE, null, null, takeInfoObj);
                        if (!takeRet.Success)
                        {
                            SeviceLayer.Log4NetService.NotesToFile(@"打印(商家代收)：" + takeRet.Message);
                        }
                    }
                    if (saleMaster.billtype == (int)BillType.ORDER_ELMELE)
                    {//商家代收
                        var takeRet = AJmioYDgaxJ.PrintAllTicketInfo((int)TicketType.ORDER_TAKE2, null, null, takeInfoObj);
                        if (!takeRet.Success)
                        {
                            SeviceLayer.Log4NetService.NotesToFile(@"打印(商家代收)：" + takeRet.Message);
                        }
                    }
                }
                else
                {
                    SeviceLayer.Log4NetService.NotesToFile(@"【外卖无付款方式，不打印】");
                }
            }
            catch { }

            #endregion

            #region 检查库存告警

            var productWarn = new List<t_productwarn_detail_tmpDto>();
            
            //1、检查库存告警
            var Result1 = SmwioPvySYN.JudgeOrderProductWarnDetail(tmpDetail.Where(i => i.amt != 0).ToList(), false);
            // Only lines with a nonzero amt are checked. A failed stock-warning check is logged,
            // and the bill is then saved exactly as on the normal path, so the warning never
            // blocks the save.
            if (!Result1.Success)
            {
                SeviceLayer.Log4NetService.NotesToFile(@"【商品预警】" + Result1.Message);
                return bqxio0hAIV3.SaveOrder(saleMaster, saleDetail, salePayway, takeFlow, cookList);
            }

            #endregion

            // 保存账单
            return bqxio0hAIV3.SaveOrder(saleMaster, saleDetail, salePayway, takeFlow, cookList);
        }

        /// <summary>
        /// 外卖订单流水
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <param name="saleMaster"></param>
        /// <returns></returns>
        private t_takeout_flow BuildTakeOut(t_takeout_order_master_ModelDto orderInfo, t_sale_master saleMaster)
        {
            // The flow row links to the sale through spid, sid and saleid from the built master.
            // Its billno is the platform's orderview, and the customer details come from the
            // incoming order.
            var takeoutFlow = new t_takeout_flow()
            {
                spid = saleMaster.spid,
                sid = saleMaster.sid,
                saleid = saleMaster.saleid,
                billno = orderInfo.orderview,
                billdate = orderInfo.ordercreatetime,
                takeouttype = orderInfo.takeout,
                name = orderInfo.customer,
                mobile = orderInfo.phonelist,
                address = orderInfo.address,
                rramt = orderInfo.rramt
            };

            // Both timestamps come from the incoming order, not from the local clock.
            takeoutFlow.createtime = orderInfo.createtime;
            takeoutFlow.updatetime = orderInfo.updatetime;

            return takeoutFlow;
        }

        /// <summary>
        /// 外卖备注
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <param name="saleDetail"></param>
        /// <returns></returns>
        private List<t_sale_cook> BuildCook(t_takeout_order_master_ModelDto orderInfo, List<t_sale_detail> saleDetail)
        {
            // When no detail line carries any remark, no cook list is built and SaveOrder receives
            // null.
            if (!orderInfo.detail.Any(i => i.remarklist != null && i.remarklist.Count() > 0))
            {
                return null;
            }

            List<t_sale_cook> Result = new List<t_sale_cook>();
            t_sale_cook t;
            // Once any line has remarks, one cook row is made for every sale detail, including
            // lines without remarks. Each row takes its text from that detail's cooktext.
            foreach (t_sale_detail i in saleDetail)
            {
                // sid and spid come from CommBusiness rather than from the sale master, while
                // saleid and onlyid tie the row to its detail line.
                t = new t_sale_cook()
                {
                    onlyid = i.onlyid,
                    saleid = i.saleid,
                    name = i.cooktext,
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID
                };
                Result.Add(t);
            }

            return Result;
        }

        /// <summary>
        /// Calling Init again does not start a second worker, because GetOrderByBackGroundWork
        /// reuses the existing worker and checks IsBusy.
        /// </summary>
        public void Init()
        {
            GetOrderByBackGroundWork();//开启服务，自动检查订单信息
        }

        /// <summary>
        /// 初始化订单数据
        /// </summary>
        private void GetOrderByBackGroundWork()
        {
            // The worker is created and its handlers attached only once, so repeated calls never
            // subscribe DoWork twice.
            if (diHioI9m3qX == null)
            {
                SeviceLayer.Log4NetService.NotesToFile(@"获取外卖订单服务initByGetOrderByBackGroundWork");
                diHioI9m3qX = new BackgroundWorker();
                diHioI9m3qX.WorkerSupportsCancellation = true;

                diHioI9m3qX.DoWork += _bgw_DoWork;
                diHioI9m3qX.RunWorkerCompleted += _bgw_RunWorkerCompleted;
            }
            // Because DoWork never returns, a started worker stays busy, and later calls here do
            // nothing.
            if (diHioI9m3qX != null && !diHioI9m3qX.IsBusy)
            {
                diHioI9m3qX.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 更新外卖订单列表
        /// </summary>
        /// <param name="obj"></param>
        public void Update(JObject obj)
        {
            if (obj != null)
            {
                SeviceLayer.Log4NetService.NotesToFile(@"外卖流水：" + obj.ToString());
            }

            //1，JObject转字符串
            string jsonstr = "";
            // The order JSON is expected under the "orderObj" key. If that key is missing or
            // blank, the method returns without changing anything.
            if (obj["orderObj"] != null && !string.IsNullOrWhiteSpace(obj["orderObj"].ToString()))
            {
                jsonstr = obj["orderObj"].ToString();
            }

            if (string.IsNullOrWhiteSpace(jsonstr))
            {
                return;
            }

            //2，强制转换
            var newOrderInfo = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jsonstr, WebApiBusiness.ClientSynBusiness.JsonSeriSetting);
            // An order without an orderid is ignored silently.
            if (newOrderInfo != null && !string.IsNullOrWhiteSpace(newOrderInfo.orderid))
            {
                //正向订单新增
                var orderListContainsNew = X9bioypMEVa.FirstOrDefault(i => i.orderid == newOrderInfo.orderid);
                // An orderid already in X9bioypMEVa is only logged. The existing entry is not
                // refreshed with the new data.
                if (orderListContainsNew == null)
                {
                    // Only the two known platforms get a bill type and a voice alert. Any other
                    // takeout value keeps type 0 and still goes through the checks below.
                    int type = 0;
                    if (newOrderInfo.takeout == (int)OrderMasterBusinessType.VendEleTuan)
                    {
                        type = (int)BillType.ORDER_ELMELE;
                        //语音播报
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewELMOrder);
                    }
                    else if (newOrderInfo.takeout == (int)OrderMasterBusinessType.VendMeiTuan)
                    {
                        type = (int)BillType.ORDER_SELL_MTAO_PREPARED;
                        //语音播报
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.NewMTOrder);
                    }

                    // A bill in the local database with the same orderview and type means the
                    // order was already saved, so it is not queued again.
                    var billList = getLocalBillCount(newOrderInfo.orderview, type);
                    if (billList > 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile(@"1，外卖订单 -->编号：" + newOrderInfo.sort.ToString() + @" --> 订单号：" + newOrderInfo.orderview + @" --> 已存在本地数据库内，获取失败");
                        return;
                    }

                    // A negative result from JudgeIsTakeOut also rejects the order.
                    int isBill = JudgeIsTakeOut(newOrderInfo);
                    if (isBill < 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile(@"2，外卖订单 -->编号：" + newOrderInfo.sort.ToString() + @" --> 订单号：" + newOrderInfo.orderview + @" --> 已存在本地订单管理内，获取失败");
                        return;
                    }

                    // New orders go to the front of the list. The worker still handles them oldest
                    // first, because it sorts by createtime.
                    X9bioypMEVa.Insert(0, newOrderInfo);
                }
                else
                {
                    SeviceLayer.Log4NetService.NotesToFile(@"3，外卖订单 -->编号：" + newOrderInfo.sort.ToString() + @" --> 订单号：" + newOrderInfo.orderview + @" --> 已-->更新列表订单，获取-->本地已存在外卖订单 --> " + newOrderInfo.orderid);
                }
            }
        }

        /// <summary>
        /// 关闭线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        /// <summary>
        /// 监听新增订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loop never exits. Each pass handles pending new orders, then pending refunds,
            // then sleeps 500 ms.
            while (true)
            {
                #region 正向外卖

                //有新外卖订单且自动开启了外卖订单流程
                if (GetOrderAutoGetFlag() && X9bioypMEVa != null)
                {
                    // autogenedflag 0 marks an order still waiting for auto-accept. Setting it to
                    // 1 or -1 takes the order out of later passes, so a failed order is not
                    // retried automatically.
                    List<t_takeout_order_master_ModelDto> infoTmpl2 = X9bioypMEVa.FindAll(i => i.autogenedflag == 0);
                    if (infoTmpl2 != null && infoTmpl2.Count() > 0)
                    {
                        int defindex = 0;
                        //用时间排序，ASC
                        infoTmpl2 = infoTmpl2.OrderBy(i => i.createtime).ToList();
                        foreach (t_takeout_order_master_ModelDto data in infoTmpl2)
                        {
                            try
                            {
                                SeviceLayer.Log4NetService.NotesToFile(@"3，外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 处于自动接单状态");
                                // defindex counts orders handled in this pass so that the
                                // one-second pause can be skipped after the last one.
                                defindex += 1;

                                //根据订单状态判断是否自动请求结束了。
                                var autoAccept = AutoGenOrder(data);
                                //外卖订单管理
                                var takeModel = X9bioypMEVa.FirstOrDefault(i => i.orderid == data.orderid);
                                if (takeModel != null)
                                {
                                    // A positive AutoGenOrder result means success. The list entry
                                    // takes the new status and confirm time, the sale info is
                                    // uploaded, and the order screen is refreshed if a handler is
                                    // set.
                                    if (autoAccept > 0)
                                    {
                                        takeModel.autogenedflag = 1;

                                        takeModel.orderstatus = data.orderstatus;//接订单，改变订单状态
                                        takeModel.orderconfirmtime = data.orderconfirmtime;
                                        SeviceLayer.Log4NetService.NotesToFile(@"5，外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 处于自动接单状态已--更新本地订单状态");

                                        ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadSaleInfo(false);

                                        if (MsgBusiness.RefreshOutOrderAction != null)
                                            MsgBusiness.RefreshOutOrderAction();
                                    }
                                    else
                                    {
                                        takeModel.autogenedflag = -1;//有错误存在；
                                        //ELM当单号存在时，返回-2
                                        if (autoAccept == -2)
                                        {//状态商家已接单，需要更新服务器状态
                                            var newestOrder = GetOrderInfo(data);
                                            if (newestOrder.Success)
                                            {
                                                var orderInfo = (t_takeout_order_master_ModelDto)newestOrder.Data;
                                                if (orderInfo.orderstatus != (int)eTakeOutOrderType.wordOrderStatus_1)
                                                {
                                                    takeModel.CopyValue(orderInfo);
                                                }
                                            }
                                        }

                                        SeviceLayer.Log4NetService.NotesToFile(@"4，外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 处于自动状态，但出现问题，详见远程服务日志");
                                    }
                                }
                                else
                                {
                                    SeviceLayer.Log4NetService.NotesToFile(@"外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 在本地数据库内-->已不存在，请检查自动请求外卖代码BUG 订单Id:" + data.orderid);
                                }

                                // Orders in one pass are spaced one second apart. With 3 pending
                                // orders, the loop sleeps after the first and second but not after
                                // the third.
                                if (defindex != infoTmpl2.Count)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                // If an exception is thrown before the flag is set, the entry
                                // keeps flag 0 and is tried again on the next pass.
                                SeviceLayer.Log4NetService.NotesToFile(@"5，外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 自动获取外卖错误 --> " + ex.ToString());
                            }
                        }
                    }
                }

                #endregion

                #region 逆向退单

                //逆向退单
                if (jo0ioZ7WMPQ != null && jo0ioZ7WMPQ.Count() > 0)
                {
                    //退单提示，在订单管理里----------
                    List<t_takeout_order_master_ModelDto> infoTmpl = jo0ioZ7WMPQ.FindAll(i => i.autogenedflag == 0);
                    // Refund entries use the same flag convention: 0 is pending, 1 is done and -1
                    // is failed.
                    if (infoTmpl != null && infoTmpl.Count() > 0)
                    {
                        int defindex = 0;
                        //用时间排序，ASC
                        infoTmpl = infoTmpl.OrderBy(i => i.createtime).ToList();
                        foreach (t_takeout_order_master_ModelDto data in infoTmpl)
                        {
                            try
                            {
                                // The bill type is derived from the platform in the same way as in
                                // Update, so the lookups below match the bills Update let through.
                                int type = 0;
                                if (data.takeout == (int)OrderMasterBusinessType.VendEleTuan)
                                {
                                    type = (int)BillType.ORDER_ELMELE;
                                }
                                else if (data.takeout == (int)OrderMasterBusinessType.VendMeiTuan)
                                {
                                    type = (int)BillType.ORDER_SELL_MTAO_PREPARED;
                                }

                                // A refund that already has a local return bill is marked -1 and
                                // skipped, which stops it from being reversed twice.
                                var returnBillCount = this.getReturnBillCount(data.orderview, type);
                                if (returnBillCount > 0)
                                {
                                    data.autogenedflag = -1;//有错误存在；

                                    SeviceLayer.Log4NetService.NotesToFile(@"1，退订外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 已存在本地数据库内，获取失败");
                                    continue;
                                }

                                // A refund whose original sale is not in the local database is
                                // marked -1 and skipped.
                                var billList = this.getLocalBillCount(data.orderview, type);
                                if (billList <= 0)
                                {
                                    data.autogenedflag = -1;//有错误存在；

                                    SeviceLayer.Log4NetService.NotesToFile(@"2，退订外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 已不存在本地数据库内，获取失败");
                                    continue;
                                }

                                SeviceLayer.Log4NetService.NotesToFile(@"3，退订外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 进行退单操作，准备保存...");
                                // defindex counts only refunds that reach the save step. When any
                                // refund in the pass was skipped, the count never reaches
                                // infoTmpl.Count, so the loop also sleeps after the last refund.
                                defindex += 1;


                                //执行退单操作
                                var takeModel = SaveReturnBill(data);
                                // On success the refund is marked 1, the sale info is uploaded and
                                // the order screen is refreshed. On failure it is marked -1 and
                                // not retried.
                                if (takeModel)
                                {
                                    data.autogenedflag = 1;

                                    SeviceLayer.Log4NetService.NotesToFile(@"4，退订外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 进行退单操作成功");

                                    ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadSaleInfo(false);

                                    if (MsgBusiness.RefreshOutOrderAction != null)
                                        MsgBusiness.RefreshOutOrderAction();
                                }
                                else
                                {
                                    data.autogenedflag = -1;//有错误存在；

                                    SeviceLayer.Log4NetService.NotesToFile(@"5，退订外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 进行退单操作失败");
                                }

                                if (defindex != infoTmpl.Count)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                SeviceLayer.Log4NetService.NotesToFile(@"退订外卖订单 -->编号：" + data.sort.ToString() + @" --> 订单号：" + data.orderview + @" --> 进行退单操作错误" + ex.ToString());
                            }
                        }
                    }
                }

                #endregion

                // This half-second pause between passes sets how often the lists are scanned and
                // keeps the loop from spinning the CPU.
                System.Threading.Thread.Sleep(500);
            }
        }
    }
}
