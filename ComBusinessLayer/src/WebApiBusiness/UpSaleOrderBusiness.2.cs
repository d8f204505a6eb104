/*
 * Pushes locally pending point-of-sale records to the head-office server in a single background
 * pass: sales bills, on-site payment rows, shift handover headers with their details, and pickup
 * orders. Each kind is fetched from its own business object, serialized to JSON, posted, and then
 * flagged locally from the reply. Run starts the pass on one shared BackgroundWorker, so calls
 * made while a pass is busy are dropped. Every upload method catches and logs its own exceptions,
 * so one failing step does not stop the steps after it. Order status logs are sent separately on
 * thread-pool tasks, and their replies are only logged.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.ServiceHelper;

using Models;
using Models.BizModels;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.QianNiuMasterDatas;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web.UI.WebControls;

namespace ComBusinessLayer.WebApiBusiness
{
    public static class UpSaleOrderBusiness
    {
        /// <summary>
        /// 启动后台线程，上传销售数据
        /// </summary>
        static BackgroundWorker bw;
        /// <summary>
        /// Creates the worker on the first call only, so the DoWork handler is attached exactly
        /// once and later calls reuse it. If a pass is already running, the call does nothing and
        /// no second pass is queued.
        /// </summary>
        public static void Run()
        {
            if (bw == null)
            {
                bw = new BackgroundWorker();
                bw.DoWork += Bw_DoWork;
            }

            //如果当前线程不忙
            if (!bw.IsBusy)
            {
                //进行异步处理
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Nothing is uploaded while the system is offline; otherwise
        /// the four uploads run one after another in this fixed order, and none depends on
        /// another's result.
        /// </summary>
        private static void Bw_DoWork(object sender, DoWorkEventArgs e)
        {

            if (CommBusiness.systemParam.IsOnline)
            {
                UpLoadSaleInfo();

                UpLoadSalePaywayFornow();//上传支付信息
                // The "-1" value is what UpLoadHandOver forwards as its print flag to the server
                // call.
                UpLoadHandOver("-1");//上传交接班
                UpLoadSaleTake();//上传买单信息
            }
        }

        /// <summary>
        /// Uploads pending sales bills and records the outcome for each bill. The auto flag is only
        /// passed on to GetUpLoadSaleInfo to choose which bills count as pending. A null or empty
        /// list returns without sending any request.
        /// </summary>
        public static void UpLoadSaleInfo(bool auto = true)
        {
            ISaleMasterBusiness iSaleMasterBiz = new SaleMasterBusiness();
            List<UploadSaleBillDto> listInfo = iSaleMasterBiz.GetUpLoadSaleInfo(auto);
            if (listInfo == null || listInfo.Count <= 0)
            {
                //无数据则正常返回
                return;
            }
            // These are comma-joined ssid lists built from the reply: accepted bills go to upFlags
            // and rejected ones to upLoadNums. For example, ssids 101 and 102 accepted and 103
            // rejected give "101,102" and "103".
            string upFlags = "";
            string upLoadNums = "";

            try
            {
                string strJson = JsonConvert.SerializeObject(listInfo);

                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("jsondata", strJson);
                // Devices whose deviceType is XF send an extra mode value of 2; other devices send
                // only jsondata.
                if (CommBusiness.GetParameterValue("deviceType", "") == "XF")
                {
                    p.Add("mode", "2");//自助机
                }
                string url = Constants.SERVER_URL + "/clientSynController/upLoadSaleInfo";

                // Request and reply bodies are logged only for batches of ten bills or fewer,
                // which keeps large JSON out of the log.
                if (listInfo.Count > 10)
                {

                }
                else
                {
                    Log4NetService.NotesToFile("开始同步销售主表" + strJson);
                }
                string resultstr = ClientSynBusiness.ZMHttpRequest(url, p, Constants.UpLoadSaleTimeOut);
                if (listInfo.Count > 10)
                {
                }
                else
                {
                    Log4NetService.NotesToFile("结束同步销售主表:" + resultstr);
                }
                if (!String.IsNullOrWhiteSpace(resultstr))
                {
                    // The reply must be a JSON object; any other shape throws on the cast and ends
                    // in the catch below, and no flags are updated for this batch.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resultstr);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        // entity holds one result per bill, each with its own success status and
                        // ssid. If entity is absent, both lists stay empty and neither flag update
                        // runs.
                        JArray resultList = (JArray)obj["entity"];
                        if (resultList != null)
                        {
                            foreach (JObject result in resultList)//循环处理
                            {
                                if (ClientSynBusiness.isSuccess(result))
                                {
                                    upFlags += (upFlags.Length == 0 ? "" : ",") + result["ssid"].ToString();
                                }
                                else
                                {
                                    upLoadNums += (upLoadNums.Length == 0 ? "" : ",") + result["ssid"].ToString();
                                }
                            }
                        }



                        //更新上传成功位
                        if (upFlags.Length > 0)
                        {
                            // Both updates can run in the same call, since one batch can contain
                            // both accepted and rejected bills.
                            iSaleMasterBiz.UpdateSaleMasterUpFlag(upFlags);
                        }

                        //更新上传失败位
                        if (upLoadNums.Length > 0)
                        {
                            iSaleMasterBiz.UpdateSaleMasterUpLoadNums(upLoadNums);
                        }

                    }
                    else
                    {
                        Log4NetService.NotesToFile("结束同步销售主表:" + resultstr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including network or parse errors, is only logged, and the flags
                // for this batch are left as they were.
                Log4NetService.NotesToFile("执行上传销售数据异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Performs the same upload as UpLoadSaleInfo but without the device mode parameter, and
        /// reports the outcome. It returns true only when at least one bill was accepted and
        /// flagged as uploaded. It returns false when there are no pending bills, the reply is
        /// empty or a failure, only rejections come back, or an exception occurs.
        /// </summary>
        public static bool ReverseOrderUpLoadSaleInfo(bool auto = true)
        {
            ISaleMasterBusiness iSaleMasterBiz = new SaleMasterBusiness();
            List<UploadSaleBillDto> listInfo = iSaleMasterBiz.GetUpLoadSaleInfo(auto);
            if (listInfo == null || listInfo.Count <= 0)
            {
                //无数据则正常返回
                return false;
            }
            string upFlags = "";
            string upLoadNums = "";

            try
            {
                string strJson = JsonConvert.SerializeObject(listInfo);

                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("jsondata", strJson);
                string url = Constants.SERVER_URL + "/clientSynController/upLoadSaleInfo";

                if (listInfo.Count > 10)
                {

                }
                else
                {
                    Log4NetService.NotesToFile("开始反转买单同步销售主表" + strJson);
                }
                string resultstr = ClientSynBusiness.ZMHttpRequest(url, p, Constants.UpLoadSaleTimeOut);
                if (listInfo.Count > 10)
                {
                }
                else
                {
                    Log4NetService.NotesToFile("结束同步销售主表:" + resultstr);
                }
                if (!String.IsNullOrWhiteSpace(resultstr))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resultstr);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        JArray resultList = (JArray)obj["entity"];
                        if (resultList != null)
                        {
                            foreach (JObject result in resultList)//循环处理
                            {
                                if (ClientSynBusiness.isSuccess(result))
                                {
                                    upFlags += (upFlags.Length == 0 ? "" : ",") + result["ssid"].ToString();
                                }
                                else
                                {
                                    upLoadNums += (upLoadNums.Length == 0 ? "" : ",") + result["ssid"].ToString();
                                }
                            }
                        }

                        //更新上传成功位
                        if (upFlags.Length > 0)
                        {
                            iSaleMasterBiz.UpdateSaleMasterUpFlag(upFlags);
                            if (upLoadNums.Length > 0) iSaleMasterBiz.UpdateSaleMasterUpLoadNums(upLoadNums);
                            return true;
                        }

                        //更新上传失败位
                        if (upLoadNums.Length > 0)
                        {
                            iSaleMasterBiz.UpdateSaleMasterUpLoadNums(upLoadNums);
                            return false;
                        }

                    }
                    else
                    {
                        Log4NetService.NotesToFile("结束反转买单同步销售主表:" + resultstr);
                        return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("执行上传销售数据异常:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uploads on-site payment rows only for stores whose miniverflag is 2; any other value
        /// returns at once without a request.
        /// </summary>
        public static void UpLoadSalePaywayFornow()
        {
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                //小微门店不需要上传
                return;
            }

            IPayBusiness iSalePaywayBiz = new PayBusiness();
            List<t_sale_payway_fornowDto> uploadBills = iSalePaywayBiz.GetUploadSalePayFornowList();

            if (uploadBills == null || uploadBills.Count <= 0)
            {
                //无数据则正常返回
                return;
            }
            string upFlags = "";

            try
            {
                String strJson = JsonConvert.SerializeObject(uploadBills);

                // This endpoint takes the list under dataValue together with mode 1, unlike the
                // sales upload, which uses jsondata.
                Dictionary<string, string> p = new Dictionary<string, string>
                {
                    { "dataValue", strJson },
                    { "mode", "1" }
                };

                string url = Constants.SERVER_URL + "/clientSynController/upLoadSaleInfoForPayWay";

                if (uploadBills.Count > 10)
                {

                }
                else
                {
                    Log4NetService.NotesToFile("开始同步销售现场支付数据" + strJson);
                }
                string resultstr = ClientSynBusiness.ZMHttpRequest(url, p, Constants.UpLoadSaleTimeOut);
                if (uploadBills.Count > 10)
                {
                }
                else
                {
                    Log4NetService.NotesToFile("结束同步销售现场支付数据" + resultstr);
                }

                if (!String.IsNullOrWhiteSpace(resultstr))
                {

                    JObject obj = (JObject)JsonConvert.DeserializeObject(resultstr);
                    // The reply carries no per-row result, so a successful top-level status marks
                    // every row in the batch as uploaded by id, and a failure status marks none.
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        foreach (t_sale_payway_fornowDto result in uploadBills)//循环处理
                        {
                            upFlags += (upFlags.Length == 0 ? "" : ",") + result.id.ToString();
                        }

                        if (upFlags.Length > 0)
                        {
                            iSalePaywayBiz.UpdateSalePaywayFornowUpFlag(upFlags, false);
                        }

                    }
                    else
                    {
                        Log4NetService.NotesToFile("同步销售结果数据返回失败:" + resultstr);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("同步销售结果数据时出错" + ex.Message);
            }
        }
        /// <summary>
        /// 实时上传订单日志
        /// </summary>
        /// <param name="logDtos"></param>
        public static void UpOrderLog( List<t_order_logDto> logDtos)
        {
            // The background task sends the list returned by DeepClone. The caller's list is
            // emptied right away, before the task runs, so the task must not use it.
            var yourList = logDtos.DeepClone();
            logDtos.Clear();
            Task.Run(() =>
            {
                UpOrderLogFinal(yourList);
            });
        }
        /// <summary>
        /// 实时上传订单状态日志
        /// </summary>
        /// <param name="logDtos"></param>
        public static void UpOrderLogFinal(List<t_order_logDto> logDtos)
        {

            try
            {
                // The whole list goes out in one request and the reply is only logged. There is no
                // success check and no local flag, so a failed send is not retried here.
                string strJson = JsonConvert.SerializeObject(logDtos);

                Dictionary<string, string> p = new Dictionary<string, string>
                {
                    { "jsondata", strJson }
                };
                string url = Constants.SERVER_URL + "/clientSynController/upLoadOrderLogInfo";
                Log4NetService.NotesToFile("发送销售状态日志数据:" + strJson);
                string resultstr = ClientSynBusiness.ZMHttpRequest(url, p, Constants.UpLoadSaleTimeOut);
                Log4NetService.NotesToFile("返回销售状态日志数据:" + resultstr);

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("执行上传订单状态日志数据异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Wraps a single log entry in a one-item list and sends it on a thread-pool task, so the
        /// caller never waits on the request.
        /// </summary>
        public static void UpOrderLog(t_order_logDto logDtos)
        {
            Task.Run(() =>
            {
                UpOrderLogFinal(new List<t_order_logDto> { logDtos });
            });
        }
        
        #region 上传交接班

        /// <summary>
        /// 上传交接班
        /// </summary>
        public static void UpLoadHandOver(string prnflag = "-1")
        {
            // Gathers pending handover headers, then fetches their detail rows by flow id, and
            // sends both tables in one MultiTableUpdate call.
            IHandOverBusiness iHandOverBiz = new HandOverBusiness();

            //先上传本机数据
            List<t_sale_jkdDto> uploadI = iHandOverBiz.GetUpLoadHandOver();

            if (uploadI != null && uploadI.Count() > 0)
            {
                //上传表头数据
                string handOverFlows = "";

                foreach (var handOver in uploadI)
                {
                    handOverFlows += handOver.flowid + ",";
                }

                // Drops the trailing comma, so flow ids F1 and F2 become "F1,F2", the key list
                // that GetUpLoadHandOverDetails filters on.
                if (handOverFlows.Length > 0) handOverFlows = handOverFlows.Substring(0, handOverFlows.Length - 1);
                //上传明细表数据
                List<t_sale_jkd_detailDto> uploadIDetail = iHandOverBiz.GetUpLoadHandOverDetails(handOverFlows);

                try
                {
                    //上传表头数据
                    string jkdTableName = "t_sale_jkd";
                    //上传表体数据
                    string jkdDetailTableName = "t_sale_jkd_detail";
                    // Each entry pairs a table name with its rows; the same table name is later
                    // used to read that table's results from the reply.
                    var updateInfoRequest = new List<Dictionary<string, object>>()
                    {
                        new Dictionary<string, object>{ { "tableName", jkdTableName }, { "dataValue", uploadI } },
                        new Dictionary<string, object>{ { "tableName", jkdDetailTableName }, { "dataValue", uploadIDetail } }
                    };

                    var strJson = JsonConvert.SerializeObject(updateInfoRequest);

                    Log4NetService.NotesToFile($"交接班同步上传数据 \r\n");
                    // The second argument is passed empty, and prnflag is forwarded unchanged.
                    String resultstr = ClientSynBusiness.MultiTableUpdate(strJson,"", prnflag);
                    Log4NetService.NotesToFile($"交接班同步响应结果数据:\r\n {resultstr}");

                    if (!String.IsNullOrWhiteSpace(resultstr))
                    {
                        JObject obj = (JObject)JsonConvert.DeserializeObject(resultstr);
                        if (ClientSynBusiness.isSuccess(obj))
                        {
                            //获取最新一次上传数据时间
                            JObject entityObj = null;
                            // Only the header table's results are read; detail rows get no local
                            // flag update here.
                            if (obj["entity"] != null)
                            {
                                entityObj = (JObject)obj["entity"];
                            }
                            if (entityObj != null)
                            {
                                string fids = "";

                                // If entity has no t_sale_jkd key, the cast yields null and the
                                // foreach throws, which ends in the catch.
                                foreach (JObject result in (JArray)entityObj[jkdTableName])
                                {
                                    // A header counts as uploaded only when its errorMsg is
                                    // present and its text is the word null; a missing errorMsg
                                    // leaves the header unflagged.
                                    if (result["errorMsg"] != null && ("null" == result["errorMsg"].ToString()))
                                    {
                                        // Flow ids are quoted for the flag update, so A and B give
                                        // "'A','B'" once the trailing comma is removed.
                                        fids += "'" + result["flowid"].ToString() + "',";
                                    }
                                }
                                if (fids.Length > 0)
                                {
                                    iHandOverBiz.UpdateHandOverUpflag(fids.Substring(0, fids.Length - 1));
                                }
                            }
                        }
                        else
                        {
                            Log4NetService.NotesToFile("交接班同步响应结果数据返回失败:" + resultstr);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("交接班同步上传响应结果数据时出错" + ex.Message);
                }
            }

        }

        #endregion

        /// <summary>
        /// One shared instance handles every pickup-order upload from this class.
        /// </summary>
        private static IApiSaleTakeBusiness uploadSaleTake = new ApiSaleTakeBusiness();

        /// <summary>
        /// 买单数据上传服务器接口
        /// </summary>
        public static void UpLoadSaleTake()
        {
            // Runs only when PickupCallSwitch is the string "1"; any other value, including empty,
            // skips the upload.
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch != "1")
            {
                //非取餐管理员需退出，不加载出餐数据
                return;
            }
            #region   异步上传买单接口
            // Reads pending pickup orders and hands them to the shared uploader. No result is read
            // and no rows are flagged in this method.
            ISaleTakeBusiness iSaleTakeBusiness = new SaleTakeBusiness();

            List<t_sale_takeDto> upLoadSaleTakeList = iSaleTakeBusiness.GetUpLoadSaleTake();
            if (upLoadSaleTakeList == null || upLoadSaleTakeList.Count() <= 0)
            {
                return;
            }

            //异步买单数据
            uploadSaleTake.UpLoad(upLoadSaleTakeList);
            #endregion
        }

    }
}
