/*
 * Answers a POST with the host's sync time from the table-master business object, wrapped together
 * with the SID and SPID in a successful BusinessResult.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Web.Http;

namespace BelvaVo.Controller
{
    /// <summary>
    /// 主机与配置软件指令集
    /// </summary>
    [RoutePrefix("api/host")]
    public partial class HostController : ApiController
    {
        [HttpPost]
        [Route("GetHostSyncTime")]
        public IHttpActionResult GetHostSyncTime()
        {
            DateTime _dt = _tableMasterTmpBusiness.GetSyncDateTime();
            // The format keeps milliseconds on a 24-hour clock, so 2:05:09 PM plus 7 ms gives a
            // time part of 14:05:09.007.
            var data = new { sid = CommBusiness.SID, spid = CommBusiness.SPID, synctime = _dt.ToString("yyyy-MM-dd HH:mm:ss.fff")};
            return Json<BusinessResult>(new BusinessResult(true, "",data));
        }

        /// <summary>
        /// Each controller instance creates and holds its own business object.
        /// </summary>
        private ITableMasterTmpBusiness _tableMasterTmpBusiness = new TableMasterTmpBusiness();
    }
}
