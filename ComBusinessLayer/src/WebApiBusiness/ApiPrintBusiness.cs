/*
 * Wraps each printer-related back-office endpoint in a synchronous call. Each call builds a
 * string-keyed form dictionary, posts it through ClientSynBusiness.ZMHttpRequest or its
 * loading-indicator variant ZMHttpRequestLoading, and parses the reply with Newtonsoft.Json. Every
 * method follows the same path: build the request, pick the transport by isShowLoading, treat a
 * blank reply as failure with an empty message, pass the parsed object to
 * ClientSynBusiness.isSuccess, then either pull typed values out of data or copy userMessage into
 * the message. Exceptions from the request and parsing become the message and are logged through
 * Log4NetService. The class holds no fields, so calls share only the static Constants values they
 * read and can be made in any order.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Stateless implementation of IApiPrintBusiness where each public method is one
    /// request-response round trip returning a BusinessResult, built with the success flag first
    /// and the message second.
    /// </summary>
    public class ApiPrintBusiness : IApiPrintBusiness
    {
        /// <summary>
        /// Lists receipt printers for the signed-in tenant, scoped by entid, subid and brandid. The
        /// list argument is null when the call fails or when data.records is absent or blank, so
        /// callers must null-check it even on success.
        /// </summary>
        public BusinessResult PrintGetList(bool isShowLoading = false)
        {
            // These defaults are what the caller receives whenever a step is skipped: failure, an
            // empty message and a null list.
            bool isSuccess = false;
            string result = "";
            ObservableCollection<Printer_SignDto> printerList = null;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                // The tenant ids are read from Constants.USER_INFO on every call, so a change of
                // signed-in store scopes the very next request. If USER_INFO is null, the
                // exception is caught and returned as the message.
                dictRequest.Add("entid", Constants.USER_INFO.entid.ToString());
                dictRequest.Add("subid", Constants.USER_INFO.subid.ToString());
                dictRequest.Add("brandid", Constants.USER_INFO.brandid.ToString());
                string serverAddress = Constants.SERVER_URL + "/print/printerget";
                string strJsonResult = "";
                // isShowLoading only chooses the transport. Both variants take the same address
                // and form fields, and ZMHttpRequestLoading is the one used when a loading
                // indicator is wanted.
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                // A null or whitespace reply skips parsing entirely, leaving isSuccess false and
                // result empty, so the caller gets a failure with no explanatory text.
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    // The cast requires the reply to be a JSON object; a top-level array or scalar
                    // throws InvalidCastException, which the catch below turns into the message.
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        // Each guard runs before the next indexer. A JSON null token is not a C#
                        // null but its ToString yields an empty string, so an explicit null in
                        // data or records also skips deserialization instead of failing.
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["records"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                        {
                            printerList = JsonConvert.DeserializeObject<ObservableCollection<Printer_SignDto>>(jsonResult["data"]["records"].ToString());
                        }
                    }
                    else
                    {
                        // On a server-side failure the userMessage text becomes the message. If
                        // that field is missing the indexer returns null and ToString throws, so
                        // the catch supplies the exception text instead.
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                // The full exception, stack trace included, goes to the log file, while only
                // ex.Message reaches the caller.
                Log4NetService.NotesToFile("门锁_http远程开门:" + ex.ToString());
            }
            // printerList is assigned only inside the success branch, so on failure the third
            // argument is always null.
            return new BusinessResult(isSuccess, result, printerList);
        }

        /// <summary>
        /// Same tenant fields, transport choice and parsing as PrintGetList, aimed at the
        /// label-printer endpoint. The records deserialize into the same Printer_SignDto type, so
        /// callers handle both lists identically.
        /// </summary>
        public BusinessResult PrintLabelGetList(bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            ObservableCollection<Printer_SignDto> printerList = null;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("entid", Constants.USER_INFO.entid.ToString());
                dictRequest.Add("subid", Constants.USER_INFO.subid.ToString());
                dictRequest.Add("brandid", Constants.USER_INFO.brandid.ToString());
                string serverAddress = Constants.SERVER_URL + "/print/labelPrinterget";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["records"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                        {
                            printerList = JsonConvert.DeserializeObject<ObservableCollection<Printer_SignDto>>(jsonResult["data"]["records"].ToString());
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("门锁_http远程开门:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, printerList);
        }

        /// <summary>
        /// Fetches the print assignments of one printer as Print_SignDto records, sending the
        /// printer's code as id. A null qryPrinter skips the request altogether and returns failure
        /// with an empty message and a null list, with nothing logged.
        /// </summary>
        public BusinessResult PrintGetDetail(Printer_SignDto qryPrinter, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            ObservableCollection<Print_SignDto> printlist = null;
            if (qryPrinter != null)
            {
                try
                {
                    Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                    string serverAddress = Constants.SERVER_URL + "/print/printerdetail";
                    dictRequest.Add("id", qryPrinter.code);
                    dictRequest.Add("brandid", qryPrinter.dishids);
                    string strJsonResult = "";
                    if (!isShowLoading)
                    {
                        strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                    }
                    else
                    {
                        strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                    }
                    if (!string.IsNullOrWhiteSpace(strJsonResult))
                    {
                        JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                        if (ClientSynBusiness.isSuccess(jsonResult))
                        {
                            isSuccess = true;
                            if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["records"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                            {
                                printlist = JsonConvert.DeserializeObject<ObservableCollection<Print_SignDto>>(jsonResult["data"]["records"].ToString());
                            }
                        }
                        else
                        {
                            result = jsonResult["userMessage"].ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    Log4NetService.NotesToFile("门锁_http远程开门:" + ex.ToString());
                }
            }
            return new BusinessResult(isSuccess, result, printlist);
        }

        /// <summary>
        /// Registers a printer from the fields of AddPrinter and returns the server's view of it
        /// from data. info starts as an empty Printer_SignDto rather than null, so on any failure
        /// or empty data the caller still receives a non-null object with default fields.
        /// </summary>
        public BusinessResult PrintbindPrint(Printer_SignDto AddPrinter, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            Printer_SignDto info = new Printer_SignDto();
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                // A null AddPrinter makes the first property read throw; the catch returns that
                // exception text as the message.
                dictRequest.Add("pono", AddPrinter.pono);
                dictRequest.Add("chkno", AddPrinter.chkno);
                dictRequest.Add("printtype", AddPrinter.printtype);
                dictRequest.Add("name", AddPrinter.name);
                dictRequest.Add("kitchenids", AddPrinter.kitchenids);
                dictRequest.Add("dishids", AddPrinter.dishids);
                dictRequest.Add("width", AddPrinter.width);
                dictRequest.Add("pagetype", AddPrinter.pagetype);
                // labeltype, fmflag, fmcount and fmtime are converted with ToString, which throws
                // if a member is a null reference. The string fields are added as they are and may
                // be null.
                dictRequest.Add("labeltype", AddPrinter.labeltype.ToString());
                dictRequest.Add("fmflag", AddPrinter.fmflag.ToString());
                dictRequest.Add("fmcount", AddPrinter.fmcount.ToString());
                dictRequest.Add("fmtime", AddPrinter.fmtime.ToString());
                // pcprintflag holds the display choice and overrides printflag before it is sent:
                // 否 (no) becomes "1" and 是 (yes) becomes "0". Any other value, null included,
                // falls through and keeps whatever printflag already held. The mapping writes back
                // into AddPrinter, so the caller's object is changed by this call.
                switch (AddPrinter.pcprintflag)
                {
                    case "否":
                        AddPrinter.printflag = "1";
                        break;
                    case "是":
                        AddPrinter.printflag = "0";
                        break;
                }
                dictRequest.Add("printflag", AddPrinter.printflag);

                dictRequest.Add("ip", AddPrinter.ip);
                dictRequest.Add("divername", AddPrinter.divername);
                dictRequest.Add("baudname", AddPrinter.baudname);
                // The printer's code travels under the id key, the same convention the detail,
                // edit and delete calls use.
                dictRequest.Add("id", AddPrinter.code);
                dictRequest.Add("comno", AddPrinter.comno);
                // Binding posts to printsetting, while ModiprintSet below posts to printersetting.
                string serverAddress = Constants.SERVER_URL + "/print/printsetting";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        // Only data itself is checked here, not data.records, because the binding
                        // reply's data is deserialized directly as a single printer object.
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString()))
                        {
                            info = JsonConvert.DeserializeObject<Printer_SignDto>(jsonResult["data"].ToString());
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("绑定打印机_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, info);
        }

        /// <summary>
        /// Updates an existing printer identified by its code and returns only success and message.
        /// Unlike binding, it sends height and omits chkno and printtype.
        /// </summary>
        public BusinessResult ModiprintSet(Printer_SignDto ModiPrinter, bool bctrlflag = false, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                string serverAddress = Constants.SERVER_URL + "/print/printersetting";
                dictRequest.Add("width", ModiPrinter.width);
                dictRequest.Add("height", ModiPrinter.height);
                dictRequest.Add("pagetype", ModiPrinter.pagetype);
                dictRequest.Add("labeltype", ModiPrinter.labeltype.ToString());
                dictRequest.Add("id", ModiPrinter.code);
                dictRequest.Add("pono", ModiPrinter.pono);
                dictRequest.Add("kitchenids", ModiPrinter.kitchenids);
                dictRequest.Add("dishids", ModiPrinter.dishids);
                dictRequest.Add("comno", ModiPrinter.comno);
                dictRequest.Add("fmflag", ModiPrinter.fmflag.ToString());
                dictRequest.Add("fmcount", ModiPrinter.fmcount.ToString());
                dictRequest.Add("fmtime", ModiPrinter.fmtime.ToString());
                dictRequest.Add("name", ModiPrinter.name);
                // stopflag is added only when bctrlflag is true, so an ordinary settings edit
                // never sends that key at all.
                if (bctrlflag)
                {
                    dictRequest.Add("stopflag", ModiPrinter.stopflag);
                }
                dictRequest.Add("ip", ModiPrinter.ip);
                dictRequest.Add("divername", ModiPrinter.divername);
                dictRequest.Add("baudname", ModiPrinter.baudname);
                // Same display-to-flag mapping as in PrintbindPrint, also written back into
                // ModiPrinter before printflag is added to the request.
                switch (ModiPrinter.pcprintflag)
                {
                    case "否":
                        ModiPrinter.printflag = "1";
                        break;
                    case "是":
                        ModiPrinter.printflag = "0";
                        break;
                }
                dictRequest.Add("printflag", ModiPrinter.printflag);
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("打印机修改_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Unbinds a printer identified by pono and code. printflag is sent exactly as stored, with
        /// no pcprintflag mapping, so the caller's printflag must already hold the wire value "0"
        /// or "1" that bind and edit produce.
        /// </summary>
        public BusinessResult DelprintSet(Printer_SignDto DelPrinter, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("pono", DelPrinter.pono);
                dictRequest.Add("printtype", DelPrinter.printtype);
                dictRequest.Add("id", DelPrinter.code);
                dictRequest.Add("printflag", DelPrinter.printflag);
                dictRequest.Add("pagetype", DelPrinter.pagetype);
                dictRequest.Add("labeltype", DelPrinter.labeltype.ToString());
                string serverAddress = Constants.SERVER_URL + "/print/printerunsetting";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("打印机修改_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Asks the server to run a test print for TestPrinter. Unlike the other printer calls, it
        /// sends the printer code under the code key rather than id and adds ponotype.
        /// </summary>
        public BusinessResult printTest(t_printer_infoDto TestPrinter, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("pono", TestPrinter.pono);
                dictRequest.Add("code", TestPrinter.code);
                dictRequest.Add("printtype", TestPrinter.printtype);
                dictRequest.Add("ponotype", TestPrinter.ponotype);
                dictRequest.Add("pagetype", TestPrinter.pagetype);
                dictRequest.Add("printflag", TestPrinter.printflag);
                string serverAddress = Constants.SERVER_URL + "/print/printertest";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("打印机修改_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Queries print-job history for one pono, filtered by bill number and a start and end
        /// time, one page at a time. When the request fails or throws, the returned BusinessResult
        /// carries false and the error text, with zero totals and a null task list.
        /// </summary>
        public BusinessResult printTaskListForLocal(QueryPrinterParameter QryPrinter, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            int totalCount = 0;
            int totalPage = 0;
            // page and pagesize are parsed before the try block, so a non-numeric string throws
            // FormatException out to the caller. A null string converts to 0.
            int page = Convert.ToInt32(QryPrinter.page);
            int pagesize = Convert.ToInt32(QryPrinter.pagesize);
            ObservableCollection<printTaskDto> taskList = null;

            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("pono", QryPrinter.pono);
                dictRequest.Add("page", QryPrinter.page);
                dictRequest.Add("pagesize", QryPrinter.pagesize);
                dictRequest.Add("billno", QryPrinter.billno);
                dictRequest.Add("starttime", QryPrinter.starttime);
                dictRequest.Add("endtime", QryPrinter.endtime);
                string serverAddress = Constants.SERVER_URL + "/print/querylography";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        // Records and total are checked independently. A reply with total but no
                        // records yields counts with a null list, and a reply with records but no
                        // total yields a list with both counts at zero.
                        if (jsonResult["data"] != null
                                    && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                    && jsonResult["data"]["records"] != null
                                    && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                        {
                            taskList = JsonConvert.DeserializeObject<ObservableCollection<printTaskDto>>(jsonResult["data"]["records"].ToString());
                        }
                        // The server's total is stored as the page count and multiplied by
                        // pagesize for the record count: total 3 with pagesize "20" gives
                        // totalPage 3 and totalCount 60.
                        if (jsonResult["data"] != null && jsonResult["data"]["total"] != null)
                        {
                            totalPage = Convert.ToInt32(jsonResult["data"]["total"].ToString());
                            totalCount = totalPage * Convert.ToInt32(QryPrinter.pagesize);
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("打印日志查询_http请求失败:" + ex.ToString());
            }

            // The counts and list are passed after the success flag and message, as
            // totalCount, totalPage and taskList.
            return new BusinessResult(isSuccess, result, totalCount, totalPage, taskList);
        }

        public BusinessResult printTask(printTaskDto printTask, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Restarts one print job, identified by the task's jobno sent as id together with its
        /// pono, and returns only success and message.
        /// </summary>
        public BusinessResult updatePrintJob(printTaskDto printTask, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("pono", printTask.pono);
                dictRequest.Add("id", printTask.jobno);
                string serverAddress = Constants.SERVER_URL + "/print/updatejob";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("重启打印任务_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Requests a reprint of a bill from billno, opertype and jobcontent, all sent as they are.
        /// The reprinted content is whatever the caller places in jobcontent.
        /// </summary>
        public BusinessResult restPrint(printTaskDto printTask, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("billno", printTask.billno);
                dictRequest.Add("opertype", printTask.opertype);
                dictRequest.Add("jobcontent", printTask.jobcontent);

                string serverAddress = Constants.SERVER_URL + "/print/restprint";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("重新打印_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Lists kitchen print assignments for the tenant's entid and subid, forwarding field and
        /// opertype from kitchenGet. Unlike the printer lists, brandid is not sent, and the records
        /// come back as Print_SignDto.
        /// </summary>
        public BusinessResult kitchengetList(kitchengetListDto kitchenGet, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            ObservableCollection<Print_SignDto> printlist = null;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("entid", Constants.USER_INFO.entid.ToString());
                dictRequest.Add("subid", Constants.USER_INFO.subid.ToString());
                dictRequest.Add("field", kitchenGet.field);
                dictRequest.Add("opertype", kitchenGet.opertype);
                string serverAddress = Constants.SERVER_URL + "/print_sign/kitchenlist";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["records"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                        {
                            printlist = JsonConvert.DeserializeObject<ObservableCollection<Print_SignDto>>(jsonResult["data"]["records"].ToString());
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("厨房列表查询_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, printlist);
        }

        /// <summary>
        /// Saves a kitchen print assignment by serializing the whole AddPrint DTO with
        /// JsonConvert.SerializeObject and sending it as the single itpinfo field. Every serialized
        /// property of t_print_infoDto therefore reaches the server, with no per-field mapping
        /// here.
        /// </summary>
        public BusinessResult kitchenadd(t_print_infoDto AddPrint, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            // The parameter is overwritten, so this call always uses ZMHttpRequestLoading,
            // whatever the caller passes.
            isShowLoading = true;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("itpinfo", JsonConvert.SerializeObject(AddPrint));
                string serverAddress = Constants.SERVER_URL + "/print_sign/kitchenarry";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("厨房添加_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Deletes one kitchen assignment by its id and returns only success and message.
        /// </summary>
        public BusinessResult kitchendel(t_print_infoDto DelPrint, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                // isShowLoading is forced to true here, inside the try, so the loading transport
                // always runs regardless of the caller's argument.
                isShowLoading = true;
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("id", DelPrint.id.ToString());
                string serverAddress = Constants.SERVER_URL + "/print_sign/kitchendelid";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("删除厨房_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// Fetches print style templates filtered by pcode and type. It returns PrintStyleDto
        /// records from data.records, or a null list when none are present or the call fails.
        /// </summary>
        public BusinessResult getPrintDefList(getPrintDefListDto getPrintDef, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            ObservableCollection<PrintStyleDto> printerList = null;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("pcode", getPrintDef.pcode);
                dictRequest.Add("type", getPrintDef.type);
                string serverAddress = Constants.SERVER_URL + "/printdefpc/getPrintDefList";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["records"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                        {
                            printerList = JsonConvert.DeserializeObject<ObservableCollection<PrintStyleDto>>(jsonResult["data"]["records"].ToString());
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("列表查询_http远程开门:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, printerList);
        }

        /// <summary>
        /// Saves a print style by sending the entire serialized PrintStyleDto under the single
        /// printdefpc key; no individual fields are sent.
        /// </summary>
        public BusinessResult addPrintStyle(PrintStyleDto AddStyle, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("printdefpc", JsonConvert.SerializeObject(AddStyle));

                string serverAddress = Constants.SERVER_URL + "/printdefpc/saveorupdatePrintdefpc";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("标签添加_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result);
        }
        /// <summary>
        /// Sends id, setflag, type, printtype and printsize for one style and returns data.code as
        /// the third BusinessResult value. strresult stays an empty string, not null, when the call
        /// fails or data.code is missing or blank.
        /// </summary>
        public BusinessResult UpdatePrintStyle(string id, string setflag, string stype, int printtype, string printsize, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            string strresult = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("id", id);
                dictRequest.Add("setflag", setflag);
                // The stype argument travels under the type key, and printtype is sent as its
                // decimal text.
                dictRequest.Add("type", stype);
                dictRequest.Add("printtype", printtype.ToString());
                dictRequest.Add("printsize", printsize);
                string serverAddress = Constants.SERVER_URL + "/printdefpc/deleteOrupdatePrintdefpc";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        // data must be present and non-blank before data.code is read. A JSON null
                        // code gives an empty string from ToString and is skipped, leaving
                        // strresult empty.
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["code"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["code"].ToString()))
                        {
                            strresult = jsonResult["data"]["code"].ToString();
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("更新打印样式_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, strresult);
        }

        /// <summary>
        /// Queries print style templates and parses them like getPrintDefList, returning
        /// PrintStyleDto records, or a null list when data.records is absent or the call fails.
        /// </summary>
        public BusinessResult getPrintStyleList(string type, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            ObservableCollection<PrintStyleDto> printerList = null;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("type", type);
                string serverAddress = Constants.SERVER_URL + "/printdefpc/queryPrintdefpc";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        if (jsonResult["data"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString())
                                     && jsonResult["data"]["records"] != null
                                     && !string.IsNullOrWhiteSpace(jsonResult["data"]["records"].ToString()))
                        {
                            printerList = JsonConvert.DeserializeObject<ObservableCollection<PrintStyleDto>>(jsonResult["data"]["records"].ToString());
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("列表查询_http远程开门:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, printerList);
        }

        /// <summary>
        /// Sends a sale master and its detail lines for cloud printing, each serialized whole to
        /// JSON under the master and list keys. The third value passed back is jsonResulttemp,
        /// which no line of this method assigns, so it is always an empty string.
        /// </summary>
        public BusinessResult SendCloudPrintTask(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> list, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string result = "";
            string jsonResulttemp = "";
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("master", JsonConvert.SerializeObject(master));
                // A null list serializes to the JSON text null rather than throwing, so the
                // request is still sent.
                dictRequest.Add("list", JsonConvert.SerializeObject(list));
                string serverAddress = Constants.SERVER_URL + "";
                string strJsonResult = "";
                if (!isShowLoading)
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequest(serverAddress, dictRequest);
                }
                else
                {
                    strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(serverAddress, dictRequest);
                }
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = jsonResult["userMessage"].ToString(); ;
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("创建商单任务_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, jsonResulttemp);
        }
    }
}
