/*
 * Wraps the restaurant table endpoints of the local web API as synchronous calls that return a
 * BusinessResult. Every method follows one path: put the inputs into a string dictionary, send it
 * to HostCommBusiness.LocalHostServerURL plus a /api/Table route through HostOwinSynBusiness,
 * reject an empty reply, parse the reply as a BusinessResult envelope, and build a new
 * BusinessResult for the caller. Most requests send a single key holding a JSON-serialised DTO.
 * The server route, not the key, decides what the request means, so several methods reuse the same
 * key and DTO. Any exception is logged with the method name and returned as a failed result, so
 * callers branch on Success instead of catching exceptions.
 */
using System;
using System.Collections.Generic;
using ComBusinessLayer.HostBusiness;
using Models.DtoModels;
using SeviceLayer;
using Newtonsoft.Json;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using ComBusinessLayer.RemoteMethod;
using Models.WebApi.Host;
namespace ComBusinessLayer.ClientWebApiBusiness
{
    /// <summary>
    /// Each public method is independent and makes exactly one request. Calls do not depend on each
    /// other's order, and the only outside value they read is the static host URL. Both the caption
    /// variant and the plain request variant are given the same value 10, so switching a loading
    /// flag changes only whether a caption is shown.
    /// </summary>
    public class TableClientWebApiBusiness : IClientWebApiBusiness.ITableClientWebApiBusiness
    {
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        private IPrintService printService = new PrintService();

