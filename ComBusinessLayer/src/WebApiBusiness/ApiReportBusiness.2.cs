/*
 * Sends paged report queries to the back-office server and turns each JSON reply into a typed
 * list. Every method follows the same path: it copies the filters from its query object into a
 * string dictionary and posts them with ClientSynBusiness.ZMHttpRequestLoading. It then reads the
 * reply as a JObject and, when ClientSynBusiness.isSuccess accepts it, deserializes data.results
 * into an ObservableCollection. The reply's page count and row total are written back onto the
 * same query object, so callers read paging state from their parameter after the call and not from
 * the BusinessResult. Any exception raised inside a method's try block is caught, logged and
 * returned as the result message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Has no fields, so each call depends only on its argument and the static helpers it uses. Two
    /// calls can only affect each other through a query object they share, because pages and total
    /// are written onto that object.
    /// </summary>
    public class ApiReportBusiness:IApiReportBusiness
    {
        /// <summary>
        /// Queries reservations for one page. The parameter is both input and output: its pages and
        /// total are overwritten only when a successful reply carries a data block, and are left as
        /// they were otherwise, so counts from an earlier call remain after a failure.
        /// </summary>
        public BusinessResult GetReserveReportList(ResevreReportQueryParameter resevreReportQueryParameter)
        {
             // These defaults are what a blank or whitespace reply returns: false, an empty
             // message and a null list, with nothing logged.
             bool isSuccess = false;
            string message = "";
            // Stays null unless a successful reply has a non-blank results token.
            ObservableCollection<ResevreModelDto> resevreModelDtoList = null; 
            try
            {
               
                // Dictionary.Add throws ArgumentException on a repeated key, so each key may be
                // added only once; a duplicate would end in the catch below and come back as a
                // failure. Null values, such as an unset name or mobile, are stored and passed on
                // as they are.
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                // A null parameter throws NullReferenceException here, inside the try, so it is
                // logged and returned as a failed result rather than escaping to the caller.
                reqeustDataDic.Add("datetype", resevreReportQueryParameter.datetype);
                // The yyyy-MM-dd format drops the time of day, so only whole days reach the
                // server; a range picked within a single day sends the same text for startdate and
                // enddate.
                reqeustDataDic.Add("startdate", resevreReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", resevreReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("status", resevreReportQueryParameter.status);
                reqeustDataDic.Add("cashid", resevreReportQueryParameter.cashid);

                // -1 means no bsid filter, and in that case the key is left out of the request
                // entirely rather than sent empty. Any other value, including 0, is sent as its
                // text.
                if(resevreReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", resevreReportQueryParameter.bsid.ToString());
                }

                reqeustDataDic.Add("name", resevreReportQueryParameter.name);
                reqeustDataDic.Add("mobile", resevreReportQueryParameter.mobile);
                // Sort column and order are fixed in code rather than read from the parameter, so
                // reservations come back by rkey descending. The ptype value is the same fixed
                // literal that every method in this class sends.
                reqeustDataDic.Add("sortcolumn", "rkey");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");

                // Paging values are sent as their ToString text; the pages and total read back
                // below correspond to the pagesize sent here.
                reqeustDataDic.Add("currentpage", resevreReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", resevreReportQueryParameter.pagesize.ToString());


                // The text argument and the 10 are passed to the helper unchanged. The reply is
                // handled as a JSON string, and only a non-blank one is parsed.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/reserve/queryreservebypage", reqeustDataDic, "正在查询预约报表...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    // The cast requires the reply's root to be a JSON object. An array root makes
                    // the cast throw InvalidCastException, and text that is not valid JSON makes
                    // DeserializeObject throw; the catch handles both.
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         // isSuccess is set before data is read. If the parsing below throws, the
                         // method still returns true, together with the exception message and any
                         // list already read.
                         isSuccess = true;

                        // A JSON null data token is not a C# null, but its ToString is empty, so
                        // this test skips both a missing data block and a null one. In both cases
                        // pages and total keep their previous values.
                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             // An empty results array prints as [] and passes this test, which
                             // yields an empty collection. Only a missing or null results token
                             // leaves the list null, so callers must handle both null and empty on
                             // success.
                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                // The results token is turned back into text and deserialized with
                                // JsonConvert's default settings, not with the
                                // ClientSynBusiness.JsonSeriSetting used for the outer reply.
                                resevreModelDtoList = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(retObj["data"]["results"].ToString());
                            }
                            // int.Parse accepts only plain integer text. For example, pages "3"
                            // and total "57" set the parameter to 3 and 57. A missing key throws
                            // NullReferenceException, and a JSON null or text like 3.0 throws
                            // FormatException; both are caught after isSuccess is already true.
                            resevreReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            resevreReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        // When the helper rejects the reply, the server's ret_msg becomes the
                        // message and the list stays null. If ret_msg is absent, this ToString
                        // throws, and the exception text replaces it through the catch.
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller gets only ex.Message, while the full exception text with its stack
                // trace goes to the log under the label below.
                message = ex.Message;
                Log4NetService.NotesToFile("GetReserveReportList  查询错误:" + ex.ToString());
            }
            // The list is the result payload. It is null on every failure path and may also be
            // null on success, as traced above.
            return new BusinessResult(isSuccess, message, resevreModelDtoList);
        }

        /// <summary>
        /// Queries product sale detail rows for one page, filtered by datetype, the date range,
        /// typeid, productname, bsid, cashid, salesid and tablename. The reply is handled the same
        /// way as in the reservation query, including the write-back of pages and total onto the
        /// parameter.
        /// </summary>
        public BusinessResult GetProductSaleDetailReportList(ProductSaleDetailReportQuerParameter productSaleDetailReportQuerParameter)
        {
           bool isSuccess = false;
            string message = "";
            // Left null unless a successful reply has a results token; an empty array produces an
            // empty collection instead.
            ObservableCollection<ProductSaleDetailReportDto> productSaleDetailReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                reqeustDataDic.Add("datetype", productSaleDetailReportQuerParameter.datetype);
                reqeustDataDic.Add("startdate", productSaleDetailReportQuerParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", productSaleDetailReportQuerParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("typeid", productSaleDetailReportQuerParameter.typeid);
                reqeustDataDic.Add("productname", productSaleDetailReportQuerParameter.productname);

                // Uses the same -1 convention as the other queries: with bsid -1, no bsid key is
                // sent.
                if(productSaleDetailReportQuerParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", productSaleDetailReportQuerParameter.bsid.ToString());
                }
               
                reqeustDataDic.Add("cashid", productSaleDetailReportQuerParameter.cashid);
                reqeustDataDic.Add("salesid", productSaleDetailReportQuerParameter.salesid);
                reqeustDataDic.Add("tablename", productSaleDetailReportQuerParameter.tablename);
                // Detail rows are always requested by saletime descending; the sort is fixed here
                // rather than read from the parameter.
                reqeustDataDic.Add("sortcolumn", "saletime");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");

                reqeustDataDic.Add("currentpage", productSaleDetailReportQuerParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", productSaleDetailReportQuerParameter.pagesize.ToString());


                // Posts to the product sale detail endpoint. From here on, the only differences
                // from the reservation query are the DTO type and the log label.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/productsaledetailreport", reqeustDataDic, "正在查询商品销售明细...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // If the helper accepts the reply, the method reports success even if data is
                    // missing. In that case the list is null and the counts are unchanged.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                productSaleDetailReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<ProductSaleDetailReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // These two assignments are the only way paging information reaches
                            // the caller. A caller that reuses this parameter for the next page
                            // keeps the total from this reply.
                            productSaleDetailReportQuerParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            productSaleDetailReportQuerParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        // A rejected reply leaves the list null and the parameter's counts
                        // untouched.
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // The log label here is the parameter type name, so search the log for that text
                // when tracing this report.
                Log4NetService.NotesToFile("ProductSaleDetailReportQuerParameter  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, productSaleDetailReportDtoList);
        }

        /// <summary>
        /// Queries sensitive operation records for one page, filtered by datetype, the date range,
        /// billno, bsid, opertypes, cashid and operid, sorted by searchdate descending.
        /// </summary>
        public BusinessResult GetProductSensitiveOperationReportList(ProductSensitiveOperationReportQueryParameter productSensitiveOperationReportQueryParameter)
        {
           bool isSuccess = false;
            string message = "";
            ObservableCollection<ProductSensitiveOperationReportDto> productSensitiveOperationReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                reqeustDataDic.Add("datetype", productSensitiveOperationReportQueryParameter.datetype);
                reqeustDataDic.Add("startdate", productSensitiveOperationReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", productSensitiveOperationReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                // billno is always sent, even as null or empty, because only bsid has a condition
                // for leaving its key out.
                reqeustDataDic.Add("billno", productSensitiveOperationReportQueryParameter.billno);

                if(productSensitiveOperationReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", productSensitiveOperationReportQueryParameter.bsid.ToString());
                }
               
                // opertypes is passed on as the single string the parameter holds, since the
                // dictionary can hold only one value per key.
                reqeustDataDic.Add("opertypes", productSensitiveOperationReportQueryParameter.opertypes);
                reqeustDataDic.Add("cashid", productSensitiveOperationReportQueryParameter.cashid);
                reqeustDataDic.Add("operid", productSensitiveOperationReportQueryParameter.operid);
                reqeustDataDic.Add("sortcolumn", "searchdate");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");

                reqeustDataDic.Add("currentpage", productSensitiveOperationReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", productSensitiveOperationReportQueryParameter.pagesize.ToString());


                // Posts to the sensitive operation endpoint; the reply handling below is the same
                // shared sequence.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/productsensitiveoperationreport", reqeustDataDic, "正在查询敏感操作记录...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         // Set before the data is read, with the same consequence as in the
                         // reservation query: a parse failure after this point still returns true.
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                productSensitiveOperationReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<ProductSensitiveOperationReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // The counts are written even when results is missing. A request for a
                            // page past the end can therefore update total while the list stays
                            // null.
                            productSensitiveOperationReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            productSensitiveOperationReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        // A rejected reply sets only the message; the parameter keeps its earlier
                        // pages and total.
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the parameter type name rather than the method name.
                Log4NetService.NotesToFile("ProductSensitiveOperationReportQueryParameter  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, productSensitiveOperationReportDtoList);
        }

        /// <summary>
        /// Queries per-product sale statistics for one page. Unlike the detail and ranking queries,
        /// it sends no datetype, only the date range, productname, bsid, typeid and a fixed salenum
        /// descending sort.
        /// </summary>
        public BusinessResult GetProductSaleStatisticsReportList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter)
        {
           bool isSuccess = false;
            string message = "";
            ObservableCollection<ProductSaleStatisticsReportDto> productSaleStatisticsReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                reqeustDataDic.Add("startdate", productSaleStatisticsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", productSaleStatisticsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("productname", productSaleStatisticsReportQueryParameter.productname);

                // A bsid of -1 leaves the key out; any other value is sent as its text.
                if(productSaleStatisticsReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", productSaleStatisticsReportQueryParameter.bsid.ToString());
                }
               
                // Statistics rows come back by salenum descending, so products with the highest
                // counts appear on the first page.
                reqeustDataDic.Add("sortcolumn", "salenum");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");
                reqeustDataDic.Add("typeid", productSaleStatisticsReportQueryParameter.typeid);
                reqeustDataDic.Add("currentpage", productSaleStatisticsReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", productSaleStatisticsReportQueryParameter.pagesize.ToString());


                // Posts to the sale statistics endpoint.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/productsalestatisticsreport", reqeustDataDic, "正在查询商品销售统计...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // From here on, this follows the same reply sequence as the other queries.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                productSaleStatisticsReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<ProductSaleStatisticsReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // For example, a reply with results [], pages 0 and total 0 leaves an
                            // empty collection and sets both counts to 0.
                            productSaleStatisticsReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            productSaleStatisticsReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        // If ret_msg is missing here, the ToString call throws and the catch
                        // supplies the message instead.
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the parameter type name.
                Log4NetService.NotesToFile("ProductSaleStatisticsReportQueryParameter  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, productSaleStatisticsReportDtoList);
        }

        /// <summary>
        /// Queries the sales ranking for one page, using the same parameter type as the statistics
        /// query. It also sends datetype, posts to the ranking endpoint and reads its rows as
        /// ProductSalesRankingtReportDto. Both methods write pages and total onto the parameter, so
        /// sharing one parameter object between the two reports lets the later call overwrite the
        /// earlier counts.
        /// </summary>
        public BusinessResult GetProductSalesRankingtList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter)
        {
            bool isSuccess = false;
            string message = "";
            ObservableCollection<ProductSalesRankingtReportDto> productSalesRankingtReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                // datetype is sent here even though the statistics query with the same parameter
                // type does not send it.
                reqeustDataDic.Add("datetype", productSaleStatisticsReportQueryParameter.datetype);
                reqeustDataDic.Add("startdate", productSaleStatisticsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", productSaleStatisticsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("productname", productSaleStatisticsReportQueryParameter.productname);
                reqeustDataDic.Add("typeid", productSaleStatisticsReportQueryParameter.typeid);
               
                // With bsid -1, the key is left out.
                if(productSaleStatisticsReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", productSaleStatisticsReportQueryParameter.bsid.ToString());
                }
               
             
                reqeustDataDic.Add("ptype", "普通商品");
           
                reqeustDataDic.Add("currentpage", productSaleStatisticsReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", productSaleStatisticsReportQueryParameter.pagesize.ToString());
                // The sort keys are added after the paging keys, but they are the same fixed
                // salenum descending sort as in the statistics query.
                reqeustDataDic.Add("sortcolumn", "salenum");
                reqeustDataDic.Add("sortorder", "desc");

               


                // Posts to the sales ranking endpoint.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/productsalesranking", reqeustDataDic, "正在查询商品销售排行...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // Same reply handling as the other queries; only the DTO type differs.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                productSalesRankingtReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<ProductSalesRankingtReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // These assignments overwrite whatever the statistics query may have
                            // left on a shared parameter object.
                            productSaleStatisticsReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            productSaleStatisticsReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the DTO type name.
                Log4NetService.NotesToFile("ProductSalesRankingtReportDto  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, productSalesRankingtReportDtoList);
        }
        /// <summary>
        /// Queries shift records for one page, filtered by the date range, machno, operid and bsid,
        /// with the latest endsellstime first. No datetype is sent.
        /// </summary>
        public BusinessResult GetShiftRecordReportList(ShiftRecordReportQueryParameter shiftRecordReportQueryParameter)
        {
           bool isSuccess = false;
            string message = "";
            ObservableCollection<ShiftRecordReportDto> shiftRecordReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                reqeustDataDic.Add("startdate", shiftRecordReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", shiftRecordReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                // machno and operid are sent even when empty or null; only bsid can be left out.
                reqeustDataDic.Add("machno", shiftRecordReportQueryParameter.machno);
                reqeustDataDic.Add("operid", shiftRecordReportQueryParameter.operid);

                if(shiftRecordReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", shiftRecordReportQueryParameter.bsid.ToString());
                }
               
                // The sort is fixed to endsellstime descending in code.
                reqeustDataDic.Add("sortcolumn", "endsellstime");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");
                reqeustDataDic.Add("currentpage", shiftRecordReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", shiftRecordReportQueryParameter.pagesize.ToString());


                // Posts to the shift record endpoint; the reply handling below matches the other
                // methods.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/shiftrecordreport", reqeustDataDic, "正在查询交班记录...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // On success with a missing data block, the list stays null and the
                    // parameter's counts are unchanged.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                shiftRecordReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<ShiftRecordReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // Paging counts are written back here. Because isSuccess is already
                            // true, a parse failure on these lines still returns success.
                            shiftRecordReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            shiftRecordReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the parameter type name.
                Log4NetService.NotesToFile("ShiftRecordReportQueryParameter  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, shiftRecordReportDtoList);
        }

         /// <summary>
         /// Queries cash register detail rows for one page, filtered by the date range, payid,
         /// billno and cashid, sorted by smodifytime descending. Unlike the other queries, it has
         /// no bsid step, so no bsid key is ever sent for this report.
         /// </summary>
         public BusinessResult GetCashRegisterDetailsReportList(CashRegisterDetailsReportQueryParameter cashRegisterDetailsReportQueryParameter)
         {
            bool isSuccess = false;
            string message = "";
            ObservableCollection<CashRegisterDetailsReportDto> cashRegisterDetailsReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                // Dates are sent as whole days in the same yyyy-MM-dd form as the other queries.
                reqeustDataDic.Add("startdate", cashRegisterDetailsReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", cashRegisterDetailsReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("payid", cashRegisterDetailsReportQueryParameter.payid);
                reqeustDataDic.Add("operid", cashRegisterDetailsReportQueryParameter.cashid);
                reqeustDataDic.Add("billno",cashRegisterDetailsReportQueryParameter.billno);
                reqeustDataDic.Add("cashid", cashRegisterDetailsReportQueryParameter.cashid);
                // The sort is fixed to smodifytime descending.
                reqeustDataDic.Add("sortcolumn", "smodifytime");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");
                
                reqeustDataDic.Add("currentpage", cashRegisterDetailsReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", cashRegisterDetailsReportQueryParameter.pagesize.ToString());


                // Posts to the cash register detail endpoint.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/cashregisterdetailsreport", reqeustDataDic, "正在查询收银明细...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // The same reply sequence as the other queries follows.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                cashRegisterDetailsReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<CashRegisterDetailsReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // The counts are written onto the parameter for the caller's paging.
                            cashRegisterDetailsReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            cashRegisterDetailsReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the method name.
                Log4NetService.NotesToFile("GetCashRegisterDetailsReportList  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, cashRegisterDetailsReportDtoList);
         }



        /// <summary>
        /// Queries the product royalty report for one page, filtered by the date range, typeid,
        /// salesid, bsid, productname and billno, sorted by salenum descending.
        /// </summary>
        public BusinessResult GetProductRoyaltyList(ProductRoyaltyReportQueryParameter productRoyaltyReportQueryParameter)
        {
             bool isSuccess = false;
            string message = "";
            ObservableCollection<ProductRoyaltyReportDto> productRoyaltyReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                reqeustDataDic.Add("startdate", productRoyaltyReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", productRoyaltyReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("typeid", productRoyaltyReportQueryParameter.typeid);
                reqeustDataDic.Add("salesid", productRoyaltyReportQueryParameter.salesid);
                // With bsid -1, the key is omitted; otherwise bsid is sent as its text.
                if(productRoyaltyReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", productRoyaltyReportQueryParameter.bsid.ToString());
                }
               
                reqeustDataDic.Add("productname", productRoyaltyReportQueryParameter.productname);
                reqeustDataDic.Add("billno", productRoyaltyReportQueryParameter.billno);
                
                // The fixed salenum descending sort is the same one used by the statistics and
                // ranking queries.
                reqeustDataDic.Add("sortcolumn", "salenum");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");
                reqeustDataDic.Add("currentpage", productRoyaltyReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", productRoyaltyReportQueryParameter.pagesize.ToString());


                // Posts to the product royalty endpoint; the reply handling below is the shared
                // sequence.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/productqueryroyaltyreport", reqeustDataDic, "正在查询商品提成...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // A reply the helper accepts is reported as success even when data or results
                    // is missing.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                productRoyaltyReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<ProductRoyaltyReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // The counts are written back onto the parameter, and a parse failure
                            // here still returns success.
                            productRoyaltyReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            productRoyaltyReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the method name.
                Log4NetService.NotesToFile("GetProductRoyaltyList  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, productRoyaltyReportDtoList);
        }
        
        /// <summary>
        /// Queries the Vip royalty report for one page, filtered by the date range, opertype,
        /// typeid, bsid and saleid, sorted by totalroyalty descending so the largest totals come
        /// first.
        /// </summary>
        public BusinessResult GetVipRoyaltyReportList(VipRoyaltyReportQueryParameter vipRoyaltyReportQueryParameter)
        {
           bool isSuccess = false;
            string message = "";
            ObservableCollection<VipRoyaltyReportDto> vipRoyaltyReportDtoList = null; 
            try
            {
               
                Dictionary<string, string> reqeustDataDic = new Dictionary<string, string>();

                reqeustDataDic.Add("startdate", vipRoyaltyReportQueryParameter.startdate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("enddate", vipRoyaltyReportQueryParameter.enddate.ToString("yyyy-MM-dd"));
                reqeustDataDic.Add("opertype", vipRoyaltyReportQueryParameter.opertype);
                reqeustDataDic.Add("typeid", vipRoyaltyReportQueryParameter.typeid);
                // The same -1 convention applies: no bsid key is sent for -1.
                if(vipRoyaltyReportQueryParameter.bsid!=-1)
                {
                     reqeustDataDic.Add("bsid", vipRoyaltyReportQueryParameter.bsid.ToString());
                }
               
                reqeustDataDic.Add("saleid", vipRoyaltyReportQueryParameter.saleid);
                // The sort is fixed in code, so a different order requires a change here rather
                // than in the parameter.
                reqeustDataDic.Add("sortcolumn", "totalroyalty");
                reqeustDataDic.Add("sortorder", "desc");
                reqeustDataDic.Add("ptype", "普通商品");
                reqeustDataDic.Add("currentpage", vipRoyaltyReportQueryParameter.currentpage.ToString());
                reqeustDataDic.Add("pagesize", vipRoyaltyReportQueryParameter.pagesize.ToString());


                // Posts to the Vip royalty endpoint.
                var jsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/report/vipqueryroyaltyreport", reqeustDataDic, "正在查询会员提成...", 10);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    Newtonsoft.Json.Linq.JObject retObj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting); ;
                    // From here on, the reply handling matches the other queries.
                    if (ClientSynBusiness.isSuccess(retObj))
                    {
                         isSuccess = true;

                        if (retObj["data"] != null && !string.IsNullOrWhiteSpace(retObj["data"].ToString()))
                        {

                             if (retObj["data"]["results"] != null && !string.IsNullOrWhiteSpace(retObj["data"]["results"].ToString()))
                            {
                                vipRoyaltyReportDtoList = JsonConvert.DeserializeObject<ObservableCollection<VipRoyaltyReportDto>>(retObj["data"]["results"].ToString());
                            }
                            // As elsewhere, pages and total reach the caller only through these
                            // assignments onto the parameter.
                            vipRoyaltyReportQueryParameter.pages = int.Parse(retObj["data"]["pages"].ToString());
                            vipRoyaltyReportQueryParameter.total = int.Parse(retObj["data"]["total"].ToString());
                        }
                    }
                    else
                    {
       
                        message = retObj["ret_msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Logged under the endpoint name rather than the method or parameter name.
                Log4NetService.NotesToFile("vipqueryroyaltyreport  查询错误:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, vipRoyaltyReportDtoList);
        }
       
    }
}
