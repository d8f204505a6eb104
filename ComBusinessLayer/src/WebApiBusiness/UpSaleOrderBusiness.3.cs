/*
 * Pushes locally stored sales data to the server in the background and reads the reply to see
 * which records were accepted. Run starts one shared BackgroundWorker. When the system is online,
 * it calls four uploaders in order: sale bills, pay-way records, handover data and scan-pickup
 * data. Each uploader loads pending rows through its business class, serializes them to JSON and
 * posts them through ClientSynBusiness. On a success reply it marks the accepted rows as uploaded,
 * and otherwise the reply or error is logged. Order logs are posted on thread-pool tasks, and
 * their reply is only written to the log.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// 销售提交数据
    /// </summary>
    public static class UpSaleOrderBusiness
    {
        /// <summary>
        /// Single worker shared by every call to Run. It is created on first use and then reused,
        /// so the DoWork handler is attached only once.
        /// </summary>
        private static BackgroundWorker UpSaleBW;

        public static void Run()
        {
            if (UpSaleBW == null)
            {
                UpSaleBW = new BackgroundWorker();
                UpSaleBW.DoWork += BackgroundWorker1_DoWork;
            }
            // RunWorkerAsync throws if the worker is already busy, so a call made while a pass is
            // running does nothing. The skipped pass is not queued, and the next Run call starts a
            // fresh one.
            if (!UpSaleBW.IsBusy)
            {
                UpSaleBW.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 上传离线订单到服务器
        /// </summary>
        private static void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // When offline, no upload is tried and every row stays pending. The four uploads run
            // one after another on the worker thread, so a slow request delays the ones after it.
            if (CommBusiness.systemParam.IsOnline)
            {
                //销售数据上传
                UpLoadSaleInfo();

                //订单付款方式上传
                UpLoadSalePaywayFornow();

                //交接班数据上传
                UpLoadHandOver();

                //扫码自提数据上传
                UpLoadSaleTake();
            }
        }

        /// <summary>
        /// 销售数据上传
        /// </summary>
        /// <param name="auto"></param>
        public static void UpLoadSaleInfo(bool auto = true)
        {
            // The auto flag is only forwarded to GetUpLoadSaleInfo, which decides which pending
            // bills are returned.
            ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
            List<UploadSaleBillDto> UploadSaleBillDtos = saleMasterBusiness.GetUpLoadSaleInfo(auto);
            // A null or empty list means no request is sent at all.
            if (UploadSaleBillDtos == null || UploadSaleBillDtos.Count <= 0)
            {
                return;
            }
            // Comma-separated id lists built from the per-bill results. For example, ids 5 and 7
            // accepted give "5,7", with no comma before the first id.
            string upOKIds = "";
            string upFailIds = "";
            try
            {
                string dataJson = JsonConvert.SerializeObject(UploadSaleBillDtos);
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("UploadSaleBillDtos", dataJson);
                // The key parameter is added only when the UpLoadVersion parameter equals
                // NewVersion. Otherwise only the bill JSON is sent.
                if (CommBusiness.GetParameterValue("UpLoadVersion", "") == "NewVersion")
                {
                    parms.Add("key", "w5hE8gIXG4V8XyV7k7yTcfRCxEH_cr_h");
                }

                string url = Constants.SERVER_URL + "/DeskTop/UploadSaleInfo";
                // Full request and response bodies are logged only for batches of at most 10
                // bills, which keeps large payloads out of the log file.
                if (UploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("exc请求服务器开始" + dataJson);
                }
                string response = ClientSynBusiness.ZMHttpRequest(url, parms, Constants.UpLoadSaleTimeOut);
                if (UploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("exc请求服务器结果" + response);
                }
                // A blank response leaves every bill unmarked, so the whole batch is picked up
                // again on a later run.
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(response);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        // Per-bill results are read from the ErrorCode array of the reply, and
                        // each entry carries its own status and the bill id. If the array is
                        // missing, no bill changes state even though the overall reply was a
                        // success.
                        JArray ss = (JArray)json["ErrorCode"];
                        if (ss != null)
                        {
                            foreach (JObject item in ss)
                            {
                                if (ClientSynBusiness.isSuccess(item))
                                {
                                    upOKIds += (upOKIds.Length == 0 ? "" : ",") + item["id"].ToString();
                                }
                                else
                                {
                                    upFailIds += (upFailIds.Length == 0 ? "" : ",") + item["id"].ToString();
                                }
                            }
                        }
                        // Accepted bills get the uploaded flag. Rejected bills only have their
                        // upload count raised and are not flagged.
                        if (upOKIds.Length > 0)
                        {
                            //修改已上传状态
                            saleMasterBusiness.UpdateSaleMasterUpFlag(upOKIds);
                        }
                        if (upFailIds.Length > 0)
                        {
                            //修改已上传次数
                            saleMasterBusiness.UpdateSaleMasterUpLoadNums(upFailIds);
                        }
                    }
                    else
                    {
                        // An overall failure reply is logged in full, and no bill is flagged or
                        // counted.
                        Log4NetService.NotesToFile("exc上传订单：" + response);
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse, cast and network errors are logged by message only, and the bills keep
                // their current state.
                Log4NetService.NotesToFile("exc上传订单出错：" + ex.Message);
            }
        }

        /// <summary>
        ///  逆导订单到POS
        /// </summary>
        /// <param name="auto"></param>
        /// <returns></returns>
        public static bool ReverseOrderUpLoadSaleInfo(bool auto = true)
        {
            // Same flow as UpLoadSaleInfo, with three differences: it never adds the key
            // parameter, it reads per-bill results from the data array keyed by flowid, and it
            // reports whether anything was accepted.
            ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
            List<UploadSaleBillDto> UploadSaleBillDtos = saleMasterBusiness.GetUpLoadSaleInfo(auto);
            if (UploadSaleBillDtos == null || UploadSaleBillDtos.Count <= 0)
            {
                return false;
            }
            string upOKIds = "";
            string upFailIds = "";
            try
            {
                string dataJson = JsonConvert.SerializeObject(UploadSaleBillDtos);
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("UploadSaleBillDtos", dataJson);
                string url = Constants.SERVER_URL + "/DeskTop/UploadSaleInfo";
                if (UploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("exc逆导请求POS开始" + dataJson);
                }
                string response = ClientSynBusiness.ZMHttpRequest(url, parms, Constants.UpLoadSaleTimeOut);
                if (UploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("exc逆导请求POS结果" + response);
                }
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(response);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        JArray ss = (JArray)json["data"];
                        if (ss != null)
                        {
                            foreach (JObject item in ss)
                            {
                                if (ClientSynBusiness.isSuccess(item))
                                {
                                    upOKIds += (upOKIds.Length == 0 ? "" : ",") + item["flowid"].ToString();
                                }
                                else
                                {
                                    upFailIds += (upFailIds.Length == 0 ? "" : ",") + item["flowid"].ToString();
                                }
                            }
                        }
                        if (upOKIds.Length > 0)
                        {
                            //修改已上传状态
                            saleMasterBusiness.UpdateSaleMasterUpFlag(upOKIds);
                        }
                        if (upFailIds.Length > 0)
                        {
                            //修改已上传次数
                            saleMasterBusiness.UpdateSaleMasterUpLoadNums(upFailIds);
                        }
                        // True only when at least one bill was accepted. A success reply whose
                        // entries all failed, or that has no data array, returns false.
                        return upOKIds.Length > 0;
                    }
                    else
                    {
                        Log4NetService.NotesToFile("exc逆导订单上传POS：" + response);
                        return false;
                    }
                }
                // Reached only when the response is blank.
                return false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("exc逆导订单上传POS出错：" + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// 订单付款方式上传
        /// </summary>
        public static void UpLoadSalePaywayFornow()
        {
            // Pay-way upload runs only when the store's miniverflag is 2; any other value skips it
            // entirely.
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                return;
            }
            IPayBusiness payBusiness = new PayBusiness();
            List<t_sale_payway_fornowDto> dtos = payBusiness.GetUploadSalePayFornowList();

            if (dtos == null || dtos.Count <= 0)
            {
                return;
            }
            string upOKIds = "";
            try
            {
                string dataJson = JsonConvert.SerializeObject(dtos);
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("UploadDtos", dataJson);
                // Unlike the sale upload, this endpoint always gets the key parameter.
                parms.Add("key", "w5hE8gIXG4V8XyV7k7yTcfRCxEH_cr_h");
                string url = Constants.SERVER_URL + "/DeskTop/UploadSalePayFornow";

                if (dtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("exc请求服务器开始" + dataJson);
                }
                string response = ClientSynBusiness.ZMHttpRequest(url, parms, Constants.UpLoadSaleTimeOut);
                if (dtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("exc请求服务器结果" + response);
                }
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(response);
                    // This reply is not read per row. On an overall success, every sent row's id
                    // is joined (rows 3 and 4 give "3,4") and all of them are flagged. On failure
                    // nothing is marked and no upload count is raised.
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        foreach (t_sale_payway_fornowDto item in dtos)
                        {
                            upOKIds += (upOKIds.Length == 0 ? "" : ",") + item.id;
                        }
                        if (upOKIds.Length > 0)
                        {
                            //修改已上传状态
                            payBusiness.UpdateSalePaywayFornowUpFlag(upOKIds, false);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("exc上传订单付款方式：" + response);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("exc上传订单付款方式出错：" + ex.Message);
            }
        }

        public static void UpOrderLog(List<t_order_logDto> logDtos)
        {
            // The list returned by DeepClone is what gets posted, and the caller's list is cleared
            // at once. The caller can therefore refill the same list while the request runs, but
            // the cleared entries are gone even if the later post fails.
            List<t_order_logDto> copyList = logDtos.DeepClone();
            logDtos.Clear();
            Task.Run(() =>
            {
                UpOrderLogFinal(copyList);
            });
        }

        /// <summary>
        /// Posts the logs to UploadOrderLog and only writes the reply to the log. Nothing is
        /// marked, retried or returned, and exceptions end up in the log file.
        /// </summary>
        public static void UpOrderLogFinal(List<t_order_logDto> logDtos)
        {
            try
            {
                //将数据更新到服务器
                string dataJson = JsonConvert.SerializeObject(logDtos);
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("UploadDto", dataJson);
                string url = Constants.SERVER_URL + "/UploadServer/UploadOrderLog";
                Log4NetService.NotesToFile("exc发起请求：" + dataJson);
                string response = ClientSynBusiness.ZMHttpRequest(url, parms, Constants.UpLoadSaleTimeOut);
                Log4NetService.NotesToFile("exc请求结果：" + response);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("exc上传日志出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 同步订单日志数据
        /// </summary>
        /// <param name="logDtos"></param>
        public static void UpOrderLog(t_order_logDto logDtos)
        {
            // Wraps the single log in a one-item list and posts it on a thread-pool task, so the
            // caller does not wait for the request.
            Task.Run(() =>
            {
                UpOrderLogFinal(new List<t_order_logDto> { logDtos });
            });
        }

        #region 交接班
        /// <summary>
        /// 交接班数据上传
        /// </summary>
        /// <param name="prnflag"></param>
        public static void UpLoadHandOver(string prnflag = "-1")
        {
            // prnflag is only passed through to MultiTableUpdate.
            IHandOverBusiness handOverBusiness = new HandOverBusiness();
            //上传销售主表
            List<t_sale_jkdDto> dtos = handOverBusiness.GetUpLoadHandOver();

            if (dtos == null || dtos.Count() <= 0)
            {
                return;
            }
            string upOKIds = "";
            // Builds the flowid list used to fetch the detail rows. Each id gets a trailing comma
            // and the last comma is cut off, so flowids A1 and B2 give "A1,B2".
            foreach (t_sale_jkdDto item in dtos)
            {
                upOKIds += item.flowid + ",";
            }
            if (upOKIds.Length > 0)
            {
                upOKIds = upOKIds.Substring(0, upOKIds.Length - 1);
            }
            //上传销售明细表
            List<t_sale_jkd_detailDto> dtoDetails = handOverBusiness.GetUpLoadHandOverDetails(upOKIds);

            try
            {
                string table0 = "t_sale_jkd";
                string table1 = "t_sale_jkd_detail";
                // The request is a JSON array of two objects, each naming a table and holding its
                // rows, with master rows first and detail rows second. The same table names are
                // used to find the results in the reply.
                List<Dictionary<string, object>> jsons = new List<Dictionary<string, object>>()
                {
                    new Dictionary<string,object>()
                    {
                        { "table",table0},
                        { "dataList",dtos}
                    } ,
                    new Dictionary<string,object>()
                    {
                        { "table",table1},
                        { "dataList",dtoDetails}
                    }
                };
                string dataJson = JsonConvert.SerializeObject(jsons);

                Log4NetService.NotesToFile("exc请求服务器开始：");
                string response = ClientSynBusiness.MultiTableUpdate(dataJson, "", prnflag);
                Log4NetService.NotesToFile("exc请求服务器结果：" + response);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(response);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        JObject ss = null;
                        // Per-row results sit under Results, keyed by table name. Only master rows
                        // whose ErrorCode equals CodeErrorSuccCode are collected, and the detail
                        // table's results are not read.
                        if (json["Results"] != null)
                        {
                            ss = (JObject)json["Results"];
                        }
                        if (ss != null)
                        {
                            string upOKIds2 = "";
                            foreach (JObject item in (JArray)ss[table0])
                            {
                                if (item["ErrorCode"] != null && ClientSynBusiness.CodeErrorSuccCode == item["ErrorCode"].ToString())
                                {
                                    // These ids are single-quoted, unlike the list used for the
                                    // detail query, so A1 and B2 become 'A1','B2' once the final
                                    // comma is trimmed.
                                    upOKIds2 += "'" + item["flowid"].ToString() + "',";
                                }
                            }
                            if (upOKIds2.Length > 0)
                            {
                                //修改已上传状态
                                handOverBusiness.UpdateHandOverUpflag(upOKIds2.Substring(0, upOKIds2.Length - 1));
                            }
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("exc上传交接班：" + response);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("exc上传交接班出错：" + ex.Message);
            }
        }
        #endregion



        /// <summary>
        /// Shared instance that every UpLoadSaleTake call uses to send the pickup rows.
        /// </summary>
        private static IApiSaleTakeBusiness apiSaleTakeBusiness = new ApiSaleTakeBusiness();

        #region 扫码自提数据上传
        /// <summary>
        /// 扫码自提数据上传
        /// </summary>
        public static void UpLoadSaleTake()
        {
            // Pickup upload runs only when PickupCallSwitch is "1"; any other value returns before
            // any rows are loaded.
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch != "1")
            {
                return;
            }

            ISaleTakeBusiness saleTakeBusiness = new SaleTakeBusiness();
            //上传销售主表
            List<t_sale_takeDto> dtos = saleTakeBusiness.GetUpLoadSaleTake();

            if (dtos == null || dtos.Count() <= 0)
            {
                return;
            }

            // Sending the rows and handling the reply are both done by apiSaleTakeBusiness.UpLoad.
            apiSaleTakeBusiness.UpLoad(dtos);
        }
        #endregion



    }
}
