/*
 * Pushes locally stored point-of-sale records to the central server and writes the upload results
 * back to local storage. Run starts a single BackgroundWorker that, while online, uploads sales
 * orders, payment records, shift handovers and pickup orders in that order; order logs and the
 * reverse-order upload are called separately. Each upload reads pending rows from a local business
 * object, serializes them to JSON under a "datas" key (handovers use a table list instead), and
 * posts them. On a successful reply it marks the returned ids as uploaded or raises their failure
 * counts. Most methods catch and log exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using ComBusinessLayer.BaseBusiness;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.IBaseBusiness;
using System.ComponentModel;
using ComBusinessLayer.IWebApiBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    public static class UpSaleOrderBusiness
    {
        /// <summary>
        /// Single instance shared by every UpLoadSaleTake call, created once when the class is
        /// first used.
        /// </summary>
        private static IApiSaleTakeBusiness _api = new ApiSaleTakeBusiness();

        /// <summary>
        /// Created lazily by Run and reused, so at most one background upload pass runs at a time.
        /// </summary>
        static BackgroundWorker _bwAll;

        public static void Run()
        {
            // The DoWork handler is attached only once; attaching it again on each call would run
            // every upload several times per pass.
            if (_bwAll == null)
            {
                _bwAll = new BackgroundWorker();
                _bwAll.DoWork += _bwAll_DoWork;
            }
            // A call made while a pass is still running is dropped rather than queued.
            if (!_bwAll.IsBusy)
            {
                _bwAll.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread; the uploads execute one after another, so a slow sales upload
        /// delays the handover and pickup uploads.
        /// </summary>
        private static void _bwAll_DoWork(object sender, DoWorkEventArgs e)
        {
            if (CommBusiness.systemParam.IsOnline)
            {
                UpLoadSaleInfo();
                UpLoadSalePaywayFornow();
                UpLoadHandOver();
                UpLoadSaleTake();
            }
        }

        /// <summary>
        /// Uploads pending sales bills and records the outcome per bill from the server's "obj"
        /// array. For example, a reply of A ok, B failed, C ok gives "A','C" to
        /// UpdateSaleMasterUpFlag and "B" to UpdateSaleMasterUpLoadNums, which put the list in in('...').
        /// </summary>
        public static void UpLoadSaleInfo(bool auto = true)
        {
            ISaleMasterBusiness _saleBusiness = new SaleMasterBusiness();
            List<UploadSaleBillDto> uploadSaleBillDtos = _saleBusiness.GetUpLoadSaleInfo(auto);
            // Nothing pending means no request is sent at all.
            if (uploadSaleBillDtos == null || uploadSaleBillDtos.Count <= 0)
            {
                return;
            }

            // Ids of accepted bills are joined with commas; ids of rejected bills are joined with
            // semicolons.
            String upFlagIds = "";
            String upFlagsIds = "";
            try
            {
                string jsonStr = JsonConvert.SerializeObject(uploadSaleBillDtos);
                Dictionary<String, String> dataBasePara = new Dictionary<string, string>();
                dataBasePara.Add("datas", jsonStr);

                // The test-mode parameters are added only when the stored TEST_MODEL parameter is
                // exactly "true".
                if (CommBusiness.GetParameterValue("TEST_MODEL", "") == "true")
                {
                    dataBasePara.Add("TEST_MODEL", "true");
                    dataBasePara.Add("DATABASE_ID", "1077");
                    Log4NetService.NotesToFile("测试模式 上传订单");
                }
                String url = Constants.SERVER_URL + Constants.threeKitchenList + "/uploadSaleInfo_ns";
                // Request and response bodies are logged only for batches of ten records or fewer.
                if (uploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("上传订单业务数据：" + jsonStr);
                }

                String orderJson = ClientSynBusiness.ZMHttpRequest(url, dataBasePara, Constants.UpLoadSaleTimeOut);
                if (uploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("上传业务返回数据：" + orderJson);
                }
                // An empty reply leaves every bill unflagged, so the same bills are read again on
                // the next pass.
                if (!string.IsNullOrWhiteSpace(orderJson))
                {
                    JObject jobjs = (JObject)JsonConvert.DeserializeObject(orderJson);
                    if (ClientSynBusiness.isSuccess(jobjs))
                    {
                        // Per-record results are read only after the overall reply reports
                        // success; a missing "obj" leaves both id lists empty.
                        var dataObject = (JArray)jobjs["obj"];
                        if (dataObject != null)
                        {
                            foreach (var token in dataObject)
                            {
                                JObject objec = (JObject)token;
                                if (ClientSynBusiness.isSuccess(objec))
                                {
                                    upFlagIds += (upFlagIds.Length == 0 ? "" : "','") + objec["sflowid"].ToString();
                                }
                                else
                                {
                                    //失败数据次数更改
                                    upFlagsIds += (upFlagsIds.Length == 0 ? "" : "','") + objec["sflowid"].ToString();
                                }
                            }
                        }

                        // Each update runs only when its list is non-empty, so a batch with no
                        // failures never touches the failure counts.
                        if (upFlagIds.Length > 0)
                        {
                            _saleBusiness.UpdateSaleMasterUpFlag(upFlagIds);
                        }

                        if (upFlagsIds.Length > 0)
                        {
                            _saleBusiness.UpdateSaleMasterUpLoadNums(upFlagsIds);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("上传业务数据返回错误：" + orderJson);
                    }
                }
            }
            catch (Exception ex)
            {
                // A malformed reply, a failed cast or a request error lands here; no flags change,
                // so the bills stay pending.
                Log4NetService.NotesToFile("上传订单异常：" + ex.Message);
            }
        }


        /// <summary>
        /// 上传订单逆向ACT接口
        /// </summary>
        /// <param name="auto"></param>
        /// <returns></returns>
        public static bool ReverseOrderUpLoadSaleInfo(bool auto = true)
        {
            // Same read-and-post flow as UpLoadSaleInfo, but against the reverse endpoint, and it
            // tells the caller whether the upload took effect. It returns true only when at least
            // one bill was accepted; rejected bills get their failure counts raised either way.
            ISaleMasterBusiness _saleBusiness = new SaleMasterBusiness();
            List<UploadSaleBillDto> uploadSaleBillDtos = _saleBusiness.GetUpLoadSaleInfo(auto);
            if (uploadSaleBillDtos == null || uploadSaleBillDtos.Count <= 0)
            {
                return false;
            }

            String upFlagIds = "";
            String upFlagsIds = "";
            try
            {
                string jsonStr = JsonConvert.SerializeObject(uploadSaleBillDtos);
                Dictionary<String, String> dataBasePara = new Dictionary<string, string>();
                dataBasePara.Add("datas", jsonStr);
                // No test-mode parameters are added here, unlike UpLoadSaleInfo.
                String url = Constants.SERVER_URL + Constants.threeKitchenList + "/rprdAuth";

                if (uploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("反向ACT上传订单数据：" + jsonStr);
                }

                String orderJson = ClientSynBusiness.ZMHttpRequest(url, dataBasePara, Constants.UpLoadSaleTimeOut);
                if (uploadSaleBillDtos.Count <= 10)
                {
                    Log4NetService.NotesToFile("上传业务返回数据：" + orderJson);
                }
                if (!string.IsNullOrWhiteSpace(orderJson))
                {
                    JObject jobjs = (JObject)JsonConvert.DeserializeObject(orderJson);
                    if (ClientSynBusiness.isSuccess(jobjs))
                    {
                        var dataObject = (JArray)jobjs["obj"];
                        if (dataObject != null)
                        {
                            foreach (var token in dataObject)
                            {
                                JObject objec = (JObject)token;
                                if (ClientSynBusiness.isSuccess(objec))
                                {
                                    upFlagIds += (upFlagIds.Length == 0 ? "" : "','") + objec["sflowid"].ToString();
                                }
                                else
                                {
                                    //失败数据次数更改
                                    upFlagsIds += (upFlagsIds.Length == 0 ? "" : "','") + objec["sflowid"].ToString();
                                }
                            }
                        }

                        // Failed bills from the same reply get their counts raised too.
                        if (upFlagIds.Length > 0)
                        {
                            _saleBusiness.UpdateSaleMasterUpFlag(upFlagIds);
                            if (upFlagsIds.Length > 0) _saleBusiness.UpdateSaleMasterUpLoadNums(upFlagsIds);
                            return true;
                        }

                        if (upFlagsIds.Length > 0)
                        {
                            _saleBusiness.UpdateSaleMasterUpLoadNums(upFlagsIds);
                            return false;
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("反向ACT上传订单返回数据：" + orderJson);
                        return false;
                    }
                }
                // Reached on an empty reply, or on a successful reply with no per-record results.
                return false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("反向ACT上传订单异常：" + ex.Message);
                return false;

            }
        }

        /// <summary>
        /// Uploads pending payment records, but only for stores whose miniverflag is 2.
        /// </summary>
        public static void UpLoadSalePaywayFornow()
        {
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                return;
            }

            IPayBusiness _PayBusiness = new PayBusiness();
            List<t_sale_payway_fornowDto> t_sale_payway_fornows = _PayBusiness.GetUploadSalePayFornowList();

            if (t_sale_payway_fornows == null || t_sale_payway_fornows.Count <= 0)
            {
                return;
            }

            String upFlagIds = "";
            try
            {
                string jsonStr = JsonConvert.SerializeObject(t_sale_payway_fornows);
                Dictionary<String, String> dataBasePara = new Dictionary<string, string>();
                dataBasePara.Add("datas", jsonStr);
                // The store's remark field is sent as DATABASE_ID.
                dataBasePara.Add("DATABASE_ID", CommBusiness.systemParam.StoreInfo.remark);
                String url = Constants.SERVER_URL + Constants.threeKitchenList + "/uploadSalePayfornow";

                if (t_sale_payway_fornows.Count <= 10)
                {
                    Log4NetService.NotesToFile("上传吉客印数据：" + jsonStr);
                }

                String orderJson = ClientSynBusiness.ZMHttpRequest(url, dataBasePara, Constants.UpLoadSaleTimeOut);
                if (t_sale_payway_fornows.Count <= 10)
                {
                    Log4NetService.NotesToFile("上传吉客印返回数据：" + orderJson);
                }
                if (!string.IsNullOrWhiteSpace(orderJson))
                {
                    JObject jobjs = (JObject)JsonConvert.DeserializeObject(orderJson);
                    if (ClientSynBusiness.isSuccess(jobjs))
                    {
                        // Every sent record is flagged as uploaded once the overall reply reports
                        // success; per-record results are not read.
                        foreach (t_sale_payway_fornowDto t_sale_ in t_sale_payway_fornows)
                        {
                            upFlagIds += (upFlagIds.Length == 0 ? "" : ",") + t_sale_.id;
                        }

                        if (upFlagIds.Length > 0)
                        {
                            _PayBusiness.UpdateSalePaywayFornowUpFlag(upFlagIds, false);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("上传吉客印返回数据：" + orderJson);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("上传吉客印异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 订单日志上传
        /// </summary>
        /// <param name="logDtos"></param>
        public static void UpOrderLog(List<t_order_logDto> logDtos)
        {
            //上传订单日志服务器的数据需要clone后再人为控制时效性
            var currentLogDtos=logDtos.DeepClone();
            // The caller's list is emptied right away and the clone is uploaded, so the caller can
            // keep adding logs without touching the data in flight.
            logDtos.Clear();
            // Fire-and-forget: the caller does not wait, and errors are only logged inside
            // UpOrderLogFinal.
            Task.Run(()=> {
                UpOrderLogFinal(currentLogDtos);
            });
        }

        /// <summary>
        /// 订单日志上传
        /// </summary>
        /// <param name="logDtos"></param>
        public static void UpOrderLogFinal(List<t_order_logDto> logDtos)
        {
            // Posts the logs and only logs the reply; nothing is flagged locally and nothing is
            // retried.
            try
            {
                string jsonStr = JsonConvert.SerializeObject(logDtos);
                Dictionary<String, String> dataBasePara = new Dictionary<string, string>();
                dataBasePara.Add("datas", jsonStr);
                string url = Constants.SERVER_URL + Constants.threeKitchenList + "/orderLog";

                Log4NetService.NotesToFile("上传订单日志数据：" + jsonStr);

                string orderJson = ClientSynBusiness.ZMHttpRequest(url, dataBasePara, Constants.UpLoadSaleTimeOut);
                Log4NetService.NotesToFile("上传业订单日志返回数据：" + orderJson);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("上传订单日志异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 订单日志上传
        /// </summary>
        /// <param name="logDtos"></param>
        public static void UpOrderLog(t_order_logDto logDtos)
        {
            // Wraps a single log in a one-item list; the caller's object is not cloned.
            Task.Run(() => {
                UpOrderLogFinal(new List<t_order_logDto>() { logDtos });
            });
        }

        /// <summary>
        /// 交接班上传
        /// </summary>
        /// <param name="prnflag"></param>
        public static void UpLoadHandOver(String prnflag = "-1")
        {
            // Uploads pending handovers together with their payment details through
            // ClientSynBusiness.MultiTableUpdate, passing prnflag straight through.
            IHandOverBusiness _business = new HandOverBusiness();
            List<t_sale_jkdDto> t_sale_jkds = _business.GetUpLoadHandOver();
            if (t_sale_jkds == null || t_sale_jkds.Count() <= 0)
                return;
            // Flow ids are joined with commas and the trailing comma is cut, e.g. F1 and F2 give
            // "F1,F2", which selects the matching detail rows.
            String flowids = "";
            foreach (t_sale_jkdDto t in t_sale_jkds)
            {
                flowids += t.flowid + ",";
            }
            if (flowids.Length > 0)
            {
                flowids = flowids.Substring(0, flowids.Length - 1);
            }
            //付款明细
            List<t_sale_jkd_detailDto> t_sale_jkd_details = _business.GetUpLoadHandOverDetails(flowids);

            try
            {
                String jkd_tab = "t_sale_jkd";
                String details_tab = "t_sale_jkd_detail";
                // The payload is a two-item list of {table, data} objects, one for the handover
                // table and one for the detail table.
                string jsonStr = JsonConvert.SerializeObject(new List<Dictionary<String, Object>> {
                new Dictionary<String,Object>{{"table",jkd_tab},{"data",t_sale_jkds}},
                new Dictionary<String,Object>{{"table",details_tab},{"data",t_sale_jkd_details}} });
                Log4NetService.NotesToFile("交接班数据上传：^_^ test Kade-exits ^_^");
                String fjson = ClientSynBusiness.MultiTableUpdate(jsonStr, "", prnflag);
                Log4NetService.NotesToFile("交接班上传返回数据：" + fjson);
                if (!string.IsNullOrWhiteSpace(fjson))
                {
                    JObject jobjs = (JObject)JsonConvert.DeserializeObject(fjson);
                    if (ClientSynBusiness.isSuccess(jobjs))
                    {
                        JObject dataObject = null;
                        // "obj" must be a JSON object holding an array under the handover table
                        // name; any other shape throws and is caught below.
                        if (jobjs["obj"] != null)
                            dataObject = (JObject)jobjs["obj"];
                        if (dataObject != null)
                        {
                            String upids = "";
                            foreach (var token in (JArray)dataObject[jkd_tab])
                            {
                                JObject objec = (JObject)token;
                                // A row counts as uploaded only when affectedRows is exactly "1";
                                // its insertId is then wrapped in commas.
                                if (objec["affectedRows"] != null && "1" == objec["affectedRows"].ToString())
                                    upids += "," + objec["insertId"].ToString() + ",";
                            }
                            if (upids.Length > 0)
                            {
                                // The final comma is dropped before the ids are flagged.
                                _business.UpdateHandOverUpflag(upids.Substring(0, upids.Length - 1));
                            }
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("交接班上传返回数据：" + fjson);
                    }
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("交接班上传：" + ex.Message);
            }
        }

        /// <summary>
        /// 上传外卖待取
        /// </summary>
        public static void UpLoadSaleTake()
        {
            // Runs only when the pickup-call switch is "1" (open), as the pay and the sale save test it.
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch != "1")
            {
                return;
            }
            ISaleTakeBusiness _business = new SaleTakeBusiness();
            List<t_sale_takeDto> t_sale_takes = _business.GetUpLoadSaleTake();
            if (t_sale_takes == null || t_sale_takes.Count() <= 0)
                return;

            // Upload and result handling are left to the shared API object.
            _api.UpLoad(t_sale_takes);
        }
    }
}
