/*
 * Wraps the printer-related server endpoints for the client. Most methods copy fields from a DTO
 * or arguments into a string dictionary, send it to a path under Constants.SERVER_URL through
 * ClientSynBusiness.ZMHttpRequest or ZMHttpRequestLoading, parse the reply into a JObject and
 * check it with ClientSynBusiness.isSuccess. The outcome is packed into a BusinessResult: a
 * success flag, the server's message on failure, and, for the list and update calls, a payload
 * read from the reply's Result object. Any exception inside the request block is caught, its
 * message is returned and the full text is logged with an operation label, so callers get a failed
 * BusinessResult rather than an exception. The class keeps no fields, so the methods can be called
 * in any order.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models;
using Models.DtoModels;
using Models.PrintModels;
using Models.ResultModels;
using Models.UtilModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no instance state; every method builds its own request dictionary and response
    /// objects, so an instance carries nothing between calls.
    /// </summary>
    public class ApiPrintBusiness : IApiPrintBusiness
    {
        /// <summary>
        /// 获取打印机列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult PrintGetList(bool isShowLoading = false)
        {
            // flag becomes true only when the server reply passes isSuccess; msg stays empty on
            // success and on a blank reply; results stays null unless the reply carries a
            // non-blank payload.
            Boolean flag = false;
            String msg = "";
            ObservableCollection<Printer_SignDto> results = null;
            try
            {
                // The list request sends no form fields, so the dictionary stays empty.
                Dictionary<String, String> dic = new Dictionary<string, string>();

                String url = Constants.SERVER_URL + "/printer/printeraction/list";

                String responesResult = "";
                // isShowLoading only selects which of the two request helpers sends the request;
                // the dictionary and URL are the same for both.
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                // A null, empty or whitespace reply skips all parsing, so the method returns flag
                // false with an empty msg and null results, which the caller cannot tell apart
                // from other silent failures by message.
                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    // The reply must be a JSON object; if it is an array or a scalar the cast
                    // throws, and the catch below turns that into a failed result carrying the
                    // cast error's message.
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        // Four checks guard the payload: the Result key exists, is not blank, has
                        // a "result" child, and that child is not blank. If any fails, flag is
                        // still true but results stays null, so success can come with no data.
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["result"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["result"].ToString())
                            )
                        {
                            // The "result" token is turned back into JSON text and deserialized
                            // into a typed collection with default serializer settings, not with
                            // ClientSynBusiness.JsonSeriSetting used for the outer reply.
                            results = JsonConvert.DeserializeObject<ObservableCollection<Printer_SignDto>>(respon[MsgKeys.Result]["result"].ToString());
                        }
                    }
                    else
                    {
                        // On a failed reply the server message is taken from the Msg key; if that
                        // key is missing, ToString on the null token throws and the catch returns
                        // the exception message instead.
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch covers request, parsing and payload conversion errors alike; the
                // caller only sees ex.Message in the result.
                msg = ex.Message;

                // The full exception text, including the stack trace, goes to the log file
                // prefixed with the operation label so failures can be traced.
                SeviceLayer.Log4NetService.NotesToFile("获取打印机列表：" + ex.ToString());
            }

            // The three-argument BusinessResult carries the printer collection as its payload; it
            // is null on failure or when the reply has no "result" data.
            return new BusinessResult(flag, msg, results);
        }

        /// <summary>
        /// 获取打印机绑定的品项
        /// </summary>
        /// <param name="qryPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult PrintGetDetail(Printer_SignDto qryPrinter, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";
            ObservableCollection<Print_SignDto> results = null;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                String url = Constants.SERVER_URL + "/printer/printeraction/getdetail";
                // qryPrinter must not be null; dereferencing it throws inside the try and comes
                // back as a failed result. A null code or dishids is still added, since dictionary
                // values may be null.
                dic.Add("code", qryPrinter.code);

                // The printer's dishids string is sent alongside its code so the server can
                // resolve the bound items for that printer.
                dic.Add("dishids", qryPrinter.dishids);

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["result"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["result"].ToString())
                            )
                        {
                            // The bound items come back as Print_SignDto entries under
                            // Result.result, using the same four-step guard as the printer list.
                            results = JsonConvert.DeserializeObject<ObservableCollection<Print_SignDto>>(respon[MsgKeys.Result]["result"].ToString());
                        }
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("获取打印机绑定的品项操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg, results);
        }

        /// <summary>
        /// 新增打印机配置
        /// </summary>
        /// <param name="AddPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult PrintbindPrint(Printer_SignDto AddPrinter, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // Each form field is copied verbatim from the DTO; null properties are added as
                // null values, and what the request helper sends for them depends on that helper.
                dic.Add("pono", AddPrinter.pono);
                dic.Add("chkno", AddPrinter.chkno);
                dic.Add("printtype", AddPrinter.printtype);
                dic.Add("name", AddPrinter.name);
                dic.Add("kitchenids", AddPrinter.kitchenids);
                dic.Add("dishids", AddPrinter.dishids);
                dic.Add("width", AddPrinter.width);
                dic.Add("pagetype", AddPrinter.pagetype);
                // Translates the client-side pcprintflag into the server's printflag code and
                // writes it back onto AddPrinter, so the caller's object is changed. For example
                // pcprintflag "2" sets printflag "7" and "6" sets "0"; any value outside "1" to
                // "7" leaves printflag as the caller set it.
                switch (AddPrinter.pcprintflag)
                {
                    case "1":
                        AddPrinter.printflag = "1";
                        break;
                    case "2":
                        AddPrinter.printflag = "7";
                        break;
                    case "3":
                        AddPrinter.printflag = "4";
                        break;
                    case "4":
                        AddPrinter.printflag = "2";
                        break;
                    case "5":
                        AddPrinter.printflag = "3";
                        break;
                    case "6":
                        AddPrinter.printflag = "0";
                        break;
                    case "7":
                        AddPrinter.printflag = "5";
                        break;
                    default: break;
                };
                // printflag is added only after the switch so the translated code, not the
                // previous value, is what gets sent.
                dic.Add("printflag", AddPrinter.printflag);
                dic.Add("ip", AddPrinter.ip);
                dic.Add("divername", AddPrinter.divername);
                dic.Add("baudname", AddPrinter.baudname);
                dic.Add("code", AddPrinter.code);
                dic.Add("comno", AddPrinter.comno);
                // The bind call posts to the bindprint endpoint; the same field set without height
                // is used here, while the update call below also sends height.
                String url = Constants.SERVER_URL + "/printer/printeraction/bindprint";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        // The bind reply carries no payload that is read; success is reported by
                        // the flag alone.
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("新增打印机配置操作：" + ex.ToString());
            }

            // The two-argument BusinessResult carries no payload, so callers must re-query the
            // list to see the new printer.
            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 修改打印机配置
        /// </summary>
        /// <param name="ModiPrinter"></param>
        /// <param name="bctrlflag"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult ModiprintSet(Printer_SignDto ModiPrinter, bool bctrlflag = false, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // The update goes to printupdate2 and identifies the printer by code; unlike the
                // bind call it sends height and no chkno, printtype or comno.
                String url = Constants.SERVER_URL + "/printer/printeraction/printupdate2";

                dic.Add("width", ModiPrinter.width);
                dic.Add("height", ModiPrinter.height);
                dic.Add("pagetype", ModiPrinter.pagetype);

                dic.Add("code", ModiPrinter.code);
                dic.Add("pono", ModiPrinter.pono);
                dic.Add("kitchenids", ModiPrinter.kitchenids);
                dic.Add("dishids", ModiPrinter.dishids);

                dic.Add("name", ModiPrinter.name);
                // stopflag is sent only when bctrlflag is true, so an ordinary edit omits the key
                // entirely instead of sending a stale stop state.
                if (bctrlflag)
                {
                    dic.Add("stopflag", ModiPrinter.stopflag);
                }
                dic.Add("ip", ModiPrinter.ip);
                dic.Add("divername", ModiPrinter.divername);
                dic.Add("baudname", ModiPrinter.baudname);

                // Same pcprintflag-to-printflag translation as the bind call, again written back
                // onto ModiPrinter; for example pcprintflag "4" sends printflag "2", and an
                // unmatched value keeps the existing printflag.
                switch (ModiPrinter.pcprintflag)
                {
                    case "1":
                        ModiPrinter.printflag = "1";
                        break;
                    case "2":
                        ModiPrinter.printflag = "7";
                        break;
                    case "3":
                        ModiPrinter.printflag = "4";
                        break;
                    case "4":
                        ModiPrinter.printflag = "2";
                        break;
                    case "5":
                        ModiPrinter.printflag = "3";
                        break;
                    case "6":
                        ModiPrinter.printflag = "0";
                        break;
                    case "7":
                        ModiPrinter.printflag = "5";
                        break;
                    default: break;
                };

                // Added after the switch so the translated printflag is the one sent.
                dic.Add("printflag", ModiPrinter.printflag);

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        // Success is reported by the flag alone; the reply body is not read
                        // further.
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("修改打印机配置操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 删除打印机配置
        /// </summary>
        /// <param name="DelPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult DelprintSet(Printer_SignDto DelPrinter, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // Deletion sends the key fields pono, printtype, code, printflag and pagetype from
                // the DTO.
                dic.Add("pono", DelPrinter.pono);
                dic.Add("printtype", DelPrinter.printtype);
                dic.Add("code", DelPrinter.code);
                // printflag is sent as it currently stands on the DTO; no pcprintflag translation
                // is done here, so it must already hold the server code, for example one set by an
                // earlier bind or update call.
                dic.Add("printflag", DelPrinter.printflag);
                dic.Add("pagetype", DelPrinter.pagetype);
                String url = Constants.SERVER_URL + "/printer/printeraction/printdelete";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        // A successful delete returns no payload; flag true is the only signal.
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("修改打印机配置操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 手动打印测试
        /// </summary>
        /// <param name="TestPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult printTest(t_printer_infoDto TestPrinter, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // The test-print request identifies the target by pono and code and also sends
                // ponotype, which the printer configuration calls above do not send.
                dic.Add("pono", TestPrinter.pono);
                dic.Add("code", TestPrinter.code);
                dic.Add("printtype", TestPrinter.printtype);
                dic.Add("ponotype", TestPrinter.ponotype);
                dic.Add("pagetype", TestPrinter.pagetype);
                dic.Add("printflag", TestPrinter.printflag);
                // Uses the printTest endpoint; the reply only decides success or failure.
                String url = Constants.SERVER_URL + "/printer/printeraction/printTest";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("特定的打印机打印测试操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 获取本地打印队列
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult printTaskListForLocal(QueryPrinterParameter QryPrinter, bool isShowLoading = false)
        {
            int totalcount = 0;
            int page = 0;
            int pagesize = 0;
            int totalpageramount = 0;
            Boolean flag = false;
            String msg = "";

            // These conversions run before the try block, so a non-numeric page or pagesize throws
            // out of this method instead of becoming a failed result; a null string converts to 0.
            page = Convert.ToInt32(QryPrinter.page);
            pagesize = Convert.ToInt32(QryPrinter.pagesize);
            ObservableCollection<printTaskDto> results = null;

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // The raw string values of page and pagesize are sent, not the converted integers.
                dic.Add("pono", QryPrinter.pono);
                dic.Add("page", QryPrinter.page);
                dic.Add("pagesize", QryPrinter.pagesize);
                dic.Add("billno", QryPrinter.billno);
                dic.Add("starttime", QryPrinter.starttime);
                dic.Add("endtime", QryPrinter.endtime);
                // The print queue comes from the printlist endpoint, filtered by pono, bill number
                // and a start and end time.
                String url = Constants.SERVER_URL + "/printer/printeraction/printlist";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        // Unlike the other list calls, this payload sits under Result.list, not
                        // Result.result.
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["list"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["list"].ToString())
                            )
                        {
                            results = JsonConvert.DeserializeObject<ObservableCollection<printTaskDto>>(respon[MsgKeys.Result]["list"].ToString());
                        }

                        // The is JObject check makes sure Result can be indexed by key before
                        // totalpageramount is read; if the key is absent, totalpageramount and
                        // totalcount both stay 0.
                        if (respon[MsgKeys.Result] is JObject && respon[MsgKeys.Result]["totalpageramount"] != null)
                        {
                            // totalcount is derived on the client as totalpageramount times the
                            // requested page size, not read from the server: a totalpageramount of
                            // 3 with pagesize "20" gives totalcount 60.
                            totalpageramount = Convert.ToInt32(respon[MsgKeys.Result]["totalpageramount"].ToString());
                            totalcount = totalpageramount * Convert.ToInt32(QryPrinter.pagesize);
                        }
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("获取本地打印队列操作：" + ex.ToString());
            }

            // The five-argument BusinessResult carries totalcount, totalpageramount and the task
            // collection so the caller can drive paging.
            return new BusinessResult(flag, msg, totalcount, totalpageramount, results);
        }

        public BusinessResult printTask(printTaskDto printTask, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 更新本地打印队列
        /// </summary>
        /// <param name="printTask"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult updatePrintJob(printTaskDto printTask, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // Only pono and jobno are sent to storejob; no other task fields reach the server.
                dic.Add("pono", printTask.pono);
                dic.Add("jobno", printTask.jobno);
                String url = Constants.SERVER_URL + "/printer/printeraction/storejob";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        // Success carries no payload; the caller keeps its own copy of the task.
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("更新本地打印队列操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 账单重打
        /// </summary>
        /// <param name="printTask"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult restPrint(printTaskDto printTask, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();

                // A reprint is keyed by bill number and also sends opertype and the job content
                // string as given on the task DTO.
                dic.Add("billno", printTask.billno);
                dic.Add("opertype", printTask.opertype);
                dic.Add("jobcontent", printTask.jobcontent);

                // Posts to the bill_reprint endpoint; the reply only decides success.
                String url = Constants.SERVER_URL + "/printer/printeraction/bill_reprint";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("更新本地打印队列操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 厨打属性列表
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult kitchengetList(kitchengetListDto kitchenGet, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";
            ObservableCollection<Print_SignDto> results = null;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // stype and stype2 are fixed literals, so this always queries the printkind and
                // kitchenPrintset option group; only field and opertype come from the caller.
                dic.Add("stype", "printkind");
                dic.Add("stype2", "kitchenPrintset");
                dic.Add("field", kitchenGet.field);
                dic.Add("opertype", kitchenGet.opertype);

                // This list comes from a system option endpoint rather than the printer endpoints
                // used elsewhere in this class.
                String url = Constants.SERVER_URL + "/system/option/secordgetlist";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["result"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["result"].ToString())
                            )
                        {
                            // The options are deserialized as Print_SignDto entries under
                            // Result.result, with the same guard as the other list calls.
                            results = JsonConvert.DeserializeObject<ObservableCollection<Print_SignDto>>(respon[MsgKeys.Result]["result"].ToString());
                        }
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("厨打属性列表操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg, results);
        }

        /// <summary>
        /// 本地打印--厨打属性-新增
        /// </summary>
        /// <param name="AddPrint"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult kitchenadd(t_print_infoDto AddPrint, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";
            // isShowLoading is overwritten here, so whatever the caller passes, the request always
            // goes through ZMHttpRequestLoading.
            isShowLoading = true;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // The whole DTO is serialized with default settings into a single dataparam JSON
                // field rather than sent as separate form fields.
                dic.Add("dataparam", JsonConvert.SerializeObject(AddPrint));

                // Posts to kitchenadd under printeractionext; no new id is read back from the
                // reply.
                String url = Constants.SERVER_URL + "/printer/printeractionext/kitchenadd";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("本地打印--厨打属性-新增操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 本地打印--厨打属性-删除
        /// </summary>
        /// <param name="DelPrint"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult kitchendel(t_print_infoDto DelPrint, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                // Same override as in kitchenadd: the Loading request helper is always used
                // regardless of the argument.
                isShowLoading = true;
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // Only the id is sent; DelPrint must not be null, otherwise the dereference throws
                // and the catch turns it into a failed result.
                dic.Add("id", DelPrint.id.ToString());

                String url = Constants.SERVER_URL + "/printer/printeractionext/kitchendel";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("本地打印--厨打属性-删除操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 获取打印纸张定义列表
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult getPrintDefList(getPrintDefListDto getPrintDef, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";
            ObservableCollection<PrintStyleDto> results = null;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // Paper definitions are filtered by pcode and type, both passed as given,
                // including null.
                dic.Add("pcode", getPrintDef.pcode);
                dic.Add("type", getPrintDef.type);
                // Reads from printid_define/list; getPrintStyleList below reads from
                // printidkindaction/list and returns the same DTO type.
                String url = Constants.SERVER_URL + "/printer/printid_define/list";
                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["result"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["result"].ToString())
                            )
                        {
                            // Definitions arrive as PrintStyleDto entries under Result.result,
                            // using the same guard as the other list calls.
                            results = JsonConvert.DeserializeObject<ObservableCollection<PrintStyleDto>>(respon[MsgKeys.Result]["result"].ToString());
                        }
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("获取打印纸张定义列表操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg, results);
        }

        /// <summary>
        /// 本地打印新增打印单
        /// </summary>
        /// <param name="AddStyle"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult addPrintStyle(PrintStyleDto AddStyle, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // The new print style is sent as one JSON string in dataparam, serialized with
                // default settings.
                dic.Add("dataparam", JsonConvert.SerializeObject(AddStyle));
                // Posts to printid_define/add; the reply is only checked for success and no
                // created id is read.
                String url = Constants.SERVER_URL + "/printer/printid_define/add";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("本地打印新增打印单操作：" + ex.ToString());
            }

            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// 更新启用打印纸
        /// </summary>
        /// <param name="id"></param>
        /// <param name="setflag"></param>
        /// <param name="stype"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult UpdatePrintStyle(String id, String setflag, String stype, bool isShowLoading = false)
        {
            Boolean flag = false;
            // code is returned as the payload; it stays empty unless the call succeeds and the
            // reply holds a non-blank Result.code.
            String msg = "", code = "";

            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // id, setflag and stype are passed through unchanged; this method does no
                // validation of them.
                dic.Add("id", id);
                dic.Add("setflag", setflag);
                dic.Add("stype", stype);
                String url = Constants.SERVER_URL + "/printer/printid_define/edit";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        // Same guard pattern as the list calls, but it reads the scalar
                        // Result.code instead of a collection.
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["code"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["code"].ToString())
                            )
                        {
                            code = respon[MsgKeys.Result]["code"].ToString();
                        }
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("更新启用打印纸操作：" + ex.ToString());
            }

            // The payload is the string code, so callers receive an empty string rather than null
            // when no code came back.
            return new BusinessResult(flag, msg, code);
        }

        /// <summary>
        /// 获取打印纸张类型列表
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult getPrintStyleList(String type, bool isShowLoading = false)
        {
            Boolean flag = false;
            String msg = "";
            ObservableCollection<PrintStyleDto> results = null;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // The single type argument is the only filter sent; a null type is still added as
                // a null value.
                dic.Add("type", type);

                // This reads paper kinds from printidkindaction/list, a separate endpoint from the
                // printid_define list used by getPrintDefList.
                String url = Constants.SERVER_URL + "/printer/printidkindaction/list";

                String responesResult = "";
                if (!isShowLoading)
                {
                    responesResult = ClientSynBusiness.ZMHttpRequest(url, dic);
                }
                else
                {
                    responesResult = ClientSynBusiness.ZMHttpRequestLoading(url, dic);
                }

                if (!String.IsNullOrWhiteSpace(responesResult))
                {
                    JObject respon = (JObject)JsonConvert.DeserializeObject(responesResult, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(respon))
                    {
                        flag = true;
                        if (respon[MsgKeys.Result] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result].ToString())
                            && respon[MsgKeys.Result]["result"] != null
                            && !String.IsNullOrWhiteSpace(respon[MsgKeys.Result]["result"].ToString())
                            )
                        {
                            // The kinds are deserialized into the same PrintStyleDto type as the
                            // definition list, under Result.result.
                            results = JsonConvert.DeserializeObject<ObservableCollection<PrintStyleDto>>(respon[MsgKeys.Result]["result"].ToString());
                        }
                    }
                    else
                    {
                        msg = respon[MsgKeys.Msg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                SeviceLayer.Log4NetService.NotesToFile("获取打印纸张类型列表操作：" + ex.ToString());
            }

            // Returns the collection as payload; it is null on failure, on a blank reply, or when
            // Result.result is blank.
            return new BusinessResult(flag, msg, results);
        }
    }
}
