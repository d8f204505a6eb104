/*
 * Forwards table and bill operations to HTTP endpoints under HostCommBusiness.LocalHostServerURL +
 * "/api/WabApi/". Each method packs its arguments into a string dictionary, in most cases as one
 * JSON-serialized DTO under a single key. It sends that dictionary through
 * HostOwinSynBusiness.OwinHttpRequestLoading or OwinHttpRequest, depending on a boolean flag. The
 * reply text is parsed as a BusinessResult envelope: a blank reply becomes a "通讯错误" failure, and a
 * server failure passes its Message through. On success, some methods bind Data to a typed DTO,
 * some return it untouched, and some drop it. The class keeps no fields, and every exception is
 * logged through Log4NetService and returned as a failed result, so callers check Success instead
 * of catching.
 */
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
namespace ComBusinessLayer.ClientWebApiBusiness
{
    /*
     桌台的web api 业务接口
         */
    public class TableClientWebApiBusiness : ITableClientWebApiBusiness
    {
        /// <summary>
        /// 获取总桌台列表
        /// </summary>
        /// <param name="areaid">区域ID 传null为查询所有区域</param>
        /// <param name="code">查询标志</param>
        /// <param name="pagesize">每页显示的条目</param>
        /// <param name="page">第几页</param>
        /// <param name="tablestatus">桌台状态 95全部 96可加菜 0未用餐 1用餐 2打单 3结账 99全部</param>
        /// <param name="isloading">GetMasterTableList需要loading界面,需要传进来本地请求</param>
        /// <returns></returns>
        public BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, int tablestatus = 99, bool isloading = false)
        {
            // Every step sits inside this try, including building the request and parsing the
            // reply, so any exception becomes a failed BusinessResult instead of reaching the
            // caller; each method below repeats this shape.
            try
            {
                // Unlike most methods here, the filters go out as five separate string entries
                // rather than one JSON body. The ints are turned into text, so page=2,
                // pagesize=20, tablestatus=99 travel as "2", "20" and "99", and a null areaid is
                // stored as a null value, which the dictionary allows.
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                dicPar.Add("areaid", areaid);
                dicPar.Add("code", code);
                dicPar.Add("page", page.ToString());
                dicPar.Add("pagesize", pagesize.ToString());
                dicPar.Add("tablestatus", tablestatus.ToString());
                string strResult = "";
                // The base URL is read on every call, so a change to
                // HostCommBusiness.LocalHostServerURL applies to the next request without
                // recreating this object.
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/GetMasterTableList";
                // The flag only chooses between the two request helpers; the loading variant takes
                // an extra label built from "Loading接口:" and the endpoint name, and both helpers
                // get the same final value 10.
                if (isloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:GetMasterTableList", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                // A null, empty or whitespace reply is reported as "通讯错误" before any parsing, so
                // the JSON step below only ever sees non-blank text.
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                // The reply is an envelope of the same BusinessResult type this method returns,
                // with Success, Message and Data filled in by the server.
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A successful envelope without Data counts as a failure here and returns
                    // "返回数据为空", whereas GetTableSalePayFornowList treats missing Data as success
                    // with a null list.
                    if (brModel.Data != null)
                    {
                        // Data is turned back into its string form and parsed again, which binds
                        // it to the concrete MasterTableListDto.
                        MasterTableListDto jModels = JsonConvert.DeserializeObject<MasterTableListDto>(brModel.Data.ToString());
                        // Only total, pages, tableMasterTmpList and tableStatusCountDto are copied
                        // into a fresh DTO; any other member the parsed object holds is not passed
                        // to the caller.
                        return new BusinessResult(true, "", new MasterTableListDto
                        {
                            total = jModels.total,
                            pages = jModels.pages,
                            tableMasterTmpList = jModels.tableMasterTmpList,
                            tableStatusCountDto = jModels.tableStatusCountDto,
                        });
                    }
                    else
                    {
                        return new BusinessResult(false, "返回数据为空");
                    }
                }
                else
                {
                    // A server-side failure keeps the server's Message, so the caller sees the
                    // remote reason text unchanged.
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                // The log line is prefixed with class and method name so entries from the many
                // near-identical methods in this class can be told apart.
                Log4NetService.NotesToFile("TableClientWebApiBusiness.GetMasterTableList:" + ex.Message);
                // The returned failure carries the exception message as its text, the same field a
                // server failure uses, so callers cannot tell a local exception from a remote
                // refusal by shape alone.
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取桌台详细列表
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetTableDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The whole table DTO is serialized to JSON and sent as one entry under
                // "tableMasterTmpDtoStr". GetTableLockStatus, TableOpeFull, TableClear,
                // TableCancel, GetUnionALLDetailList and TableDaTai use the same key.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(tableMasterTmpDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/GetTableDetailList";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:GetTableDetailList", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                // Same blank-reply rule as GetMasterTableList: nothing is parsed, and the caller
                // gets "通讯错误".
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // The reply Data is expected in the UpSaleMasterTmpParmDto shape, the type
                    // UpSaleMasterTmp and UpUnionSaleMasterTmp send as their request body, and it
                    // is bound through the same string round trip.
                    var jModels = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(brModel.Data.ToString());
                    // Only tableMaster and detailList are copied into the returned DTO, so other
                    // members of that type, such as dicUnionList or prnDataTmpDtolist, come back
                    // unset.
                    return new BusinessResult(true, "", new UpSaleMasterTmpParmDto
                    {
                        tableMaster = jModels.tableMaster,
                        detailList = jModels.detailList,
                    });
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix names GetTableDetailList, matching the endpoint, so failures from
                // this call can be searched by that name.
                Log4NetService.NotesToFile("TableClientWebApiBusiness.GetTableDetailList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取桌台是否被锁定
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetTableLockStatus(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The body is identical to GetTableDetailList; only the endpoint differs.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(tableMasterTmpDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/GetTableLockStatus";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:GetTableLockStatus", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                // Data is passed on exactly as parsed, without binding to any DTO, so the caller
                // must interpret or convert it. The server's success Message is replaced by an
                // empty string.
                if (brModel.Success == true)
                {
                    return new BusinessResult(true, "", brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.GetTableLockStatus:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 桌台锁定
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The flag and the table travel together in a TableLockParmDto serialized under
                // "tlParmStr"; TableLockByUnion builds the same body.
                TableLockParmDto tlparm = new TableLockParmDto
                {
                    flag = flag,
                    tableMasterTmpDto = tableMaster
                };
                dicPar.Add("tlParmStr", JsonConvert.SerializeObject(tlparm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableLock";
                // This method defaults showloading to true, so a caller that omits it goes through
                // the loading helper. Defaults differ from method to method in this class, so
                // check each signature.
                if (showloading)
                {
                    // The label suffix depends on flag: 0 gives "解锁" and any other value gives
                    // "锁台", so flag=1 produces "Loading接口:TableLock锁台". The flag itself is sent
                    // unchanged inside the body, and the label is its only local use.
                    string flagDes = flag == 0 ? "解锁" : "锁台";
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableLock" + flagDes + "", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // Unlike GetTableLockStatus, a success here keeps both the server's Message
                    // and its raw Data.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                // The catch only logs and wraps the message, so after a failure the lock state is
                // whatever the server last applied.
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableLock:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 桌台打开
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The table DTO is sent as JSON under "tableMasterTmpDtoStr", like the read calls
                // above.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(tableMasterTmpDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableOpeFull";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableOpeFull", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // When Data is null, tmp keeps whatever value it had before the call, and
                    // success is still reported.
                    if (brModel.Data != null)
                    {
                        // On success, Data is parsed into a t_sale_master_tmpDto and stored on the
                        // caller's own tableMasterTmpDto.tmp. The returned result carries no data,
                        // so callers read the opened bill from the object they passed in.
                        tableMasterTmpDto.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(brModel.Data.ToString());
                    }
                    // The server's Message is discarded here; only the success flag and the side
                    // effect on the argument reach the caller.
                    return new BusinessResult(true, "");
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableOpeFull:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 更新暂时账单和详情
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult UpSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {

            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The table master and its detail lines are wrapped in one UpSaleMasterTmpParmDto
                // and sent under "usmtParmStr". UpdateSaleMasterTmp, TableChange, TableToBeClear
                // and TableToBePrePaid use that key too, but with a different DTO type.
                UpSaleMasterTmpParmDto usmtParm = new UpSaleMasterTmpParmDto()
                {
                    detailList = detailList,
                    tableMaster = tableMaster
                };
                dicPar.Add("usmtParmStr", JsonConvert.SerializeObject(usmtParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/UpSaleMasterTmp";
                // showloading defaults to true here, so an update shows the loading variant unless
                // the caller passes false.
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:UpSaleMasterTmp", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success forwards the server's Message and raw Data untouched; any typing
                    // of Data is left to the caller.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.UpSaleMasterTmp:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        /// 清台
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult TableClear(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // Same single-key JSON body as the other single-table calls, sent to TableClear.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(tableMasterTmpDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableClear";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableClear", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                // On success both the server Message and any Data are dropped, so the caller only
                // learns that the clear went through.
                if (brModel.Success == true)
                {
                    return new BusinessResult(true, "");
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableClear:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult TableCancel(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // Same body as TableClear, sent to TableCancel.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(tableMasterTmpDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableCancel";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableCancel", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                // Same outcome shape as TableClear: a success yields an empty message and no data,
                // and a failure carries the server text.
                if (brModel.Success == true)
                {
                    return new BusinessResult(true, "");
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableCancel:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 获取多付列表
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetTableSalePayFornowList(string saleid, bool showLoading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // Only the sale id is sent, as a plain string entry rather than JSON, and a null
                // saleid is stored as a null value.
                dicPar.Add("saleid", saleid);
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/GetTableSalePayFornowList";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:GetTableSalePayFornowList", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // jModels starts as null and stays null when Data is missing, so a success
                    // result may carry a null list; callers must check for that as well as
                    // Success.
                    List<t_sale_payway_fornowDto> jModels = null;
                    if (brModel.Data != null)
                    {
                        // Data is parsed into a list of t_sale_payway_fornowDto; a JSON empty
                        // array gives an empty list rather than null.
                        jModels = JsonConvert.DeserializeObject<List<t_sale_payway_fornowDto>>(brModel.Data.ToString());
                    }
                    return new BusinessResult(true, "", jModels);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.GetTableSalePayFornowList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 插入一个多付信息
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The bill master, fornowid and the payway list are combined into one
                // InsertPayawyFornowDto sent under "ipfDtoStr".
                InsertPayawyFornowDto ipfDto = new InsertPayawyFornowDto()
                {
                    master = master,
                    fornowid = fornowid,
                    paywaylist = paywaylist
                };
                dicPar.Add("ipfDtoStr", JsonConvert.SerializeObject(ipfDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/InsertPayawyFornow";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:SetTableSalePayFornow", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success forwards the server's Message and raw Data, so any id or record
                    // the server returns for the inserted entry reaches the caller untyped.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.SetTableSalePayFornow:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 查找勾选的账单列表和菜品列表 合菜
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The selected tables go out as one JSON table DTO under "tableMasterTmpDtoStr",
                // the same body the single-table calls use.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(tableMasterTmpDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/GetUnionALLDetailList";
                if (showLoading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:GetUnionALLDetailList", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // Both lists start as null, so a null slot in the reply leaves the matching
                    // element of the result null instead of failing.
                    List<t_sale_master_tmpDto> master = null;
                    List<t_sale_detail_tmpDto> detail = null;
                    // This reply is read from ArrayData rather than Data. It is cast to object[]
                    // and read by position, index 0 for bill masters and index 1 for detail lines.
                    // A different type or fewer than two elements throws, and the call ends in the
                    // catch block as a failure.
                    var list = (object[])brModel.ArrayData;
                    if (list[0] != null)
                    {
                        // Each slot is turned back into text and parsed into a typed list. The
                        // slot is fetched again from brModel.ArrayData, which is the same array
                        // already held in list.
                        master = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(((object[])brModel.ArrayData)[0].ToString());
                    }
                    if (list[1] != null)
                    {
                        detail = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(((object[])brModel.ArrayData)[1].ToString());
                    }
                    // The two lists are packed into a new two-element object array in the same
                    // order, master first. The array is passed as the third constructor argument,
                    // the slot the other methods fill from brModel.Data, so callers index that
                    // rather than ArrayData.
                    return new BusinessResult(true, "", new Object[] { master, detail });
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.GetUnionALLDetailList:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 更新暂时账单页面
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <returns></returns>
        public BusinessResult UpdateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = false)
        {

            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The edited table and an optional second table go into one
                // UpdateSaleMasterTmpDto. inTableDto defaults to null, so callers that work on a
                // single table can omit it.
                UpdateSaleMasterTmpDto usmtParm = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = masterTmpDto,
                    inTableDto = inTableDto
                };
                dicPar.Add("usmtParmStr", JsonConvert.SerializeObject(usmtParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/UpdateSaleMasterTmp";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:UpdateSaleMasterTmp", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success forwards the server's Message and raw Data, as UpSaleMasterTmp
                    // does.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.UpdateSaleMasterTmp:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableChange(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto, bool showloading = false)
        {

            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // This builds the same body as UpdateSaleMasterTmp and differs only in endpoint
                // and label. Here inTableDto has no default, so every caller must supply an
                // argument, though null can still be passed and serialized.
                UpdateSaleMasterTmpDto usmtParm = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = masterTmpDto,
                    inTableDto = inTableDto
                };
                dicPar.Add("usmtParmStr", JsonConvert.SerializeObject(usmtParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableChange";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableChange", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // Message and raw Data are forwarded on success, so any result of the move
                    // reaches the caller untyped.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableChange:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        ///  点击待清台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {

            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // Only masterTmpDto is assigned; inTableDto is not set here, and the body still
                // goes under "usmtParmStr".
                UpdateSaleMasterTmpDto usmtParm = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = tableMaster
                };
                dicPar.Add("usmtParmStr", JsonConvert.SerializeObject(usmtParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableToBeClear";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableToBeClear", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success forwards the server's Message and raw Data.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableToBeClear:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        ///  待点击预结账
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true)
        {

            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The body is the same as TableToBeClear; only the endpoint and loading label
                // differ.
                UpdateSaleMasterTmpDto usmtParm = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = tableMaster
                };
                dicPar.Add("usmtParmStr", JsonConvert.SerializeObject(usmtParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableToBePrePaid";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableToBePrePaid", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // As with TableToBeClear, both Message and raw Data reach the caller on
                    // success.
                    return new BusinessResult(true, brModel.Message, brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableToBePrePaid:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 合桌更新暂时账单和详情
        /// </summary>
        /// <param name="dicList"></param>
        /// <param name="detailList"></param>
        /// <param name="prnDataTmpDtolist"></param> 退货打印传这个值
        /// <returns></returns>
        public BusinessResult UpUnionSaleMasterTmp(List<Dictionary<Object, Object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<UpUnionPrnDto> prnDataTmpDtolist = null, bool showloading = true)
        {

            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // dicList goes into dicUnionList, and detailList and prnDataTmpDtolist are
                // optional and default to null. The body is sent under "usParmStr", not the
                // "usmtParmStr" key UpSaleMasterTmp uses for the same DTO type.
                UpSaleMasterTmpParmDto usmtParm = new UpSaleMasterTmpParmDto()
                {
                    dicUnionList = dicList,
                    detailList = detailList,
                    prnDataTmpDtolist = prnDataTmpDtolist
                };
                dicPar.Add("usParmStr", JsonConvert.SerializeObject(usmtParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/UpUnionSaleMasterTmp";
                // The loading helper is used unless the caller passes false, matching
                // UpSaleMasterTmp's default.
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:UpUnionSaleMasterTmp", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success keeps the server's Message but drops any Data.
                    return new BusinessResult(true, brModel.Message);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.UpUnionSaleMasterTmp:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        /// 锁台合台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The TableLockParmDto body and the flag-dependent label are the same as in
                // TableLock, but the request goes to the TableLockByUnion endpoint.
                TableLockParmDto tlparm = new TableLockParmDto
                {
                    flag = flag,
                    tableMasterTmpDto = tableMaster
                };
                dicPar.Add("tlParmStr", JsonConvert.SerializeObject(tlparm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableLockByUnion";
                if (showloading)
                {
                    // Again flag 0 gives "解锁" and any other value "锁台"; for example, flag=0 yields
                    // "Loading接口:TableLockByUnion解锁".
                    string flagDes = flag == 0 ? "解锁" : "锁台";
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableLockByUnion" + flagDes + "", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // Unlike TableLock, a success here does not forward the server's Data, only
                    // its Message.
                    return new BusinessResult(true, brModel.Message);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableLockByUnion:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 查找非空台，可合的和被合的
        /// </summary>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // masterTable is dereferenced here, so a null argument throws inside the try and
                // comes back as a failed result; only its tableid is sent.
                GetCanUniTablesRequestDto requestDto = new GetCanUniTablesRequestDto
                {
                    areaid = areaid,
                    code = code,
                    page = page,
                    pagesize = pagesize,
                    tableid = masterTable.tableid
                };
                // Unlike GetMasterTableList, the paging and filter values travel together as one
                // JSON object under "rdtPramStr", so page and pagesize stay numbers inside that
                // JSON.
                dicPar.Add("rdtPramStr", JsonConvert.SerializeObject(requestDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/GetCanUniTables";
                if (isloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:GetCanUniTables", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // Data is returned raw with an empty message; no DTO binding is done, so the
                    // caller must convert the table list itself.
                    return new BusinessResult(true, "", brModel.Data);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.GetCanUniTables:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// 合台
        /// </summary>
        /// <param name="unionList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The target tableid and the two lists unionList and cancelList go into one
                // TableUnionRequestDto sent under "teRequestDtoStr"; null lists are serialized as
                // given.
                TableUnionRequestDto teRequestDto = new TableUnionRequestDto
                {
                    tableid = tableid,
                    unionList = unionList,
                    cancelList = cancelList,
                };
                dicPar.Add("teRequestDtoStr", JsonConvert.SerializeObject(teRequestDto));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableUnion";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:DaTaiTableUnion", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success keeps the server's Message and drops any Data.
                    return new BusinessResult(true, brModel.Message);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableUnion:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        /// 打台
        /// 更改未存在的台信息
        /// </summary>
        /// <param name="table"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // The table DTO goes under "tableMasterTmpDtoStr" like the single-table calls
                // above, but to the DaTaiUpTable endpoint; the log prefix in the catch uses that
                // endpoint name, not the method name.
                dicPar.Add("tableMasterTmpDtoStr", JsonConvert.SerializeObject(table));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/DaTaiUpTable";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:DaTaiUpTable", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // A success keeps the server's Message only; nothing from the reply is written
                    // back onto table.
                    return new BusinessResult(true, brModel.Message);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("TableClientWebApiBusiness.DaTaiUpTable:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }

        }

        /// <summary>
        /// 桌台打开+菜单下单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="tablestatus"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> dicPar = new Dictionary<string, string>();
                // Opening and ordering go out in one request body: a TableOpenFullOrderDishesDto
                // under "tofParmStr", holding the master, the detail lines and the EnumTableStatus
                // value.
                TableOpenFullOrderDishesDto tofParm = new TableOpenFullOrderDishesDto()
                {
                    tableMaster = tableMaster,
                    detailList = detailList,
                    tablestatus = tablestatus
                };
                dicPar.Add("tofParmStr", JsonConvert.SerializeObject(tofParm));
                string strResult = "";
                var serverUrl = HostCommBusiness.LocalHostServerURL + "/api/WabApi/TableOpeFullOrderDishes";
                if (showloading)
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequestLoading(serverUrl, dicPar, "Loading接口:TableOpeFullOrderDishes", 10);
                }
                else
                {
                    strResult = HostOwinSynBusiness.OwinHttpRequest(serverUrl, dicPar, 10);
                }
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    return new BusinessResult(false, "通讯错误");
                }
                var brModel = JsonConvert.DeserializeObject<BusinessResult>(strResult);
                if (brModel.Success == true)
                {
                    // Unlike TableOpeFull, nothing from the reply is written back onto
                    // tableMaster; only the server's Message comes back on success.
                    return new BusinessResult(true, brModel.Message);
                }
                else
                {
                    return new BusinessResult(false, brModel.Message);
                }
            }
            catch (Exception ex)
            {
                // The log prefix names TableOpeFullOrderDishes, matching the endpoint, and the
                // failure carries the exception message.
                Log4NetService.NotesToFile("TableClientWebApiBusiness.TableOpeFullOrderDishes:" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
    }
}
