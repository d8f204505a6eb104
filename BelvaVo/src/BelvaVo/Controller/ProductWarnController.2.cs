/*
 * Exposes three POST endpoints under api/productwarn that fetch, add or change, and delete product
 * warning entries. Each handler takes one named property from the JSON body, turns it back into
 * text with ToString, and deserializes that text into a typed DTO. It then passes the DTO to
 * productWarnTmpBusiness and returns the BusinessResult as JSON. Any failure is logged with a
 * prefix for that endpoint and sent back as a failed BusinessResult instead of an HTTP error.
 */
using BelvaVo.Filter;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace BelvaVo.Controller
{
    [RoutePrefix("api/productwarn")]
    public class ProductWarnController : ApiController
    {
        /// <summary>
        /// Web API creates a new controller for each request by default, so each request gets its
        /// own business object.
        /// </summary>
        private IProductWarnTmpBusiness productWarnTmpBusiness = new ProductWarnTmpBusiness();
        private IHostProductWarnTmpBusiness hostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();

        /// <summary>
        /// 获取警告内容
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [Route("GetProductWarnList"), HttpPost]
        public IHttpActionResult GetProductWarnList([FromBody]JObject requestData)
        {
            try
            {
                // If the body lacks this key, the JObject indexer yields null and ToString throws;
                // the catch below reports that as a failed result.
                warnfindListDto requestObj = JsonConvert.DeserializeObject<warnfindListDto>(requestData[MainMachInfoDto.MainMachInfoDtoTag.MainMachInfo].ToString());
                BusinessResult result = productWarnTmpBusiness.GetMainMachProductWarnList(requestObj);
                return Json(result);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取警告内容" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }
        /// <summary>
        /// 新增更改警告内容
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [Route("ReplaceProductWarnList"), HttpPost]
        public IHttpActionResult ReplaceProductWarnList([FromBody]JObject requestData)
        {
            try
            {
                // The value under the list tag must be a JSON array; a single object fails
                // deserialization and lands in the catch.
                List<t_productwarn_detail_tmpDto> requestObj = JsonConvert.DeserializeObject<List<t_productwarn_detail_tmpDto>>(requestData[t_productwarn_detail_tmpDto.t_productwarn_detail_tmpDtoTag.GetList].ToString());
                BusinessResult result = productWarnTmpBusiness.ReplaceMainMachProductWarnList(requestObj);
                return Json(result);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("新增更改警告内容" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }

        /// <summary>
        /// 删除警告内容
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [Route("DeleteProductWarnList"), HttpPost]
        public IHttpActionResult DeleteProductWarnList([FromBody]JObject requestData)
        {
            try
            {
                // Uses the same key and DTO as the replace endpoint, so one payload shape serves
                // both and only the business call differs.
                List<t_productwarn_detail_tmpDto> requestObj = JsonConvert.DeserializeObject<List<t_productwarn_detail_tmpDto>>(requestData[t_productwarn_detail_tmpDto.t_productwarn_detail_tmpDtoTag.GetList].ToString());
                BusinessResult result = productWarnTmpBusiness.DeleteMainMachProductWarnList(requestObj);
                return Json(result);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("删除警告内容" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }
        }
    }
}
