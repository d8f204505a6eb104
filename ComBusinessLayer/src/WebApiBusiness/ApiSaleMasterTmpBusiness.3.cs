/*
 * Sends table and order operations to a remote server and, after the server accepts them, mirrors
 * the results into a local order store. Each method builds a string-to-string parameter dictionary
 * and posts it to SERVER_URL plus an endpoint path through ClientSynBusiness. It casts the reply
 * to a JObject and asks ClientSynBusiness.isSuccess whether the envelope succeeded. On success,
 * several methods create a SaleMasterTmpBusiness to set local up flags, insert rows or reset
 * tables, so local writes follow server acceptance and never precede it. Every method reports
 * through a BusinessResult holding a success flag, a message and optional data.
 */
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using YuTooAiFoodPb;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.IWebApiBusiness;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using static ComBusinessLayer.BaseBusiness.Constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields. Operator and machine values come from LoginInfo, and each method creates
    /// its own SaleMasterTmpBusiness, so calls share no state beyond those statics and the local
    /// store.
    /// </summary>
    public class ApiSaleMasterTmpBusiness : IApiSaleMasterTmpBusiness
    {
        #region "Local Select"
        /// <summary>
        /// 查询开台信息
        /// </summary>
        public BusinessResult GetTableInfoList(string areaid,string code, int pagesize,int page,int tablestatus=99,string tableid="")
        {
            // isSuccess becomes true only when the envelope passes isSuccess. An empty or
            // whitespace reply string leaves it false and msg still empty, so a blank reply yields
            // a failure with no message.
            bool isSuccess = false;
            string msg = "";

            // The two totals default to 0 and tableInfoList to null. Each is overwritten only if
            // the matching field under Data is present and not blank.
            int totalItemCount = 0;
            int totalTableStatusCount = 0;
            ObservableCollection<tableMasterTmpDto> tableInfoList = null;
            // Created up front, so the result always carries a count object. Counts missing from
            // the reply keep the dto's own initial values.
            tableStatusCountDto tableStatusCount = new tableStatusCountDto();
            try
            {
                // An areaid equal to the literal all-areas label 全部区域 is sent as an empty string,
                // and tablestatus 99 is sent as an empty string, so the server receives no value
                // for those keys. Example: areaid 全部区域 and tablestatus 99 send areaid '' and
                // tablestatus ''. Tablestatus 2 sends '2'.
                var parameters = new Dictionary<string, string> {
                   { "operator", LoginInfo.ACCOUNT },
                   { "page", page.ToString() },
                   { "pagesize", pagesize.ToString() },
                   { "areaid", areaid == "全部区域" ? "" : areaid },
                   { "code", code },
                   { "tablestatus", tablestatus==99?"":tablestatus.ToString() }
                };

                // tableid is added only when it has non-whitespace content, so the default ''
                // omits the key entirely rather than sending it blank.
                if (!string.IsNullOrWhiteSpace(tableid))
                {
                    parameters.Add("tableid", tableid);
                }

                 
                // Uses the plain request variant without LoadingTip. The query methods here take
                // no showloading parameter.
                string resultStr = ClientSynBusiness.ZMHttpRequest(SERVER_URL + "tableMasterTmp/GetTableInfoList", parameters,10);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    // The hard cast to JObject throws if the reply parses to a JSON array or a
                    // scalar. That exception reaches the catch below and becomes msg.
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        // Data, ResultData and each total are checked for presence and non-blank
                        // text before they are read, so a partial Data object fills only the
                        // values it contains.
                        if (resultData["Data"] != null && !string.IsNullOrWhiteSpace(resultData["Data"].ToString()))
                        {
                            if (resultData["Data"]["ResultData"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["ResultData"].ToString()))
                            {
                                tableInfoList = JsonConvert.DeserializeObject<ObservableCollection<tableMasterTmpDto>>(resultData["Data"]["ResultData"].ToString());
                            }
                            if (resultData["Data"]["TotalItemCount"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["TotalItemCount"].ToString()))
                            {
                                // Convert.ToInt32 reads the JToken through its IConvertible
                                // support. A non-numeric value throws after isSuccess is already
                                // true, so the result reports success with msg set and with
                                // whatever fields were assigned before the throw.
                                totalItemCount = Convert.ToInt32(resultData["Data"]["TotalItemCount"]);
                            }
                            if (resultData["Data"]["TotalTableCount"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["TotalTableCount"].ToString()))
                            {
                                totalTableStatusCount = Convert.ToInt32(resultData["Data"]["TotalTableCount"]);
                            }

                        }

                        // The five per-status counts, Count0 to Count4, are read from the same
                        // Data object in a second pass. Each missing or blank count is skipped
                        // independently of the others.
                        if (resultData["Data"] != null && !string.IsNullOrWhiteSpace(resultData["Data"].ToString()))
                        {
                            if (resultData["Data"]["Count0"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["Count0"].ToString()))
                            {
                                tableStatusCount.Count0 = Convert.ToInt32(resultData["Data"]["Count0"]);
                            }
                            if (resultData["Data"]["Count1"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["Count1"].ToString()))
                            {
                                tableStatusCount.Count1 = Convert.ToInt32(resultData["Data"]["Count1"]);
                            }
                            if (resultData["Data"]["Count2"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["Count2"].ToString()))
                            {
                                tableStatusCount.Count2 = Convert.ToInt32(resultData["Data"]["Count2"]);
                            }
                            if (resultData["Data"]["Count3"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["Count3"].ToString()))
                            {
                                tableStatusCount.Count3 = Convert.ToInt32(resultData["Data"]["Count3"]);
                            }
                            if (resultData["Data"]["Count4"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["Count4"].ToString()))
                            {
                                tableStatusCount.Count4 = Convert.ToInt32(resultData["Data"]["Count4"]);
                            }

                        }

                    }
                    else
                    {
                        // On an unsuccessful envelope, the server's Message becomes msg. If
                        // Message is absent, ToString on the null token throws, and the catch
                        // stores that exception's message instead.
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                // The log tag is GetEatinTableInfoList rather than the method name, so search for
                // that tag when tracing this call in the log file.
                Log4NetService.NotesToFile("GetEatinTableInfoList:\n" + e.ToString());
            }

            // Data order is fixed: [0] totalItemCount, [1] totalTableStatusCount, [2]
            // tableInfoList (which may be null), [3] tableStatusCount. Callers read by position,
            // so reordering the array changes what they receive.
            return new BusinessResult(isSuccess, msg, new object[] { totalItemCount, totalTableStatusCount, tableInfoList, tableStatusCount });
        }
        #endregion

        #region "Web Api开台"

        /// <summary>
        /// Web Api开台
        /// </summary>
        public BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Every tmp field is read with ?., so a null tmp sends null values for those keys
                // instead of throwing here. personnum becomes null too, because the whole ?. chain
                // short-circuits before ToString. tableid and billtype always come from the table
                // dto itself.
                var parameters = new Dictionary<string, string> {
                   { "tableid", tableMaster.tableid},
                   { "billtype", tableMaster.billtype.ToString() },
                   { "personnum", tableMaster.tmp?.personnum.ToString() },
                   { "tablecode", tableMaster.tmp?.tablecode },
                   { "vipid", tableMaster.tmp?.vipid  },
                   { "vipno", tableMaster.tmp?.vipno},
                   { "vipname", tableMaster.tmp?.vipname},
                   { "vipmobile", tableMaster.tmp?.vipmobile},
                   { "serverid", tableMaster.tmp?.serverid},
                   { "servername", tableMaster.tmp?.servername},
                   { "remark", tableMaster.tmp?.remark},
                   { "machno", tableMaster.tmp?.machno },
                   { "saleid",tableMaster.tmp?.saleid } 
                };

                var url = Constants.SERVER_URL + "tableMasterTmp/TableOpen";
                string resultStr = "";
                // showloading chooses between the request variant that is also handed LoadingTip
                // and the plain variant. Both receive the same url, parameters and trailing
                // argument. Every write method below repeats this choice.
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters, 10);
                }

                // A blank reply skips parsing entirely and returns false with an empty msg.
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        if (resultData["Data"] != null)
                        {
                            // On success, the server's Data replaces tableMaster.tmp on the
                            // caller's own object, so after this returns the caller holds the
                            // server-side order, including its saleid.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(resultData["Data"].ToString());
                        }
                        //保存本地桌台与订单
                        var localNet = new SaleMasterTmpBusiness();
                        // Marks the local order with up flag 1, using the saleid just received
                        // from the server. Local rows are flagged only after the server accepted
                        // the open.
                        localNet.TableUpdateUpFlag(tableMaster.tmp.saleid, 1);
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]TableOpen:\n" + e.ToString());
            }
            // No data payload is returned. The opened order reaches the caller through the
            // replaced tableMaster.tmp instead.
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// Web Api锁台
        /// </summary>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster,bool showloading=true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // The lock is keyed by newtableid, not tableid, and tagged with this terminal's
                // LoginInfo.MACHINENO. TableUnLock sends the same pair, so both methods need a dto
                // whose newtableid is set.
                var parameters = new Dictionary<string, string> {
                   { "tableid",tableMaster.newtableid },
                   { "machno", LoginInfo.MACHINENO }
                };

                var url = Constants.SERVER_URL + "tableMasterTmp/TableLock";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip,10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }

                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        // A successful lock only sets the flag. Nothing is written to the local
                        // store.
                        isSuccess = true;
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("TableLock:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// Web Api解锁
        /// </summary>
        public BusinessResult TableUnLock(tableMasterTmpDto tableMaster,bool showloading=true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Mirrors TableLock: the same newtableid and MACHINENO keys, posted to the
                // TableUnLock path. Locking and unlocking must use the same newtableid to address
                // the same table.
                var parameters = new Dictionary<string, string> {
                   { "tableid", tableMaster.newtableid},
                   { "machno", LoginInfo.MACHINENO }
                };

                var url = Constants.SERVER_URL + "tableMasterTmp/TableUnLock";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip,10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }

                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("TableUnLock:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// Web Api取消桌台
        /// </summary>
        public BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Only saleid is sent, read with ?., so a dto without tmp posts a null saleid. The
                // endpoint path is SaleCancel, while the method is named TableCancel.
                var parameters = new Dictionary<string, string> {
                   { "saleid",tableMaster.tmp?.saleid }
                };

                var url = Constants.SERVER_URL + "tableMasterTmp/SaleCancel";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        // A cancel changes only server state. No local flag or row update follows.
                        isSuccess = true;
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]TableCancel:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// Web Api清台
        /// </summary>
        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                var parameters = new Dictionary<string, string> { };

                // When unionPayFlag is 1, the request carries the joined union table ids and codes
                // instead of a single table, so one call covers every table in the union.
                // Otherwise it sends newtableid and, under the key machno, the table's code read
                // through the t_table_infoDto type.
                if (tableMaster.unionPayFlag==1)
                {
                    parameters.Add("unionTableIds",tableMaster.unionTableIds);
                    parameters.Add("unionTableCodes", tableMaster.unionTableCodes);
                }
                else
                {
                    parameters.Add("tableid", tableMaster.newtableid);
                    parameters.Add("machno", ((t_table_infoDto)tableMaster).code);
                }

                var url = Constants.SERVER_URL + "tableMasterTmp/TableClear";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters, 10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        // Clearing writes nothing locally. Within this class, local clear records
                        // are updated only by the two batch upload methods at the end.
                        isSuccess = true;
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("TableClear:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// Web Api并台
        /// </summary>
        public BusinessResult TableUnion(string tableid,List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Both lists are flattened into separator-joined strings, ids with commas and
                // codes with pipes, with each item trimmed. Example: entries (' T1', 'A1') and
                // ('T2', 'A2 ') build 'T1,T2,' and 'A1|A2|'. The trailing separator is then cut,
                // giving 'T1,T2' and 'A1|A2'.
                string unionTableIds = "";
                string unionTableCodes = "";
                string cancelTableIds = "";
                string cancelTableCodes = "";

                foreach (var item in unionList)
                {
                    unionTableIds = unionTableIds + item.tableid.Trim() + ",";
                    unionTableCodes = unionTableCodes + item.code.Trim() + "|";
                }
                // The trailing cut runs only when something was appended, so an empty unionList
                // leaves '' and Substring is never called with a negative length.
                if (!string.IsNullOrWhiteSpace(unionTableIds))
                {
                    unionTableIds = unionTableIds.Substring(0, unionTableIds.Length - 1);
                }
                if (!string.IsNullOrWhiteSpace(unionTableCodes))
                {
                    unionTableCodes = unionTableCodes.Substring(0, unionTableCodes.Length - 1);
                }

                // cancelList is flattened the same way. A null tableid or code in either list
                // throws at Trim, and the catch ends the union before any request is sent.
                foreach (var item in cancelList)
                {
                    cancelTableIds = cancelTableIds + item.tableid.Trim() + ",";
                    cancelTableCodes = cancelTableCodes + item.code.Trim() + "|";
                }
                if (!string.IsNullOrWhiteSpace(cancelTableIds))
                {
                    cancelTableIds = cancelTableIds.Substring(0, cancelTableIds.Length - 1);
                }
                if (!string.IsNullOrWhiteSpace(cancelTableCodes))
                {
                    cancelTableCodes = cancelTableCodes.Substring(0, cancelTableCodes.Length - 1);
                }
                // tableid is the main table that the others join. The cancel strings are sent even
                // when they are empty.
                var parameters = new Dictionary<string, string>
                {
                    { "tableid",tableid },
                    { "unionTableIds",unionTableIds},
                    { "unionTableCodes",unionTableCodes },
                    { "cancelTableIds",cancelTableIds },
                    { "cancelTableCodes",cancelTableCodes }
                };
               
                var url = Constants.SERVER_URL + "tableMasterTmp/TableUnion";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        //更新本地桌台信息
                        var localNet = new SaleMasterTmpBusiness();

                        if (resultData["Data"] != null)
                        {
                            // Data is expected to be a list of order rows. A null deserialisation
                            // result skips the local insert but still allows the cancel reset
                            // below.
                            List<t_sale_master_tmpDto> query = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(resultData["Data"].ToString());
                            if (query != null)
                            {
                                List<t_sale_master_tmpDto> insertArray = new List<t_sale_master_tmpDto>();
                                foreach (var item in query)
                                {
                                    // Keeps only rows whose tableid matches a union member or the
                                    // main table, so rows for any other table in the reply are not
                                    // inserted locally. The match uses Equals against the
                                    // untrimmed tableid values from unionList.
                                    if (unionList.Any(c=>c.tableid.Equals(item.tableid)) || item.tableid.Equals(tableid))
                                    {
                                        insertArray.Add(item);
                                    }
                                }

                                // All filtered rows are inserted in one call. The false argument
                                // is passed unchanged, as in TableDaTai's single-row insert.
                                localNet.InsertSaleMasterTmp(insertArray, false);
                            }
                        }
                       
                        // 取消并台桌台信息
                        if(!string.IsNullOrWhiteSpace(cancelTableIds))
                        {
                            // The local reset of tables removed from the union runs after the
                            // insert and only when cancelTableIds is non-blank. It passes the main
                            // tableid with the comma-joined cancel list built above.
                            localNet.ResetUnionTables(tableid, cancelTableIds);
                        }
                        
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]TableUnion:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// [WEB API]
        /// 调台
        /// </summary>
        /// <param name="outTable"></param>
        /// <param name="inTable"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable, bool showloading = true)
        {
            // Moving an order to another table is an updateSaleMasterTmp call with inTable
            // supplied. That adds the target table's id, code, name and unitableid to the header
            // update.
            return updateSaleMasterTmp(outTable, inTable, showloading);
        }

        /// <summary>
        /// [WEB API]
        /// 更新总单+明细
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster,List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // The terminal name comes from the WindowsNo parameter. A blank or whitespace
                // value is replaced by the literal 'UnKnow', so machname is never sent empty.
                string data = CommBusiness.GetParameterValue(Constants.WindowsNo, "");
                if (string.IsNullOrWhiteSpace(data))
                {
                    data = "UnKnow";
                }
                // The order header and the detail list go as JSON strings, with action fixed to
                // 'add'. This posts to the same updateSaleMasterTmp path as the header-only update
                // below, which sends neither mstDto, detailDto nor action.
                var parameters = new Dictionary<string, string>
                {
                    { "mstDto",  JsonConvert.SerializeObject(tableMaster.tmp) },
                    { "detailDto",  JsonConvert.SerializeObject(detailList ) },
                    { "macAdress",  LoginInfo.MACHINENO },
                    { "machname",  data },
                    { "operator",  LoginInfo.ACCOUNT},
                    { "action",  "add"}
                };
                
                var url = Constants.SERVER_URL + "tableMasterTmp/updateSaleMasterTmp";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;

                        //保存本地订单
                        var localNet = new SaleMasterTmpBusiness();
                        // Flags the local order by tmp.saleid only after the server accepted the
                        // upload. The flag value 1 is the same one every other write in this class
                        // sets.
                        localNet.TableUpdateUpFlag(tableMaster.tmp.saleid, 1);

                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]upSaleMasterTmp_:\n" + e.ToString()); 
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// [WEB API]
        /// 更新总单桌台
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Reads masterTmpDto.tmp without ?., so tmp must be set before the call, or the
                // catch reports the exception. Example: a remark edit with inTableDto null sends
                // five keys (saleid, remark, personnum, serverid, servername), and TableChange
                // adds four more.
                var parameters = new Dictionary<string, string>
                {
                    { "saleid",  masterTmpDto.tmp.saleid},
                    { "remark",  masterTmpDto.tmp.remark},
                    { "personnum",  masterTmpDto.tmp.personnum.ToString()},
                    { "serverid",  masterTmpDto.tmp.serverid},
                    { "servername",  masterTmpDto.tmp.servername}
                };

                // A target table adds its id, code and name, plus the unitableid from its own tmp.
                // That unitableid is null when the target table has no tmp.
                if (inTableDto != null)
                {
                    parameters.Add("tableid", inTableDto.tableid);
                    parameters.Add("tablecode", inTableDto.code);
                    parameters.Add("tablename", inTableDto.name);
                    parameters.Add("unitableid", inTableDto.tmp?.unitableid);
                }
              
                var url = Constants.SERVER_URL + "tableMasterTmp/updateSaleMasterTmp";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;

                        //保存本地订单
                        var localNet = new SaleMasterTmpBusiness();
                        // The local up flag is set by saleid, the same key that TableOpen and
                        // upSaleMasterTmp use.
                        localNet.TableUpdateUpFlag(masterTmpDto.tmp.saleid, 1);

                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]updateSaleMasterTmp:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// [WEB API]
        /// 将当前餐桌添加到暂保留业务
        /// </summary>
        /// <param name="table"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Code and name are sent twice, under tablecode/tablename and
                // tablecode1/tablename1, both taken from the same table. personnum, remark and the
                // server fields read tmp directly, so tmp must be non-null.
                var parameters = new Dictionary<string, string>
                {
                    { "tableid",  table.tableid},
                    { "tablecode",  table.code},
                    { "tablename",  table.name},
                    { "tablecode1",  table.code},
                    { "tablename1",  table.name},
                    { "personnum",  table.tmp.personnum.ToString()},
                    { "remark",  table.tmp.remark},
                    { "serverid",  table.tmp.serverid},
                    { "servername",  table.tmp.servername},
                    { "vipid",  table.tmp?.vipid},
                    { "vipno",  table.tmp?.vipno},
                    { "vipname",  table.tmp?.vipname},
                    { "vipmobile",  table.tmp?.vipmobile},
                    { "machno",  table.tmp?.machno},
                };

                // Posts to the addtotmp path. On success, the reply carries the resulting order.
                var url = Constants.SERVER_URL + "tableMasterTmp/addtotmp";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        if (resultData["Data"] != null)
                        {
                            // The server's Data replaces table.tmp. A non-null result is then
                            // inserted into the local store as a single row, with the same false
                            // argument used in TableUnion.
                            table.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(resultData["Data"].ToString());
                            if (table.tmp != null)
                            {
                                new SaleMasterTmpBusiness().InsertSaleMasterTmp(table.tmp, false);
                            }
                        }
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]DaTai:\n" + e.ToString());  
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 获取云码
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetDataiCode(string tableid)
        {
            // iCode and appstr start as '' and change only when Data carries non-blank values, so
            // the result array [iCode, appstr] holds strings and never null.
            bool isSuccess = false;
            string msg = "";
            string iCode = "";
            string appstr = "";
            try
            {
                var parameters = new Dictionary<string, string> { { "tableid", tableid } };
                
                // Always uses the variant handed LoadingTip, since this method has no showloading
                // parameter. It posts under queue/ rather than tableMasterTmp/.
                var resultStr = ClientSynBusiness.ZMHttpRequestLoading(SERVER_URL + "queue/GetDataiCode", parameters, LoadingTip, 10);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        if (resultData["Data"] != null && !string.IsNullOrWhiteSpace(resultData["Data"].ToString()))
                        {
                            if (resultData["Data"]["iCode"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["iCode"].ToString()))
                            {
                                iCode = resultData["Data"]["iCode"].ToString();
                            }

                            if (resultData["Data"]["appstr"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["appstr"].ToString()))
                            {
                                appstr = resultData["Data"]["appstr"].ToString();
                            }
                        }
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("GetDataiCode:\n" + e.ToString());
            }
            
            return new BusinessResult(isSuccess, msg, new object[] { iCode, appstr });
        }

        /// <summary>
        /// 更新桌台状态信息
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="tableStatus"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult updateMasterTmpStatus(tableMasterTmpDto tableMaster,int tableStatus, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Reads tableMaster.tmp.saleid directly, so tmp must be set. tablestatus is sent
                // as the plain integer text.
                var parameters = new Dictionary<string, string>
                {
                    { "saleid",  tableMaster.tmp.saleid},
                    { "tablestatus", tableStatus.ToString() },
                };

                // Status 3 also sends paystatus '2', and no other status sends paystatus.
                // TableToBePrePaid passes 3 and TableToBeClear passes 4, so only the former
                // carries paystatus.
                if (tableStatus == 3)
                {
                    parameters.Add("paystatus", "2");
                }

                string tableid = "";
                // tableid is chosen once and reused for both the request and the local flag
                // update, so the server and the local store address the same table set. Example:
                // unionPayFlag 1 with unionTableIds 'T1,T2' sends and flags 'T1,T2'. Otherwise
                // only tableMaster.tableid is used.
                if (tableMaster.unionPayFlag == 1)
                {
                    tableid = tableMaster.unionTableIds;
                }
                else
                {
                    tableid = tableMaster.tableid;
                }
                parameters.Add("tableid", tableid);

                var url = Constants.SERVER_URL + "tableMasterTmp/updateMasterTmpStatus";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        //保存本地订单
                        var localNet = new SaleMasterTmpBusiness();
                        // Local flags are set by table id through TableUpdateUpFlagByTableid, not
                        // by saleid as in the other writes, so a union passes the comma-joined id
                        // string.
                        localNet.TableUpdateUpFlagByTableid(tableid, 1);
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]updateMasterTmpStatus:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

      
        /// <summary>
        ///  标记为待清台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // Status 4 through updateMasterTmpStatus. No paystatus key is added for this value.
            return updateMasterTmpStatus(tableMaster, 4, showloading);
        }

        /// <summary>
        /// 待付款
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // Status 3, which also makes updateMasterTmpStatus add paystatus '2'.
            return updateMasterTmpStatus(tableMaster, 3, showloading);
        }

        /// <summary>
        /// 是否锁台查询
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            // uflags stays 0 unless a successful reply has non-blank Data. A failure, an empty
            // reply and a missing Data therefore all return 0.
            int uflags = 0;
            try
            {
                var parameters = new Dictionary<string, string>
                {
                   { "tableid",  tableMaster.tableid }
                };
                
                var url = Constants.SERVER_URL + "tableMasterTmp/GetLockStatus";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        if (resultData["Data"] != null && !string.IsNullOrWhiteSpace(resultData["Data"].ToString()))
                        {
                            // Data itself is the number, not an object. A non-numeric value throws
                            // into the catch after isSuccess is already true, giving success with
                            // msg set and uflags 0.
                            uflags = Convert.ToInt32(resultData["Data"]);
                        }
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]GetLockStatusApi:\n" + e.ToString());
            }
            // The int is passed directly as result data, not wrapped in an array as in the paged
            // queries.
            return new BusinessResult(isSuccess, msg, uflags);
        }
        #endregion
        #region "查询并台信息"

        /// <summary>
        /// 查询已经并台的餐桌
        /// </summary>
        /// <param name="unitableid"></param>
        /// <returns></returns>
        public BusinessResult GetUnionTableInfoList(string unitableid)
        {
            bool isSuccess = false;
            string msg = "";
            // Starts as an empty list, so a failed request or blank Data still gives callers a
            // list object.
            List<tableMasterTmpDto> tableInfoList = new List<tableMasterTmpDto>();
            try
            {
                var parameters = new Dictionary<string, string> { { "unitableid", unitableid} };
                // Plain request without LoadingTip, keyed only by unitableid.
                string resultStr = ClientSynBusiness.ZMHttpRequest(SERVER_URL + "tableMasterTmp/GetUnionTableInfoList", parameters,10);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        if (resultData["Data"] != null && !string.IsNullOrWhiteSpace(resultData["Data"].ToString()))
                        {
                            tableInfoList = JsonConvert.DeserializeObject<List<tableMasterTmpDto>>(resultData["Data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("GetUnionTableInfoList:\n" + e.ToString());
            }

            return new BusinessResult(isSuccess, msg, tableInfoList);
        }
        #endregion
        #region "上传"

        /// <summary>
        /// 上传订单状态
        /// </summary>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // The whole list of dictionaries is serialised into one JSON string under dicList.
                var parameters = new Dictionary<string, string>
                {
                    { "dicList",  JsonConvert.SerializeObject(dicList) }
                };

                var url = Constants.SERVER_URL + "tableMasterTmp/upUnionSaleMasterTmp";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;

                        // The local flag step has its own try. A failure here keeps isSuccess
                        // true, fills msg with that exception's message and logs it under a
                        // separate UpFlag tag.
                        try
                        {
                            string saleids = "";
                            // Each dictionary may carry a 'saleMst' entry, whose ToString text is
                            // parsed as a t_sale_master_tmp. Dictionaries without it, or whose
                            // entry parses to null, are skipped. Example: entries with saleids S1
                            // and S2 build 'S1,S2,'.
                            foreach (var dics in dicList)
                            {
                                t_sale_master_tmp saleMst = null;

                                object temp = null;
                                dics.TryGetValue("saleMst", out temp);
                                if (temp != null)
                                {
                                    saleMst = JsonConvert.DeserializeObject<t_sale_master_tmp>(temp.ToString());
                                }

                                if (saleMst != null)
                                {
                                    saleids = saleids + saleMst.saleid + ",";
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(saleids))
                            {
                                // The trailing comma is cut, and the collected saleids are passed
                                // together as one comma-joined string. The call is skipped when
                                // nothing was collected.
                                saleids = saleids.Substring(0, saleids.Length - 1); //保存本地订单
                                var localNet = new SaleMasterTmpBusiness();
                                localNet.TableUpdateUpFlag(saleids, 1);
                            }
                        }
                        catch (Exception ex)
                        {
                            msg = ex.Message;
                            Log4NetService.NotesToFile("[Web2]upUnionSaleMasterTmp UpFlag:\n" + ex.ToString());
                        }

                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from building or sending the request land here and leave isSuccess
                // false. A failure in the local flag step is caught above instead.
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]upUnionSaleMasterTmp:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }
     
        /// <summary>
        /// 单独上传订单的状态
        /// </summary>
        /// <param name="billno">收银的单号id</param>
        /// <param name="ordertype">外卖ou堂食单子 0或者1</param>
        /// <returns></returns>
        public BusinessResult UpdateOrderStatus(string billno, string ordertype)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // billno is sent under the key saleid, and ordertype is passed through exactly as
                // given. No local store change follows success.
                var parameters = new Dictionary<string, string>
                {
                    { "saleid",  billno},
                    { "ordertype",  ordertype}
                };


                // Plain request variant without LoadingTip. This method has no showloading
                // parameter.
                string result = ClientSynBusiness.ZMHttpRequest(SERVER_URL + "tableMasterTmp/UpdateOrderStatus", parameters,10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("UpdateOrderStatus:\n" + e.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 散台开台明细
        /// </summary>
        /// <returns></returns>
        public BusinessResult TableSanOpen(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Sends the table fields as TableOpen does, plus the detail list and the whole tmp
                // as JSON, and posts to customShareable/OpenTable. machname is the fixed literal
                // 收银机 rather than the WindowsNo parameter used by upSaleMasterTmp.
                var parameters = new Dictionary<string, string>
                {
                   { "tableid", tableMaster.tableid},
                   { "billtype", tableMaster.billtype.ToString()},
                   { "personnum", tableMaster.tmp?.personnum.ToString()},
                   { "tablecode", tableMaster.tmp?.tablecode },
                   { "vipid", tableMaster.tmp?.vipid },
                   { "vipno", tableMaster.tmp?.vipno},
                   { "vipname", tableMaster.tmp?.vipname },
                   { "vipmobile", tableMaster.tmp?.vipmobile },
                   { "serverid", tableMaster.tmp?.serverid },
                   { "servername", tableMaster.tmp?.servername },
                   { "remark", tableMaster.tmp?.remark },
                   { "detailDto", JsonConvert.SerializeObject(detailList) },
                   { "tmp", JsonConvert.SerializeObject(tableMaster.tmp) },
                   { "macAdress", LoginInfo.MACHINENO },
                   { "machname", "收银机" },
                   { "operator", LoginInfo.ACCOUNT }
                };

                var url = Constants.SERVER_URL + "customShareable/OpenTable";
                string resultStr = "";
                if (showloading)
                {
                    resultStr = ClientSynBusiness.ZMHttpRequestLoading(url, parameters, LoadingTip, 10);
                }
                else
                {
                    resultStr = ClientSynBusiness.ZMHttpRequest(url, parameters,10);
                }
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        if (resultData["Data"] != null)
                        {
                            // The server's Data replaces tableMaster.tmp as in TableOpen, but no
                            // local flag update follows here.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(resultData["Data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                // Logged under the TableOpen tag, so log entries from both open methods share that
                // prefix.
                Log4NetService.NotesToFile("TableOpen:\n" + e.ToString());
            }

            return new BusinessResult(isSuccess, msg);

        }
        #endregion
        /// <summary>
        /// 可并台数据
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="masterTable"></param>
        /// <returns></returns>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable)
        {
            bool isSuccess = false;
            string msg = "";

            int totalItemCount = 0;
            int totalTableStatusCount = 0;
            ObservableCollection<tableMasterTmpDto> tableInfoList = null;
            try
            {
                // Same paging and all-areas handling as GetTableInfoList, plus tableId (capital I)
                // from the master table. No tablestatus or tableid filter is sent, and masterTable
                // must be non-null.
                var parameters = new Dictionary<string, string> {
                   { "tableId", masterTable.tableid },
                   { "operator", LoginInfo.ACCOUNT },
                   { "page", page.ToString() },
                   { "pagesize", pagesize.ToString() },
                   { "areaid", areaid == "全部区域" ? "" : areaid },
                   { "code", code } };
                string result = ClientSynBusiness.ZMHttpRequest(SERVER_URL + "tableMasterTmp/GetCanUniTables", parameters,10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        // Only the list and the two totals are parsed. The Count0 to Count4 fields
                        // are not read here.
                        if (resultData["Data"] != null && !string.IsNullOrWhiteSpace(resultData["Data"].ToString()))
                        {
                            if (resultData["Data"]["ResultData"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["ResultData"].ToString()))
                            {
                                tableInfoList = JsonConvert.DeserializeObject<ObservableCollection<tableMasterTmpDto>>(resultData["Data"]["ResultData"].ToString());
                            }
                            if (resultData["Data"]["TotalItemCount"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["TotalItemCount"].ToString()))
                            {
                                totalItemCount = Convert.ToInt32(resultData["Data"]["TotalItemCount"]);
                            }
                            if (resultData["Data"]["TotalTableCount"] != null && !string.IsNullOrWhiteSpace(resultData["Data"]["TotalTableCount"].ToString()))
                            {
                                totalTableStatusCount = Convert.ToInt32(resultData["Data"]["TotalTableCount"]);
                            }

                        }
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("[Web2]GetCanUniTables:\n" + e.ToString());
            }
            // Three-element data: [0] totalItemCount, [1] totalTableStatusCount, [2]
            // tableInfoList, which stays null if ResultData is absent.
            return new BusinessResult(isSuccess, msg, new object[] { totalItemCount, totalTableStatusCount, tableInfoList });
        }



        /// <summary>
        /// Uploads order dictionaries and clear records in one request. On success it flags every
        /// order in masterList and updates the local clear records. masterList supplies the saleids
        /// for the local flag step.
        /// </summary>
        public BusinessResult batchUpLoadSaleMasterTmp(List<t_sale_master_tmpDto> masterList, List<Dictionary<object, object>> list, List<t_sale_table_clear> clearlist)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                var parameters = new Dictionary<string, string>
                {
                    { "list", JsonConvert.SerializeObject(list) },
                    { "clearlist", JsonConvert.SerializeObject(clearlist) }
                };
                
                string resultStr = ClientSynBusiness.ZMHttpRequest(SERVER_URL + "tableMasterTmp/batchUpLoadSaleMasterTmp", parameters,10);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        //更新标志
                        var localNet = new SaleMasterTmpBusiness();
                        // saleids are comma-joined: S1 and S2 give 'S1,S2'. An empty masterList
                        // gives '', which is still passed to TableUpdateUpFlag.
                        string saleids = string.Join(",", masterList.Select(c => c.saleid));
                        localNet.TableUpdateUpFlag(saleids , 1);
                        // Local clear records are updated after the order flags, using the same
                        // list that was uploaded.
                        localNet.UpdateLocalSaleTableClearList(clearlist);
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("batchUpLoadSaleMasterTmp:\n" + e.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 批量上传清台信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult upLoadClearTableBatch(List<t_sale_table_clear> list)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Only clear records are sent, under the same clearlist key that
                // batchUpLoadSaleMasterTmp uses.
                var parameters = new Dictionary<string, string>
                {
                    { "clearlist", JsonConvert.SerializeObject(list) }
                };


                string resultStr = ClientSynBusiness.ZMHttpRequest(SERVER_URL + "tableMasterTmp/upLoadClearTableBatch", parameters,10);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var resultData = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultData))
                    {
                        isSuccess = true;
                        //更新标志
                        var localNet = new SaleMasterTmpBusiness();
                        // After success, the same list goes to UpdateLocalSaleTableClearList, the
                        // step that batchUpLoadSaleMasterTmp also ends with.
                        localNet.UpdateLocalSaleTableClearList(list);
                    }
                    else
                    {
                        msg = resultData["Message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("upLoadClearTableBatch:\n" + e.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }
    }
}
