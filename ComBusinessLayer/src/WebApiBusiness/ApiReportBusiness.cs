/*
 * Fetches paged report rows from the central server and hands each page back to the caller along
 * with the server's page and row counts. Every method copies filters from a query-parameter object
 * into a string dictionary and adds terminal fields from the static Constants. It posts the
 * dictionary through ClientSynBusiness.ZMHttpRequestLoading, parses the JSON envelope and, if
 * ClientSynBusiness.isSuccess accepts it, turns body.menus into an ObservableCollection of row
 * DTOs. The pages and total values are written back into the same query object, so the caller
 * reads them after the call returns. Failures never throw: they are logged and returned as a
 * BusinessResult with a message.
 */
using Models.DtoModels;
using Models.ReportCenterModels.ReportQueryModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeviceLayer;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.ReportCenterModels;
using System.Net.Http;
using Google.Protobuf;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Has no fields, so calls don't depend on each other. The only shared inputs are the static
    /// Constants values for the server address and terminal identity. Besides the returned
    /// BusinessResult, the only output is the pages and total written into the caller's query
    /// object.
    /// </summary>
    public class ApiReportBusiness : IApiReportBusiness
    {


        /// <summary>
        /// 获取预订统计报表列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetReserveReportList(ResevreReportQueryParameter resevreReportQueryParameter)
        {
            // Becomes true as soon as the server reports success, even when no rows come back. It
            // is the first argument of the returned BusinessResult.
            bool success = false;
            // Stays empty on success and on an empty response. Otherwise it holds the server's msg
            // text or an exception message.
            string msg = "";
            // Stays null unless body.menus holds data, so a successful result can still carry a
            // null list and callers must handle that.
            ObservableCollection<ResevreModelDto> resultlist = null;
            try
            {
                // Every filter travels as a string form field. Dictionary.Add throws on a repeated
                // key, so each field name can be added only once per request, and null values are
                // accepted as they are.
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                paraDictionary.Add("datetype", resevreReportQueryParameter.datetype);
                // The custom format keeps only the calendar date, so any time of day on startdate
                // or enddate is dropped before it reaches the server.
                paraDictionary.Add("startdate", resevreReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", resevreReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("status", resevreReportQueryParameter.status);
                paraDictionary.Add("cashid", resevreReportQueryParameter.cashid);
                // A bsid of -1 means no bsid filter. With bsid 3 the field bsid=3 is sent; with -1
                // the key is left out entirely rather than sent empty.
                if (resevreReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", resevreReportQueryParameter.bsid.ToString());
                // name and mobile are passed exactly as the query object holds them, with no
                // trimming or empty check.
                paraDictionary.Add("name", resevreReportQueryParameter.name);
                paraDictionary.Add("mobile", resevreReportQueryParameter.mobile);
                // These three fields come from static Constants rather than from the query object.
                // Every report in this class therefore sends the same sessionid, machcode and
                // machno values for a given terminal.
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                // currentpage and pagesize select one page of rows. The matching pages and total
                // come back in the response and are stored further down.
                paraDictionary.Add("currentpage", resevreReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", resevreReportQueryParameter.pagesize.ToString());
                // The endpoint name is appended to Constants.SERVER_URL and the returned string is
                // parsed below. The trailing arguments are the same for every report in this
                // class.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageReserveOrderMgrNew",
                     paraDictionary,
                     "POST", 10);

                // A null or whitespace response skips all parsing. success stays false and msg stays
                // empty, so the caller gets a failure with no text.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The envelope is parsed with ClientSynBusiness.JsonSeriSetting and cast to
                    // JObject. Malformed text or a top-level array throws here and ends in the
                    // catch.
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // ClientSynBusiness.isSuccess judges the whole envelope. The list and the
                    // counts are read only on this branch.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        // Both tests are needed: JSON "body": null produces a non-null JValue
                        // whose ToString is empty, so only the second test rejects it. Without a
                        // usable body, the counts on the query object keep their previous values.
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            // An absent or blank menus leaves resultlist null, but pages and total
                            // are still read from the body.
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows are written back out as text and parsed with the
                                // default serializer settings, not with JsonSeriSetting, into a
                                // collection of ResevreModelDto.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // pages and total go into the caller's parameter object, not into the
                            // result, so a pager must read them from that object after this call.
                            // The values are stored as the server sends them, with no check
                            // against pagesize.
                            resevreReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            resevreReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        // When the server reports failure, its msg text becomes the message and
                        // resultlist stays null.
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while building, sending or parsing lands here. Only ex.Message
                // reaches the caller; the full ex.ToString(), stack trace included, goes to the
                // log file.
                msg = ex.Message;
                Log4NetService.NotesToFile("GetReserveReportList returntype exception:" + ex.ToString());
            }
            // One BusinessResult carries the success flag, the message and the list. The list is null
            // unless rows were parsed.
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取商品销售明细报表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetProductSaleDetailReportList(ProductSaleDetailReportQuerParameter productSaleDetailReportQuerParameter)
        {
            bool success = false;
            string msg = "";
            // Holds item sale rows. It stays null under the same conditions as in the reservation
            // report.
            ObservableCollection<ProductSaleDetailReportDto> resultlist = null;
            try
            {
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                // The request has the same shape as the reservation report's. The item filters
                // typeid, productname, salesid and tablename replace status, name and mobile.
                paraDictionary.Add("datetype", productSaleDetailReportQuerParameter.datetype);
                paraDictionary.Add("startdate", productSaleDetailReportQuerParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", productSaleDetailReportQuerParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("typeid", productSaleDetailReportQuerParameter.typeid);
                paraDictionary.Add("productname", productSaleDetailReportQuerParameter.productname);
                // Uses the same -1 rule: the bsid key is sent only when a real branch value is
                // set.
                if (productSaleDetailReportQuerParameter.bsid!=-1)
                    paraDictionary.Add("bsid", productSaleDetailReportQuerParameter.bsid.ToString());
                paraDictionary.Add("cashid", productSaleDetailReportQuerParameter.cashid);
                paraDictionary.Add("salesid", productSaleDetailReportQuerParameter.salesid);
                paraDictionary.Add("tablename", productSaleDetailReportQuerParameter.tablename);
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                paraDictionary.Add("currentpage", productSaleDetailReportQuerParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", productSaleDetailReportQuerParameter.pagesize.ToString());
                // Posts to queryPageProductSaleItemDetailMgrNew. From here on, the envelope is
                // checked and parsed exactly as in the reservation report.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageProductSaleItemDetailMgrNew",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        // "body": null is rejected by the ToString test, as in the reservation
                        // report, and the counts then keep their previous values.
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // Only the element type, ProductSaleDetailReportDto, differs from
                                // the other reports. Rows are still taken from body.menus.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ProductSaleDetailReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // The counts are written into productSaleDetailReportQuerParameter,
                            // which the caller keeps and sends again with the next currentpage.
                            productSaleDetailReportQuerParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            productSaleDetailReportQuerParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // The log prefix names the method, so failures of each report can be told apart in
                // the log file.
                Log4NetService.NotesToFile("GetProductSaleDetailReportList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取商品敏感操作明细报表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetProductSensitiveOperationReportList(ProductSensitiveOperationReportQueryParameter productSensitiveOperationReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds sensitive-operation rows. It is null on failure or when menus is empty.
            ObservableCollection<ProductSensitiveOperationReportDto> resultlist = null;
            try
            {
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                paraDictionary.Add("datetype", productSensitiveOperationReportQueryParameter.datetype);
                paraDictionary.Add("startdate", productSensitiveOperationReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", productSensitiveOperationReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                // billno, opertypes, cashid and operid narrow the operation log. Each is sent as
                // given, including null or empty strings, because no emptiness test is made before
                // Add.
                paraDictionary.Add("billno", productSensitiveOperationReportQueryParameter.billno);
                // bsid is omitted at -1, as in the other reports.
                if (productSensitiveOperationReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", productSensitiveOperationReportQueryParameter.bsid.ToString());
                paraDictionary.Add("opertypes", productSensitiveOperationReportQueryParameter.opertypes);
                paraDictionary.Add("cashid", productSensitiveOperationReportQueryParameter.cashid);
                paraDictionary.Add("operid", productSensitiveOperationReportQueryParameter.operid);
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                paraDictionary.Add("currentpage", productSensitiveOperationReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", productSensitiveOperationReportQueryParameter.pagesize.ToString());
                // Posts to queryPageProductSenseOperDetailMgrNew with the same trailing arguments
                // as the other reports.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageProductSenseOperDetailMgrNew",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // On a non-success envelope, msg is read from the root and success stays false.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The body.menus rows become ProductSensitiveOperationReportDto
                                // items with the default serializer settings.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ProductSensitiveOperationReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // These counts overwrite any earlier values on
                            // productSensitiveOperationReportQueryParameter, but only when a body
                            // was present.
                            productSensitiveOperationReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            productSensitiveOperationReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // The full exception text is logged under this method's name; the caller sees only
                // ex.Message.
                Log4NetService.NotesToFile("GetProductSensitiveOperationReportList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取商品销售统计表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetProductSaleStatisticsReportList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds statistics rows. It stays null when the server returns no menus.
            ObservableCollection<ProductSaleStatisticsReportDto> resultlist = null;
            try
            {
                // Unlike the detail and ranking reports, this request sends no datetype field; the
                // range is given only by startdate and enddate.
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                paraDictionary.Add("startdate", productSaleStatisticsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", productSaleStatisticsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("productname", productSaleStatisticsReportQueryParameter.productname);
                // The optional bsid follows the same -1 rule as elsewhere.
                if (productSaleStatisticsReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", productSaleStatisticsReportQueryParameter.bsid.ToString());
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                // typeid is added after the terminal fields. The order of adds does not change
                // which keys are sent.
                paraDictionary.Add("typeid", productSaleStatisticsReportQueryParameter.typeid);
                paraDictionary.Add("currentpage", productSaleStatisticsReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", productSaleStatisticsReportQueryParameter.pagesize.ToString());
                // Posts to queryPageProductSaleStatsMgrNew.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageProductSaleStatsMgrNew",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        // The counts below are read only when body is present and non-blank.
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows become ProductSaleStatisticsReportDto items.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ProductSaleStatisticsReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // These counts land in a ProductSaleStatisticsReportQueryParameter,
                            // the same type the ranking report fills.
                            productSaleStatisticsReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            productSaleStatisticsReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Logged under this method's name, with ex.Message returned as msg.
                Log4NetService.NotesToFile("GetProductSaleStatisticsReportList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取商品销售排行表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetProductSalesRankingtList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds ranking rows. This list type differs from the statistics report even though
            // the parameter type is shared.
            ObservableCollection<ProductSalesRankingtReportDto> resultlist = null;
            try
            {
                // Takes the same parameter type as the statistics report but also sends datetype.
                // One query object can therefore be passed to either method.
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                paraDictionary.Add("datetype", productSaleStatisticsReportQueryParameter.datetype);
                paraDictionary.Add("startdate", productSaleStatisticsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", productSaleStatisticsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("productname", productSaleStatisticsReportQueryParameter.productname);
                paraDictionary.Add("typeid", productSaleStatisticsReportQueryParameter.typeid);
                // bsid is added only when it is not -1.
                if (productSaleStatisticsReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", productSaleStatisticsReportQueryParameter.bsid.ToString());
                // machno, the paging fields and the session fields are added in a different order
                // than in the other reports; the set of keys is the same.
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                paraDictionary.Add("currentpage", productSaleStatisticsReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", productSaleStatisticsReportQueryParameter.pagesize.ToString());
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                // Posts to queryPageProductSaleTOPMgr.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageProductSaleTOPMgr",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // As in every method here, success is set before the body is inspected.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows become ProductSalesRankingtReportDto items.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ProductSalesRankingtReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // Calling the statistics report afterwards with the same object
                            // overwrites these pages and total values, and the reverse also holds.
                            productSaleStatisticsReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            productSaleStatisticsReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // The log prefix spells the name without the t in GetProductSalesRankingtList, so
                // search the log for GetProductSalesRankingList.
                Log4NetService.NotesToFile("GetProductSalesRankingList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取交班记录报表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetShiftRecordReportList(ShiftRecordReportQueryParameter shiftRecordReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds handover records. It stays null unless menus has data.
            ObservableCollection<ShiftRecordReportDto> resultlist = null;
            try
            {
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                // Handover records are filtered by date range, machno, operator and optional bsid;
                // no datetype field is sent.
                paraDictionary.Add("startdate", shiftRecordReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", shiftRecordReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("machno", shiftRecordReportQueryParameter.machno);
                paraDictionary.Add("operid", shiftRecordReportQueryParameter.operid);
                // bsid uses the same -1 rule as elsewhere.
                if (shiftRecordReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", shiftRecordReportQueryParameter.bsid.ToString());
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("currentpage", shiftRecordReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", shiftRecordReportQueryParameter.pagesize.ToString());
                // Posts to queryPageHandOverRecord.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageHandOverRecord",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // A failed envelope gives msg from the server and leaves the list null.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows become ShiftRecordReportDto items.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ShiftRecordReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // The counts are written into shiftRecordReportQueryParameter for the
                            // caller's pager.
                            shiftRecordReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            shiftRecordReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Logged under this method's name.
                Log4NetService.NotesToFile("GetShiftRecordReportList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取用户结算报表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetCashRegisterDetailsReportList(CashRegisterDetailsReportQueryParameter cashRegisterDetailsReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds cash reconciliation rows. It is null unless menus holds data.
            ObservableCollection<CashRegisterDetailsReportDto> resultlist = null;
            try
            {
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                // This report sends no bsid field, so the -1 rule used by the other reports does
                // not apply here.
                paraDictionary.Add("startdate", cashRegisterDetailsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", cashRegisterDetailsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("payid", cashRegisterDetailsReportQueryParameter.payid);
                paraDictionary.Add("operid", cashRegisterDetailsReportQueryParameter.cashid);
                paraDictionary.Add("billno", cashRegisterDetailsReportQueryParameter.billno);
                paraDictionary.Add("cashid", cashRegisterDetailsReportQueryParameter.cashid);

                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                paraDictionary.Add("currentpage", cashRegisterDetailsReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", cashRegisterDetailsReportQueryParameter.pagesize.ToString());
                // Posts to queryPageCheckAccounts.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageCheckAccounts",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // Rows and counts are read only when isSuccess accepts the envelope.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows become CashRegisterDetailsReportDto items.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<CashRegisterDetailsReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // The counts go to cashRegisterDetailsReportQueryParameter and are
                            // left unchanged when body is missing.
                            cashRegisterDetailsReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            cashRegisterDetailsReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Logged under this method's name.
                Log4NetService.NotesToFile("GetCashRegisterDetailsReportList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 查询商品提成统计信息列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetProductRoyaltyList(ProductRoyaltyReportQueryParameter productRoyaltyReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds item commission rows. It stays null on failure or when menus is empty.
            ObservableCollection<ProductRoyaltyReportDto> resultlist = null;
            try
            {
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                // The item commission filters are typeid, salesid, productname and billno, plus
                // bsid when it is not -1.
                paraDictionary.Add("startdate", productRoyaltyReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", productRoyaltyReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("typeid", productRoyaltyReportQueryParameter.typeid);
                paraDictionary.Add("salesid", productRoyaltyReportQueryParameter.salesid);
                if (productRoyaltyReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", productRoyaltyReportQueryParameter.bsid.ToString());
                paraDictionary.Add("productname", productRoyaltyReportQueryParameter.productname);
                paraDictionary.Add("billno", productRoyaltyReportQueryParameter.billno);
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                paraDictionary.Add("currentpage", productRoyaltyReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", productRoyaltyReportQueryParameter.pagesize.ToString());
                // Posts to queryPageProductCommissionMgrNew.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageProductCommissionMgrNew",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // A non-success envelope returns the server's msg with a null list.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows become ProductRoyaltyReportDto items.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<ProductRoyaltyReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // The counts are written into productRoyaltyReportQueryParameter.
                            productRoyaltyReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            productRoyaltyReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Logged under this method's name.
                Log4NetService.NotesToFile("GetProductRoyaltyList returntype exception:" + ex.ToString());
            }
            return new BusinessResult(success, msg, resultlist);
        }

        /// <summary>
        /// 获取会员提成报表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetVipRoyaltyReportList(VipRoyaltyReportQueryParameter vipRoyaltyReportQueryParameter)
        {
            bool success = false;
            string msg = "";
            // Holds member commission rows. It stays null unless menus has data.
            ObservableCollection<VipRoyaltyReportDto> resultlist = null;
            try
            {
                Dictionary<string, string> paraDictionary = new Dictionary<string, string>();
                // opertype here is a single field, separate from the opertypes field of the
                // sensitive-operation report.
                paraDictionary.Add("startdate", vipRoyaltyReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("enddate", vipRoyaltyReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                paraDictionary.Add("opertype", vipRoyaltyReportQueryParameter.opertype);
                paraDictionary.Add("typeid", vipRoyaltyReportQueryParameter.typeid);
                // bsid is omitted at -1.
                if (vipRoyaltyReportQueryParameter.bsid!=-1)
                    paraDictionary.Add("bsid", vipRoyaltyReportQueryParameter.bsid.ToString());
                paraDictionary.Add("salesid", vipRoyaltyReportQueryParameter.salesid);
                paraDictionary.Add("sessionid", Constants.ZM_Success);
                paraDictionary.Add("machcode", Constants.LOGIN_MACHCODE);
                paraDictionary.Add("machno", Constants.POS_NUMBER);
                paraDictionary.Add("currentpage", vipRoyaltyReportQueryParameter.currentpage.ToString());
                paraDictionary.Add("pagesize", vipRoyaltyReportQueryParameter.pagesize.ToString());
                // Posts to queryPageVipPushMoneyMgr.
                string result =
                     ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "queryPageVipPushMoneyMgr",
                     paraDictionary,
                     "POST", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject rootObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // The branch logic matches the other reports: success first, then body, menus and
                    // counts.
                    if (ClientSynBusiness.isSuccess(rootObject))
                    {
                        success = true;
                        if (rootObject["body"] != null && !String.IsNullOrWhiteSpace(rootObject["body"].ToString()))
                        {
                            if (rootObject["body"]["menus"] != null && !String.IsNullOrWhiteSpace(rootObject["body"]["menus"].ToString()))
                            {
                                // The rows become VipRoyaltyReportDto items.
                                resultlist = JsonConvert.DeserializeObject<ObservableCollection<VipRoyaltyReportDto>>(rootObject["body"]["menus"].ToString());
                            }

                            // The counts are written into vipRoyaltyReportQueryParameter, so the
                            // caller reads pages and total from it after this returns.
                            vipRoyaltyReportQueryParameter.pages = int.Parse(rootObject["body"]["pages"].ToString());
                            vipRoyaltyReportQueryParameter.total = int.Parse(rootObject["body"]["total"].ToString());
                        }
                    }
                    else
                    {
                        msg = rootObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Logged under this method's name.
                Log4NetService.NotesToFile("GetVipRoyaltyReportList returntype exception:" + ex.ToString());
            }
            // The BusinessResult is built the same way as in the other reports.
            return new BusinessResult(success, msg, resultlist);
        }


    }
}
