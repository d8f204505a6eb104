/*
 * Exposes the restaurant table operations as POST endpoints under "api/table", covering table and
 * area lists, lock status and locking, opening, dish entry, clearing, cancelling, payments, table
 * change, merging and bill printing. Every action takes the same path: it turns the JSON body, or
 * one named property of it, into a DTO, passes that DTO's fields to one of the business objects
 * held in the fields below, and returns the BusinessResult as JSON using the shared date settings.
 * Any exception is logged with the action name and returned as a BusinessResult built with false
 * and the exception message, so failures still reach the client as a JSON body rather than an HTTP
 * error status. TableChange also writes a print log after a successful change for two bill types,
 * using the private GetDetailList helper.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace BelvaVo.Controller
{
    /// <summary>
    /// Each Route below is joined to this prefix, so for example GetTableInfoList is served at
    /// "api/table/GetTableInfoList".
    /// </summary>
    [RoutePrefix("api/table")]
    public class TableController : ApiController
    {
        /// <summary>
        /// The business objects are created by field initializers rather than passed in, so each
        /// controller instance builds its own set; ASP.NET Web API creates a controller per request
        /// by default.
        /// </summary>
        ITableMasterTmpBusiness tableMasterTmpBusiness = new TableMasterTmpBusiness();
        IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();

        /// <summary>
        /// Used only by the two payment actions, GetTableSalePayFornowList and InsertPayawyFornow.
        /// </summary>
        ITablePayTmpBusiness tablePayTmpBusiness=new TablePayTmpBusiness();

        /// <summary>
        /// Used by GetUnionALLDetailList and GetSaveProductList.
        /// </summary>
        ITableDetailTmpBusiness tableDetailTmpBusiness=new TableDetailTmpBusiness();

        /// <summary>
        /// Used only by the GetDetailList helper, which TableChange calls while building its print
        /// log.
        /// </summary>
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        /// <summary>
        /// Used only by TableChange to record a print entry after a successful table change.
        /// </summary>
        IPrintService printService = new PrintService();
        /// <summary>
        /// Makes DateTime values in successful responses serialize as, for example, "2000-01-31
        /// 14:05:09"; the catch blocks call Json without these settings.
        /// </summary>
        JsonSerializerSettings settings = new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" };
        /// <summary>
        /// Returns a page of tables. Unlike most actions in this controller, it reads its
        /// parameters from the whole request body rather than from a named property inside it.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(GetTableInfoListParmDto))]
        [SwaggerOperation]
        [Route("GetTableInfoList")]
        [HttpPost]
        public IHttpActionResult GetTableInfoList([FromBody] JObject requestData)
        {
            try
            {
                // If the body is empty, requestData is null, and ToString throws a
                // NullReferenceException that the catch below turns into a failure result. The
                // same applies to every action here.
                GetTableInfoListParmDto getTableInfoListParmDto = JsonConvert.DeserializeObject<GetTableInfoListParmDto>(requestData.ToString());
                // A missing, empty or blank status is replaced with "0" before the query runs. For
                // example, {"tablestatus":"  "} reaches GetMasterTableList as "0".
                if (string.IsNullOrWhiteSpace(getTableInfoListParmDto.tablestatus))
                {
                    getTableInfoListParmDto.tablestatus = "0";
                }
                // The arguments are positional, and pagesize comes before page, so they must stay
                // in the order GetMasterTableList declares.
                BusinessResult response = tableMasterTmpBusiness.GetMasterTableList(getTableInfoListParmDto.areaid,
                    getTableInfoListParmDto.code,
                    getTableInfoListParmDto.pagesize,
                    getTableInfoListParmDto.page,
                    getTableInfoListParmDto.tablestatus,
                    getTableInfoListParmDto.pagetype);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                // Only the exception message is logged, not the stack trace. The same is true in
                // every catch block in this controller.
                Log4NetService.NotesToFile("GetTableInfoList错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 得到餐厅区域列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(QueryTableAreaListParmDto))]
        [Route("QueryTableAreaList")]
        [HttpPost]
        public IHttpActionResult QueryTableAreaList([FromBody] JObject requestData)
        {
            try
            {
                // As in GetTableInfoList, the whole body is the DTO, so the client sends the
                // fields at the top level without a wrapping property name.
                QueryTableAreaListParmDto queryTableAreaListParmDto = JsonConvert.DeserializeObject<QueryTableAreaListParmDto>(requestData.ToString());
                // Ten positional arguments are passed through unchanged. Paging, filtering and the
                // optional total-count and field selection are all left to QueryTableAreaList.
                BusinessResult response = tableMasterTmpBusiness.QueryTableAreaList(
                    queryTableAreaListParmDto.sid,
                    queryTableAreaListParmDto.spid,
                    queryTableAreaListParmDto.is_page,
                    queryTableAreaListParmDto.page,
                    queryTableAreaListParmDto.pagesize,
                    queryTableAreaListParmDto.stopflag,
                    queryTableAreaListParmDto.name,
                    queryTableAreaListParmDto.infototalflag,
                    queryTableAreaListParmDto.field,
                    queryTableAreaListParmDto.type);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("QueryTableAreaList错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 得到桌台明细
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerOperation]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("GetTableDetailList")]
        [HttpPost]
        public IHttpActionResult GetTableDetailList([FromBody] JObject requestData)
        {
            try
            {
                // The DTO is read from the "tableMasterTmpDto" property. If that property is
                // missing, the JObject indexer returns null and ToString throws, which ends in the
                // failure result.
                tableMasterTmpDto tableMasterTmpDto= JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // The detail query runs with its boolean argument set to false, and the JSON
                // response is built from its result.
                BusinessResult response = hostTableDetailTmpBusiness.GetDetailList(tableMasterTmpDto,false);
                if (tableMasterTmpDto != null)
                {
                    tableMasterTmpDto.serviceamt = tableMasterTmpDto.tmp.serviceamt;
                    tableMasterTmpDto.lowamt = tableMasterTmpDto.tmp.lowamt;
                    tableMasterTmpDto.person= tableMasterTmpDto.tmp.personnum;
                }
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetTableDetailList错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 得到桌台锁对象
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [SwaggerOperation]
        [Route("GetTableLockStatus")]
        [HttpPost]
        public IHttpActionResult GetTableLockStatus([FromBody] JObject requestData)
        {
            try
            {
                // Uses the same "tableMasterTmpDto" wrapper as GetTableDetailList.
                tableMasterTmpDto tableMasterTmpDto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // How the lock is looked up and what the result holds are decided entirely by
                // GetLockStatus.
                BusinessResult response = tableMasterTmpBusiness.GetLockStatus(tableMasterTmpDto);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetTableLockStatus错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 锁桌台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TableLockParmDto))]
        [Route("TableLock")]
        [HttpPost]
        public IHttpActionResult TableLock([FromBody] JObject requestData)
        {
            try
            {
                // The JObject indexer is case-sensitive, so the property must be spelled
                // "TableLockParmDto" with a capital T, unlike the "tableMasterTmpDto" key used by
                // other actions.
                TableLockParmDto tableLockParmDto = JsonConvert.DeserializeObject<TableLockParmDto>(requestData["TableLockParmDto"].ToString());
                // The flag is passed through unchanged; whether the table is locked or released is
                // decided by TableLock.
                BusinessResult response = tableMasterTmpBusiness.TableLock(tableLockParmDto.tableMasterTmpDto, tableLockParmDto.flag);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableLock错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 开台--多台合并的台的开台的时候。只能合并使用这个开台。
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableOpeFull")]
        [HttpPost]
        public IHttpActionResult TableOpeFull([FromBody] JObject requestData)
        {
            try
            {
                // The table DTO comes from "tableMasterTmpDto", while the optional "machno" is a
                // separate top-level property of the body.
                tableMasterTmpDto tableMasterTmpDto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // When "machno" is present, it overwrites tmp.machno. For example,
                // {"tableMasterTmpDto":{...},"machno":"3"} sets tmp.machno to "3". This requires
                // tmp to be non-null, or the resulting exception is caught below.
                if (requestData["machno"]!=null)
                {
                    tableMasterTmpDto.tmp.machno = requestData["machno"].ToString();
                }
                // Always passes true as the second argument; the client cannot change it.
                BusinessResult response = tableMasterTmpBusiness.TableOpeFull(tableMasterTmpDto, true);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableOpeFull错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 加菜
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpSaleMasterTmpParmDto))]
        [Route("UpSaleMasterTmp")]
        [HttpPost]
        public IHttpActionResult UpSaleMasterTmp([FromBody] JObject requestData)
        {
            try
            {
                // The deserialized DTO is written to the log in full as JSON before the business
                // call, so it is recorded even when that call fails.
                UpSaleMasterTmpParmDto dto = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["UpSaleMasterTmpParmDto"].ToString());
                Log4NetService.NotesToFile("GetData:" + Newtonsoft.Json.JsonConvert.SerializeObject( dto));
                // Only tableMaster and detailList are used from the DTO, together with a fixed
                // true.
                BusinessResult response = tableMasterTmpBusiness.upSaleMasterTmp(dto.tableMaster, dto.detailList, true);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpSaleMasterTmp错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 清台--完全清理收银端所有数据--服务员没有生成订单
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableClear")]
        [HttpPost]
        public IHttpActionResult TableClear([FromBody] JObject requestData)
        {
            try
            {
                // This action reads its DTO from a property named "TableClear", not
                // "tableMasterTmpDto", so the client must use that key.
                tableMasterTmpDto tableMasterTmpDto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["TableClear"].ToString());
                // The clearing is done entirely in TableClear, called with a fixed true.
                BusinessResult response = tableMasterTmpBusiness.TableClear(tableMasterTmpDto, true);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableClear错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 取消订单开台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableCancel")]
        [HttpPost]
        public IHttpActionResult TableCancel([FromBody] JObject requestData)
        {
            try
            {
                // Reads the same "tableMasterTmpDto" wrapper as the other single-table actions.
                tableMasterTmpDto tableMasterTmpDto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.TableCancel(tableMasterTmpDto, true);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableCancel错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 得到付款明细
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [Route("GetTableSalePayFornowList")]
        [HttpPost]
        public IHttpActionResult GetTableSalePayFornowList([FromBody] JObject requestData)
        {
            try
            {
                // "fornowid" is optional. When it is absent, an empty string is passed on, and
                // what that returns is decided by GetSalePayFornowList.
                var fornowid = requestData["fornowid"]!=null?requestData["fornowid"].ToString():"";
                BusinessResult response = tablePayTmpBusiness.GetSalePayFornowList(fornowid);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetTableSalePayFornowList错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 付款--付款不屏蔽台面菜式
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(InsertPayawyFornowDto))]
        [Route("InsertPayawyFornow")]
        [HttpPost]
        public IHttpActionResult InsertPayawyFornow([FromBody] JObject requestData)
        {
            try
            {
                // The wrapper property is "InsertPayawyFornowDto"; its master, fornowid and
                // paywaylist are passed in that order.
                InsertPayawyFornowDto insertPayawyFornowDto = JsonConvert.DeserializeObject<InsertPayawyFornowDto>(requestData["InsertPayawyFornowDto"].ToString());
                BusinessResult response = tablePayTmpBusiness.InsertPayawyFornow(insertPayawyFornowDto.master, insertPayawyFornowDto.fornowid, insertPayawyFornowDto.paywaylist);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("InsertPayawyFornow错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 得到5种菜的明细
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("GetUnionALLDetailList")]
        [HttpPost]
        public IHttpActionResult GetUnionALLDetailList([FromBody] JObject requestData)
        {
            try
            {
                // The detail lookup goes to tableDetailTmpBusiness rather than
                // hostTableDetailTmpBusiness, which GetTableDetailList uses.
                tableMasterTmpDto tableMasterTmpDto =JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                BusinessResult response = tableDetailTmpBusiness.GetUnionALLDetailList(tableMasterTmpDto);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetUnionALLDetailList错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }


        /// <summary>
        /// 赠出菜式--出单
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("UpdateSaleMasterTmp")]
        [HttpPost]
        public IHttpActionResult UpdateSaleMasterTmp([FromBody] JObject requestData)
        {
            try
            {
                // The DTO carries two tables: masterTmpDto, the current table and bill, and
                // inTableDto, the second table passed to the business method.
                UpdateSaleMasterTmpDto dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["UpdateSaleMasterTmpDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.updateSaleMasterTmp(dto.masterTmpDto, dto.inTableDto);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateSaleMasterTmp错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 转台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("TableChange")]
        [HttpPost]
        public IHttpActionResult TableChange([FromBody] JObject requestData)
        {
            try
            {
                // UpdateSaleMasterTmp, TableChange, TableToBeClear and TableToBePrePaid all read
                // the same "UpdateSaleMasterTmpDto" wrapper.
                UpdateSaleMasterTmpDto dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["UpdateSaleMasterTmpDto"].ToString());
                // The table change runs first. The print step below only reads its Success flag
                // and never changes the response.
                BusinessResult response = tableMasterTmpBusiness.TableChange(dto.masterTmpDto, dto.inTableDto);
                // This inner try means a failure while building or saving the print log is logged
                // as a print error and the change result is still returned. Only an exception from
                // the change itself reaches the outer catch.
                try
                {
           
                    // A print record is written only when the change succeeded and the bill type
                    // is 7 or 8; for every other type, only the bill type is logged.
                    if (response.Success && (dto.masterTmpDto.tmp.billtype==7|| dto.masterTmpDto.tmp.billtype==8))
                    {
                        List<t_sale_detail_tmpDto> saleDetailTmpDtos = null;
                        // The dish lines come from the original masterTmpDto. If the lookup fails
                        // or returns no data, the helper gives an empty list and the print record
                        // is still saved.
                        saleDetailTmpDtos = GetDetailList(dto.masterTmpDto);
                        // The print-specific fields below are set on the object returned by
                        // DeepClone, not on dto.masterTmpDto.
                        tableMasterTmpDto tableMasterTmp = dto.masterTmpDto.DeepClone<tableMasterTmpDto>();
                        // The destination table's code and name come from inTableDto, and the
                        // source table's come from the master's own code and name. For example,
                        // moving from table A1 to B2 gives tablecode "A1" and newtablecode "B2".
                        tableMasterTmp.tmp.newtablecode = dto.inTableDto.code;
                        tableMasterTmp.tmp.newtablename = dto.inTableDto.name;
                        tableMasterTmp.tmp.tablecode = tableMasterTmp.code;
                        tableMasterTmp.tmp.tablename = tableMasterTmp.name;

                    
                        // prodchgflag is always set to 6 for the record saved here.
                        tableMasterTmp.tmp.prodchgflag = 6;
                        printService.SavePrintLog(tableMasterTmp, saleDetailTmpDtos);
                    }

                    // Runs whenever the block above did not throw, including when the change
                    // failed, so the bill type is logged for every such call.
                    Log4NetService.NotesToFile("GetData:" +   dto.masterTmpDto.tmp.billtype.ToString());
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("TableChange打印错误：" + e.Message);
                }
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableChange错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// Collects the dish lines of a bill for TableChange's print log. It returns a new empty
        /// list when the query fails or returns no data. Otherwise it casts Data with "as" to
        /// UpSaleMasterTmpParmDto and returns that DTO's detailList. If Data is some other type,
        /// the cast yields null and reading detailList throws, which ends in TableChange's inner
        /// catch.
        /// </summary>
        List<t_sale_detail_tmpDto> GetDetailList(tableMasterTmpDto masterTmpDto)
        {
            List<t_sale_detail_tmpDto> detailList = new List<t_sale_detail_tmpDto>();

            // The query goes to saleDetailTmpBusiness with false as its second argument.
            var res = saleDetailTmpBusiness.GetDetailList(masterTmpDto,false);
            if (!res.Success)
            {
                return detailList;
            }
            if (res.Data == null)
            {
                return detailList;
            }
           
            detailList = (res.Data as UpSaleMasterTmpParmDto).detailList;
            return detailList;

        }


        /// <summary>
        /// 待清台 1024 转台 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("TableToBeClear")]
        [HttpPost]
        public IHttpActionResult TableToBeClear([FromBody] JObject requestData)
        {
            try
            {
                // Only masterTmpDto is used; inTableDto in the same wrapper is ignored here.
                UpdateSaleMasterTmpDto dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["UpdateSaleMasterTmpDto"].ToString());
                // How the table is marked as waiting to be cleared is decided by TableToBeClear.
                BusinessResult response = tableMasterTmpBusiness.TableToBeClear(dto.masterTmpDto);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableToBeClear错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 1024 预结 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("TableToBePrePaid")]
        [HttpPost]
        public IHttpActionResult TableToBePrePaid([FromBody] JObject requestData)
        {
            try
            {
                // As in TableToBeClear, only masterTmpDto from the wrapper is passed on.
                UpdateSaleMasterTmpDto dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["UpdateSaleMasterTmpDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.TableToBePrePaid(dto.masterTmpDto);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableToBePrePaid错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }


        /// <summary>
        /// 2047 保存订单 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpSaleMasterTmpParmDto))]
        [Route("UpUnionSaleMasterTmp")]
        [HttpPost]
        public IHttpActionResult UpUnionSaleMasterTmp([FromBody] JObject requestData)
        {
            try
            {
                // Reads the same "UpSaleMasterTmpParmDto" wrapper as UpSaleMasterTmp and
                // SaveProduct but uses different members: the union dictionary, the detail lines
                // and the print data list, not tableMaster.
                UpSaleMasterTmpParmDto dto = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["UpSaleMasterTmpParmDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.upUnionSaleMasterTmp
                    (dto.dicUnionList, dto.detailList,dto.prnDataTmpDtolist);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpUnionSaleMasterTmp错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 2052 合台时锁台/2053 锁台 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TableLockParmDto))]
        [Route("TableLockByUnion")]
        [HttpPost]
        public IHttpActionResult TableLockByUnion([FromBody] JObject requestData)
        {
            try
            {
                // Uses the same "TableLockParmDto" body as TableLock but calls the union variant
                // of the lock.
                TableLockParmDto tableLockParmDto = JsonConvert.DeserializeObject<TableLockParmDto>(requestData["TableLockParmDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.TableLockByUnion(tableLockParmDto.tableMasterTmpDto, tableLockParmDto.flag);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableLockByUnion错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }


        /// <summary>
        /// 2050 台面调整-合并选台使用  2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(GetCanUniTablesRequestDto))]
        [Route("GetCanUniTables")]
        [HttpPost]
        public IHttpActionResult GetCanUniTables([FromBody] JObject requestData)
        {
            try
            {
                // Only areaid, code, pagesize, page and tableid are read from the DTO, in that
                // order.
                GetCanUniTablesRequestDto dto = JsonConvert.DeserializeObject<GetCanUniTablesRequestDto>(requestData["GetCanUniTablesRequestDto"].ToString());
                // tableid identifies the table the search is made for; which tables count as
                // candidates is decided by GetCanUniTables.
                BusinessResult response = tableMasterTmpBusiness.GetCanUniTables(dto.areaid,dto.code,dto.pagesize,dto.page,dto.tableid);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetCanUniTables错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 台桌合并 2048接口 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TableUnionRequestDto))]
        [Route("TableUnion")]
        [HttpPost]
        public IHttpActionResult TableUnion([FromBody] JObject requestData)
        {
            try
            {
                // tableid is the main table, unionList holds the tables to merge and cancelList
                // the merges to undo; the last argument is always false.
                TableUnionRequestDto dto = JsonConvert.DeserializeObject<TableUnionRequestDto>(requestData["TableUnionRequestDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.TableUnion(dto.tableid,dto.unionList, dto.cancelList,false);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableUnion错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 桌台打单 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableDaTai")]
        [HttpPost]
        public IHttpActionResult TableDaTai([FromBody] JObject requestData)
        {
            try
            {
                // Printing the table's bill is done by TableDaTai, called with a fixed false.
                tableMasterTmpDto tableMasterTmpDto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.TableDaTai(tableMasterTmpDto, false);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableDaTai错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 开台时点菜 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableOpeFullOrderDishes")]
        [HttpPost]
        public IHttpActionResult TableOpeFullOrderDishes([FromBody] JObject requestData)
        {
            try
            {
                // The wrapper property is "TableOpenFullOrderDishesDto", with "Open" spelled out,
                // although the route is "TableOpeFullOrderDishes".
                TableOpenFullOrderDishesDto dto = JsonConvert.DeserializeObject<TableOpenFullOrderDishesDto>(requestData["TableOpenFullOrderDishesDto"].ToString());
                // The table, its dish lines and the table status are handed over together, so
                // opening the table and ordering dishes happen in one business call.
                BusinessResult response = tableMasterTmpBusiness.TableOpeFullOrderDishes(dto.tableMaster,dto.detailList, dto.tablestatus);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("TableOpeFullOrderDishes错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 台桌合并(取消台面时)--查询台桌可合并台桌 2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(GetCanUniTablesRequestDto))]
        [Route("GetCanAddTables")]
        [HttpPost]
        public IHttpActionResult GetCanAddTables([FromBody] JObject requestData)
        {
            try
            {
                // Takes the same request DTO and parameter order as GetCanUniTables but calls
                // GetCanAddTables.
                GetCanUniTablesRequestDto dto = JsonConvert.DeserializeObject<GetCanUniTablesRequestDto>(requestData["GetCanUniTablesRequestDto"].ToString());
                BusinessResult response = tableMasterTmpBusiness.GetCanAddTables(dto.areaid, dto.code, dto.pagesize, dto.page, dto.tableid);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetCanAddTables错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }

        /// <summary>
        /// 加菜  2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(UpSaleMasterTmpParmDto))]
        [Route("SaveProduct")]
        [HttpPost]
        public IHttpActionResult SaveProduct([FromBody] JObject requestData)
        {
            try
            {
                // Like UpSaleMasterTmp, the whole DTO is logged before the call, but under the
                // "SaveProduct:" prefix.
                UpSaleMasterTmpParmDto dto = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["UpSaleMasterTmpParmDto"].ToString());
                Log4NetService.NotesToFile("SaveProduct:" + Newtonsoft.Json.JsonConvert.SerializeObject(dto));
                // Unlike UpSaleMasterTmp, this also passes unionFlag from the DTO; the last
                // argument is always true.
                BusinessResult response = tableMasterTmpBusiness.SaveProduct(dto.tableMaster, dto.detailList,dto.unionFlag, true);
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("SaveProduct错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
        /// <summary>
        /// 得到整单赠送和全单退菜的明细列表   2.0 新接口
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [SwaggerOperation]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("GetSaveProductList")]
        [HttpPost]
        public IHttpActionResult GetSaveProductList([FromBody] JObject requestData)
        {
            try
            {
                tableMasterTmpDto tableMasterTmpDto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // saleflag defaults to false when the property is absent.
                bool saleflag=false;
                // It becomes true only when the value's text equals "true", ignoring case. A JSON
                // true gives "True" and counts as true, while "1" or "yes" stays false.
                if(requestData["saleflag"]!=null)
                {
                    saleflag =string.Equals(requestData["saleflag"].ToString(), "true", StringComparison.OrdinalIgnoreCase)?true:false;
                }
                // Passes the table DTO, the parsed saleflag and a fixed false to
                // GetSaveProductList.
                BusinessResult response = tableDetailTmpBusiness.GetSaveProductList(tableMasterTmpDto, saleflag,false);
                if (tableMasterTmpDto != null)
                {
                    tableMasterTmpDto.serviceamt = tableMasterTmpDto.tmp.serviceamt;
                    tableMasterTmpDto.lowamt = tableMasterTmpDto.tmp.lowamt;
                    tableMasterTmpDto.person = tableMasterTmpDto.tmp.personnum;
                }
                return Json(response, settings);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetSaveProductList错误：" + e.Message);
                return Json(new BusinessResult(false, e.Message));
            }
        }
    }
}
