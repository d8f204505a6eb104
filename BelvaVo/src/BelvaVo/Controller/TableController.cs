/*
 * Serves the restaurant table workflow over HTTP POST under api/table. It covers listing tables
 * and areas, reading and locking a table, opening, saving, clearing and cancelling it, merging
 * tables, pending bills and remote ordering. Every action follows one pattern: take the raw JSON
 * body as a JObject, deserialize a DTO from the whole body or from one named property, pass its
 * fields to a business object held in a field, and return the BusinessResult as JSON using
 * _settings. Any exception, including a missing property or a malformed body, is caught and
 * written to the file log under a Chinese label. It is then returned as a failed BusinessResult
 * carrying the exception message, so callers see failures as JSON rather than as an HTTP error
 * status. TableChange alone does more after its business call: for takeout bills it gathers the
 * dishes through GetSaleDetailList and writes a print log through PrintService.
 */
using Models;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.global;

using SeviceLayer;
using Models.DtoModels;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Collections.Generic;
using System.Transactions;
using System.Web.Http;
using Models.DtoModels.WabApi;
using System.Web;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
namespace BelvaVo.Controller
{
    /// <summary>
    /// 餐台相关的WEB端口
    /// </summary>
    [RoutePrefix("api/table")]
    public class TableController : ApiController
    {
        /// <summary>
        /// The business objects are created in field initializers, so every controller instance
        /// builds its own set. Web API's default is one controller per request, so this class
        /// shares none of these instances between requests. Two of the detail objects have
        /// near-identical field names but different types. tableDetailTmpBussiness serves
        /// GetTableDetailList and GetSaleDetailTmpList. tableDetailBusiness serves
        /// GetUnionALLDetailList and GetSaveProductList. Check which field an action needs before
        /// changing it.
        /// </summary>
        private ITableMasterTmpBusiness tableMasterTmpBussiness = new TableMasterTmpBusiness();
        private IHostTableDetailTmpBusiness tableDetailTmpBussiness = new HostTableDetailTmpBusiness();
        private ITablePayTmpBusiness tablePayTmpBusiness = new TablePayTmpBusiness();
        private ITableDetailTmpBusiness tableDetailBusiness = new TableDetailTmpBusiness();
        /// <summary>
        /// Used only by the private GetSaleDetailList helper, which TableChange calls when it
        /// builds a print log.
        /// </summary>
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        /// <summary>
        /// Used only by TableChange, to record the move of a takeout bill in the print log.
        /// </summary>
        private IPrintService printServiceBussess = new PrintService();

        //序列化器参数
        private JsonSerializerSettings _settings = new JsonSerializerSettings()
        {
            DateFormatString = "yyyy-MM-dd'T'HH:mm:ss"
        };

        #region 餐台列表相关