        /// <summary>
        /// 获取台位列表数据
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, string tablestatus = "99", bool isloading = false, int pagetype = 0)
        {
            // Pages through the table list. The reply's Data holds nested JSON, which is parsed a
            // second time into MasterTableListDto.
            try
            {
                // The transport takes string values only, so the numeric paging arguments are
                // turned into text with ToString. The server reads page and pagesize exactly as
                // given and does all slicing itself.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("areaid", areaid);
                param.Add("code", code);
                param.Add("page", page.ToString());
                param.Add("pagesize", pagesize.ToString());
                // tablestatus defaults to "99" and pagetype to 0. Both are sent as they stand, and
                // their meaning is left to the server.
                param.Add("tablestatus", tablestatus.ToString());
                param.Add("pagetype", pagetype.ToString());
                string result = "";
                // The URL is rebuilt on every call from the static LocalHostServerURL, so a change
                // to that value takes effect on the next request without recreating this object.
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getMasterTableList";

                // When isloading is true, the caption variant is used and the list-loading text is
                // shown while the request runs. Otherwise the plain request is sent with the same
                // value 10.
                if (isloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取餐台列表...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // Newtonsoft.Json returns null when it parses an empty string. Without this guard
                // br would be null, and reading br.Success would throw a NullReferenceException
                // instead of returning this readable message.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                // The envelope is read first. Data is typed as object, so Json.NET leaves it as a
                // JSON token, and ToString turns it back into JSON text for the second, typed
                // parse.
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Unlike most methods here, a successful reply whose Data is null is reported
                    // as a failure with its own message. Callers therefore never get Success=true
                    // together with an empty list object.
                    if (br.Data != null)
                    {
                        // For example, a reply whose Data holds total 40, pages 4 and ten tables
                        // becomes a MasterTableListDto with those same values.
                        var resp = JsonConvert.DeserializeObject<Models.DtoModels.WabApi.MasterTableListDto>(br.Data.ToString());
                        // Only total, pages, tableMasterTmpList and tableStatusCountDto are copied
                        // into a fresh DTO. Any other field the server fills in MasterTableListDto
                        // does not reach the caller.
                        return new BusinessResult(true, "", new Models.DtoModels.WabApi.MasterTableListDto { total = resp.total, pages = resp.pages, tableMasterTmpList = resp.tableMasterTmpList, tableStatusCountDto = resp.tableStatusCountDto });
                    }
                    else
                    {
                        return new BusinessResult(false, "获取餐台列表为空,请检查!");
                    }
                }
                else
                {
                    // The server's failure message is passed through unchanged, so the UI shows
                    // the host's own wording.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log line is prefixed with the method name so entries from the many similar
                // methods can be told apart. The same exception text is also returned to the
                // caller.
                Log4NetService.NotesToFile("GetMasterTableList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }
        /// <summary>
        /// 获取餐桌详单
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetTableDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            // Fetches the master record and dish lines of one table, returned as an
            // UpSaleMasterTmpParmDto with only tableMaster and detailList set.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The whole table DTO is serialised under the key "tableMasterTmpDto".
                // GetTableLockStatus, TableOpeFull, TableClear, TableCancel, GetUnionALLDetailList
                // and TableDaTai send the same key name to their own routes.
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(tableMasterTmpDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getTableMaster";

                // showLoading defaults to false here, so background refreshes run without a
                // caption unless the caller asks for one.
                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取餐台详情...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // Same empty-reply guard as the other methods. It keeps a null envelope from being
                // dereferenced.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The null-conditional reads mean that a resp of null still gives a successful
                    // result, with tableMaster and detailList both null.
                    var resp = br.Data == null ? null : JsonConvert.DeserializeObject<Models.DtoModels.WabApi.UpSaleMasterTmpParmDto>(br.Data.ToString());
                    // A new DTO is built instead of returning resp, so any other members of
                    // UpSaleMasterTmpParmDto, such as dicUnionList or unionFlag, are not passed on
                    // to the caller.
                    return new BusinessResult(true, "", new Models.DtoModels.WabApi.UpSaleMasterTmpParmDto { tableMaster = resp?.tableMaster, detailList = resp?.detailList });
                }
                else
                {
                    // On failure only the server message is returned, and Data stays unset.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetTableDetailList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        /// <summary>
        /// 获取餐台桌的锁定情况
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetTableLockStatus(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            // Asks the server whether a table is locked. The answer comes back in the envelope's
            // iRetValue, not in Data.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The caller's table DTO is serialised whole under "tableMasterTmpDto", in the
                // same way as the detail request.
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(tableMasterTmpDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getTableLockStatus";

                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取餐台信息...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure. It is not treated as "not locked", so callers can
                // tell a dead host from an unlocked table.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // br.iRetValue is moved into the Data slot of the returned result, so callers
                    // read the lock status from Data. Its values are defined by the server and are
                    // passed through unchanged.
                    return new BusinessResult(true, "", br.iRetValue);

                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The exception text is both logged and returned.
                Log4NetService.NotesToFile("GetTableLockStatus:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        /// <summary>
        /// 台位上锁
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            // Locks or unlocks one table. flag and the table are sent together so the server can
            // act on both.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // flag and the table DTO are wrapped in TableLockParmDto and sent as JSON under
                // "tableLockParm". TableLockByUnion sends the same shape to a different route.
                Models.DtoModels.WabApi.TableLockParmDto parmDto = new Models.DtoModels.WabApi.TableLockParmDto
                {
                    flag = flag,
                    tableMasterTmpDto = tableMaster
                };
                param.Add("tableLockParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getTableLock";

                if (showloading)
                {
                    // flag only chooses the caption here. A value of 0 shows the locking text and
                    // any other value shows the unlocking text, so flag=1 and flag=2 both show
                    // "正在解锁餐台...". The server alone decides what each flag value does.
                    var title = flag == 0 ? "正在锁台..." : "正在解锁餐台...";
                    // Adding empty strings on both sides leaves title unchanged. The caption is
                    // simply the text chosen above.
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "" + title + "", 10);
                }
                else
                {
                    // With showloading false, the same request is sent without any caption.
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // On success both the server's message and its Data are passed through
                    // untouched, so callers get whatever the lock route returns.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix names this method, and the exception text is returned as the
                // failure message.
                Log4NetService.NotesToFile("TableLock:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 台位开台
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            // Opens a table. On success it writes the created sale master back into the caller's
            // object instead of into the returned result.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The table DTO goes under "tableMasterTmpDto", as in the other single-table
                // calls.
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(tableMasterTmpDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableOpenFull";

                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在开台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // The empty-reply check runs before parsing, for the same null-envelope reason as
                // elsewhere.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // On success with Data present, tableMasterTmpDto.tmp on the caller's own
                    // instance is replaced by the parsed t_sale_master_tmpDto. If Data is null,
                    // tmp keeps whatever it held before.
                    if (br.Data != null)
                        tableMasterTmpDto.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(br.Data.ToString());
                    // The returned result carries no Data and no message. Callers read the new
                    // sale master from the object they passed in.
                    return new BusinessResult(true, "");
                }
                else
                {
                    // On failure the caller's tmp is not touched.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableOpeFull:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 修改单据数据
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult UpSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList,bool showloading = true)
        {
            // Saves the master record and dish lines of a table in one request and passes the
            // server's reply back untouched.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Both inputs are wrapped in UpSaleMasterTmpParmDto under the key
                // "upSaleMasterTmpParmDto". UpdateSaleMasterTmp, UpUnionSaleMasterTmp and
                // SaveProduct send that same key to other routes, so the route is what tells the
                // server which action to take.
                Models.DtoModels.WabApi.UpSaleMasterTmpParmDto parmDto = new Models.DtoModels.WabApi.UpSaleMasterTmpParmDto
                {
                    detailList = detailList,
                    tableMaster = tableMaster
                };
                param.Add("upSaleMasterTmpParmDto", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/upSaleMasterTmp";

                // showloading defaults to true, so by default the save shows the document-editing
                // caption.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在修改单据数据...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply fails before parsing.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Message and Data both come from the server as they are.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableOpeFull:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 台位清台
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult TableClear(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            // Clears a table through the tableClear route. Only success or failure is reported
            // back.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The whole table DTO is the only input, sent under "tableMasterTmpDto".
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(tableMasterTmpDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableClear";

                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在清台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // On success the server's message and Data are both dropped. The caller gets
                    // Success=true with an empty message.
                    return new BusinessResult(true, "");
                }
                else
                {
                    // On failure the server's message is kept.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableClear.
                Log4NetService.NotesToFile("TableClear:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 取消并台
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult TableCancel(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            // Sends the table to the tableCancel route. The caption describes cancelling a merged
            // table.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The same single-key form as TableClear.
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(tableMasterTmpDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableCancel";

                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在取消并台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // As with TableClear, a success carries no message or Data.
                    return new BusinessResult(true, "");
                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableCancel.
                Log4NetService.NotesToFile("TableCancel:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取暂存付款信息
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetTableSalePayFornowList(string saleid, bool showLoading = true)
        {
            // Reads the stored pending payment lines of one sale, looked up by saleid.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // saleid is sent as a raw string, not wrapped in JSON, so a null saleid becomes a
                // null form value.
                param.Add("saleid", saleid);
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getTableSalePayFornowList";

                // showLoading defaults to true for this lookup, unlike the table detail lookups.
                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取暂存付款单...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // lists starts as null. A successful reply with null Data therefore returns
                    // Success=true with null Data, which is different from an empty list and from
                    // a failure.
                    List<t_sale_payway_fornowDto> lists = null;
                    if (br.Data != null)
                    {
                        // Data is parsed again as a list of t_sale_payway_fornowDto. An empty JSON
                        // array gives an empty list, not null.
                        lists = JsonConvert.DeserializeObject<List<t_sale_payway_fornowDto>>(br.Data.ToString());
                    }

                    // The typed list, which may be null, goes to the caller in Data.
                    return new BusinessResult(true, "", lists);

                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetTableSalePayFornowList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 暂存付款单
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true)
        {
            // Stores pending payment lines for a sale in one request.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The sale master, fornowid and the payment lines travel together in
                // InsertPayawyFornowDto under "insertPayawyFornowParm". The server gets them all
                // at once, not line by line.
                Models.DtoModels.WabApi.InsertPayawyFornowDto parmDto = new Models.DtoModels.WabApi.InsertPayawyFornowDto
                {
                    master = master,
                    fornowid = fornowid,
                    paywaylist = paywaylist
                };
                param.Add("insertPayawyFornowParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/insertPayawyFornow";

                // The caption is shown by default while the payment is stored.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在执行暂存付款...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The server's message and Data are passed straight through.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertPayawyFornow:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取合台菜品详情
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            // Fetches the sale masters and dish lines of a merged table group. The server returns
            // them as two parallel slots in ArrayData.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The table DTO goes under "tableMasterTmpDto", like the single-table detail call.
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(tableMasterTmpDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getUnionALLDetailList";

                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取合台菜品详情...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Both lists start as null, so a slot the server leaves null stays null in the
                    // result.
                    List<t_sale_master_tmpDto> s_tmp = null;
                    List<t_sale_detail_tmpDto> s_det = null;
                    // Slot 0 of ArrayData holds the sale master list. It is parsed from its JSON
                    // text only when present.
                    if (br.ArrayData[0] != null)
                    {
                        s_tmp = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(br.ArrayData[0].ToString());
                    }
                    // Slot 1 holds the dish detail list. It is checked and parsed on its own, so
                    // one slot can be filled while the other is null.
                    if (br.ArrayData[1] != null)
                    {
                        s_det = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(br.ArrayData[1].ToString());
                    }

                    // The two lists are returned as an object array in the same order, masters at
                    // index 0 and details at index 1. Callers cast each element back to its List
                    // type.
                    return new BusinessResult(true, "", new object[] { s_tmp, s_det });
                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetUnionALLDetailList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 修改单据数据
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult UpdateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = false)
        {
            // Updates a sale document. It can also send a second table, inTableDto, for the server
            // to use.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // inTableDto defaults to null. When it is left out, the serialised DTO carries
                // null for that member, and the server must cope with that.
                Models.DtoModels.WabApi.UpdateSaleMasterTmpDto parmDto = new Models.DtoModels.WabApi.UpdateSaleMasterTmpDto
                {
                    masterTmpDto = masterTmpDto,
                    inTableDto = inTableDto
                };
                // The key is "upSaleMasterTmpParmDto" even though the payload is an
                // UpdateSaleMasterTmpDto, not an UpSaleMasterTmpParmDto. The updateSaleMasterTmp
                // route decides how the value is read.
                param.Add("upSaleMasterTmpParmDto", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/updateSaleMasterTmp";

                // showloading defaults to false here, so the caption appears only when the caller
                // asks for it.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在修改单据...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The server's message and Data are passed straight through.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is UpdateSaleMasterTmp.
                Log4NetService.NotesToFile("UpdateSaleMasterTmp:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 并台转换
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="showloading"></param>
        /// <param name="inTableDto"></param>
        /// <returns></returns>
        public BusinessResult TableChange(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto, bool showloading = false)
        {
            // Calls the tableChange route with a source table and a target table.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The DTO shape is the same as UpdateSaleMasterTmp's, but here both tables are
                // required arguments and the key is "tableChangeParm". Argument order matters:
                // masterTmpDto is the first table and inTableDto the second.
                Models.DtoModels.WabApi.UpdateSaleMasterTmpDto parmDto = new Models.DtoModels.WabApi.UpdateSaleMasterTmpDto
                {
                    masterTmpDto = masterTmpDto,
                    inTableDto = inTableDto
                };
                param.Add("tableChangeParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableChange";

                // The caption describes a merged-table change.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在并台转换...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The server's message and Data are passed straight through.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableChange.
                Log4NetService.NotesToFile("TableChange:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 多桌合台功能
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // Sends one table to the tableToBeClear route. The caption describes merging several
            // tables.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Only masterTmpDto is filled, and inTableDto stays at its default. The same DTO
                // type is therefore reused with half its members empty.
                Models.DtoModels.WabApi.UpdateSaleMasterTmpDto parmDto = new Models.DtoModels.WabApi.UpdateSaleMasterTmpDto
                {
                    masterTmpDto = tableMaster
                };
                // The key "tableToBeClearParm" is specific to this route.
                param.Add("tableToBeClearParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableToBeClear";

                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在多桌合台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The server's message and Data are passed straight through.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableToBeClear.
                Log4NetService.NotesToFile("TableToBeClear:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 预结帐
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // Asks the server to pre-settle a table, with the table as the only input.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Like TableToBeClear, only masterTmpDto is set in the shared
                // UpdateSaleMasterTmpDto.
                Models.DtoModels.WabApi.UpdateSaleMasterTmpDto parmDto = new Models.DtoModels.WabApi.UpdateSaleMasterTmpDto
                {
                    masterTmpDto = tableMaster
                };
                // The key "tableToBePrePaid" has no "Parm" suffix, unlike the keys of the
                // neighbouring methods. It must match what the route reads.
                param.Add("tableToBePrePaid", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableToBePrePaid";

                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在预结帐...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The server's message and Data are passed straight through.
                    return new BusinessResult(true, br.Message, br.Data);

                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableToBePrePaid.
                Log4NetService.NotesToFile("TableToBePrePaid:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 合台数据保存
        /// </summary>
        /// <param name="dicList"></param>
        /// <param name="detailList"></param>
        /// <param name="showloading"></param>
        /// <param name="prnDataTmpDtolist"></param>
        /// <returns></returns>
        public BusinessResult UpUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<Models.DtoModels.WabApi.UpUnionPrnDto> prnDataTmpDtolist = null, bool showloading = true)
        {
            // Saves a merge in one request: the grouped table entries, optional dish lines and
            // optional print data together.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // dicList becomes the dicUnionList member. Json.NET writes dictionary keys as
                // strings, so non-string keys in these Dictionary<object, object> entries reach
                // the server as their ToString text.
                Models.DtoModels.WabApi.UpSaleMasterTmpParmDto parmDto = new Models.DtoModels.WabApi.UpSaleMasterTmpParmDto
                {
                    dicUnionList = dicList,
                    detailList = detailList,
                    prnDataTmpDtolist = prnDataTmpDtolist
                };
                // The key is again "upSaleMasterTmpParmDto", shared with UpSaleMasterTmp and
                // SaveProduct. The upUnionSaleMasterTmp route tells the request apart.
                param.Add("upSaleMasterTmpParmDto", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/upUnionSaleMasterTmp";

                // The caption describes merging tables.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在执行并台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Only Success and the message are returned. Any Data the server sends is
                    // dropped here.
                    return new BusinessResult(true, br.Message);

                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is UpUnionSaleMasterTmp.
                Log4NetService.NotesToFile("UpUnionSaleMasterTmp:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 并台锁定
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            // Locks or unlocks tables for a merge, using the same request shape as TableLock but
            // the tableLockByUnion route.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The same TableLockParmDto and the same "tableLockParm" key as TableLock.
                Models.DtoModels.WabApi.TableLockParmDto parmDto = new Models.DtoModels.WabApi.TableLockParmDto
                {
                    flag = flag,
                    tableMasterTmpDto = tableMaster
                };
                param.Add("tableLockParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableLockByUnion";

                if (showloading)
                {
                    // The caption is built in pieces. flag 0 gives "正在锁台餐台..." and any other value
                    // gives "正在解锁餐台...". As in TableLock, the flag only picks the text here, and
                    // the server acts on it.
                    var title = flag == 0 ? "锁台" : "解锁";
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在" + title + "餐台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Unlike TableLock, a successful reply here returns only the message and drops
                    // Data.
                    return new BusinessResult(true, br.Message);
                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableLockByUnion.
                Log4NetService.NotesToFile("TableLockByUnion:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取可以下并的台位信息
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="masterTable"></param>
        /// <param name="isloading"></param>
        /// <returns></returns>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false)
        {
            // Lists, page by page, the tables that can be joined to masterTable.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Only tableid is read from masterTable. Area, code, page and page size are copied
                // as given, and the server filters and pages the list.
                Models.DtoModels.WabApi.GetCanUniTablesRequestDto parmDto = new Models.DtoModels.WabApi.GetCanUniTablesRequestDto
                {
                    areaid = areaid,
                    code = code,
                    page = page,
                    pagesize = pagesize,
                    tableid = masterTable.tableid
                };
                // The request DTO goes under "getCanUniTablesParmDto". GetCanAddTables sends the
                // same key and DTO to its own route.
                param.Add("getCanUniTablesParmDto", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getCanUniTables";

                // The flag is named isloading here and defaults to false, so the caption is
                // opt-in.
                if (isloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取可下并台位...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // br.Data is passed on without a typed parse. Callers receive Json.NET's token
                    // form of the list and must convert it themselves.
                    return new BusinessResult(true, "", br.Data);
                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is GetCanUniTables.
                Log4NetService.NotesToFile("GetCanUniTables:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 台位下并
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="unionList"></param>
        /// <param name="cancelList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            // Sends in one request the tables to merge into tableid and the tables to drop from
            // it.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // unionList and cancelList travel together, so the server receives the joins and
                // the removals at the same moment. Either list may be null and is then serialised
                // as null.
                Models.DtoModels.WabApi.TableUnionRequestDto parmDto = new Models.DtoModels.WabApi.TableUnionRequestDto
                {
                    tableid = tableid,
                    unionList = unionList,
                    cancelList = cancelList
                };
                param.Add("tableUnionParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableUnion";

                // The caption is shown by default.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在下并台...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Success returns only the message.
                    return new BusinessResult(true, br.Message);
                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableUnion.
                Log4NetService.NotesToFile("TableUnion:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 台位打包
        /// </summary>
        /// <param name="table"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            // Posts one table to the tableDaTai route and reports only success or failure plus the
            // message.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The table is serialised under "tableMasterTmpDto".
                param.Add("tableMasterTmpDto", JsonConvert.SerializeObject(table));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableDaTai";

                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在餐台打包...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Success returns the server's message without Data.
                    return new BusinessResult(true, br.Message);
                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableDaTai.
                Log4NetService.NotesToFile("TableDaTai:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        /// <summary>
        /// 开台并落单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="tablestatus"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool showloading = true)
        {
            // Opens a table and places its dish lines in one request, so there is no separate open
            // call followed by an order call.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The table, the dish lines and the EnumTableStatus value are bundled in
                // TableOpenFullOrderDishesDto under "tableOpeFullOrderDishesParm". The enum goes
                // inside the DTO, not as a separate form field.
                Models.DtoModels.WabApi.TableOpenFullOrderDishesDto parmDto = new Models.DtoModels.WabApi.TableOpenFullOrderDishesDto
                {
                    tableMaster = tableMaster,
                    detailList = detailList,
                    tablestatus = tablestatus
                };
                param.Add("tableOpeFullOrderDishesParm", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/tableOpeFullOrderDishes";

                // The caption describes opening the table and placing the order.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在开台并落单...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Unlike TableOpeFull, this method writes nothing back into tableMaster and
                    // returns no Data, only the message.
                    return new BusinessResult(true, br.Message);
                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is TableOpeFullOrderDishes.
                Log4NetService.NotesToFile("TableOpeFullOrderDishes:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取可以加台的台位信息
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="masterTable"></param>
        /// <param name="isloading"></param>
        /// <returns></returns>
        public BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false)
        {
            // Lists, page by page, the tables that can be added to masterTable. It works exactly
            // like GetCanUniTables apart from the route and the caption.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The GetCanUniTablesRequestDto shape is reused, and again only
                // masterTable.tableid is taken from the table object.
                Models.DtoModels.WabApi.GetCanUniTablesRequestDto parmDto = new Models.DtoModels.WabApi.GetCanUniTablesRequestDto
                {
                    areaid = areaid,
                    code = code,
                    page = page,
                    pagesize = pagesize,
                    tableid = masterTable.tableid
                };
                // The key name matches GetCanUniTables. The server tells the two apart only by the
                // getCanAddTables route.
                param.Add("getCanUniTablesParmDto", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getCanAddTables";

                // isloading defaults to false, so the caption is opt-in.
                if (isloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取可加台位...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The raw Data token is passed through untyped, with an empty message.
                    return new BusinessResult(true, "", br.Data);
                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is GetCanAddTables.
                Log4NetService.NotesToFile("GetCanAddTables:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        /// <summary>
        /// 厨显出餐
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="unionFlag"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag = false, bool showloading = true)
        {
            // Records dishes served from the kitchen display for a table. unionFlag marks whether
            // the table is handled as a merged group.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // This is the only caller here that sets unionFlag in UpSaleMasterTmpParmDto. The
                // other users of that DTO leave it at its default.
                Models.DtoModels.WabApi.UpSaleMasterTmpParmDto parmDto = new Models.DtoModels.WabApi.UpSaleMasterTmpParmDto
                {
                    detailList = detailList,
                    tableMaster = tableMaster,
                    unionFlag=unionFlag
                };
                param.Add("upSaleMasterTmpParmDto", JsonConvert.SerializeObject(parmDto));
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/saveProduct";

                // The serving caption is shown by default.
                if (showloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在出餐...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                var br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // The server's message and Data are passed straight through.
                    return new BusinessResult(true, br.Message,br.Data);

                }
                else
                {
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is SaveProduct.
                Log4NetService.NotesToFile("SaveProduct:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        /// <summary>
        /// 获取出餐列表数据
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="unionFlag"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetSaveProductList(tableMasterTmpDto tableMasterTmpDto, bool unionFlag = false, bool showLoading = false)
        {
            // Fetches the serving list for a table and returns it in the same trimmed
            // UpSaleMasterTmpParmDto form as GetTableDetailList.
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The table goes under the key "tableMaster", not the "tableMasterTmpDto" key used
                // by the other single-table calls.
                param.Add("tableMaster", JsonConvert.SerializeObject(tableMasterTmpDto));
                // The flag is written as lowercase "true" or "false" by hand, because
                // bool.ToString would give "True" or "False".
                param.Add("unionFlag", unionFlag?"true":"false");
                string result = "";
                string url = HostCommBusiness.LocalHostServerURL + "/api/Table/getSaveProductList";

                // The caption describes loading serving-order data.
                if (showLoading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, param, "正在获取出品单数据...", 10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, param, 10);
                }
                // An empty reply is a failure.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "WebApi接口未返回数据!");
                }
                BusinessResult br = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (br.Success)
                {
                    // Data is parsed a second time into UpSaleMasterTmpParmDto. If resp is null,
                    // the success result below carries null for both members.
                    var resp = JsonConvert.DeserializeObject<Models.DtoModels.WabApi.UpSaleMasterTmpParmDto>(br.Data.ToString());
                    // Only tableMaster and detailList are copied into the returned DTO, matching
                    // GetTableDetailList, so callers can handle both replies the same way.
                    return new BusinessResult(true, "", new Models.DtoModels.WabApi.UpSaleMasterTmpParmDto { tableMaster = resp?.tableMaster, detailList = resp?.detailList });
                }
                else
                {
                    // The server's failure message is passed through unchanged.
                    return new BusinessResult(false, br.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix is GetSaveProductList, and the exception text is returned as the
                // failure message.
                Log4NetService.NotesToFile("GetSaveProductList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }
    }
}
