/*
 * Exposes HTTP POST endpoints under api/table for restaurant tables: listing tables and areas,
 * locking, opening, ordering, changing, merging, sharing and clearing tables, and holding bills
 * over. Every action has the same shape. It reads the body as a JObject and takes either the whole
 * body or one named property of it. It deserializes that with Json.NET into a DTO, passes the
 * DTO's fields to one of the business objects held in the fields below, and returns the result
 * through Json. When an exception is thrown inside the try, such as for a missing property, a
 * failed conversion or a business-layer error, the action logs it under "Error" plus the action
 * name and returns a BusinessResult built with false and the exception message.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using Swashbuckle.Swagger.Annotations;

namespace BelvaVo.Controller
{
    /// <summary>
    ///     桌台管理
    /// </summary>
    [RoutePrefix("api/table")]
    public class TableController : ApiController
    {

        #region 桌台业务

        /// <summary>
        /// Business object for table master records, which most actions here call. Each field is
        /// created in its initializer, so every controller instance gets its own set, and Web API's
        /// default activator builds a controller for each request.
        /// </summary>
        private readonly ITableMasterTmpBusiness _tableMasterTmpBll = new TableMasterTmpBusiness();
        /// <summary>
        /// Called only by GetTableDetailList, to fetch one table's detail lines.
        /// </summary>
        private readonly IHostTableDetailTmpBusiness _hostTableDetailTmp = new HostTableDetailTmpBusiness();
        /// <summary>
        /// Serves the two bill hold-over actions, GetTableSalePayFornowList and InsertPayawyFornow.
        /// </summary>
        private readonly ITablePayTmpBusiness _tablePayTmp = new TablePayTmpBusiness();
        /// <summary>
        /// Called only by GetUnionALLDetailList, for the dish list across merged tables.
        /// </summary>
        private readonly ITableDetailTmpBusiness _tableDetailTmpBusiness = new TableDetailTmpBusiness();
        /// <summary>
        /// 获取桌台列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerOperation(null)]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(GetTableInfoListParmDto))]
        [Route("GetTableInfoList")]
        public IHttpActionResult GetTableInfoList([FromBody] JObject requestData)
        {
            // The whole body is the parameter object, not a wrapped property, so clients post the
            // fields of GetTableInfoListParmDto at the top level of the JSON.
            try
            {
                // requestData.ToString() turns the JObject back into text so that Json.NET can
                // bind it to the DTO. If the body is empty, requestData is null, this line throws,
                // and the catch returns the failure result.
                var dto = JsonConvert.DeserializeObject<GetTableInfoListParmDto>(requestData.ToString());
                // The business method takes these values by position: area id, code, page size,
                // page number, then table status, with page size before page number.
                var o = _tableMasterTmpBll.GetMasterTableList(dto.areaid, dto.code, dto.pagesize, dto.page, dto.tablestatus);
                // Json serializes whatever the business layer returned. The Swagger attributes
                // above only shape the generated documentation and do not change this payload.
                return Json(o);
            }
            catch (Exception ex)
            {
                // The literal prefix is joined to the message with no separator, for example
                // "ErrorGetTableInfoList" followed directly by the message text. Only the message
                // is written, not the stack trace.
                Log4NetService.NotesToFile("ErrorGetTableInfoList" + ex.Message);
                // Failure replies carry false and the raw exception message, so the client sees
                // the same text that was logged.
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 查询当前包间/区域编号下的下属桌台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(QueryTableAreaListParmDto))]
        [Route("QueryTableAreaList")]
        public IHttpActionResult QueryTableAreaList([FromBody] JObject requestData)
        {
            // Like GetTableInfoList, this action reads its parameters from the top level of the
            // body, not from a named property.
            try
            {
                var dto = JsonConvert.DeserializeObject<QueryTableAreaListParmDto>(requestData.ToString());
                // Ten DTO fields are passed by position without change. How is_page,
                // infototalflag, field and type shape the query is left to the business method.
                var o = _tableMasterTmpBll.QueryTableAreaList(dto.sid, dto.spid, dto.is_page, dto.page, dto.pagesize, dto.stopflag, dto.name, dto.infototalflag, dto.field, dto.type);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorQueryTableAreaList" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 获取指定桌台详细
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerOperation(null)]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("GetTableDetailList")]
        public IHttpActionResult GetTableDetailList([FromBody] JObject requestData)
        {
            try
            {
                // The table comes from the "tmpDto" property. The JObject indexer matches names
                // exactly, so if the key is absent or spelled differently it returns null,
                // ToString throws, and the catch reports the failure.
                var dto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tmpDto"].ToString());
                // The second argument is fixed at false by this endpoint, and clients cannot
                // change it.
                var o = _hostTableDetailTmp.GetDetailList(dto, false);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorGetTableDetailList" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 验证桌台是否被锁
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerOperation(null)]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("GetTableLockStatus")]
        public IHttpActionResult GetTableLockStatus([FromBody] JObject requestData)
        {
            try
            {
                // This is a read-only check: the DTO under "tableMasterTmpDto" goes to
                // GetLockStatus and its answer is returned unchanged.
                var dto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                var o = _tableMasterTmpBll.GetLockStatus(dto);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorGetTableLockStatus" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 锁定、解锁桌台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(TableLockParmDto))]
        [Route("TableLock")]
        public IHttpActionResult TableLock([FromBody] JObject requestData)
        {
            try
            {
                // TableLockParmDto carries both the table and flag, so one route serves both
                // locking and unlocking. The value of flag decides which one TableLock performs.
                var dto = JsonConvert.DeserializeObject<TableLockParmDto>(requestData["dto"].ToString());
                var o = _tableMasterTmpBll.TableLock(dto.tableMasterTmpDto, dto.flag);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableLock" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableOpeFull")]
        public IHttpActionResult TableOpeFull([FromBody] JObject requestData)
        {
            try
            {
                // The key here is "tableMasterTmpdto" with a lowercase d, unlike the
                // "tableMasterTmpDto" key used by GetTableLockStatus, TableClear and TableCancel.
                // Clients must send it exactly as written.
                var dto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpdto"].ToString());
                // machno is optional. When the property is absent, the value already inside the
                // DTO is kept.
                if (requestData["machno"] != null)
                {
                    // An explicit JSON null still passes the check above, because the indexer
                    // returns a null-typed token rather than null, and its ToString gives an empty
                    // string. If dto.tmp is null, this assignment throws and the catch reports it.
                    dto.tmp.machno = requestData["machno"].ToString();
                }
                // This endpoint fixes the second argument at true.
                var o = _tableMasterTmpBll.TableOpeFull(dto, true);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableOpeFull" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }
        /// <summary>
        /// 开台点单
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableOpeFullOrderDishes")]
        public IHttpActionResult TableOpeFullOrderDishes([FromBody] JObject requestData)
        {
            try
            {
                // TableOpenFullOrderDishesDto bundles the master, the detail lines and the target
                // status under "dto", so opening the table and ordering dishes go through a single
                // business call.
                var dto = JsonConvert.DeserializeObject<TableOpenFullOrderDishesDto>(requestData["dto"].ToString());
                var o = _tableMasterTmpBll.TableOpeFullOrderDishes(dto.tableMaster, dto.detailList, dto.tablestatus);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableOpeFullOrderDishes" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }
        /// <summary>
        /// 点菜
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(UpSaleMasterTmpParmDto))]
        [Route("UpSaleMasterTmp")]
        public IHttpActionResult UpSaleMasterTmp([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["dto"].ToString());
                // The master and detail list go to upSaleMasterTmp with the last argument fixed at
                // true. The same UpSaleMasterTmpParmDto type is reused by UpUnionSaleMasterTmp,
                // which reads different fields from it.
                var o = _tableMasterTmpBll.upSaleMasterTmp(dto.tableMaster, dto.detailList, true);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorUpSaleMasterTmp" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 清台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableClear")]
        public IHttpActionResult TableClear([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // TableClear and TableCancel both read their DTO from "tableMasterTmpDto" and pass
                // true. They differ only in which business method runs.
                var o = _tableMasterTmpBll.TableClear(dto, true);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableClear" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 取消桌台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableCancel")]
        public IHttpActionResult TableCancel([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMasterTmpDto"].ToString());
                // Same input and flag as TableClear, routed to TableCancel instead.
                var o = _tableMasterTmpBll.TableCancel(dto, true);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableCancel" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 获取账单转存列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetTableSalePayFornowList")]
        public IHttpActionResult GetTableSalePayFornowList([FromBody] JObject requestData)
        {
            try
            {
                // A missing "forbillno" becomes an empty string instead of raising an error.
                // GetSalePayFornowList then decides what an empty bill number returns.
                var forbillno = requestData["forbillno"] != null ? requestData["forbillno"].ToString() : "";
                var o = _tablePayTmp.GetSalePayFornowList(forbillno);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorGetTableSalePayFornowList" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 保存账单暂结信息
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(InsertPayawyFornowDto))]
        [Route("InsertPayawyFornow")]
        public IHttpActionResult InsertPayawyFornow([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<InsertPayawyFornowDto>(requestData["dto"].ToString());
                // The master, fornowid and paywaylist arrive together under "dto" and are handed
                // over in one call.
                var o = _tablePayTmp.InsertPayawyFornow(dto.master, dto.fornowid, dto.paywaylist);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorInsertPayawyFornow" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }
        /// <summary>
        /// 查询并台菜式清单
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("GetUnionALLDetailList")]
        public IHttpActionResult GetUnionALLDetailList([FromBody] JObject requestData)
        {
            try
            {
                // The master comes from the "tableMaster" property and goes to the detail business
                // object rather than the master one.
                var tableMaster = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["tableMaster"].ToString());
                var o = _tableDetailTmpBusiness.GetUnionALLDetailList(tableMaster);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorGetUnionALLDetailList" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 点餐
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("UpdateSaleMasterTmp")]
        public IHttpActionResult UpdateSaleMasterTmp([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["dto"].ToString());
                // UpdateSaleMasterTmp and TableChange read the same DTO shape from "dto",
                // masterTmpDto plus inTableDto. They differ only in the business method called.
                var o = _tableMasterTmpBll.updateSaleMasterTmp(dto.masterTmpDto, dto.inTableDto);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorUpdateSaleMasterTmp" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("TableChange")]
        public IHttpActionResult TableChange([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["dto"].ToString());
                // This action passes the same two fields as UpdateSaleMasterTmp, but to
                // TableChange.
                var o = _tableMasterTmpBll.TableChange(dto.masterTmpDto, dto.inTableDto);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableChange" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 设置待清台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("TableToBeClear")]
        public IHttpActionResult TableToBeClear([FromBody] JObject requestData)
        {
            try
            {
                // The JSON under "masterTmpDto" is bound to UpdateSaleMasterTmpDto, and then that
                // object's own masterTmpDto field is passed on. The client must therefore nest it,
                // as {"masterTmpDto": {"masterTmpDto": {...}}}. Any inTableDto sent alongside is
                // read but not used.
                var dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["masterTmpDto"].ToString());
                var o = _tableMasterTmpBll.TableToBeClear(dto.masterTmpDto);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableToBeClear" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 设置待到预结
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(UpdateSaleMasterTmpDto))]
        [Route("TableToBePrePaid")]
        public IHttpActionResult TableToBePrePaid([FromBody] JObject requestData)
        {
            try
            {
                // This uses the same nesting as TableToBeClear: the outer "masterTmpDto" property
                // must itself contain a masterTmpDto object.
                var dto = JsonConvert.DeserializeObject<UpdateSaleMasterTmpDto>(requestData["masterTmpDto"].ToString());
                var o = _tableMasterTmpBll.TableToBePrePaid(dto.masterTmpDto);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableToBePrePaid" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 并台点菜
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(UpSaleMasterTmpParmDto))]
        [Route("UpUnionSaleMasterTmp")]
        public IHttpActionResult UpUnionSaleMasterTmp([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["dto"].ToString());
                // dicUnionList is cast explicitly to List<Dictionary<object, object>>. If the
                // deserialized value has another runtime type, the cast throws and the catch
                // returns the failure message. The print data list is passed alongside the detail
                // lines.
                var o = _tableMasterTmpBll.upUnionSaleMasterTmp((List<Dictionary<object, object>>)dto.dicUnionList, dto.detailList, dto.prnDataTmpDtolist);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorUpUnionSaleMasterTmp" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        ///     锁定、解锁 并台 桌台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(TableLockParmDto))]
        [Route("TableLockByUnion")]
        public IHttpActionResult TableLockByUnion([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<TableLockParmDto>(requestData["dto"].ToString());
                // This takes the same TableLockParmDto and flag as TableLock, but routes them to
                // TableLockByUnion.
                var o = _tableMasterTmpBll.TableLockByUnion(dto.tableMasterTmpDto, dto.flag);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableLockByUnion" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 获取可并台列表
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(GetCanUniTablesRequestDto))]
        [Route("GetCanUniTables")]
        public IHttpActionResult GetCanUniTables([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<GetCanUniTablesRequestDto>(requestData["dto"].ToString());
                // The paging arguments come in the same order as in GetTableInfoList, with tableid
                // last where table status stood there.
                var o = _tableMasterTmpBll.GetCanUniTables(dto.areaid, dto.code, dto.pagesize, dto.page, dto.tableid);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorGetCanUniTables" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 拼台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(TableUnionRequestDto))]
        [Route("TableUnion")]
        public IHttpActionResult TableUnion([FromBody] JObject requestData)
        {
            try
            {
                var dto = JsonConvert.DeserializeObject<TableUnionRequestDto>(requestData["dto"].ToString());
                // unionList and cancelList travel together, so tables are added to and removed
                // from a merge in one call. The last argument is fixed at false by this endpoint.
                var o = _tableMasterTmpBll.TableUnion(dto.tableid, dto.unionList, dto.cancelList, false);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableUnion" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }


        /// <summary>
        /// 搭台
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [HttpPost]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, Type = typeof(tableMasterTmpDto))]
        [Route("TableDaTai")]
        public IHttpActionResult TableDaTai([FromBody] JObject requestData)
        {
            try
            {
                // The key here is "masterdto", all lowercase, which differs from the other keys in
                // this controller. The DTO is passed to TableDaTai with a fixed false.
                var dto = JsonConvert.DeserializeObject<tableMasterTmpDto>(requestData["masterdto"].ToString());
                var o = _tableMasterTmpBll.TableDaTai(dto, false);
                return Json(o);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ErrorTableDaTai" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }

        }
        #endregion
    }
}
