/*
 * Wraps the shop server's table-service endpoints in methods that each build a string-keyed form
 * dictionary, post it through ClientSynBusiness, parse the reply as a JObject and return a
 * BusinessResult. Every method reports failure instead of throwing: an empty reply leaves
 * isSuccess false with an empty message, a reply that ClientSynBusiness.isSuccess rejects supplies
 * its own message, and any exception is logged through Log4NetService and its message returned.
 * After a successful reply several methods write back to the local store through
 * SaleMasterTmpBusiness. They set the upload flag to 1 by sale id or by table id, insert the
 * master rows the server returns, or update clearance rows. Multi-value parameters are joined with
 * an "X" separator, and only UploadSaleMasterTmp waits on the shared upLoadTableTmpDataMutex
 * before posting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.ViewModel;
using Models.DtoModels;
using Models.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System.IO.Compression;
using System.Collections.ObjectModel;
using System.Windows;
using Models.DBModels;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so each call builds its own parameter dictionary and its own
    /// SaleMasterTmpBusiness instance; the only cross-call coordination in this class is the mutex
    /// taken by UploadSaleMasterTmp.
    /// </summary>
    public class ApiSaleMasterTmpBusiness : IApiSaleMasterTmpBusiness
    {
        /// <summary>
        /// Fetches one page of tables, optionally narrowed by area, code, status and a single table
        /// id, and returns useCount, designCount, the table collection and a tableStatusCountDto in
        /// that order. The collection stays null when the reply has no usable table node, while the
        /// counts object is always present with zeros for anything the reply lacks. The defaults
        /// areaid "0" and tablestatus 99 are both posted as empty strings, which is how "no filter"
        /// reaches the server.
        /// </summary>
        public BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, int tablestatus = 99, string tableid = "")
        {
            bool isSuccess = false;
            string message = "";
            int useCount = 0;
            int designCount = 0;
            ObservableCollection<tableMasterTmpDto> GetList = null;
            // Created before the request so the result always carries a counts object, even when
            // the call fails, the reply is empty or the data1 node is missing.
            tableStatusCountDto tableCountDto = new tableStatusCountDto();
            try
            {
                // The shop id comes from Constants.ShopInfoHelper, so this query is scoped to the
                // shop the client is configured for rather than to any argument.
                Dictionary<string, string> postdata = new Dictionary<string, string>();
                postdata.Add("shopid", Constants.ShopInfoHelper.id);
                postdata.Add("page", page.ToString());
                postdata.Add("pagesize", pagesize.ToString());
                // Maps the "0" area to an empty filter: areaid "0" posts areaid="" while areaid
                // "12" posts "12".
                postdata.Add("areaid", (areaid == "0") ? "" : areaid);
                postdata.Add("code", code);
                // 99 is the no-filter sentinel matching the parameter default: tablestatus 99
                // posts "" and tablestatus 2 posts "2".
                postdata.Add("tablestatus", (tablestatus == 99 ? "" : tablestatus.ToString()));
                // The tableid key is added only for a non-blank id, so a plain page query sends no
                // tableid key at all instead of an empty one.
                if (!string.IsNullOrWhiteSpace(tableid))
                {
                    postdata.Add("tableid", tableid);
                }
                // This query uses the plain ZMHttpRequest with no message text; a null or blank
                // reply skips all parsing and returns isSuccess false with an empty message.
                string res1 = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "shopserver/table/queryAllTable", postdata, 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    // The explicit cast to JObject means a reply whose top level is not a JSON
                    // object throws here and is handled by the catch below like any other failure.
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        // Each node is checked for both presence and non-blank text before it is
                        // read, so an empty or missing node simply leaves the default value in
                        // place.
                        if (data1["data"] != null && !string.IsNullOrWhiteSpace(data1["data"].ToString()))
                        {
                            if (data1["data"]["table"] != null && !string.IsNullOrWhiteSpace(data1["data"]["table"].ToString()))
                            {
                                // The table node is deserialized straight into an
                                // ObservableCollection, so the caller gets a collection it can
                                // bind without copying.
                                GetList = JsonConvert.DeserializeObject<ObservableCollection<tableMasterTmpDto>>(data1["data"]["table"].ToString());
                            }
                            if (data1["data"]["usecount"] != null && !string.IsNullOrWhiteSpace((data1["data"]["usecount"]).ToString()))
                            {
                                // Convert.ToInt32 works on the JToken directly because JValue
                                // implements IConvertible, so both a numeric value and numeric
                                // text such as "7" give 7.
                                useCount = Convert.ToInt32(data1["data"]["usecount"]);
                            }
                            if (data1["data"]["designcount"] != null && !string.IsNullOrWhiteSpace(((data1["data"]["designcount"]).ToString())))
                            {
                                designCount = Convert.ToInt32(data1["data"]["designcount"]);
                            }
                        }
                        // The status counts come from a separate top-level data1 node, a sibling
                        // of data, so a reply can carry counts without a table list and the
                        // reverse.
                        if (data1["data1"] != null && !string.IsNullOrWhiteSpace((data1["data1"]).ToString()))
                        {
                            // Count0 is read from the key "0", while Count1 to Count4 are read
                            // from "count1" to "count4"; any key that is absent or blank leaves
                            // its count at zero.
                            if (data1["data1"]["0"] != null && !string.IsNullOrWhiteSpace((data1["data1"]["0"]).ToString()))
                            {
                                tableCountDto.Count0 = Convert.ToInt32(data1["data1"]["0"]);
                            }
                            if (data1["data1"]["count1"] != null && !string.IsNullOrWhiteSpace((data1["data1"]["count1"]).ToString()))
                            {
                                tableCountDto.Count1 = Convert.ToInt32(data1["data1"]["count1"]);
                            }
                            if ((data1["data1"]["count2"]) != null && !string.IsNullOrWhiteSpace((data1["data1"]["count2"]).ToString()))
                            {
                                tableCountDto.Count2 = Convert.ToInt32(data1["data1"]["count2"]);
                            }
                            if (data1["data1"]["count3"] != null && !string.IsNullOrWhiteSpace((data1["data1"]["count3"]).ToString()))
                            {
                                tableCountDto.Count3 = Convert.ToInt32(data1["data1"]["count3"]);
                            }
                            if (data1["data1"]["count4"] != null && !string.IsNullOrWhiteSpace((data1["data1"]["count4"]).ToString()))
                            {
                                tableCountDto.Count4 = Convert.ToInt32(data1["data1"]["count4"]);
                            }
                        }
                    }
                    else
                    {
                        // On a rejected reply only the message is copied; the list stays null and
                        // every count stays zero.
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request, the JSON parse or a count conversion all end here;
                // the caller gets ex.Message and the log gets the full exception text.
                message = ex.Message;
                Log4NetService.NotesToFile("查询餐位的数据异常。" + ex.ToString());
            }
            // The six-argument BusinessResult carries the counts, the list and the status counts
            // alongside the flag and message, in that order.
            return new BusinessResult(isSuccess, message, useCount, designCount, GetList, tableCountDto);
        }

        /// <summary>
        /// Opens a table on the server, replaces tableMaster.tmp with the bill record the server
        /// returns, then flags that bill's sale id as uploaded in the local store. Every tmp field
        /// is read through ?., so a table with no tmp yet still posts, with null values, while
        /// tableid and billtype come from the table object itself.
        /// </summary>
        public BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", tableMaster.tableid);
                dicParas.Add("billtype", tableMaster.billtype.ToString());
                // With a null tmp, tmp?.personnum.ToString() evaluates to null rather than "0", so
                // personnum is posted without a value.
                dicParas.Add("personnum", tableMaster.tmp?.personnum.ToString());
                dicParas.Add("tablecode", tableMaster.tmp?.tablecode);
                dicParas.Add("vipid", tableMaster.tmp?.vipid);
                dicParas.Add("vipno", tableMaster.tmp?.vipno);
                dicParas.Add("vipname", tableMaster.tmp?.vipname);
                dicParas.Add("vipmobile", tableMaster.tmp?.vipmobile);
                dicParas.Add("serverid", tableMaster.tmp?.serverid);
                dicParas.Add("servername", tableMaster.tmp?.servername);
                dicParas.Add("remark", tableMaster.tmp?.remark);
                dicParas.Add("machno", tableMaster.tmp?.machno);
                // A saleid is sent when tmp already has one, so the same call serves both a fresh
                // table and a table whose bill already exists.
                dicParas.Add("saleid", tableMaster.tmp?.saleid);
                string url = Constants.SERVER_URL + "shopserver/sanBill/openTable";
                string res1 = "";
                // showloading only chooses the transport: ZMHttpRequestLoading with its message
                // text, or plain ZMHttpRequest; the parameters, URL and last argument are
                // identical either way.
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null)
                        {
                            // The returned record replaces the caller's tmp reference, so after
                            // this method returns the caller's tableMaster holds the server's sale
                            // id and fields.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(data1["data"].ToString());
                        }
                        ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                        // The upload flag is set for tmp.saleid after the replacement, i.e. for
                        // the server's sale id; when the reply has no data node the caller's
                        // original tmp supplies the id instead.
                        bll.TableUpdateUpFlag(tableMaster.tmp.saleid, 1);
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("打开桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Asks the server to lock a table in the current shop and returns only success or the
        /// server message; nothing is written locally.
        /// </summary>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                // The id sent is newtableid, not tableid, and the same field is used by
                // TableUnLock and TableCancel.
                dicParas.Add("tableid", tableMaster.newtableid);
                dicParas.Add("shopid", Constants.ShopInfoHelper.id);
                string url = Constants.SERVER_URL + "shopserver/sanBill/lockTable";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("锁定桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Posts the same newtableid and shop id as TableLock to the unLockTable endpoint and, like
        /// it, changes no local data.
        /// </summary>
        public BusinessResult TableUnLock(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", tableMaster.newtableid);
                dicParas.Add("shopid", Constants.ShopInfoHelper.id);
                string url = Constants.SERVER_URL + "shopserver/sanBill/unLockTable";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("解除锁定桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Cancels a table's bill on the server using newtableid and the sale id from tmp; the
        /// local store is not touched, and a null tmp posts saleid without a value.
        /// </summary>
        public BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", tableMaster.newtableid);
                dicParas.Add("saleid", tableMaster.tmp?.saleid);
                string url = Constants.SERVER_URL + "shopserver/sanBill/cancelTable";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("取消桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Clears either one table or a merged group in a single request and leaves local data
        /// alone. The key set depends on unionPayFlag: a merged bill sends precomputed id, code and
        /// sale id lists, and a single table sends its own values.
        /// </summary>
        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                // Exactly one key set is posted: unionPayFlag 1 sends tableids, tablecodes and
                // saleids from the union fields, and any other value sends tableid, tablecode and
                // saleid.
                if (tableMaster.unionPayFlag == 1)
                {
                    dicParas.Add("tableids", tableMaster.unionTableIds);
                    dicParas.Add("tablecodes", tableMaster.unionTableCodes);
                    dicParas.Add("saleids", tableMaster.unionSaleIds);
                }
                else
                {
                    // The single-table branch uses newtableid for the id but code for the table
                    // code, matching the fields used by TableLock and TableCancel.
                    dicParas.Add("tableid", tableMaster.newtableid);
                    dicParas.Add("tablecode", tableMaster.code);
                    dicParas.Add("saleid", tableMaster.tmp?.saleid);
                }
                string url = Constants.SERVER_URL + "shopserver/sanBill/clearTable";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("清除桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Merges the tables in unionList into tableid and releases the tables in cancelList from
        /// it in one server call. Ids, codes and names are trimmed and joined with "X", and the
        /// main table's name is put first in the name list. On success it inserts locally the
        /// returned bill rows for the main and merged tables, and resets the released tables in the
        /// local store.
        /// </summary>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList,
            bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                // Built by appending each value plus "X" and then dropping the one trailing
                // separator, e.g. ids "A" and "B" give "AXBX" and then "AXB".
                string unionTableIds = "";
                string unionTableCodes = "";
                string unionTableNames = "";
                string cancelTableIds = "";
                string cancelTableCodes = "";

                foreach (var item in unionList)
                {
                    // Trim is applied to every id, code and name, so padded values from the table
                    // list do not end up inside the joined strings.
                    unionTableIds = unionTableIds + item.tableid.Trim() + "X";
                    unionTableCodes = unionTableCodes + item.code.Trim() + "X";
                    unionTableNames = unionTableNames + item.name.Trim() + "X";
                }
                // This guard protects the Substring: with an empty unionList the string stays ""
                // and Length - 1 would be -1.
                if (!string.IsNullOrWhiteSpace(unionTableIds))
                {
                    unionTableIds = unionTableIds.Substring(0, unionTableIds.Length - 1);
                }
                if (!string.IsNullOrWhiteSpace(unionTableCodes))
                {
                    unionTableCodes = unionTableCodes.Substring(0, unionTableCodes.Length - 1);
                }
                // The prepend happens only when there are merged names. Main "T1" with merged
                // names "T2X" gives "T1XT2X" and then "T1XT2". When the local lookup of tableid
                // returns null, only the merged names are sent; a call that only releases tables
                // sends an empty name list.
                if (!string.IsNullOrWhiteSpace(unionTableNames))
                {
                    var torderInfo = new TableBusiness().QueryTable(tableid);
                    if(torderInfo != null)
                    {
                        unionTableNames = torderInfo.name.Trim() + "X" + unionTableNames;
                    }                   
                    // The trim runs after the prepend, so the separator that goes away is still
                    // the trailing one left by the loop above.
                    unionTableNames = unionTableNames.Substring(0, unionTableNames.Length - 1);
                }
                // Released tables contribute ids and codes only; no names are collected for them.
                foreach (var item in cancelList)
                {
                    cancelTableIds = cancelTableIds + item.tableid.Trim() + "X";
                    cancelTableCodes = cancelTableCodes + item.code.Trim() + "X";
                }
                if (!string.IsNullOrWhiteSpace(cancelTableIds))
                {
                    cancelTableIds = cancelTableIds.Substring(0, cancelTableIds.Length - 1);
                }
                if (!string.IsNullOrWhiteSpace(cancelTableCodes))
                {
                    cancelTableCodes = cancelTableCodes.Substring(0, cancelTableCodes.Length - 1);
                }
                // Empty strings are still posted for lists that had no entries, so the server
                // always receives all six keys.
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", tableid);
                dicParas.Add("unitableids", unionTableIds);
                dicParas.Add("unitablecodes", unionTableCodes);
                dicParas.Add("canceltableids", cancelTableIds);
                dicParas.Add("canceltablecodes", cancelTableCodes);
                dicParas.Add("unitablenames", unionTableNames);
                // The same endpoint handles both merging and releasing, which is why both list
                // pairs travel in one request.
                string url = Constants.SERVER_URL + "shopserver/sanBill/unitOradjtTables";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                        // The data node is read as a list of bill master rows, one per affected
                        // table.
                        if (data1["data"] != null)
                        {
                            List<t_sale_master_tmpDto> insertList = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(data1["data"].ToString());
                            if (insertList != null)
                            {
                                List<t_sale_master_tmpDto> addList = new List<t_sale_master_tmpDto>();
                                // Only rows for the main table or for a table in unionList are
                                // kept. With main T1, union [T2] and returned rows for T1, T2 and
                                // T3, only T1 and T2 are inserted.
                                foreach (t_sale_master_tmpDto item in insertList)
                                {
                                    if (unionList.Any(c => c.tableid.Equals(item.tableid)) || item.tableid.Equals(tableid))
                                    {
                                        addList.Add(item);
                                    }
                                }
                                // The filtered rows are inserted in one batch call; the call still
                                // runs when no row matched and addList is empty.
                                bll.InsertSaleMasterTmp(addList, false);
                            }
                        }
                        // The local reset runs only when something was released, and it reuses the
                        // same "X"-joined id string that was posted to the server.
                        if (!string.IsNullOrWhiteSpace(cancelTableIds))
                        {
                            bll.ResetUnionTables(tableid, cancelTableIds);
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("联台或换台异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Moves a bill to another table by delegating to updateSaleMasterTmp with inTable as the
        /// target; outTable supplies the bill fields and its sale id.
        /// </summary>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable, bool showloading = true)
        {
            return updateSaleMasterTmp(outTable, inTable, showloading);
        }

        /// <summary>
        /// Runs the bill upload while holding CommBusiness.upLoadTableTmpDataMutex, so only one
        /// holder of that mutex uploads at a time. The release sits in finally, so a thrown
        /// exception still frees the mutex. Such an exception comes back as a failed result
        /// carrying the full exception text, not just its message.
        /// </summary>
        public BusinessResult UploadSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            // WaitOne has no timeout, so this call blocks until the mutex is acquired.
            ComBusinessLayer.BaseBusiness.CommBusiness.upLoadTableTmpDataMutex.WaitOne();
            try
            {
                // false is passed whatever the caller gave as showloading, so uploads made through
                // this method always use the plain request.
                return SanUpLoadSaleMasterTmp(tableMaster, detailList, false);
            }
            catch(System.Exception ex)
            {
                return new BusinessResult(false, "UploadSaleMasterTmp异常：" + ex.ToString());
            }
            finally
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.upLoadTableTmpDataMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Posts a whole bill, with the master tmp and the detail lines as JSON, and on success
        /// flags the sale id as uploaded locally. It also sends the entry point, machine serial,
        /// shop id, a printer exclusion value and the saler type, and it is reached only through
        /// UploadSaleMasterTmp.
        /// </summary>
        private BusinessResult SanUpLoadSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                // SAN_NOT_SEND_PRINTER is read with an empty default, and a blank value is
                // replaced by "KT", so ntopano is never posted empty.
                string nosendPrinter = CommBusiness.GetParameterValue("SAN_NOT_SEND_PRINTER", "");
                if (string.IsNullOrWhiteSpace(nosendPrinter))
                {
                    nosendPrinter = "KT";
                }
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                // Both payloads are serialized with JsonConvert defaults, while replies are parsed
                // with ClientSynBusiness.JsonSeriSetting, so the two directions may use different
                // settings.
                dicParas.Add("tmpjson", JsonConvert.SerializeObject(tableMaster.tmp));
                dicParas.Add("detailjson", JsonConvert.SerializeObject(detailList));
                dicParas.Add("enter", ClientSynBusiness.BillOperateEnter);
                // The machine id is the client's sn from ClientSynBusiness.ClientInfoHelper, not a
                // value carried on the table or bill.
                dicParas.Add("machid", ClientSynBusiness.ClientInfoHelper.sn);
                dicParas.Add("shopid", Constants.ShopInfoHelper.id);
                dicParas.Add("ntopano", nosendPrinter);
                dicParas.Add("salertype", Constants.SERVER_CASHREGISTER_SALERTYPE);
                string url = Constants.SERVER_URL + "shopserver/sanBill/uploadBillData";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                        // tmp is read without ?. here, so a null tmp after a successful reply
                        // throws and is logged, even though the server already accepted the
                        // upload.
                        bll.TableUpdateUpFlag(tableMaster.tmp.saleid, 1);
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("提交桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Sends an open bill's remark, person count and server fields, and when inTableDto is
        /// given also moves the bill to that table. Every tmp field is read directly, so
        /// masterTmpDto.tmp must be non-null or the call ends in the catch and returns the
        /// exception message. On success the sale id is flagged as uploaded in the local store.
        /// </summary>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("saleid", masterTmpDto.tmp.saleid);
                dicParas.Add("remark", masterTmpDto.tmp.remark);
                dicParas.Add("personnum", masterTmpDto.tmp.personnum.ToString());
                dicParas.Add("serverid", masterTmpDto.tmp.serverid);
                dicParas.Add("servername", masterTmpDto.tmp.servername);
                // Only a move adds the target table's id, code and name, posts its tmp?.unitableid
                // under the tablestatus key and adds mode "14"; a plain update sends the five bill
                // fields alone.
                if (inTableDto != null)
                {
                    dicParas.Add("tableid", inTableDto.tableid);
                    dicParas.Add("tablecode", inTableDto.code);
                    dicParas.Add("tablename", inTableDto.name);
                    dicParas.Add("tablestatus", inTableDto.tmp?.unitableid);
                    dicParas.Add("mode", "14");
                }
                string url = Constants.SERVER_URL + "shopserver/sanBill/updateSaleMasterTmp";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                        // The flag uses the source bill's sale id, which is also the one posted,
                        // so both a plain update and a move mark the same local bill.
                        bll.TableUpdateUpFlag(masterTmpDto.tmp.saleid, 1);
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("更新桌位数据数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Posts table and bill details to daTai and, on success, replaces table.tmp with the
        /// server's record and inserts it into the local store. Code and name are each posted under
        /// two keys. personnum, remark, serverid and servername read tmp directly, so tmp must be
        /// set even though the vip and machno fields use ?..
        /// </summary>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", table.tableid);
                dicParas.Add("tableno", table.code);
                dicParas.Add("tablecode", table.code);
                dicParas.Add("name", table.name);
                dicParas.Add("tablename", table.name);
                // A null tmp throws at this line, before any request is made, and the method
                // returns the exception message.
                dicParas.Add("personnum", table.tmp.personnum.ToString());
                dicParas.Add("remark", table.tmp.remark);
                dicParas.Add("serverid", table.tmp.serverid);
                dicParas.Add("servername", table.tmp.servername);
                dicParas.Add("vipid", table.tmp?.vipid);
                dicParas.Add("vipno", table.tmp?.vipno);
                dicParas.Add("vipname", table.tmp?.vipname);
                dicParas.Add("vipmobile", table.tmp?.vipmobile);
                dicParas.Add("machno", table.tmp?.machno);
                string url = Constants.SERVER_URL + "shopserver/sanBill/daTai";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null)
                        {
                            // The server's record replaces the caller's tmp reference, so the
                            // caller sees the new bill immediately after return.
                            table.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(data1["data"].ToString());
                            // A JSON null data deserializes to null, which leaves tmp null and
                            // skips the insert instead of writing an empty row.
                            if (table.tmp != null)
                            {
                                ISaleMasterTmpBusiness masterTmpBll = new SaleMasterTmpBusiness();
                                masterTmpBll.InsertSaleMasterTmp(table.tmp, false);
                            }
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("打台数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Returns the table code and sale id the server holds for a table, as the two strings
        /// after the message in the result; each stays "" when its key is missing or blank. This
        /// call always uses ZMHttpRequestLoading.
        /// </summary>
        public BusinessResult GetDataiCode(string tableid)
        {
            bool isSuccess = false;
            string message = "";
            string codeStr = "";
            string saleid = "";
            try
            {
                Dictionary<string, string> postdata = new Dictionary<string, string>();
                postdata.Add("tableid", tableid);
                string res1 = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "shopserver/sanBill/getDataiCode", postdata, "正在拉取数据中...", 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null && !string.IsNullOrWhiteSpace(data1["data"].ToString()))
                        {
                            if (data1["data"]["tablecode"] != null && !string.IsNullOrWhiteSpace(data1["data"]["tablecode"].ToString()))
                            {
                                codeStr = data1["data"]["tablecode"].ToString();
                            }
                            if (data1["data"]["saleid"] != null && !string.IsNullOrWhiteSpace(data1["data"]["saleid"].ToString()))
                            {
                                saleid = data1["data"]["saleid"].ToString(); ;
                            }
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("查询台面对应的二维码代码数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, codeStr, saleid);
        }

        /// <summary>
        /// Sets a bill's table status on the server and, on success, flags the affected tables as
        /// uploaded locally by table id rather than by sale id. A merged bill (unionPayFlag 1)
        /// sends its union table id list, and anything else sends the single tableid. The same
        /// string is used for both the request and the local flag.
        /// </summary>
        public BusinessResult updateMasterTmpStatus(tableMasterTmpDto tableMaster, int tableStatus, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("saleid", tableMaster.tmp.saleid);
                dicParas.Add("tablestatus", tableStatus.ToString());
                // Only status 3 adds istesting "0": TableToBePrePaid posts tablestatus 3 with
                // istesting 0, while TableToBeClear posts 4 without it.
                if (tableStatus == 3)
                {
                    dicParas.Add("istesting", "0");
                }
                string tableIds = "";
                if (tableMaster.unionPayFlag == 1)
                {
                    // Here the plain tableid is used for a single table, unlike the newtableid
                    // used by the lock, cancel and clear calls.
                    tableIds = tableMaster.unionTableIds;
                }
                else
                {
                    tableIds = tableMaster.tableid;
                }
                dicParas.Add("tableid", tableIds);
                string url = Constants.SERVER_URL + "shopserver/sanBill/updateSaleMasterTmpStatus";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                        // Because the flag is set by table id, a merged bill's "X"-joined id list
                        // marks every table in the group in one call.
                        bll.TableUpdateUpFlagByTableid(tableIds, 1);
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("更新桌位状态异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Sets fixed status 4 through updateMasterTmpStatus, without the istesting key.
        /// </summary>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            return updateMasterTmpStatus(tableMaster, 4, showloading);
        }

        /// <summary>
        /// Sets fixed status 3 through updateMasterTmpStatus, which also posts istesting 0.
        /// </summary>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            return updateMasterTmpStatus(tableMaster, 3, showloading);
        }

        /// <summary>
        /// Queries the server's lock state for tableid, not the newtableid that TableLock sends,
        /// and returns it as an integer after the message; it stays 0 when the reply carries no
        /// data.
        /// </summary>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            int lockFlag = 0; 
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", tableMaster.tableid);
                string url = Constants.SERVER_URL + "shopserver/sanBill/queryLockState";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null && !string.IsNullOrWhiteSpace((data1["data"]).ToString()))
                        {
                            // data is a scalar here, not an object, so the whole token is
                            // converted; numeric text such as "1" also converts to 1.
                            lockFlag = Convert.ToInt32(data1["data"]);
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("查询桌位锁定状态异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, lockFlag);
        }

        /// <summary>
        /// Returns the tables tied to a merged-group id. The list starts empty, so a failed request
        /// or blank data gives callers an empty list rather than null.
        /// </summary>
        public BusinessResult GetUnionTableInfoList(string unitableid)
        {
            bool isSuccess = false;
            string message = "";
            List<tableMasterTmpDto> tableList = new List<tableMasterTmpDto>();
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", unitableid);
                string res1 = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "shopserver/sanBill/queryUnitTable", dicParas, 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null && !string.IsNullOrWhiteSpace((data1["data"]).ToString()))
                        {
                            tableList = JsonConvert.DeserializeObject<List<tableMasterTmpDto>>(data1["data"].ToString());
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("查询桌位列表异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, tableList);
        }

        /// <summary>
        /// Sends a batch of table records to synchronizationSaleMaster as one JSON array. On
        /// success it reads each entry's "tmp" value as a t_sale_master_tmp and flags all of their
        /// sale ids as uploaded in one "X"-joined call.
        /// </summary>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> postdata = new Dictionary<string, string>();
                postdata.Add("tables", JsonConvert.SerializeObject(dicList));
                string url = Constants.SERVER_URL + "shopserver/sanBill/synchronizationSaleMaster";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, postdata, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, postdata, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;

                        // The local flagging has its own try with an empty catch, so a failure
                        // here still returns isSuccess true with an empty message and writes
                        // nothing to the log.
                        try
                        {
                            string saleids = "";
                            foreach (Dictionary<object, object> dic in dicList)
                            {
                                t_sale_master_tmp mastertmp = null;
                                object objtmp = null;
                                // An entry without a "tmp" key or with a null value is skipped;
                                // for any other value its ToString text is parsed as JSON.
                                dic.TryGetValue("tmp", out objtmp);
                                if (objtmp != null)
                                {
                                    // This deserializes to the DB model t_sale_master_tmp, not the
                                    // DTO used elsewhere in this class, and only its saleid is
                                    // used.
                                    mastertmp = JsonConvert.DeserializeObject<Models.DBModels.t_sale_master_tmp>(objtmp.ToString());
                                }
                                if (mastertmp != null)
                                {
                                    saleids = saleids + mastertmp.saleid + "X";
                                }
                            }
                            // Sale ids S1 and S2 build "S1XS2X" and are trimmed to "S1XS2"; when
                            // no entry yields a record, no local update runs.
                            if (!string.IsNullOrWhiteSpace(saleids))
                            {
                                saleids = saleids.Substring(0, saleids.Length - 1);
                                ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                                bll.TableUpdateUpFlag(saleids, 1);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("同步已下的桌台单据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Posts an order id and a status string to updateSaleOrder with the plain request; nothing
        /// local changes.
        /// </summary>
        public BusinessResult UpdateOrderStatus(string billno, string ordertype)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("orderid", billno);
                dicParas.Add("status", ordertype);
                string url = Constants.SERVER_URL + "shopserver/sanBill/updateSaleOrder";
                string res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("更新订单的切换状态异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Opens a table and uploads its detail lines in one request, then replaces tableMaster.tmp
        /// with the server's record. Compared with TableOpen it omits machno and saleid, adds the
        /// serialized tmp and details plus the entry point, and flags nothing locally.
        /// </summary>
        public BusinessResult TableSanOpen(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList,bool showloading = true)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicParas = new Dictionary<string, string>();
                dicParas.Add("tableid", tableMaster.tableid);
                dicParas.Add("billtype", tableMaster.billtype.ToString());
                dicParas.Add("personnum", tableMaster.tmp?.personnum.ToString());
                dicParas.Add("tablecode", tableMaster.tmp?.tablecode);
                dicParas.Add("vipid", tableMaster.tmp?.vipid);
                dicParas.Add("vipno", tableMaster.tmp?.vipno);
                dicParas.Add("vipname", tableMaster.tmp?.vipname);
                dicParas.Add("vipmobile", tableMaster.tmp?.vipmobile);
                dicParas.Add("serverid", tableMaster.tmp?.serverid);
                dicParas.Add("servername", tableMaster.tmp?.servername);
                dicParas.Add("remark", tableMaster.tmp?.remark);
                // The details and tmp are serialized before the call, so a null tmp posts the JSON
                // text "null" under tmpjson.
                dicParas.Add("detailjson", JsonConvert.SerializeObject(detailList));
                dicParas.Add("tmpjson", JsonConvert.SerializeObject(tableMaster.tmp));
                dicParas.Add("enter", ClientSynBusiness.BillOperateEnter);
                
                string url = Constants.SERVER_URL + "shopserver/sanBill/uploadSanBillData";
                string res1 = "";
                if (showloading == true)
                {
                    res1 = ClientSynBusiness.ZMHttpRequestLoading(url, dicParas, "正在载入单据，请稍后...", 10);
                }
                else
                {
                    res1 = ClientSynBusiness.ZMHttpRequest(url, dicParas, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null)
                        {
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(data1["data"].ToString());
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("打开桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Pages through the tables that can be merged with masterTable, using the same areaid "0"
        /// rule and the same table and count parsing as GetTableInfoList but no status counts. The
        /// list is null when the reply has no table node.
        /// </summary>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable)
        {
            bool isSuccess = false;
            string message = "";
            int useCount = 0;
            int designCount = 0;
            ObservableCollection<tableMasterTmpDto> GetList = null;
            try
            {
                Dictionary<string, string> postdata = new Dictionary<string, string>();
                // masterTable.tableid is read without a null check, so a null masterTable ends in
                // the catch before any request.
                postdata.Add("tableid", masterTable.tableid);
                postdata.Add("shopid", Constants.ShopInfoHelper.id);
                postdata.Add("page", page.ToString());
                postdata.Add("pagesize", pagesize.ToString());
                postdata.Add("areaid", (areaid == "0") ? "" : areaid);
                postdata.Add("code", code);
                string res1 = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "shopserver/sanBill/queryUnionTables", postdata, 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        if (data1["data"] != null && !string.IsNullOrWhiteSpace((data1["data"]).ToString()))
                        {
                            if (data1["data"]["table"] != null && !string.IsNullOrWhiteSpace((data1["data"]["table"]).ToString()))
                            {
                                GetList = JsonConvert.DeserializeObject<ObservableCollection<tableMasterTmpDto>>(data1["data"]["table"].ToString());
                            }
                            if ((data1["data"]["usecount"]) != null && !string.IsNullOrWhiteSpace((data1["data"]["usecount"]).ToString()))
                            {
                                useCount = Convert.ToInt32(data1["data"]["usecount"]);
                            }
                            if (data1["data"]["designcount"] != null && !string.IsNullOrWhiteSpace((data1["data"]["designcount"]).ToString()))
                            {
                                designCount = Convert.ToInt32(data1["data"]["designcount"]);
                            }
                        }
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("可合台的餐位的数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message, useCount, designCount, GetList);
        }

        /// <summary>
        /// Uploads the prepared master records and clearance rows in one request. On success it
        /// flags every sale id in masterList as uploaded and updates those clearance rows locally.
        /// Only list and clearlist are posted; masterList is used just to decide which sale ids are
        /// flagged.
        /// </summary>
        public BusinessResult batchUpLoadSaleMasterTmp(List<t_sale_master_tmpDto> masterList, List<Dictionary<object, object>> list, List<t_sale_table_clear> clearlist)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicparas = new Dictionary<string, string>();
                dicparas.Add("mastertmp", JsonConvert.SerializeObject(list));
                dicparas.Add("cleardata", JsonConvert.SerializeObject(clearlist));
                string res1 = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "shopserver/sanBill/uploadSaleData", dicparas, 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        SaleMasterTmpBusiness saleMasterTmpBll = new SaleMasterTmpBusiness();
                        // string.Join gives "S1XS2" for sale ids S1 and S2, and "" for an empty
                        // masterList, which is still passed to TableUpdateUpFlag.
                        var successId = string.Join("X", masterList.Select(c => c.saleid));
                        saleMasterTmpBll.TableUpdateUpFlag(successId, 1);
                        // The clearance update runs right after the flagging, and only on success,
                        // so neither local change happens when the server rejects the batch.
                        saleMasterTmpBll.UpdateLocalSaleTableClearList(clearlist);
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("上传桌台单据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }

        /// <summary>
        /// Posts clearance rows under the "cleasdata" key to clearTableBatch and, only on success,
        /// updates those same rows in the local store through UpdateLocalSaleTableClearList.
        /// </summary>
        public BusinessResult upLoadClearTableBatch(List<t_sale_table_clear> list)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> dicparas = new Dictionary<string, string>();
                dicparas.Add("cleasdata", JsonConvert.SerializeObject(list));
                string url = Constants.SERVER_URL + "shopserver/sanBill/clearTableBatch";
                string res1 = ClientSynBusiness.ZMHttpRequest(url, dicparas, 10);
                if (!string.IsNullOrWhiteSpace(res1))
                {
                    JObject data1 = (JObject)JsonConvert.DeserializeObject(res1, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data1))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness bll = new SaleMasterTmpBusiness();
                        bll.UpdateLocalSaleTableClearList(list);
                    }
                    else
                    {
                        message = (data1["message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("批量清除桌位数据异常。" + ex.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }
    }
}
