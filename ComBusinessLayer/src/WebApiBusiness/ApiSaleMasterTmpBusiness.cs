/*
 * Sends dining-table operations to the central server and keeps the local temporary sale records
 * in step with what the server accepted. Every public method follows the same path: it builds a
 * string-to-string form dictionary, posts it to one endpoint through ClientSynBusiness, parses the
 * reply into a JObject, and checks it with ClientSynBusiness.isSuccess. When the server accepts,
 * some methods then write to the local store through SaleMasterTmpBusiness. These writes either
 * mark sale ids as uploaded (flag 1) or insert and reset records. All methods report through a
 * BusinessResult. Exceptions never escape: they become the message and are logged.
 * UploadSaleMasterTmp is the only method that takes the shared upload mutex before it posts.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so calls share no state on this object. Any coordination between calls goes
    /// through the static CommBusiness mutex and the local database behind SaleMasterTmpBusiness.
    /// </summary>
    public class ApiSaleMasterTmpBusiness : IWebApiBusiness.IApiSaleMasterTmpBusiness
    {

        /// <summary>
        /// Fetches one page of tables plus per-status counts. The data slot of the result is an
        /// object[] with a fixed order: total, totalTable, table list, counts. Callers read it by
        /// position, so reordering the array breaks them.
        /// </summary>
        public BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, int tablestatus = 99, string tableid = "")
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            // All outputs start at neutral values (0, null, empty counts object). Any field the
            // server omits therefore comes back at its default rather than failing the call.
            int total = 0;
            int totalTable = 0;
            ObservableCollection<tableMasterTmpDto> data = null;
            // This object is created up front, so the fourth slot of the result is never null. It
            // stays all-zero when the reply lacks tableStatusCountList or the request fails.
            tableStatusCountDto tableStatusCountList = new tableStatusCountDto();
            //-------返回值-----------
            try
            {
                // Every key is added once per call. Dictionary.Add throws on a duplicate key, so a
                // second Add with the same name would go to the catch block and no request would
                // be sent.
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // The brand id is fixed to the literal "1" here and in GetCanUniTables; no caller
                // value reaches it.
                parameter.Add("brandid", "1");
                parameter.Add("page", page.ToString());
                parameter.Add("pagesize", pagesize.ToString());
                // The sentinel "99" is sent as an empty string, and any other id passes through
                // unchanged. For example, "99" gives areaid= and "3" gives areaid=3.
                parameter.Add("areaid", areaid == "99" ? "" : areaid);
                parameter.Add("code", code);
                // Same sentinel handling as the area: the default 99 becomes an empty value, and
                // any other status is sent as its number, for example 2 becomes "2".
                parameter.Add("tablestatus", tablestatus == 99 ? "" : tablestatus.ToString());
                // The tableid key is added only for a non-blank id, so the request otherwise
                // carries no tableid entry at all rather than an empty one.
                if (!string.IsNullOrWhiteSpace(tableid)) {
                    parameter.Add("tableid", tableid);
                }
                // The plain request variant is used, so this listing never goes through the
                // loading-message path that the write operations can choose.
                string httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/info", parameter, 10);
                // A null or blank reply skips all parsing. The result is then isSuccess false with
                // an empty message, which callers cannot tell apart from a server error except by
                // the missing text.
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    // The cast to JObject assumes the reply is a JSON object. A bare array or a
                    // non-JSON body throws here and ends in the catch with isSuccess still false.
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // Success is recorded before the payload is read. If converting a count or
                        // the list throws afterwards, the catch sets the message, and the method
                        // returns true together with that exception text.
                        isSuccess = true;
                        // A blank check on the token's text guards against a present but empty
                        // list. The later "as JObject" cast still assumes list is an object when
                        // present.
                        if (jo["list"] != null && !string.IsNullOrWhiteSpace(jo["list"].ToString()))
                        {
                            // Each nested key gets the same guard, present and non-blank, so a
                            // reply can carry any subset of data, total and totalTable.
                            if ((jo["list"] as JObject)["data"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["data"].ToString()))
                            {
                                // The rows are deserialized into an ObservableCollection, which
                                // can be bound to a view directly. It stays null, not empty, when
                                // data is missing.
                                data = JsonConvert.DeserializeObject<ObservableCollection<tableMasterTmpDto>>(jo["list"]["data"].ToString());
                            }
                            if ((jo["list"] as JObject)["total"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["total"].ToString()))
                            {
                                // Convert.ToInt32 on the JSON token accepts numeric or
                                // numeric-string values. Anything else throws and falls to the
                                // catch after isSuccess was already set.
                                total = Convert.ToInt32(jo["list"]["total"]);
                            }
                            if ((jo["list"] as JObject)["totalTable"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["totalTable"].ToString()))
                            {
                                totalTable = Convert.ToInt32(jo["list"]["totalTable"]);
                            }
                        }
                        // The status counts sit at the top level of the reply, beside list, not
                        // inside it. A reply can therefore carry counts without a page of rows.
                        if (jo["tableStatusCountList"] != null && !string.IsNullOrWhiteSpace(jo["tableStatusCountList"].ToString()))
                        {
                            if ((jo["tableStatusCountList"] as JObject)["count0"] != null && !string.IsNullOrWhiteSpace((jo["tableStatusCountList"] as JObject)["count0"].ToString()))
                            {
                                // count0 to count4 map one-to-one onto Count0 to Count4. Each is
                                // read only when present and non-blank, and otherwise keeps its
                                // default.
                                tableStatusCountList.Count0 = Convert.ToInt32(jo["tableStatusCountList"]["count0"]);
                            }
                            if ((jo["tableStatusCountList"] as JObject)["count1"] != null && !string.IsNullOrWhiteSpace((jo["tableStatusCountList"] as JObject)["count1"].ToString()))
                            {
                                tableStatusCountList.Count1 = Convert.ToInt32(jo["tableStatusCountList"]["count1"]);
                            }
                            if ((jo["tableStatusCountList"] as JObject)["count2"] != null && !string.IsNullOrWhiteSpace((jo["tableStatusCountList"] as JObject)["count2"].ToString()))
                            {
                                tableStatusCountList.Count2 = Convert.ToInt32(jo["tableStatusCountList"]["count2"]);
                            }
                            if ((jo["tableStatusCountList"] as JObject)["count3"] != null && !string.IsNullOrWhiteSpace((jo["tableStatusCountList"] as JObject)["count3"].ToString()))
                            {
                                tableStatusCountList.Count3 = Convert.ToInt32(jo["tableStatusCountList"]["count3"]);
                            }
                            if ((jo["tableStatusCountList"] as JObject)["count4"] != null && !string.IsNullOrWhiteSpace((jo["tableStatusCountList"] as JObject)["count4"].ToString()))
                            {
                                tableStatusCountList.Count4 = Convert.ToInt32(jo["tableStatusCountList"]["count4"]);
                            }
                        }
                    }
                    else
                    {
                        // The server's errormessage becomes the result message. If that key is
                        // absent, ToString on null throws, and the exception text becomes the
                        // message instead.
                        message = jo["errormessage"].ToString();
                    }
                }
            } catch (Exception ex)
            {
                // Only the short exception message goes to the caller. The full exception, with
                // stack trace, goes to the log file under the method's name.
                message = ex.Message;
                Log4NetService.NotesToFile("GetTableInfoList：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message, new object[] {total,totalTable, data, tableStatusCountList});
            //-------返回值-----------
        }

        /// <summary>
        /// Opens a table on the server from the values in tableMaster.tmp. On acceptance it
        /// replaces tableMaster.tmp with the server's record, so the caller's object is changed in
        /// place.
        /// </summary>
        public BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // This uses tableid; the lock, unlock, cancel and clear calls use newtableid
                // instead, so both must be filled on a DTO that goes through all of them.
                parameter.Add("tableid", tableMaster.tableid);
                parameter.Add("billtype", tableMaster.billtype.ToString());
                // With tmp null, the null-conditional makes every tmp-derived field a null value
                // rather than throwing, so the request is still sent with those entries empty.
                parameter.Add("personnum", tableMaster.tmp?.personnum.ToString());
                parameter.Add("tablecode", tableMaster.tmp?.tablecode);
                parameter.Add("tablename", tableMaster.tmp?.tablename);
                parameter.Add("vipid", tableMaster.tmp?.vipid);
                parameter.Add("vipno", tableMaster.tmp?.vipno);
                parameter.Add("vipname", tableMaster.tmp?.vipname);
                parameter.Add("vipmobile", tableMaster.tmp?.vipmobile);
                parameter.Add("serverid", tableMaster.tmp?.serverid);
                parameter.Add("servername", tableMaster.tmp?.servername);
                parameter.Add("remark", tableMaster.tmp?.remark);
                parameter.Add("machno", tableMaster.tmp?.machno);
                parameter.Add("saleid", tableMaster.tmp?.saleid);
                string httpResult = "";
                // The loading variant is given an empty message string here, while the lock,
                // cancel, clear and union calls pass their own text.
                if(showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/open", parameter,"", 10);
                } else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/open", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        //1.查询当前主单数据
                        if (jo["list"] != null)
                        {
                            // The local tmp is overwritten with whatever the server returns under
                            // list. The saleid used on the next line is therefore the server's,
                            // not the one sent.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jo["list"].ToString());
                        }
                        //2.修改服务器更新标志为已更新
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        // Marks the local record for this saleid with up-flag 1. If list was
                        // absent and tmp was null to begin with, this line throws, and the method
                        // returns true with the exception text.
                        saleMasterTmpBusiness.TableUpdateUpFlag(tableMaster.tmp.saleid, 1);
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableOpen：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Locks a table by posting status "1" to the shared status endpoint. The same endpoint
        /// also serves TableUnLock, which differs only in the status value and loading text.
        /// </summary>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // Uses newtableid, not tableid, as in unlock, cancel and non-union clear.
                parameter.Add("tableid", tableMaster.newtableid);
                // The status is a fixed literal, so this method cannot set any other state. Other
                // states go through TableUnLock or updateMasterTmpStatus.
                parameter.Add("status", "1");
                string httpResult = "";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/status", parameter, "正在锁台...", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/status", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableLock：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Reverses TableLock on the same status endpoint. It touches no local record, so the local
        /// store is unchanged whatever the server answers.
        /// </summary>
        public BusinessResult TableUnLock(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("tableid", tableMaster.newtableid);
                // The status value comes from EnumTableStatus, and its ToString result is what the
                // server receives.
                parameter.Add("status", EnumTableStatus.Free.ToString());
                string httpResult = "";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/status", parameter, "正在取消锁定...", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/status", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableUnLock：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Cancels an opened table on the server and leaves the local store untouched.
        /// </summary>
        public BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // newtableid identifies the table and tmp?.saleid the sale. With tmp null, saleid
                // is sent as a null entry rather than causing an exception.
                parameter.Add("tableid", tableMaster.newtableid);
                parameter.Add("saleid", tableMaster.tmp?.saleid);
                string httpResult = "";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/cancel", parameter,"正在取消开台...", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/cancel", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableCancel：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Clears either one table or a whole merged group in a single request, depending on
        /// unionPayFlag. No local record is updated on success.
        /// </summary>
        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // When unionPayFlag is 1, the prejoined union strings are sent as-is under the
                // single-table keys. For example, unionTableIds "t1;t2" goes out as tableid=t1;t2,
                // and the server receives the group in one call.
                if (tableMaster.unionPayFlag==1)
                {
                    parameter.Add("tableid", tableMaster.unionTableIds);
                    parameter.Add("tablecode", tableMaster.unionTableCodes);
                    parameter.Add("saleid", tableMaster.unionSaleIds);
                } else
                {
                    // Any other unionPayFlag value, 0 included, takes the single-table branch with
                    // newtableid, code and the sale id from tmp.
                    parameter.Add("tableid", tableMaster.newtableid);
                    parameter.Add("tablecode", tableMaster.code);
                    parameter.Add("saleid", tableMaster.tmp?.saleid);
                }
                string httpResult = "";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/clear", parameter,"正在清台...", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/clear", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableClear：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Merges the tables in unionList into the main table tableid, and unmerges those in
        /// cancelList, in one request. On success it stores the returned master records for the
        /// main and merged tables and resets the unmerged ones locally.
        /// </summary>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                // Ids and codes are joined with ';', while names are joined with ','. Both lists
                // are trimmed of their trailing separator below.
                string unitableids = "";
                string unitablecodes = "";
                string unitablenames = "";
                // Each id, code and name is trimmed before joining. A null tableid, code or name
                // in the list throws here and no request is sent.
                foreach (tableMasterTmpDto item in unionList)
                {
                    unitableids = unitableids + item.tableid.Trim() + ";";
                    unitablecodes = unitablecodes + item.code.Trim() + ";";
                    unitablenames = unitablenames + item.name.Trim() + ",";
                }
                if (!string.IsNullOrWhiteSpace(unitableids))
                {
                    // Drops the trailing ';' left by the loop. For ids "t2" and "t3" the string
                    // goes from "t2;t3;" to "t2;t3". An empty unionList leaves it empty and skips
                    // the trim.
                    unitableids = unitableids.Substring(0, unitableids.Length - 1);
                }
                if (!string.IsNullOrWhiteSpace(unitablecodes))
                {
                    unitablecodes = unitablecodes.Substring(0, unitablecodes.Length - 1);
                }
                // The name chain is built only when something is being merged. An empty unionList
                // sends an empty unitablename without looking up the main table.
                if (!string.IsNullOrWhiteSpace(unitablenames))
                {
                    // The main table's name is read from the local table store, not from the
                    // server. If it is not found locally, the chain holds only the merged names.
                    t_table_infoDto outTable = new BaseBusiness.TableBusiness().QueryTable(tableid);
                    if (outTable!=null)
                    {
                        // The main name is prefixed before the trailing comma is removed. For main
                        // "Hall" and merged "Two", "Three", "Two,Three," becomes "Hall,Two,Three,"
                        // and then "Hall,Two,Three".
                        unitablenames = outTable.name.Trim() + "," + unitablenames;
                    }
                    // Substring removes exactly one character, and the loop always leaves a
                    // trailing ',' whenever the chain is non-blank, so the last real name is never
                    // cut.
                    unitablenames = unitablenames.Substring(0, unitablenames.Length - 1);
                }
                string canceltableids = "";
                string canceltablecodes = "";
                // The cancelled tables get the same ';' join and single-character trim as the
                // merged ones, but no name chain.
                foreach (tableMasterTmpDto item in cancelList)
                {
                    canceltableids = canceltableids + item.tableid.Trim() + ";";
                    canceltablecodes = canceltablecodes + item.code.Trim() + ";";
                }
                if (!string.IsNullOrWhiteSpace(canceltableids))
                {
                    canceltableids = canceltableids.Substring(0, canceltableids.Length - 1);
                }
                if (!string.IsNullOrWhiteSpace(canceltablecodes))
                {
                    canceltablecodes = canceltablecodes.Substring(0, canceltablecodes.Length - 1);
                }
                // Empty strings are still sent for keys with nothing to report, for example
                // canceltableid= when cancelList is empty, so the server always sees all six keys.
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("tableid", tableid);//合并桌台id
                parameter.Add("unitableid", unitableids);//被合并桌台ID
                parameter.Add("unitablecode", unitablecodes);//被合并桌台Code
                parameter.Add("canceltableid", canceltableids);//取消合并桌台ID
                parameter.Add("canceltablecode", canceltablecodes);//取消合并桌台Code
                parameter.Add("unitablename", unitablenames);//被合并桌台名称链
                string httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/tablemaster/union";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(httpUrl, parameter,"正在并台...", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        if (jo["list"] != null)
                        {
                            // The reply's list is expected to be an array of master records. A
                            // non-array shape throws here, after isSuccess was set.
                            List<t_sale_master_tmpDto> saveDataList = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(jo["list"].ToString());
                            if (saveDataList != null)
                            {
                                //ZM-865优化合单只存当前桌台和被合单的桌台
                                var newSaveList = new List<t_sale_master_tmpDto>();
                                // Only records whose tableid is the main table or one of unionList
                                // are kept locally. A record returned for any other table,
                                // including a cancelled one, is discarded.
                                foreach (var item in saveDataList)
                                {
                                    if (unionList.Any(c => c.tableid.Equals(item.tableid)) || item.tableid.Equals(tableid))
                                    {
                                        newSaveList.Add(item);
                                    }
                                }
                                // The filtered records go to the list overload of
                                // InsertSaleMasterTmp with false as the second argument, the same
                                // value TableDaTai passes for a single record.
                                saleMasterTmpBusiness.InsertSaleMasterTmp(newSaveList, false);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(canceltableids))
                        {
                            // The local reset runs only when something was unmerged. It receives
                            // the main table id and the ';'-joined cancelled ids, for example
                            // ("t1", "t4;t5").
                            saleMasterTmpBusiness.ResetUnionTables(tableid, canceltableids);
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableUnion：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// A table transfer is a master-record change with a target table: outTable supplies the
        /// sale, inTable the destination. updateSaleMasterTmp does all the work, including the
        /// local flag update.
        /// </summary>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable, bool showloading = true)
        {
            return updateSaleMasterTmp(outTable, inTable, showloading);
        }

        /// <summary>
        /// The only method here that serializes its upload against other holders of
        /// CommBusiness.upLoadTableTmpDataMutex. A second caller blocks at WaitOne until the first
        /// releases.
        /// </summary>
        public BusinessResult UploadSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            // WaitOne has no timeout, so this call waits for as long as another holder keeps the
            // mutex.
            CommBusiness.upLoadTableTmpDataMutex.WaitOne();
            try
            {
                // The upload always takes the plain request path; the showloading argument of this
                // method is not forwarded.
                return upLoadClearTable(tableMaster, detailList, false);
            }
            catch (Exception ex)
            {
                // This catch sees only exceptions that escape upLoadClearTable. Its message
                // carries the full exception text, not only the short message the other methods
                // return.
                return new BusinessResult(false, "上传合单记录异常," + ex.ToString());
            }
            finally
            {
                // Release sits in finally, so the mutex is freed on every path, including the
                // early return inside try. A Mutex must be released by the thread that acquired
                // it, which holds here because no await sits in between.
                CommBusiness.upLoadTableTmpDataMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Uploads one sale's master record and detail lines as JSON strings inside form fields. On
        /// success it marks that sale's local record as uploaded.
        /// </summary>
        private BusinessResult upLoadClearTable(tableMasterTmpDto masterTmpDto, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                // The count sent as sqlcount comes from a local parameter named LOCALSQLCOUNT.
                string localsqlcount = CommBusiness.GetParameterValue("LOCALSQLCOUNT", "");
                if (string.IsNullOrWhiteSpace(localsqlcount))
                {
                    // A blank or missing parameter falls back to "10". For example, "" is sent as
                    // sqlcount=10, and "25" is sent unchanged.
                    localsqlcount = "10";
                }
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // The master and details travel as serialized JSON text inside single form fields,
                // not as separate form keys. A null tmp serializes to the text null.
                parameter.Add("mastertmp", Newtonsoft.Json.JsonConvert.SerializeObject(masterTmpDto.tmp));
                parameter.Add("detaillist", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));
                // saleflag and checkflag are fixed literals for this endpoint, unlike the
                // checkflag that updateSaleMasterTmp and updateMasterTmpStatus add only in some
                // cases.
                parameter.Add("saleflag", "1");
                parameter.Add("checkflag", "10");
                parameter.Add("sqlcount", localsqlcount);
                String httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/saletmp/master/uploadcleartable";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(httpUrl, parameter, "", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                }
                
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        //修改服务器状态;
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        // The local up-flag is set only after the server accepted. A failed upload
                        // leaves the record unflagged, so a later pass can pick it up again.
                        saleMasterTmpBusiness.TableUpdateUpFlag(masterTmpDto.tmp.saleid, 1);
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("upLoadClearTable：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// 主单信息修改
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // tmp is dereferenced directly here, so a master DTO without tmp throws before any
                // request is sent and returns false with the exception message.
                parameter.Add("saleid", masterTmpDto.tmp.saleid);
                parameter.Add("remark", masterTmpDto.tmp.remark);
                parameter.Add("personnum", masterTmpDto.tmp.personnum.ToString());
                parameter.Add("serverid", masterTmpDto.tmp.serverid);
                parameter.Add("servername", masterTmpDto.tmp.servername);
                // Without a target table, only the remark, head count and server fields change.
                // With a target, the same call also moves the sale to that table.
                if (inTableDto!=null)
                {
                    //需要修改转台
                    parameter.Add("tableid", inTableDto.tableid);
                    parameter.Add("tablecode", inTableDto.code);
                    parameter.Add("tablename", inTableDto.name);
                    // The old table id is read from the target DTO's own tmp.unitableid, not from
                    // masterTmpDto. A target without tmp sends a null entry for it.
                    parameter.Add("oldtableid", inTableDto.tmp?.unitableid);
                    parameter.Add("checkflag", "1");
                }
                string httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/saletmp/master/saleInfoChange";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(httpUrl, parameter,"", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        //修改服务器状态;
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        // The local flag is keyed by the sale id, which a transfer does not
                        // change, so the same record is marked whether or not a table move was
                        // included.
                        saleMasterTmpBusiness.TableUpdateUpFlag(masterTmpDto.tmp.saleid, 1);
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("updateSaleMasterTmp：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Opens a table through the datai endpoint. It sends the table's code and name twice, once
        /// under the union keys and once under the table keys. The master record the server returns
        /// is stored locally.
        /// </summary>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // unitableid carries the table's code, not its id, and unitablename repeats the
                // table name.
                parameter.Add("tableid", table.tableid);
                parameter.Add("unitableid", table.code);
                parameter.Add("unitablename", table.name);
                parameter.Add("tablecode", table.code);
                parameter.Add("tablename", table.name);
                // tmp is dereferenced directly for the head count, so the DTO must carry a tmp.
                // Without one this line throws and no request is sent.
                parameter.Add("personnum", table.tmp.personnum.ToString());//默认人数
                parameter.Add("remark", table.tmp.remark);//备注
                parameter.Add("serverid", table.tmp.serverid);//服务员编码
                parameter.Add("servername", table.tmp.servername);//服务员名称
                parameter.Add("vipid", table.tmp?.vipid);//会员ID
                parameter.Add("vipno", table.tmp?.vipno);//会员编号
                parameter.Add("vipname", table.tmp?.vipname);//会员姓名
                parameter.Add("vipmobile", table.tmp?.vipmobile);//会员手机
                parameter.Add("machno", table.tmp?.machno);//机台编号
                string httpResult = "";
                if(showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/datai", parameter,"正在打台...", 10);
                } else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/datai", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        if (jo["list"] != null)
                        {
                            // Like TableOpen, the caller's DTO gets the server's record as its new
                            // tmp. A reply that deserializes to null leaves tmp null and skips the
                            // local insert.
                            table.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jo["list"].ToString());
                            //3新增主单记录
                            if (table.tmp != null)
                            {
                                ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                                // The server's record is inserted locally, and nothing here sets
                                // an up-flag afterwards.
                                saleMasterTmpBusiness.InsertSaleMasterTmp(table.tmp, false);
                            }
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableDaTai：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// 查询已开台主单信息
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetDataiCode(string tableid)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            // Both output strings start empty, so the result's object[] always holds two strings
            // in the order codedata, codeinput, even on failure.
            string codeinput = "";
            string codedata = "";

            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("tableid", tableid);
                // Unlike most lookups here, this one always uses the loading variant, with no
                // parameter to turn it off.
                string httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/querydataiinfo", parameter,"正在查询开台信息...", 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        if (jo["list"] != null && !string.IsNullOrWhiteSpace(jo["list"].ToString()))
                        {
                            // The keys inside list are read in upper case, CODEDATA and CODEINPUT,
                            // unlike the lower-case keys used by the other replies.
                            if ((jo["list"] as JObject)["CODEDATA"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["CODEDATA"].ToString()))
                            {
                                codedata = jo["list"]["CODEDATA"].ToString();
                            }
                            if ((jo["list"] as JObject)["CODEINPUT"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["CODEINPUT"].ToString()))
                            {
                                codeinput = jo["list"]["CODEINPUT"].ToString();
                            }
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("GetDataiCode：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message, new object[] { codedata, codeinput });
            //-------返回值-----------
        }

        /// <summary>
        /// 更新主单状态
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="tableStatus"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult updateMasterTmpStatus(tableMasterTmpDto tableMaster, int tableStatus, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // tmp must be present, because its saleid is read without a null check. A missing
                // tmp ends in the catch before any request is sent.
                parameter.Add("saleid", tableMaster.tmp.saleid);
                parameter.Add("tablestatus", tableStatus.ToString());
                // Only status 3 adds a checkflag of "1"; every other status sends the sale id,
                // status and table id alone.
                if (tableStatus == 3)
                {
                    parameter.Add("checkflag", "1");
                }
                string musttableid = "";
                // The table actually updated is the union id string for union payments, otherwise
                // the single table id. For example, with unionPayFlag 1 and unionTableIds "t1;t2",
                // musttableid is "t1;t2".
                if (tableMaster.unionPayFlag==1)
                {
                    musttableid = tableMaster.unionTableIds;
                } else
                {
                    musttableid = tableMaster.tableid;
                }
                parameter.Add("musttableid", musttableid);//实际操作桌台id
                string httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/saletmp/master/updatestatus";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(httpUrl, parameter,"", 10);
                } else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        //修改服务器状态;
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        // The local flag is set by table id, not sale id, and receives the same
                        // musttableid string that was sent, so a union payment passes the joined
                        // id list.
                        saleMasterTmpBusiness.TableUpdateUpFlagByTableid(musttableid, 1);
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("updateMasterTmpStatus：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Sets the table's master record to the EnumTableStatus value ToBeCleared (待清台) through
        /// updateMasterTmpStatus, so the same musttableid and local flag rules apply.
        /// </summary>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            return updateMasterTmpStatus(tableMaster, (int)EnumTableStatus.ToBeCleared, showloading);
        }

        /// <summary>
        /// Same path as TableToBeClear, with the enum value named 待付款.
        /// </summary>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            return updateMasterTmpStatus(tableMaster, (int)EnumTableStatus.ToBePay, showloading);
        }

        /// <summary>
        /// Reads the table's current status from the server. The status goes back as the result's
        /// data, a single int rather than an array.
        /// </summary>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster, bool showloading=true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            // The status defaults to 0 whenever the request fails or list is missing, so callers
            // must check isSuccess before trusting a 0.
            int tablestatus = 0;
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("tableid", tableMaster.tableid);
                string httpResult = "";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/status/query", parameter, "", 10);
                } else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/status/query", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        if (jo["list"] != null && !string.IsNullOrWhiteSpace(jo["list"].ToString()))
                        {
                            // Here list is a scalar, not an object, and converts straight to int.
                            // A non-numeric value throws after isSuccess was set.
                            tablestatus = Convert.ToInt32(jo["list"]);
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("GetLockStatus：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message, tablestatus);
            //-------返回值-----------
        }


        /// <summary>
        /// Asks the server for the tables merged under a given table id, and returns them as a
        /// plain List rather than the ObservableCollection used by the paged lookups.
        /// </summary>
        public BusinessResult GetUnionTableInfoList(string unitableid)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            // The list starts empty rather than null, so callers always get a list. It stays empty
            // when the request fails or list is missing.
            List<tableMasterTmpDto> data = new List<tableMasterTmpDto>();

            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("tableid", unitableid);
                string httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/getunitables", parameter, 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        if (jo["list"] != null && !string.IsNullOrWhiteSpace(jo["list"].ToString()))
                        {
                            data = JsonConvert.DeserializeObject<List<tableMasterTmpDto>>(jo["list"].ToString());
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("GetUnionTableInfoList：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message, data);
            //-------返回值-----------
        }

        /// <summary>
        /// 并台异常修改主单状态接口
        /// </summary>
        /// <param name="dicList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // The whole batch of dictionaries is serialized as one JSON string under the key
                // list, however many entries it has.
                parameter.Add("list", JsonConvert.SerializeObject(dicList));
                string httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/saletmp/master/uploadtmplist";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(httpUrl, parameter,"", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        // The local flag update has its own empty catch, so a local failure never
                        // changes the result. The server's acceptance still returns true with no
                        // message.
                        try
                        {
                            //修改服务器状态;
                            string saleids = "";
                            foreach (Dictionary<object, object> dic in dicList)
                            {
                                t_sale_master_tmp masterTmp = null;
                                object outo = null;
                                // Entries without a mastertmp key are skipped, leaving outo null
                                // and adding no sale id.
                                dic.TryGetValue("mastertmp", out outo);
                                if (outo!=null)
                                {
                                    // The value is parsed from its ToString text, so it must be a
                                    // JSON string or a token whose text is JSON. A plain object
                                    // whose ToString is its type name throws and stops the loop.
                                    masterTmp = JsonConvert.DeserializeObject<t_sale_master_tmp>(outo.ToString());
                                }
                                if (masterTmp!=null)
                                {
                                    saleids = saleids + masterTmp.saleid + ";";
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(saleids))
                            {
                                // The trailing ';' is removed before the local update. For
                                // example, sale ids s1 and s2 give "s1;s2;" and then "s1;s2",
                                // which are marked uploaded in one call.
                                saleids = saleids.Substring(0, saleids.Length - 1);
                                ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                                saleMasterTmpBusiness.TableUpdateUpFlag(saleids, 1);
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("upUnionSaleMasterTmp：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }


        /// <summary>
        /// Posts a web order's new status by bill number and touches no local record.
        /// </summary>
        public BusinessResult UpdateOrderStatus(string billno, string ordertype)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";

            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("billno", billno);//订单编号
                parameter.Add("orderstatus", ordertype);//订单状态
                string httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/weborder/updatestatus", parameter, 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Log entries from this method are tagged UpdateWebOrderStatus, not with the
                // method's name, so search the log for that tag.
                Log4NetService.NotesToFile("UpdateWebOrderStatus：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Opens a table on the santai endpoint, sending the master record and detail lines in the
        /// same request. On acceptance it replaces tableMaster.tmp with the server's record,
        /// without writing a local flag.
        /// </summary>
        public BusinessResult TableSanOpen(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("tableid", tableMaster.tableid);
                parameter.Add("billtype", tableMaster.billtype.ToString());
                parameter.Add("personnum", tableMaster.tmp?.personnum.ToString());
                parameter.Add("tablecode", tableMaster.tmp?.tablecode);
                parameter.Add("vipid", tableMaster.tmp?.vipid);
                parameter.Add("vipno", tableMaster.tmp?.vipno);
                parameter.Add("vipname", tableMaster.tmp?.vipname);
                parameter.Add("vipmobile", tableMaster.tmp?.vipmobile);
                parameter.Add("serverid", tableMaster.tmp?.serverid);
                parameter.Add("servername", tableMaster.tmp?.servername);
                parameter.Add("remark", tableMaster.tmp?.remark);
                // The details and the full master record travel as JSON text. The individual tmp
                // fields above are sent as well, so the server receives both forms.
                parameter.Add("detaillist", JsonConvert.SerializeObject(detailList));
                parameter.Add("mastertmp", JsonConvert.SerializeObject(tableMaster.tmp));
                // sqlcount is fixed to "1" here, while upLoadClearTable reads it from the
                // LOCALSQLCOUNT parameter.
                parameter.Add("sqlcount", "1");
                string httpResult = "";
                if (showloading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/tablemaster/santai", parameter,"", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/santai", parameter, 10);
                }
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        //1.查询当前主单数据
                        if (jo["list"] != null)
                        {
                            // As in TableOpen, the caller's tmp is overwritten with the server's
                            // version. Unlike TableOpen, no local up-flag is set afterwards.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jo["list"].ToString());
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("TableSanOpen：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Pages through the tables that can be merged into masterTable. The data slot is an
        /// object[] of total, totalTable and table list, with no status counts, unlike
        /// GetTableInfoList.
        /// </summary>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            int total = 0;
            int totalTable = 0;
            ObservableCollection<tableMasterTmpDto> data = null;

            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // masterTable must be non-null. Its tableid is read before any request, and a null
                // table throws into the catch.
                parameter.Add("tableid", masterTable.tableid);//主桌台
                parameter.Add("brandid", "1");
                parameter.Add("page", page.ToString());
                parameter.Add("pagesize", pagesize.ToString());
                // The area sentinel "99" is handled as in GetTableInfoList, but this endpoint
                // takes no status filter.
                parameter.Add("areaid", areaid == "99" ? "" : areaid);
                parameter.Add("code", code);
                string httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/tablemaster/canuntables", parameter, 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        if (jo["list"] != null && !string.IsNullOrWhiteSpace(jo["list"].ToString()))
                        {
                            if ((jo["list"] as JObject)["data"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["data"].ToString()))
                            {
                                data = JsonConvert.DeserializeObject<ObservableCollection<tableMasterTmpDto>>(jo["list"]["data"].ToString());
                            }
                            if ((jo["list"] as JObject)["total"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["total"].ToString()))
                            {
                                total = Convert.ToInt32(jo["list"]["total"]);
                            }
                            if ((jo["list"] as JObject)["totalTable"] != null && !string.IsNullOrWhiteSpace((jo["list"] as JObject)["totalTable"].ToString()))
                            {
                                totalTable = Convert.ToInt32(jo["list"]["totalTable"]);
                            }
                        }
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("GetCanUniTables：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message, new object[] { total, totalTable,data });
            //-------返回值-----------
        }

        /// <summary>
        /// TmpDto保存并传输API
        /// </summary>
        /// <param name="masterList"></param>
        /// <param name="list"></param>
        /// <param name="clearlist"></param>
        /// <returns></returns>
        public BusinessResult batchUpLoadSaleMasterTmp(List<t_sale_master_tmpDto> masterList, List<Dictionary<object, object>> list, List<t_sale_table_clear> clearlist)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // list and clearlist are sent as two JSON strings. masterList is not sent and is
                // only used after success to find which local records to mark.
                parameter.Add("data", JsonConvert.SerializeObject(list));
                parameter.Add("clearlist", JsonConvert.SerializeObject(clearlist));
                string httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/saletmp/master/clearTableRec";
                httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        // Sale ids are joined with ';'. For example, masters s1, s2 and s3 give
                        // "s1;s2;s3". An empty masterList gives an empty string, and a null
                        // masterList throws after isSuccess was set.
                        string saleids = String.Join(";", masterList.Select(c=>c.saleid));
                        saleMasterTmpBusiness.TableUpdateUpFlag(saleids, 1);
                        // The clear records are marked locally only after the up-flag update. If
                        // that update throws, this step is skipped while the method still returns
                        // true.
                        saleMasterTmpBusiness.UpdateLocalSaleTableClearList(clearlist);
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("batchUpLoadSaleMasterTmp：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// 批量上传桌台清台记录
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult upLoadClearTableBatch(List<t_sale_table_clear> list)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";
            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // The whole list goes out as one JSON string under clearTableList. The server's
                // acceptance then covers every record in it at once.
                parameter.Add("clearTableList", JsonConvert.SerializeObject(list));
                string httpResult = "";
                string httpUrl = Constants.SERVER_URL + "/api/saletmp/master/uploadallcleartable";
                httpResult = ClientSynBusiness.ZMHttpRequest(httpUrl, parameter, 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                        ISaleMasterTmpBusiness saleMasterTmpBusiness = new BaseBusiness.SaleMasterTmpBusiness();
                        // The same list that was sent is passed to the local update, so only
                        // records the server accepted in this call are changed locally.
                        saleMasterTmpBusiness.UpdateLocalSaleTableClearList(list);
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("upLoadClearTableBatch：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

        /// <summary>
        /// Moves detail lines from outTable's sale to inTable through the changeTable endpoint.
        /// Only the server is updated; no local record is written.
        /// </summary>
        public BusinessResult ChangeProduct(tableMasterTmpDto outTable, tableMasterTmpDto inTable, List<t_sale_detail_tmpDto> list)
        {
            //-------返回值-----------
            bool isSuccess = false;
            string message = "";

            //-------返回值-----------
            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // outTable supplies only the master record, serialized from its tmp. inTable
                // supplies only the destination id, code and name.
                parameter.Add("saleMaster", JsonConvert.SerializeObject(outTable.tmp));
                parameter.Add("saleDetail", JsonConvert.SerializeObject(list));
                parameter.Add("tableid", inTable.tableid);
                parameter.Add("tablecode", inTable.code);
                parameter.Add("tablename", inTable.name);
                // Always uses the plain request variant, because this method has no showloading
                // parameter.
                string httpResult = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/order/changeTable", parameter, 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = jo["errormessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("ChangeProduct：" + ex.ToString());
            }
            //-------返回值-----------
            return new BusinessResult(isSuccess, message);
            //-------返回值-----------
        }

    }
}
