/*
 * Lists, replaces and deletes product reminder entries for the main machine. Each action reads one
 * property of the JSON body, deserializes it into a DTO and passes it to _productWarnTmpBusiness.
 * The BusinessResult from the business object is returned unchanged as JSON. Any exception is
 * caught, logged with its message and returned as a failed BusinessResult, so the caller always
 * gets a JSON result rather than an HTTP error.
 */
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Results;

namespace BelvaVo.Controller
{
    //æ–°å¢æç¤ºåŠŸèƒ½æ¥å£
    [RoutePrefix("api/productwarn")]
    public class ProductWarnController : ApiController
    {
        /// <summary>
        /// Both business objects are created anew with every controller instance.
        /// </summary>
        IProductWarnTmpBusiness _productWarnTmpBusiness = new ProductWarnTmpBusiness();
        IHostProductWarnTmpBusiness _hostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();
        /// <summary>
        /// 1.2.8.1.	è·å–æç¤ºå“ç±»åˆ—è¡¨
        /// </summary>
        /// <param name="requestData">è¯·æ±‚æ•°æ®</param>
        /// <returns>æç¤ºå“ç±»åˆ—è¡¨</returns>
        [Route("GetProductWarnList"), HttpPost]
        public IHttpActionResult GetProductWarnList([FromBody] JObject requestData)
        {
            try
            {
                // If the property is absent, the JObject indexer gives null and ToString throws;
                // the catch below turns that into a failed result.
                warnfindListDto findData = JsonConvert.DeserializeObject<warnfindListDto>(requestData[ConstantStrings.StringLookup.Get(672)].ToString());
                BusinessResult aa = _productWarnTmpBusiness.GetMainMachProductWarnList(findData);
                return Json(aa);
            }
            catch (Exception E)
            {
                // Each action logs with a different looked-up prefix, so the log line shows which
                // action failed.
                SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(692) + E.Message);
                return Json(new BusinessResult(false, E.Message));
            }
        }
        /// <summary>
        /// 1.2.8.2.	æ›¿æ¢æç¤ºå“ç±»
        /// </summary>
        /// <param name="requestData">æç¤ºå“ç±»æ•°æ®</param>
        /// <returns>ä¿å­˜ç»“æœ</returns>
        [Route("ReplaceProductWarnList"), HttpPost]
        public IHttpActionResult ReplaceProductWarnList([FromBody] JObject requestData)
        {
            try
            {
                // Replace and Delete read the same property name into the same list type, so the
                // same body works for both; only the business call differs.
                List<t_productwarn_detail_tmpDto> model = JsonConvert.DeserializeObject<List<t_productwarn_detail_tmpDto>>(requestData[ConstantStrings.StringLookup.Get(748)].ToString());
                BusinessResult aa = _productWarnTmpBusiness.ReplaceMainMachProductWarnList(model);
                return Json(aa);
            }
            catch (Exception E)
            {
                SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(782) + E.Message);
                return Json(new BusinessResult(false, E.Message));
            }
        }
        /// <summary>
        /// 1.2.8.3.	åˆ é™¤æç¤ºå“ç±»åˆ—è¡¨
        /// </summary>
        /// <param name="requestData">åˆ é™¤æç¤ºå“ç±»çš„æ•°æ®</param>
        /// <returns>åˆ é™¤ç»“æœ</returns>
        [Route("DeleteProductWarnList"), HttpPost]
        public IHttpActionResult DeleteProductWarnList([FromBody] JObject requestData)
        {
            try
            {
                List<t_productwarn_detail_tmpDto> model = JsonConvert.DeserializeObject<List<t_productwarn_detail_tmpDto>>(requestData[ConstantStrings.StringLookup.Get(748)].ToString());
                // Whatever the business object reports, including a failure, is passed straight
                // back to the caller.
                BusinessResult aa = _productWarnTmpBusiness.DeleteMainMachProductWarnList(model);
                return Json(aa);
            }
            catch (Exception E)
            {
                SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(846) + E.Message);
                return Json(new BusinessResult(false, E.Message));
            }
        }
    }
}
