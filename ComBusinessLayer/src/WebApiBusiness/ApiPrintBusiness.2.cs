/*
 * Wraps each back-office printer operation in one method that fills a string-keyed dictionary,
 * posts it to an endpoint under Constants.SERVER_URL through ClientSynBusiness, and turns the JSON
 * reply into a BusinessResult. Every method takes the same path: build the dictionary, pick
 * ZMHttpRequest or ZMHttpRequestLoading by isShowLoading, parse the reply as a JObject, test it
 * with ClientSynBusiness.isSuccess, then read the payload from ext_params or the error text from
 * errmsg. The only shared state read is StaticHelper and GVariables. Exceptions never leave a
 * request block; they become the result message and are written to the log through Log4NetService.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ICSharpCode.SharpZipLib.Zip;
using Models;
using Models.DtoModels;
using Models.OrderModels;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;

using System.Windows;


namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so each call is independent and builds its own request. Results reach the
    /// caller only through the returned BusinessResult, never through shared state or thrown
    /// exceptions, except where a method reads input before its try block.
    /// </summary>
    public class ApiPrintBusiness : IApiPrintBusiness
    {
        /// <summary>
        /// 获取打印机list
        /// </summary>
        public BusinessResult PrintGetList(bool isShowLoading = false)
        {
            // success stays false unless isSuccess confirms the reply, so a blank reply or a
            // caught exception yields a failed result with the list left null.
            var success = false;
            var message = "";
            ObservableCollection<Printer_SignDto> PrinterList = null;
            try
            {
                // apiyzm names the remote operation. loginno and pono are read from
                // StaticHelper.LoginNo and GVariables.FoodCallPONO at call time, so whatever those
                // hold at that moment is what gets sent.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("apiyzm", "pos.print.infoget");
                dic.Add("loginno", StaticHelper.LoginNo);
                dic.Add("pono", GVariables.FoodCallPONO);

                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";


                // isShowLoading only chooses between the two ClientSynBusiness helpers; both
                // receive the same url and dictionary and return the raw reply text.
                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);

                // A null, empty or whitespace reply skips parsing entirely, leaving success false
                // and message empty.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    // The cast to JObject throws when the reply is a JSON array or a scalar; the
                    // catch block below turns that into the returned message.
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // success is set before the payload checks, so a confirmed reply with no
                        // tprint_info still counts as success and returns a null list.
                        success = true;

                        // Indexing a missing key on a JObject yields null, so both the null test
                        // and the blank-text test are needed before reaching into ext_params.
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()))
                        {
                            if (jo["ext_params"]["tprint_info"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["tprint_info"].ToString()))
                            {
                                // tprint_info is turned back into JSON text and deserialized again
                                // into an ObservableCollection, which raises change notifications
                                // for anything bound to it.
                                PrinterList = JsonConvert.DeserializeObject<ObservableCollection<Printer_SignDto>>(jo["ext_params"]["tprint_info"].ToString());
                            }
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here, including a failed reply that has no errmsg key, because
                // indexing then yields null and ToString throws. Only ex.Message reaches the
                // caller; the full exception text goes to the log.
                message = ex.Message;
                Log4NetService.NotesToFile("获取打印机list操作：" + ex.ToString());
            }

            // The printer list is the payload and is null whenever the reply was blank, failed, or
            // carried no tprint_info.
            return new BusinessResult(success, message, PrinterList);
        }

        /// <summary>
        ///获取快速打单机list
        /// </summary>
        public BusinessResult PrintLabelGetList(bool isShowLoading = false)
        {
            // Follows the same success, message and null-list rules as PrintGetList; only the
            // operation name and one identifying key differ.
            var success = false;
            var message = "";
            ObservableCollection<Printer_SignDto> PrinterList = null;
            try
            {
                // Unlike the receipt-printer list, this request sends the client IP from
                // StaticHelper.ClientIPAddress under pcip instead of the pono value.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("apiyzm", "pos.printlabel.infoget");
                dic.Add("loginno", StaticHelper.LoginNo);
                dic.Add("pcip", StaticHelper.ClientIPAddress);

                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);

                // A blank reply skips parsing, leaving success false, message empty and the list
                // null.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    // The printer list is read from ext_params.tprint_info, the same key
                    // PrintGetList uses, so both calls share the Printer_SignDto shape.
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;

                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()))
                        {
                            if (jo["ext_params"]["tprint_info"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["tprint_info"].ToString()))
                            {
                                // Left null when tprint_info is missing or blank, even though
                                // success is already true.
                                PrinterList = JsonConvert.DeserializeObject<ObservableCollection<Printer_SignDto>>(jo["ext_params"]["tprint_info"].ToString());
                            }
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("获取快速打单机list操作：" + ex.ToString());
            }

            // Returns the label printer list as payload, or null when none was sent.
            return new BusinessResult(success, message, PrinterList);
        }

        /// <summary>
        /// 获取打印机详细
        /// </summary>
        public BusinessResult PrintGetDetail(Printer_SignDto qryPrinter, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            ObservableCollection<Print_SignDto> PrinterAllot = null;
            // A null printer returns at once with success false, an empty message and a null list,
            // and no request is made.
            if (qryPrinter == null)
                return new BusinessResult(success, message, PrinterAllot);
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // This call targets the oa_comservice endpoint instead of apiyzm and carries no
                // apiyzm operation key.
                string requrl = Constants.SERVER_URL + "/oa_comservice/data/call";

                // The printer's code is sent under the loginno key, and its dishids string is
                // passed through unchanged.
                dic.Add("loginno", qryPrinter.code);
                dic.Add("dishids", qryPrinter.dishids);

                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;

                        // The list needs ext_params and its dishkitchen entry to be present and
                        // non-blank; otherwise it stays null while success remains true.
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()) && jo["ext_params"]["dishkitchen"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["dishkitchen"].ToString()))
                        {
                            // dishkitchen entries are read as Print_SignDto, the same item type
                            // kitchengetList returns.
                            PrinterAllot = JsonConvert.DeserializeObject<ObservableCollection<Print_SignDto>>(jo["ext_params"]["dishkitchen"].ToString());
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("获取打印机详细：" + ex.ToString());
            }

            // Payload is the dish-to-kitchen assignment list, or null.
            return new BusinessResult(success, message, PrinterAllot);
        }

        /// <summary>
        /// 绑定保存打印
        /// </summary>
        public BusinessResult PrintbindPrint(Printer_SignDto AddPrinter, bool isShowLoading = false)
        {
            // SysnoNew starts as an empty Printer_SignDto rather than null, so the payload is
            // never null, even when the call fails or the reply has no ext_params.
            var success = false;
            var message = "";
            var SysnoNew = new Printer_SignDto();
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // A null AddPrinter throws at this first field read, and the catch block reports
                // it as the message with no request sent.
                dic.Add("pono", AddPrinter.pono);
                dic.Add("chkno", AddPrinter.chkno);
                dic.Add("printtype", AddPrinter.printtype);
                dic.Add("name", AddPrinter.name);
                dic.Add("kitchenids", AddPrinter.kitchenids);
                dic.Add("dishids", AddPrinter.dishids);
                dic.Add("width", AddPrinter.width);
                dic.Add("pagetype", AddPrinter.pagetype);
                // labeltype, fmflag, fmcount and fmtime are turned into text with ToString before
                // being sent, since every dictionary value is a string.
                dic.Add("labeltype", AddPrinter.labeltype.ToString());
                dic.Add("fmflag", AddPrinter.fmflag.ToString());
                dic.Add("fmcount", AddPrinter.fmcount.ToString());
                dic.Add("fmtime", AddPrinter.fmtime.ToString());
                // pcprintflag may hold the Chinese yes/no words or Y/N; both forms map to Y or N
                // in printflag. Any other value leaves printflag unchanged. Example: pcprintflag
                // "否" sets printflag to "N". The mapping writes into the caller's AddPrinter, so
                // the new printflag stays visible after the call.
                switch (AddPrinter.pcprintflag)
                {
                    case "是":
                        AddPrinter.printflag = "Y";
                        break;
                    case "Y":
                        AddPrinter.printflag = "Y";
                        break;
                    case "否":
                        AddPrinter.printflag = "N";
                        break;
                    case "N":
                        AddPrinter.printflag = "N";
                        break;
                }
                // printflag is added only after the mapping above, so the mapped value is what
                // gets sent.
                dic.Add("printflag", AddPrinter.printflag);
                dic.Add("ip", AddPrinter.ip);
                dic.Add("divername", AddPrinter.divername);
                dic.Add("baudname", AddPrinter.baudname);
                dic.Add("code", AddPrinter.code);
                dic.Add("comno", AddPrinter.comno);

                // Binding goes to the apiyzm endpoint, but no apiyzm operation key is added to
                // this dictionary.
                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;

                        // The whole ext_params object is read as a Printer_SignDto, replacing the
                        // empty default with the fields the server put there.
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()))
                        {
                            SysnoNew = JsonConvert.DeserializeObject<Printer_SignDto>(jo["ext_params"].ToString());
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("绑定保存打印：" + ex.ToString());
            }

            // Payload is the printer object read from ext_params, or the empty default when none
            // came back.
            return new BusinessResult(success, message, SysnoNew);
        }

        /// <summary>
        /// 编辑保存打印
        /// </summary>
        public BusinessResult ModiprintSet(Printer_SignDto ModiPrinter, bool bctrlflag = false, bool isShowLoading = false)
        {
            // Returns no payload; only success and message matter to callers of an edit.
            var success = false;
            var message = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";
                // Compared with the bind call, the edit request also sends height and leaves out
                // chkno and printtype.
                dic.Add("width", ModiPrinter.width);
                dic.Add("height", ModiPrinter.height);
                dic.Add("pagetype", ModiPrinter.pagetype);
                dic.Add("labeltype", ModiPrinter.labeltype.ToString());
                dic.Add("code", ModiPrinter.code);
                dic.Add("pono", ModiPrinter.pono);
                dic.Add("kitchenids", ModiPrinter.kitchenids);
                dic.Add("dishids", ModiPrinter.dishids);
                dic.Add("comno", ModiPrinter.comno);
                dic.Add("fmflag", ModiPrinter.fmflag.ToString());
                dic.Add("fmcount", ModiPrinter.fmcount.ToString());
                dic.Add("fmtime", ModiPrinter.fmtime.ToString());
                dic.Add("name", ModiPrinter.name);
                // stopflag is sent only when bctrlflag is true, so an ordinary edit leaves that
                // key out of the request entirely.
                if (bctrlflag)
                {
                    dic.Add("stopflag", ModiPrinter.stopflag);
                }
                dic.Add("ip", ModiPrinter.ip);
                dic.Add("divername", ModiPrinter.divername);
                dic.Add("baudname", ModiPrinter.baudname);
                // Same yes/no mapping as the bind call: "是" or "Y" gives Y, "否" or "N" gives N,
                // anything else keeps the existing printflag. It writes into the caller's
                // ModiPrinter.
                switch (ModiPrinter.pcprintflag)
                {
                    case "是":
                        ModiPrinter.printflag = "Y";
                        break;
                    case "Y":
                        ModiPrinter.printflag = "Y";
                        break;
                    case "否":
                        ModiPrinter.printflag = "N";
                        break;
                    case "N":
                        ModiPrinter.printflag = "N";
                        break;
                }
                // Added after the mapping, so the server receives the normalised Y or N whenever
                // pcprintflag held a known value.
                dic.Add("printflag", ModiPrinter.printflag);

                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // Only the success flag is taken; any ext_params in the reply are ignored.
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("编辑保存打印：" + ex.ToString());
            }

            // No payload object is attached to the result.
            return new BusinessResult(success, message);
        }

        /// <summary>
        ///删除保存打印
        /// </summary>
        public BusinessResult DelprintSet(Printer_SignDto DelPrinter, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The delete identifies the printer by pono, printtype, code, printflag, pagetype
                // and labeltype. printflag is sent as stored, because no pcprintflag mapping
                // happens here.
                dic.Add("pono", DelPrinter.pono);
                dic.Add("printtype", DelPrinter.printtype);
                dic.Add("code", DelPrinter.code);
                dic.Add("printflag", DelPrinter.printflag);
                dic.Add("pagetype", DelPrinter.pagetype);
                dic.Add("labeltype", DelPrinter.labeltype.ToString());
                // Deletes, tests, kitchen saves and style calls all target the printserv endpoint
                // instead of apiyzm.
                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                // A blank reply leaves success false with an empty message, the same as in every
                // other method here.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // The reply body is not read beyond the success test.
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("删除保存打印：" + ex.ToString());
            }

            // Callers get only the success flag and any server or exception message.
            return new BusinessResult(success, message);
        }

        /// <summary>
        ///打印测试
        /// </summary>
        public BusinessResult printTest(t_printer_infoDto TestPrinter, bool isShowLoading = false)
        {
            // Reports only whether the server accepted the test request; nothing is read from the
            // reply payload.
            var success = false;
            var message = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Fields come from t_printer_infoDto instead of Printer_SignDto, and ponotype is
                // sent alongside pono. printflag goes out as stored, with no yes/no mapping.
                dic.Add("pono", TestPrinter.pono);
                dic.Add("code", TestPrinter.code);
                dic.Add("printtype", TestPrinter.printtype);
                dic.Add("ponotype", TestPrinter.ponotype);
                dic.Add("pagetype", TestPrinter.pagetype);
                dic.Add("printflag", TestPrinter.printflag);
                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                // A blank reply means no test was confirmed: success stays false and message stays
                // empty.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("打印测试：" + ex.ToString());
            }

            // No payload is attached, only success and message.
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// 获取本地打印机打印任务
        /// </summary>
        public BusinessResult printTaskListForLocal(QueryPrinterParameter QryPrinter, bool isShowLoading = false)
        {

            // pagecount and sumqty start at zero and stay zero unless the reply carries head_info.
            var pagecount = 0;
            var sumqty = 0;
            var success = false;
            var message = "";
            // page and pagesize are converted before the try block, so a non-numeric string throws
            // FormatException out of this method instead of being logged; a null string converts
            // to 0.
            var page = Convert.ToInt32(QryPrinter.page);
            var pagesize = Convert.ToInt32(QryPrinter.pagesize);

            ObservableCollection<printTaskDto> printlist = null;
            try
            {
                // Paging and filter values are sent as the caller's raw strings, not the converted
                // integers.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("pono", QryPrinter.pono);
                dic.Add("page", QryPrinter.page);
                dic.Add("pagesize", QryPrinter.pagesize);
                dic.Add("billno", QryPrinter.billno);
                dic.Add("starttime", QryPrinter.starttime);
                dic.Add("endtime", QryPrinter.endtime);
              

                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";

                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // The job list needs ext_params and tprint_list to be present and
                        // non-blank; otherwise printlist stays null.
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()) && jo["ext_params"]["tprint_list"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["tprint_list"].ToString()))
                        {
                            // Each job is read as a printTaskDto, the same type updatePrintJob and
                            // restPrint take as input.
                            printlist = JsonConvert.DeserializeObject<ObservableCollection<printTaskDto>>(jo["ext_params"]["tprint_list"].ToString());
                        }
                        // sumqty is read from head_info.sumqty as text and converted to int; a
                        // non-numeric value throws and is caught below.
                        if (jo["ext_params"]["head_info"] != null)
                        {
                            sumqty = Convert.ToInt32(jo["ext_params"]["head_info"]["sumqty"].ToString());
                            pagecount = sumqty * Convert.ToInt32(QryPrinter.pagesize);
                        }
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes the returned message, and the full exception text is
                // written to the log.
                message = ex.Message;
                Log4NetService.NotesToFile("获取本地打印任务：" + ex.ToString());
            }

            // The result carries success and message, together
            // with pagecount, sumqty and the job list, which is null when tprint_list was absent.
            return new BusinessResult(success, message, pagecount, sumqty, printlist);
        }

        /// <summary>
        /// 获取打印机全部打印任务
        /// </summary>
        public BusinessResult printTask(printTaskDto printTask, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            return new BusinessResult(success, message);

        }

        /// <summary>
        /// 更新打印状态
        /// </summary>
        public BusinessResult updatePrintJob(printTaskDto printTask, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            try
            {
                // The job is identified by pono plus jobno, and those are the only two keys sent.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("pono", printTask.pono);
                dic.Add("jobno", printTask.jobno);

                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";


                // The helper is chosen by isShowLoading as elsewhere; the reply is only tested for
                // success.
                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // Nothing in ext_params is read for this call.
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("删除打印任务：" + ex.ToString());
            }

            // Callers get only success and message back.
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// 补打印
        /// </summary>
        public BusinessResult restPrint(printTaskDto printTask, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            try
            {
                // The reprint sends the job's billno, opertype and jobcontent exactly as held in
                // printTask, with no pono or jobno.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("billno", printTask.billno);
                dic.Add("opertype", printTask.opertype);
                dic.Add("jobcontent", printTask.jobcontent);

                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";
               // Reply handling is the same as the other write calls: blank means failure with no
               // message.
               var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // The reply's payload is not inspected; confirmation alone marks the
                        // reprint as done.
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("补打印：" + ex.ToString());
            }

            // No payload is attached to the result.
            return new BusinessResult(success, message);
        }
        /// <summary>
        /// 制作间打印任务list
        /// </summary>
        public BusinessResult kitchengetList(kitchengetListDto kitchenGet, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            ObservableCollection<Print_SignDto> Printerlist = null;
            try
            {
                // apiyzm names the kitchen-info operation and loginno comes from StaticHelper;
                // field and opertype are copied from the query object.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("apiyzm", "pos.kitchen.kitinfoget");
                dic.Add("loginno", StaticHelper.LoginNo);
                dic.Add("field", kitchenGet.field);
                dic.Add("opertype", kitchenGet.opertype);
                string requrl = Constants.SERVER_URL + "/apiyzm/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                        // tkitchen_info must be present and non-blank, or the list stays null even
                        // though success is already true.
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()) && jo["ext_params"]["tkitchen_info"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["tkitchen_info"].ToString()))
                        {
                            // Kitchen entries are read as Print_SignDto, the same item type
                            // PrintGetDetail returns from dishkitchen.
                            Printerlist = JsonConvert.DeserializeObject<ObservableCollection<Print_SignDto>>(jo["ext_params"]["tkitchen_info"].ToString());
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("制作间打印任务list：" + ex.ToString());
            }

            // Payload is the kitchen list, or null when none was sent.
            return new BusinessResult(success, message, Printerlist);
        }

        /// <summary>
        /// 保存制作间打印
        /// </summary>
        public BusinessResult kitchenadd(t_print_infoDto AddPrint, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            // isShowLoading is overwritten before use, so this method always takes the
            // ZMHttpRequestLoading path whatever the caller passes.
            isShowLoading = true;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The whole t_print_infoDto is serialized to JSON and sent as the single info
                // value instead of one key per field.
                dic.Add("info", JsonConvert.SerializeObject(AddPrint));
                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                // A blank reply leaves success false and message empty.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("保存制作间打印：" + ex.ToString());
            }

            // Returns only success and message; the reply payload is not read.
            return new BusinessResult(success, message);
        }
        /// <summary>
        ///删除制作间打印
        /// </summary>
        public BusinessResult kitchendel(t_print_infoDto DelPrint, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            try
            {
                // As in kitchenadd, the caller's isShowLoading is replaced, so the loading helper
                // is always used.
                isShowLoading = true;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Only the id is sent. A null DelPrint throws here and is reported through the
                // catch block with no request made.
                dic.Add("id", DelPrint.id.ToString());
                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                // Reply handling matches kitchenadd: confirmation alone sets success.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("删除保存打印：" + ex.ToString());
            }

            // No payload, just success and message.
            return new BusinessResult(success, message);
        }
        #region  标签打印列表

        /// <summary>
        ///获取打印标签模块
        /// </summary>
        public BusinessResult getPrintDefList(getPrintDefListDto getPrintDef, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            ObservableCollection<PrintStyleDto> PrinterList = null;
            try
            {
                // pcode and type are the only query keys sent for this call.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("pcode", getPrintDef.pcode);
                dic.Add("type", getPrintDef.type);

                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);

                // A blank reply leaves success false, message empty and the style list null.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;

                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()))
                        {
                            // Styles are read from ext_params.PrintStyle, the same key
                            // getPrintStyleList reads, into PrintStyleDto items.
                            if (jo["ext_params"]["PrintStyle"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["PrintStyle"].ToString()))
                            {
                                PrinterList = JsonConvert.DeserializeObject<ObservableCollection<PrintStyleDto>>(jo["ext_params"]["PrintStyle"].ToString());
                            }
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("获取打印机list操作：" + ex.ToString());
            }

            // Payload is the style list, or null when PrintStyle was missing or blank.
            return new BusinessResult(success, message, PrinterList);
        }


        /// <summary>
        ///新增打印样式
        /// </summary>
        public BusinessResult addPrintStyle(PrintStyleDto AddStyle, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The whole style is serialized to JSON and sent as info, the same shape
                // kitchenadd uses for kitchen entries.
                dic.Add("info", JsonConvert.SerializeObject(AddStyle));

                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                // Only the success flag is taken from the reply.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("新增打印样式：" + ex.ToString());
            }

            // No payload; a caller that needs the new style would have to list styles again with
            // getPrintStyleList or getPrintDefList.
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// 设为默认打印样式
        /// </summary>
        public BusinessResult UpdatePrintStyle(string id, string setflag, string stype, int printtype, string printsize, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            // Sysno starts as an empty string and is the payload; it holds ext_params.result only
            // when the server sends a non-blank one.
            string Sysno = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // printtype is the only integer parameter and is turned into text; id, setflag,
                // stype and printsize are sent as given, nulls included.
                dic.Add("id", id);
                dic.Add("setflag", setflag);
                dic.Add("stype", stype);
                dic.Add("printtype", printtype.ToString());
                dic.Add("printsize", printsize);

                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                        // ext_params and its result key are each checked for null and blank before
                        // being read.
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()))
                        {
                            if (jo["ext_params"]["result"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["result"].ToString()))
                            {
                                // The result token is kept as its raw text, not parsed into a
                                // number or object.
                                Sysno = jo["ext_params"]["result"].ToString();
                            }
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("编辑打印样式：" + ex.ToString());
            }

            // Payload is the result string, empty when the server returned none.
            return new BusinessResult(success, message, Sysno);
        }


        /// <summary>
        /// 获取打印样式list
        /// </summary>
        public BusinessResult getPrintStyleList(string type, bool isShowLoading = false)
        {
            var success = false;
            var message = "";
            ObservableCollection<PrintStyleDto> PrinterList = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Only the style type is sent, unlike getPrintDefList, which also sends pcode.
                dic.Add("type", type);

                string requrl = Constants.SERVER_URL + "/printserv/data/call";


                var jr = "";
                if (!isShowLoading)
                    jr = ClientSynBusiness.ZMHttpRequest(requrl, dic);
                else
                    jr = ClientSynBusiness.ZMHttpRequestLoading(requrl, dic);
                // A blank reply leaves success false and the list null.
                if (!string.IsNullOrWhiteSpace(jr))
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(jr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                        if (jo["ext_params"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"].ToString()))
                        {
                            // Reads the same PrintStyle key as getPrintDefList, so both return
                            // PrintStyleDto lists.
                            if (jo["ext_params"]["PrintStyle"] != null && !string.IsNullOrWhiteSpace(jo["ext_params"]["PrintStyle"].ToString()))
                            {
                                PrinterList = JsonConvert.DeserializeObject<ObservableCollection<PrintStyleDto>>(jo["ext_params"]["PrintStyle"].ToString());
                            }
                        }
                    }
                    else
                        message = jo["errmsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("样式列表：" + ex.ToString());
            }

            // Payload is the style list, or null when PrintStyle was missing or blank.
            return new BusinessResult(success, message, PrinterList);
        }


        #endregion
    }
}
