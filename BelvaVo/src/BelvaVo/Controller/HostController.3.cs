/*
 * Serves the host's sync time: a POST to api/host/GetHostSyncTime reads it from the business
 * object and returns it as JSON inside a successful BusinessResult.
 */
namespace BelvaVo.Controller
{
    using ComBusinessLayer.IHostBusiness;
    using System.Net.Http;
    using System.Web.Http;
    using ComBusinessLayer.HostBusiness;
    using Models.DtoModels;


    [RoutePrefix("api/host")]
    public class HostController : ApiController
    {

        /// <summary>
        /// Created anew with each controller instance, and Web API creates a controller per
        /// request.
        /// </summary>
        ITableMasterTmpBusiness businessObject = new TableMasterTmpBusiness();

        #region - 获取服务器时间 -

        [HttpPost]
        [Route("GetHostSyncTime")]
        public IHttpActionResult GetHostSyncTime()
        {
            var syncTime = businessObject.GetSyncDateTime();
            return Json(new BusinessResult(true, "", syncTime));
        }

        #endregion
    }
}
