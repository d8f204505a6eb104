/*
 * Exposes a POST endpoint under api/print that answers a print-log save request with a JSON reply,
 * and turns any exception into a logged, failed BusinessResult.
 */
using BelvaVo.Filter;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace BelvaVo.Controller
{
    [RoutePrefix("api/print")]
    public class PrintController : ApiController
    {
        private ITableMasterTmpBusiness tableMasterTmpBusiness = new TableMasterTmpBusiness();
        private IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        private ITablePayTmpBusiness tablePayTmpBusiness = new TablePayTmpBusiness();
        private ITableDetailTmpBusiness tableDetailTmpBusiness = new TableDetailTmpBusiness();


        /// <summary>
        /// 保存打印启动记录
        /// </summary>
        /// <param name="requestData"></param>
        /// <returns></returns>
        [Route("SavePrintLog"), HttpPost]
        public IHttpActionResult SavePrintLog([FromBody]JObject requestData)
        {
            try
            {
                // The request body is never read here, so every call serializes an empty JSON
                // array.
                List<t_print_logDto> result = new List<t_print_logDto>();
                return Json(result);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("保存打印启动记录" + ex.Message);
                // Exceptions do not escape the action: the client still gets a JSON reply, with
                // the message inside a BusinessResult whose success flag is false.
                return Json(new BusinessResult(false, ex.Message));
            }
        }
    }
}
