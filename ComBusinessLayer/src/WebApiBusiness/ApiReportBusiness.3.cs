/*
 * Fetches one page of report rows from the marketing report web endpoints and returns them wrapped
 * in a BusinessResult. Every public method follows the same path. It copies the caller's filter
 * fields into a string dictionary and posts it through ClientSynBusiness.ZMHttpRequestLoading to a
 * path under Constants.SERVER_URL. It then parses the reply into a JObject and, when
 * ClientSynBusiness.isSuccess accepts it, deserializes data.reportlist into an
 * ObservableCollection of that report's DTO type. The page count and row total from the reply are
 * written back onto the query parameter object the caller passed in, so the caller reads paging
 * state from its own argument after the call.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no instance fields. Each method builds its own dictionary, reply object and result,
    /// and they share only the static ClientSynBusiness helpers, Constants.SERVER_URL and
    /// Log4NetService.
    /// </summary>
    public class ApiReportBusiness : IApiReportBusiness
    {
        /// <summary>
        /// Queries marketingreport/resevrerportlist for ResevreModelDto rows filtered by datetype,
        /// date range, status, cashid, bsid, name and mobile. The returned flag turns true only
        /// once isSuccess accepts the reply, and the data is null unless the reply carries a
        /// non-blank reportlist.
        /// </summary>
        public BusinessResult GetReserveReportList(ResevreReportQueryParameter resevreReportQueryParameter)
        {
            // These defaults are the outcome when nothing else runs: a null or whitespace reply
            // skips all parsing and returns false with an empty message and no list.
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ResevreModelDto> resevreReportLists = null;
            try
            {
                // Every key must be unique, because Dictionary.Add throws ArgumentException on a
                // repeated key; the catch below would then turn that into a failed result before
                // any request is sent.
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("datetype", resevreReportQueryParameter.datetype);
                    // Dates are sent as a four-digit year, two-digit month and two-digit day
                    // joined by hyphens, and any time-of-day part of the DateTime is not sent.
                    param.Add("startdate", resevreReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", resevreReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("status", resevreReportQueryParameter.status);
                    param.Add("cashid", resevreReportQueryParameter.cashid);
                    // A bsid of -1 means no bsid filter, so the key is left out of the request
                    // entirely rather than sent as "-1". Any other value, for example 7, is sent
                    // as the text "7".
                    if (resevreReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", resevreReportQueryParameter.bsid.ToString());
                    }
                    param.Add("name", resevreReportQueryParameter.name);
                    param.Add("mobile", resevreReportQueryParameter.mobile);
                    // The sort column, direction and table name are fixed here rather than taken
                    // from the parameter object, so this report is always requested ordered by
                    // salets descending.
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    // currentpage and pagesize are sent as decimal text, and together they select
                    // which slice of rows the server returns.
                    param.Add("currentpage", resevreReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", resevreReportQueryParameter.pagesize.ToString());
                }
                // The string "1" and the number 10 are passed to ZMHttpRequestLoading unchanged,
                // exactly as in every other method of this class.
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/resevrerportlist", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    // The reply is parsed with the shared JsonSeriSetting. The as-cast leaves ob
                    // null when the top-level JSON is not an object.
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        // Success is recorded before the data block is read. A reply that passes
                        // isSuccess but has no data therefore still returns true, with a null list
                        // and the caller's pages and total left as they were.
                        retFlag = true;
                        // Through ToString, a JSON null and an empty string both render as blank
                        // text, so either is treated the same as a missing data field.
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            // An empty JSON array renders as "[]", which is not blank, so it
                            // deserializes to an empty collection instead of leaving the list
                            // null. A missing or blank reportlist leaves the list null.
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                resevreReportLists = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // pages and total are read from data even when reportlist was absent,
                            // and writing them onto the caller's parameter object is how paging
                            // information leaves this method. int.Parse needs plain integer text
                            // such as "12"; a missing field or other text throws, and the catch
                            // below handles it.
                            resevreReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            resevreReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        // The server's msg becomes the result message. If the reply has no msg
                        // field, the access throws, and the catch replaces the message with the
                        // exception text.
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the short exception message goes back to the caller, while the full
                // exception, including its stack trace, is written to the log behind the
                // "app.webapi|" prefix.
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            // The list is null on every path that did not deserialize a reportlist, so callers
            // need to check it for null as well as checking the flag.
            return new BusinessResult(retFlag, outMsg, resevreReportLists);
        }
        /// <summary>
        /// Follows the same request and parsing flow as GetReserveReportList, aimed at
        /// marketingreport/salesdetailrportpage. It returns ProductSaleDetailReportDto rows
        /// filtered by datetype, date range, typeid, productname, bsid, cashid and salesid.
        /// </summary>
        public BusinessResult GetProductSaleDetailReportList(ProductSaleDetailReportQuerParameter productSaleDetailReportQuerParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ProductSaleDetailReportDto> productSaleDetailReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("datetype", productSaleDetailReportQuerParameter.datetype);
                    param.Add("startdate", productSaleDetailReportQuerParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", productSaleDetailReportQuerParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("typeid", productSaleDetailReportQuerParameter.typeid);
                    param.Add("productname", productSaleDetailReportQuerParameter.productname);
                    if (productSaleDetailReportQuerParameter.bsid != -1)
                    {
                        param.Add("bsid", productSaleDetailReportQuerParameter.bsid.ToString());
                    }
                    param.Add("cashid", productSaleDetailReportQuerParameter.cashid);
                    param.Add("salesid", productSaleDetailReportQuerParameter.salesid);
                    // Two distinct keys are sent: tablenames carries the caller's tablename value,
                    // while tablename below is fixed to "productsale". Folding them into one key
                    // would make the second Add throw.
                    param.Add("tablenames", productSaleDetailReportQuerParameter.tablename);
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", productSaleDetailReportQuerParameter.currentpage.ToString());
                    param.Add("pagesize", productSaleDetailReportQuerParameter.pagesize.ToString());
                }
                // Only the endpoint path and the DTO type differ from the reserve report. The
                // reply is read with the same data.reportlist, data.pages and data.total layout.
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/salesdetailrportpage", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                productSaleDetailReportLists = JsonConvert.DeserializeObject<ObservableCollection<ProductSaleDetailReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // For example, a reply whose data holds pages 4 and total 37 leaves
                            // the caller's parameter with pages 4 and total 37, whether this
                            // page's list was filled, empty or null.
                            productSaleDetailReportQuerParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            productSaleDetailReportQuerParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        // When isSuccess rejects the reply, the flag stays false, the list stays
                        // null and the caller's paging values are not touched.
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, productSaleDetailReportLists);
        }
        /// <summary>
        /// Pages through marketingreport/mgrlogpagelist with billno, opertypes, cashid, operid and
        /// bsid filters over a date range, and returns ProductSensitiveOperationReportDto rows.
        /// </summary>
        public BusinessResult GetProductSensitiveOperationReportList(ProductSensitiveOperationReportQueryParameter productSensitiveOperationReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ProductSensitiveOperationReportDto> productSensitiveOperationReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("datetype", productSensitiveOperationReportQueryParameter.datetype);
                    param.Add("startdate", productSensitiveOperationReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", productSensitiveOperationReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    // billno is added whether or not the caller set it, so the key is always
                    // present in this request.
                    param.Add("billno", productSensitiveOperationReportQueryParameter.billno);
                    if (productSensitiveOperationReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", productSensitiveOperationReportQueryParameter.bsid.ToString());
                    }
                    param.Add("opertypes", productSensitiveOperationReportQueryParameter.opertypes);
                    param.Add("cashid", productSensitiveOperationReportQueryParameter.cashid);
                    param.Add("operid", productSensitiveOperationReportQueryParameter.operid);
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", productSensitiveOperationReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", productSensitiveOperationReportQueryParameter.pagesize.ToString());
                }
                // As elsewhere, a blank reply produces a false result with an empty message, and
                // nothing is logged, because no exception occurs.
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/mgrlogpagelist", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                productSensitiveOperationReportLists = JsonConvert.DeserializeObject<ObservableCollection<ProductSensitiveOperationReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // pages and total are updated only on this success path. After a
                            // rejected or blank reply they keep whatever values the caller had set
                            // before the call.
                            productSensitiveOperationReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            productSensitiveOperationReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, productSensitiveOperationReportLists);
        }
        /// <summary>
        /// Requests marketingreport/productreportlist for ProductSaleStatisticsReportDto rows.
        /// Unlike GetProductSalesRankingtList, which takes the same parameter type, it sends no
        /// datetype, and it orders by productname descending instead of by a timestamp.
        /// </summary>
        public BusinessResult GetProductSaleStatisticsReportList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ProductSaleStatisticsReportDto> productSaleStatisticsReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("startdate", productSaleStatisticsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", productSaleStatisticsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("productname", productSaleStatisticsReportQueryParameter.productname);
                    if (productSaleStatisticsReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", productSaleStatisticsReportQueryParameter.bsid.ToString());
                    }
                    // This is the only method here that sorts by productname. Paging across calls
                    // stays consistent only while the same orderby key is sent each time.
                    param.Add("orderby", "productname");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("typeid", productSaleStatisticsReportQueryParameter.typeid);
                    param.Add("currentpage", productSaleStatisticsReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", productSaleStatisticsReportQueryParameter.pagesize.ToString());
                }
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/productreportlist", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                productSaleStatisticsReportLists = JsonConvert.DeserializeObject<ObservableCollection<ProductSaleStatisticsReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // GetProductSalesRankingtList writes pages and total onto the same
                            // parameter type. Passing one instance to both methods therefore
                            // leaves it holding the values from whichever call finished last.
                            productSaleStatisticsReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            productSaleStatisticsReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, productSaleStatisticsReportLists);
        }
        /// <summary>
        /// Reuses ProductSaleStatisticsReportQueryParameter to query
        /// marketingreport/productrankingreport, and returns ProductSalesRankingtReportDto rows
        /// filtered by datetype, date range, productname, typeid and bsid.
        /// </summary>
        public BusinessResult GetProductSalesRankingtList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ProductSalesRankingtReportDto> productSalesRankingtReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("datetype", productSaleStatisticsReportQueryParameter.datetype);
                    param.Add("startdate", productSaleStatisticsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", productSaleStatisticsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("productname", productSaleStatisticsReportQueryParameter.productname);
                    param.Add("typeid", productSaleStatisticsReportQueryParameter.typeid);
                    if (productSaleStatisticsReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", productSaleStatisticsReportQueryParameter.bsid.ToString());
                    }
                    // The paging and sort keys are added in a different order from the other
                    // methods. The only requirement Dictionary.Add places on them is that each key
                    // is unique.
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", productSaleStatisticsReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", productSaleStatisticsReportQueryParameter.pagesize.ToString());
                    // Ordering by totalmoney descending puts the rows with the largest totalmoney
                    // on the first page, and each later page continues downward from there.
                    param.Add("orderby", "totalmoney");
                    param.Add("orderway", "desc");
                }
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/productrankingreport", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                productSalesRankingtReportLists = JsonConvert.DeserializeObject<ObservableCollection<ProductSalesRankingtReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // Because the pages and total values land on the shared statistics
                            // parameter type, they are overwritten on every successful ranking
                            // call.
                            productSaleStatisticsReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            productSaleStatisticsReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, productSalesRankingtReportLists);
        }
        /// <summary>
        /// Pages through marketingreport/shiftrportpage, filtered by machno, operid and bsid over a
        /// date range, and returns ShiftRecordReportDto rows. No datetype key is sent.
        /// </summary>
        public BusinessResult GetShiftRecordReportList(ShiftRecordReportQueryParameter shiftRecordReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ShiftRecordReportDto> shiftRecordReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("startdate", shiftRecordReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", shiftRecordReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    // machno and operid are sent as the caller's strings without any checks, so a
                    // null or empty value still produces the key.
                    param.Add("machno", shiftRecordReportQueryParameter.machno);
                    param.Add("operid", shiftRecordReportQueryParameter.operid);
                    if (shiftRecordReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", shiftRecordReportQueryParameter.bsid.ToString());
                    }
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", shiftRecordReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", shiftRecordReportQueryParameter.pagesize.ToString());
                }
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/shiftrportpage", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                shiftRecordReportLists = JsonConvert.DeserializeObject<ObservableCollection<ShiftRecordReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // These two writes run only after a successful, non-blank data block,
                            // and they replace any paging values the caller already had.
                            shiftRecordReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            shiftRecordReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, shiftRecordReportLists);
        }
        /// <summary>
        /// Queries marketingreport/paymentPage for CashRegisterDetailsReportDto rows filtered by
        /// payid, billno and cashid over a date range. It is the only method in this class without
        /// the bsid check, so every request carries the same set of keys whatever the parameter
        /// holds.
        /// </summary>
        public BusinessResult GetCashRegisterDetailsReportList(CashRegisterDetailsReportQueryParameter cashRegisterDetailsReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<CashRegisterDetailsReportDto> cashRegisterDetailsReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("startdate", cashRegisterDetailsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", cashRegisterDetailsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("payid", cashRegisterDetailsReportQueryParameter.payid);
                    param.Add("operid", cashRegisterDetailsReportQueryParameter.cashid);
                    param.Add("billno", cashRegisterDetailsReportQueryParameter.billno);
                    param.Add("cashid", cashRegisterDetailsReportQueryParameter.cashid);
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", cashRegisterDetailsReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", cashRegisterDetailsReportQueryParameter.pagesize.ToString());
                }
                // The path "paymentPage" is appended to Constants.SERVER_URL exactly as written,
                // mixed case included.
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/paymentPage", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                cashRegisterDetailsReportLists = JsonConvert.DeserializeObject<ObservableCollection<CashRegisterDetailsReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // The reply layout read here is the same as in the other methods, so a
                            // server change to data.pages or data.total affects all of them alike.
                            cashRegisterDetailsReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            cashRegisterDetailsReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, cashRegisterDetailsReportLists);
        }
        /// <summary>
        /// Requests marketingreport/productRoyaltyList with typeid, salesid, bsid, productname and
        /// billno filters over a date range, and returns ProductRoyaltyReportDto rows.
        /// </summary>
        public BusinessResult GetProductRoyaltyList(ProductRoyaltyReportQueryParameter productRoyaltyReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<ProductRoyaltyReportDto> productRoyaltyReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("startdate", productRoyaltyReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", productRoyaltyReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("typeid", productRoyaltyReportQueryParameter.typeid);
                    param.Add("salesid", productRoyaltyReportQueryParameter.salesid);
                    if (productRoyaltyReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", productRoyaltyReportQueryParameter.bsid.ToString());
                    }
                    param.Add("productname", productRoyaltyReportQueryParameter.productname);
                    param.Add("billno", productRoyaltyReportQueryParameter.billno);
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", productRoyaltyReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", productRoyaltyReportQueryParameter.pagesize.ToString());
                }
                // A reply that is not a JSON object at the top level leaves ob null after the
                // cast, and what happens next depends on how isSuccess treats null.
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/productRoyaltyList", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                productRoyaltyReportLists = JsonConvert.DeserializeObject<ObservableCollection<ProductRoyaltyReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // For a reply whose data holds pages "3" and total "25", the caller's
                            // parameter ends with pages 3 and total 25. Text that is not a plain
                            // integer makes int.Parse throw instead.
                            productRoyaltyReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            productRoyaltyReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            return new BusinessResult(retFlag, outMsg, productRoyaltyReportLists);
        }
        /// <summary>
        /// Queries marketingreport/viprollreportlist with opertype, typeid, saleid and bsid filters
        /// over a date range, and returns VipRoyaltyReportDto rows. It sends the key saleid, where
        /// the royalty and detail methods send salesid.
        /// </summary>
        public BusinessResult GetVipRoyaltyReportList(VipRoyaltyReportQueryParameter vipRoyaltyReportQueryParameter)
        {
            bool retFlag = false;
            string outMsg = string.Empty;
            ObservableCollection<VipRoyaltyReportDto> vipRoyaltyReportLists = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                {
                    param.Add("startdate", vipRoyaltyReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                    param.Add("enddate", vipRoyaltyReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                    param.Add("opertype", vipRoyaltyReportQueryParameter.opertype);
                    param.Add("typeid", vipRoyaltyReportQueryParameter.typeid);
                    if (vipRoyaltyReportQueryParameter.bsid != -1)
                    {
                        param.Add("bsid", vipRoyaltyReportQueryParameter.bsid.ToString());
                    }
                    param.Add("saleid", vipRoyaltyReportQueryParameter.saleid);
                    param.Add("orderby", "salets");
                    param.Add("orderway", "desc");
                    param.Add("tablename", "productsale");
                    param.Add("currentpage", vipRoyaltyReportQueryParameter.currentpage.ToString());
                    param.Add("pagesize", vipRoyaltyReportQueryParameter.pagesize.ToString());
                }
                // The request, parsing and error handling from here on match the other report
                // methods; only the endpoint and the DTO type change.
                var strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "marketingreport/viprollreportlist", param, "1", 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject ob = JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(ob))
                    {
                        retFlag = true;
                        if (ob["data"] != null && !string.IsNullOrWhiteSpace(ob["data"].ToString()))
                        {
                            if (ob["data"]["reportlist"] != null && !string.IsNullOrWhiteSpace(ob["data"]["reportlist"].ToString()))
                            {
                                vipRoyaltyReportLists = JsonConvert.DeserializeObject<ObservableCollection<VipRoyaltyReportDto>>(ob["data"]["reportlist"].ToString());
                            }
                            // These assignments are the last step on the success path. If the
                            // total parse throws, pages has already been written while total keeps
                            // its earlier value.
                            vipRoyaltyReportQueryParameter.pages = int.Parse(ob["data"]["pages"].ToString());
                            vipRoyaltyReportQueryParameter.total = int.Parse(ob["data"]["total"].ToString());
                        }
                    }
                    else
                    {
                        outMsg = ob["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                outMsg = ex.Message;
                Log4NetService.NotesToFile("app.webapi|" + ex.ToString());
            }
            // Packs the flag, the message and the possibly null VipRoyaltyReportDto collection
            // into the BusinessResult returned to the caller.
            return new BusinessResult(retFlag, outMsg, vipRoyaltyReportLists);
        }
    }
}