        /// <summary>
        /// 获得餐台列表
        /// </summary>
        [SwaggerOperation(null)]
        [Route("GetTableInfoList")][HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(GetTableInfoListParmDto))]
        public IHttpActionResult GetTableInfoList([FromBody]JObject requestData)
        {
            // The try also covers deserialization. A body that does not match the DTO is therefore
            // reported as a failed BusinessResult with the Json.NET message, not as an HTTP 500.
            try
            {
                // Unlike most actions here, this reads the DTO from the whole body rather than
                // from a named property. The paging and filter fields sit at the top level of the
                // request.
                GetTableInfoListParmDto parm = JsonConvert.DeserializeObject<GetTableInfoListParmDto>(requestData.ToString());
                // A null, empty or whitespace-only status counts as no filter. For example, a
                // tablestatus of " " is replaced, so the list covers every table state.
                if (string.IsNullOrWhiteSpace(parm.tablestatus))
                {
                    parm.tablestatus = ClientVersionEnum.AllDeskStatus;
                }
                // All filter and paging values go to GetMasterTableList unchecked; any limits on
                // page or pagesize are up to the business layer.
                BusinessResult result = tableMasterTmpBussiness.GetMasterTableList(parm.areaid, parm.code, parm.pagesize, parm.page, parm.tablestatus,parm.pagetype);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace or the request, so the log line
                // shows what failed but not where.
                Log4NetService.NotesToFile("获得餐台列表错误：" + ex.Message);
                // This failure result is serialized without _settings. Any dates in it use
                // Json.NET's default format instead of yyyy-MM-dd'T'HH:mm:ss, which has
                // whole-second precision and no time zone suffix.
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 得到餐台区域列表
        /// </summary>
        [Route("QueryTableAreaList")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(QueryTableAreaListParmDto))]
        [HttpPost]
        public IHttpActionResult QueryTableAreaList([FromBody]JObject requestData)
        {
            try
            {
                // The whole body is the DTO here as well. Its fields are passed in order, and the
                // business method's parameter order must match this call.
                QueryTableAreaListParmDto parm = JsonConvert.DeserializeObject<QueryTableAreaListParmDto>(requestData.ToString());
                BusinessResult result = tableMasterTmpBussiness.QueryTableAreaList(parm.sid,
                    parm.spid, parm.is_page, parm.page, parm.pagesize, parm.stopflag, parm.name, parm.infototalflag, parm.field, parm.type);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("得到餐台区域列表错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        #endregion

        #region 餐台操作相关
        /// <summary>
        /// 得到餐台详情
        /// </summary>
        [HttpPost]
        [Route("GetTableDetailList")]
        [SwaggerOperation(null)]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        public IHttpActionResult GetTableDetailList([FromBody]JObject requestData)
        {
            try
            {
                // Reads the nested "tableMasterTmpDto" property. If it is missing, the indexer
                // returns null and ToString throws a NullReferenceException, which the catch turns
                // into a failed result.
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // The last argument is false here. GetSaleDetailTmpList also passes false to its
                // call on the same business object.
                BusinessResult result = tableDetailTmpBussiness.GetDetailList(parm, false);
                // Copies service amount, minimum amount and person count from the nested tmp
                // object onto the top-level fields. This runs after GetDetailList has already
                // produced the result. If tmp is null, the dereference throws and the whole call
                // reports failure even though the detail lookup succeeded.
                if (parm != null)
                {
                    parm.serviceamt = parm.tmp.serviceamt;
                    parm.lowamt = parm.tmp.lowamt;
                    parm.person = parm.tmp.personnum;
                }
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("得到餐台详情 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }



        /// <summary>
        /// 获得餐台的锁定状态
        /// </summary>
        [SwaggerOperation(null)]
        [HttpPost]
        [Route("GetTableLockStatus")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        public IHttpActionResult GetTableLockStatus([FromBody]JObject requestData)
        {
            try
            {
                // The same "tableMasterTmpDto" property convention as GetTableDetailList; only the
                // lock state is queried, nothing is changed.
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                BusinessResult result = tableMasterTmpBussiness.GetLockStatus(parm);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("餐台的锁定状态错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 锁定/解锁 餐台
        /// </summary>
        [Route("TableLock")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(TableLockParmDto))]
        [HttpPost]
        public IHttpActionResult TableLock([FromBody]JObject requestData)
        {
            try
            {
                // Here the "master" property holds a TableLockParmDto that wraps the table
                // together with a flag. The flag decides between locking and unlocking and is
                // passed through unchanged.
                TableLockParmDto parm = JsonConvert.DeserializeObject<TableLockParmDto>(requestData["master"].ToString());
                BusinessResult result = tableMasterTmpBussiness.TableLock(parm.tableMasterTmpDto, parm.flag);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("锁定/解锁餐台 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 开台
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        [HttpPost]
        [Route("TableOpeFull")]
        public IHttpActionResult TableOpeFull([FromBody]JObject requestData)
        {
            try
            {
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // The business layer reads billtype from the top-level field, while clients send
                // it inside tmp. The value is lifted up before the table is opened;
                // UpSaleMasterTmp and CancelReturnList do the same.
                parm.billtype = parm.tmp.billtype;
                // The machine number is optional and lives beside the DTO, not inside it. When
                // present it overrides whatever tmp.machno the client put in the DTO. A property
                // sent as JSON null is not C# null here: Json.NET returns a null-typed JValue
                // whose ToString is an empty string, so machno becomes "".
                if (requestData["machno"] != null)
                {
                    parm.tmp.machno = requestData["machno"].ToString();
                }
                // Passes true as the second argument. Most write actions here pass true;
                // TableUnion and TableDaTai pass false.
                BusinessResult result = tableMasterTmpBussiness.TableOpeFull(parm, true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("开台错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }




        /// <summary>
        /// 保存临时餐台数据 TableMaster_Tmp、TableDetail_Tmp
        /// </summary>
        [Route("UpSaleMasterTmp")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpSaleMasterTmpParmDto))]
        [HttpPost]
        public IHttpActionResult UpSaleMasterTmp([FromBody]JObject requestData)
        {
            try
            {
                // Reads the "parm" property, which carries the table header and its detail list
                // together.
                UpSaleMasterTmpParmDto parm = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["parm"].ToString());
                // Same billtype lift as TableOpeFull. If parm.tableMaster or its tmp is null, this
                // throws before anything is saved.
                parm.tableMaster.billtype = parm.tableMaster.tmp.billtype;

                // Serializes and logs the entire request, detail lines included, on every call.
                // Large orders therefore produce long log entries.
                Log4NetService.NotesToFile("数据" + JsonConvert.SerializeObject(parm));
                BusinessResult result = tableMasterTmpBussiness.upSaleMasterTmp(parm.tableMaster, parm.detailList,true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("保存临时餐台数据 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 款餐打印
        /// </summary>
        [HttpPost]
        [Route("KuiCanPrintTmp")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpSaleMasterTmpParmDto))]
        public IHttpActionResult KuiCanPrintTmp([FromBody]JObject requestData)
        {
            try
            {
                // Unlike UpSaleMasterTmp, billtype is not copied from tmp here. tableMaster
                // reaches KuiCanPrintTmp exactly as the client sent it.
                UpSaleMasterTmpParmDto parm = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["parm"].ToString());
                Log4NetService.NotesToFile("数据" + JsonConvert.SerializeObject(parm));
                BusinessResult result = tableMasterTmpBussiness.KuiCanPrintTmp(parm.tableMaster, parm.detailList, true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("款餐打印 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 清台操作
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        [HttpPost]
        [Route("TableClear")]
        public IHttpActionResult TableClear([FromBody]JObject requestData)
        {
            try
            {
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // The table DTO is passed as received, with true as the second argument. Any state
                // checks before clearing happen in the business layer.
                BusinessResult result = tableMasterTmpBussiness.TableClear(parm, true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("清台 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

 

        /// <summary>
        /// 撤销
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        [Route("TableCancel")]
        [HttpPost]
        public IHttpActionResult TableCancel([FromBody]JObject requestData)
        {
            try
            {
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // Same shape as TableClear but calls TableCancel, so clients must pick the route
                // that matches the operation they want.
                BusinessResult result = tableMasterTmpBussiness.TableCancel(parm,true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("撤销 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

 

        #endregion

        #region 结账相关

        /// <summary>
        /// 挂账未结明细
        /// </summary>
        [Route("GetTableSalePayFornowList")]
        [HttpPost]
        public IHttpActionResult GetTableSalePayFornowList([FromBody]JObject requestData)
        {
            try
            {
                // A missing "master" property becomes an empty string instead of an exception. The
                // business call still runs and decides what an empty bill id returns.
                string master = requestData["master"] != null ? requestData["master"].ToString() : "";
                BusinessResult result = tablePayTmpBusiness.GetSalePayFornowList(master);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("挂账未结 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 保存结账数据
        /// </summary>
        [Route("InsertPayawyFornow")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(InsertPayawyFornowDto))]
        [HttpPost]
        public IHttpActionResult InsertPayawyFornow([FromBody]JObject requestData)
        {
            try
            {
                InsertPayawyFornowDto parm = JsonConvert.DeserializeObject<InsertPayawyFornowDto>(requestData["parm"].ToString());
                // The bill, the pending-item id and the list of payment methods are passed
                // separately from one InsertPayawyFornowDto. ReturnFornow reuses this DTO but
                // ignores paywaylist.
                BusinessResult result = tablePayTmpBusiness.InsertPayawyFornow(parm.master, parm.fornowid, parm.paywaylist);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("保存结账数据 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// Returns the dishes for a table's merged bill, as the log label says, using
        /// tableDetailBusiness rather than tableDetailTmpBussiness.
        /// </summary>
        [Route("GetUnionALLDetailList")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        [HttpPost]
        public IHttpActionResult GetUnionALLDetailList([FromBody]JObject requestData)
        {
            try
            {
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                BusinessResult result = tableDetailBusiness.GetUnionALLDetailList(parm);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获得并台单所有菜品数据错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        #endregion


       

        #region 点菜相关

        /// <summary>
        /// 更新头信息
        /// </summary>
        [Route("UpdateSaleMasterTmp")]
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpdateSaleMasterTmpDto))]
        public IHttpActionResult UpdateSaleMasterTmp([FromBody]JObject requestData)
        {
            try
            {
                // UpdateSaleMasterTmpDto bundles the current table header (masterTmpDto) with a
                // second table (inTableDto). Several actions below use the same DTO, each reading
                // only the members it needs.
                UpdateSaleMasterTmpDto parm = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["parm"].ToString());
                BusinessResult result = tableMasterTmpBussiness.updateSaleMasterTmp(parm.masterTmpDto, parm.inTableDto);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新头信息 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 转台
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpdateSaleMasterTmpDto))]
        [Route("TableChange")]
        [HttpPost]
        public IHttpActionResult TableChange([FromBody]JObject requestData)
        {
            try
            {
                UpdateSaleMasterTmpDto parm = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["parm"].ToString());
                // The table move is done and its result fixed before any printing. Nothing in the
                // print block can change the result returned to the client.
                BusinessResult result = tableMasterTmpBussiness.TableChange(parm.masterTmpDto, parm.inTableDto);
                // This nested try isolates printing. A failure while building or saving the print
                // log is only logged, so a successful move is still reported as successful.
                try
                {
                    // Print logging happens only when the move succeeded and the bill type is 外卖
                    // or 外带. For any other bill type the move goes through with no print record.
                    // The condition short-circuits, so tmp is read only after a successful move.
                    if (result.Success && (parm.masterTmpDto.tmp.billtype == BillTypeEnum.外卖 || parm.masterTmpDto.tmp.billtype == BillTypeEnum.外带))
                    {
                        List<t_sale_detail_tmpDto> list = null;
                        //获得菜品列表
                        list = GetSaleDetailList(parm.masterTmpDto);
                        // The clone keeps parm.masterTmpDto unchanged while the print fields below
                        // are filled in. The log line after this block still reads the original
                        // bill type.
                        tableMasterTmpDto dto = parm.masterTmpDto.DeepClone();
                        // The new table comes from inTableDto and the old table from the clone's
                        // own code and name. For example, moving from table A1 to B2 sets
                        // tablecode A1 and newtablecode B2.
                        dto.tmp.newtablecode = parm.inTableDto.code;
                        dto.tmp.newtablename = parm.inTableDto.name;
                        dto.tmp.tablecode = dto.code;
                        dto.tmp.tablename = dto.name;
                        // This value is set only on the clone passed to SavePrintLog, together
                        // with the old and new table fields.
                        dto.tmp.prodchgflag = 6;
                        // Hands the prepared clone and dish list to the print service, with false
                        // as the third argument.
                        printServiceBussess.SavePrintLog(dto, list, false);
                    }
                    // Runs for every call that reaches it, whether the move succeeded or not. If
                    // tmp is null it throws, and the error is logged under the print label.
                    Log4NetService.NotesToFile("转台threForm2:" + parm.masterTmpDto.tmp.billtype.ToString());
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("转台打印 错误：" + ex.Message);
                }
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("转台 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 获得菜品列表
        /// </summary>
        /// <param name="dto"></param>
        private List<t_sale_detail_tmpDto> GetSaleDetailList(tableMasterTmpDto dto)
        {
            // Starts with an empty list, so every early return gives the caller a list rather than
            // null.
            List<t_sale_detail_tmpDto> list = new List<t_sale_detail_tmpDto>();
            BusinessResult result = saleDetailTmpBusiness.GetDetailList(dto, false);
            // A failed detail lookup is not an error here. The caller simply gets no dishes, and
            // TableChange then prints a log with an empty list.
            if (!result.Success)
            {
                return list;
            }
            if (result.Data == null)
            {
                return list;
            }
            // Data is expected to be an UpSaleMasterTmpParmDto. If it is another type, the as cast
            // yields null and reading detailList throws; in TableChange that is caught by the
            // print handler. A null detailList inside the DTO is returned as null.
            list = (result.Data as UpSaleMasterTmpParmDto).detailList;
            return list;

        }

        /// <summary>
        /// 解锁临时餐台数据
        /// </summary>
        [HttpPost]
        [Route("TableToBeClear")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpdateSaleMasterTmpDto))]
        public IHttpActionResult TableToBeClear([FromBody]JObject requestData)
        {
            try
            {
                UpdateSaleMasterTmpDto parm = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["parm"].ToString());
                // Only masterTmpDto from the shared UpdateSaleMasterTmpDto is used; inTableDto is
                // ignored.
                BusinessResult result = tableMasterTmpBussiness.TableToBeClear(parm.masterTmpDto);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("解锁临时餐台数据错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 预结账
        /// </summary>
        [HttpPost]
        [Route("TableToBePrePaid")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpdateSaleMasterTmpDto))]
        public IHttpActionResult TableToBePrePaid([FromBody]JObject requestData)
        {
            try
            {
                UpdateSaleMasterTmpDto parm = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["parm"].ToString());
                // Like TableToBeClear, only masterTmpDto is used. The pre-payment state change
                // itself is done in TableToBePrePaid.
                BusinessResult result = tableMasterTmpBussiness.TableToBePrePaid(parm.masterTmpDto);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("预结账 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        #endregion

        #region 并台相关

        /// <summary>
        /// 并台保存
        /// </summary>
        [Route("UpUnionSaleMasterTmp")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpSaleMasterTmpParmDto))]
        [HttpPost]
        public IHttpActionResult UpUnionSaleMasterTmp([FromBody]JObject requestData)
        {
            try
            {
                UpSaleMasterTmpParmDto parm = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["parm"].ToString());
                // Uses the merge map, the detail list and the print data list from the DTO;
                // tableMaster is not passed. The client must fill dicUnionList for a merge save.
                BusinessResult result = tableMasterTmpBussiness.upUnionSaleMasterTmp(parm.dicUnionList, parm.detailList,parm.prnDataTmpDtolist);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("并台保存 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 并台/解并台 餐台头档被锁定公共方法
        /// </summary>
        [Route("TableLockByUnion")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(TableLockParmDto))]
        [HttpPost]
        public IHttpActionResult TableLockByUnion([FromBody]JObject requestData)
        {
            try
            {
                TableLockParmDto parm = JsonConvert.DeserializeObject<TableLockParmDto>(requestData["master"].ToString());
                // Takes the same "master" and TableLockParmDto shape as TableLock but calls
                // TableLockByUnion, the lock used while merging or unmerging tables.
                BusinessResult result = tableMasterTmpBussiness.TableLockByUnion(parm.tableMasterTmpDto, parm.flag);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("并台/解并台 餐台头档被锁定公共方法 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }




        /// <summary>
        /// 获取可并台/解并台餐台列表
        /// </summary>
        [HttpPost]
        [Route("GetCanUniTables")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(GetCanUniTablesRequestDto))]
        public IHttpActionResult GetCanUniTables([FromBody]JObject requestData)
        {
            try
            {
                GetCanUniTablesRequestDto parm = JsonConvert.DeserializeObject<GetCanUniTablesRequestDto>(requestData["parm"].ToString());
                // tableid names the table the merge starts from; area, code and paging filter the
                // candidate list.
                BusinessResult result = tableMasterTmpBussiness.GetCanUniTables(parm.areaid, parm.code, parm.pagesize, parm.page,parm.tableid);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取可并台/解并台餐台列表 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 并台/解除并台
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(TableUnionRequestDto))]
        [Route("TableUnion")]
        [HttpPost]
        public IHttpActionResult TableUnion([FromBody]JObject requestData)
        {
            try
            {
                TableUnionRequestDto parm = JsonConvert.DeserializeObject<TableUnionRequestDto>(requestData["parm"].ToString());
                // The lists of tables to merge and to unmerge go in one call, so a single request
                // can do both. It passes false as the last argument, unlike the true used by
                // TableOpeFull and the saves.
                BusinessResult result = tableMasterTmpBussiness.TableUnion(parm.tableid, parm.unionList, parm.cancelList, false);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("并台/解除并台 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }
        #endregion

        #region 远程点餐
        /// <summary>
        /// 远程 手机桌号大厅 锁定桌台
        /// </summary>
        [Route("TableDaTai")]
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        public IHttpActionResult TableDaTai([FromBody]JObject requestData)
        {
            try
            {
                // Here "master" holds a tableMasterTmpDto directly, not the TableLockParmDto
                // wrapper that TableLock reads from the same property name.
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["master"].ToString());
                BusinessResult result = tableMasterTmpBussiness.TableDaTai(parm, false);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("手机桌号大厅 锁定桌台错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }



        /// <summary>
        /// 远程开台
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        [Route("TableOpeFullOrderDishes")]
        [HttpPost]
        public IHttpActionResult TableOpeFullOrderDishes([FromBody]JObject requestData)
        {
            try
            {
                TableOpenFullOrderDishesDto parm = JsonConvert.DeserializeObject<TableOpenFullOrderDishesDto>(requestData["parm"].ToString());
                // TableOpenFullOrderDishesDto carries the header, the dishes and a table status
                // together, so the table is opened and the order placed in one business call.
                BusinessResult result = tableMasterTmpBussiness.TableOpeFullOrderDishes(parm.tableMaster,parm.detailList,parm.tablestatus, true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("远程开台 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }



        /// <summary>
        /// 获取可加单的远程桌台列表
        /// </summary>
        [Route("GetCanAddTables")]
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(GetCanUniTablesRequestDto))]
        public IHttpActionResult GetCanAddTables([FromBody]JObject requestData)
        {
            try
            {
                GetCanUniTablesRequestDto parm = JsonConvert.DeserializeObject<GetCanUniTablesRequestDto>(requestData["parm"].ToString());
                // Reuses GetCanUniTablesRequestDto and passes the same arguments as
                // GetCanUniTables, but asks GetCanAddTables for tables that can take added orders.
                BusinessResult result = tableMasterTmpBussiness.GetCanAddTables(parm.areaid, parm.code, parm.pagesize, parm.page,parm.tableid);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取可加单的远程桌台列表 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }



        /// <summary>
        /// 同步菜品数据
        /// </summary>
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpSaleMasterTmpParmDto))]
        [Route("SaveProduct")]
        [HttpPost]
        public IHttpActionResult SaveProduct([FromBody]JObject requestData)
        {
            try
            {
                UpSaleMasterTmpParmDto parm = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["parm"].ToString());
                // Like UpSaleMasterTmp, the whole request is logged before the save, detail list
                // included.
                Log4NetService.NotesToFile("参数：" + JsonConvert.SerializeObject(parm));
                // unionFlag comes from the DTO and marks whether the save applies to a merged
                // table bill.
                BusinessResult result = tableMasterTmpBussiness.SaveProduct(parm.tableMaster,parm.detailList,parm.unionFlag,true);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("同步菜品数据 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 获得点单菜品提交的列表
        /// </summary>
        [HttpPost]
        [Route("GetSaveProductList")]
        [SwaggerOperation(null)]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        public IHttpActionResult GetSaveProductList([FromBody]JObject requestData)
        {
            try
            {
                tableMasterTmpDto parm = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // Defaults to false when "unionFlag" is absent.
                bool refundflag=false;
                if (requestData["unionFlag"] != null)
                {
                    // Compares the token's text with "True", case-sensitively. A JSON boolean true
                    // gives "True" and sets the flag, while a JSON string "true" gives "true" and
                    // leaves it false.
                    refundflag = requestData["unionFlag"].ToString() == Boolean.TrueString;
                }
                // The flag read from unionFlag is passed as the second argument, and false as the
                // third.
                BusinessResult result = tableDetailBusiness.GetSaveProductList(parm, refundflag,false);
                // The same copy from tmp as in GetTableDetailList, done after the result is built;
                // a null tmp makes the call report failure.
                if (parm != null)
                {
                    parm.serviceamt = parm.tmp.serviceamt;
                    parm.lowamt = parm.tmp.lowamt;
                    parm.person = parm.tmp.personnum;
                }
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获得点单菜品提交的列表 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 获得流水单的菜品信息
        /// </summary>
        [Route("GetSaleDetailTmpList")]
        [HttpPost]
        [SwaggerOperation(null)]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(tableMasterTmpDto))]
        public IHttpActionResult GetSaleDetailTmpList([FromBody]JObject requestData)
        {
            try
            {
                string master = requestData["master"] != null ? requestData["master"].ToString() : "";
                // A missing "master" becomes an empty string, as in GetTableSalePayFornowList.
                BusinessResult result = tableDetailTmpBussiness.GetSaleDetailTmpList(master, false);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获得流水单的菜品信息 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 作废
        /// </summary>
        [HttpPost]
        [Route("ReturnFornow")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(InsertPayawyFornowDto))]
        public IHttpActionResult ReturnFornow([FromBody]JObject requestData)
        {
            try
            {
                InsertPayawyFornowDto parm = JsonConvert.DeserializeObject<InsertPayawyFornowDto>(requestData["parm"].ToString());
                // Only the bill and the pending-item id are used to void the entry; paywaylist in
                // the shared DTO is ignored.
                BusinessResult result = tablePayTmpBusiness.ReturnFornow(parm.master, parm.fornowid);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("作废 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 批量更新菜品数据
        /// </summary>
        [Route("BatchUpdateSaleTmpData")]
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpdateSaleMasterTmpDto))]
        public IHttpActionResult BatchUpdateSaleTmpData([FromBody]JObject requestData)
        {
            try
            {
                // This action alone reads the "requestdata" property instead of "parm". Sending
                // "parm" here makes the indexer return null and the call fail.
                UpdateSaleMasterTmpDto parm = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["requestdata"].ToString());
                // Only upSaleMasterTmpParmDtos is used, a list of header-plus-detail sets saved in
                // one business call.
                BusinessResult result = tableMasterTmpBussiness.BatchUpdateSaleTmpData(parm.upSaleMasterTmpParmDtos);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("批量更新菜品数据 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }



        /// <summary>
        /// 取消菜品退菜
        /// </summary>
        [HttpPost]
        [Route("CancelReturnList")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, type: typeof(UpSaleMasterTmpParmDto))]
        public IHttpActionResult CancelReturnList([FromBody]JObject requestData)
        {
            try
            {
                UpSaleMasterTmpParmDto parm = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["parm"].ToString());
                // The same billtype lift as UpSaleMasterTmp. The request is logged afterwards, so
                // the logged billtype is the top-level copy.
                parm.tableMaster.billtype = parm.tableMaster.tmp.billtype;
                Log4NetService.NotesToFile("数据" + JsonConvert.SerializeObject(parm));
                BusinessResult result = tableMasterTmpBussiness.CancelReturnList(parm.tableMaster, parm.detailList);
                return Json(result, _settings);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("取消菜品退菜 错误：" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        #endregion
    }
}
