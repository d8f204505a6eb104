/*
 * Asks a host server for its last sync time and tells it to upload its log files. Both methods
 * post an empty form dictionary to a path under a host base URL through HostOwinSynBusiness. An
 * empty reply becomes a failure; otherwise the reply is read as a BusinessResult, whose Success
 * decides the returned result.
 */
using ComBusinessLayer.IClientWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.ClientWebApiBusiness
{
    public class SyncClientWebApiBusiness : ISyncClientWebApiBusiness
    {
        /// <summary>
        /// 主机上次同步时间
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetHostSyncTime(string hosturl = "")
        {
            try
            {
                Dictionary<string, string> postDictionary = new Dictionary<string, string>();
                string result = "";
                string url = "";
                // With no hosturl given, the configured local host is used. A given hosturl is
                // joined directly to the path, so it needs a trailing slash.
                if (string.IsNullOrWhiteSpace(hosturl))
                {
                   
                    url = HostBusiness.HostCommBusiness.LocalHostServerURL + "api/host/GetHostSyncTime";
                }
                else
                {
                    url = hosturl + "api/host/GetHostSyncTime";
                }
                result = HostOwinSynBusiness.OwinHttpRequest(url, postDictionary, 10);
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "返回值为空");
                }
                BusinessResult taskResult = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (taskResult.Success)
                {
                    // Unlike the other calls, Message and Data are passed through on success, so
                    // the caller receives the sync time value as the host sent it.
                    return new BusinessResult(true, taskResult.Message, taskResult.Data);
                }
                else
                    return new BusinessResult(false, taskResult.Message);
            }
            catch (Exception ex)
            {
                // The whole exception is logged as JSON, not just its message.
                Log4NetService.NotesToFile("获取本地主机上次同步信息方法异常：" + Newtonsoft.Json.JsonConvert.SerializeObject(ex));
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// There is no try/catch here, so request or parse exceptions reach the caller instead of
        /// becoming a failed result.
        /// </summary>
        public BusinessResult UploadLog()
        {
            Dictionary<string, string> postDictionary = new Dictionary<string, string>();
            string result = "";
            // The final argument is 30 here, against 10 in the other calls.
            result = HostOwinSynBusiness.OwinHttpRequest(HostBusiness.HostCommBusiness.LocalHostServerURL + "api/log/UploadLog", postDictionary, 30);
            if (string.IsNullOrWhiteSpace(result))
            {
                return new BusinessResult(false, "返回值为空");
            }
            BusinessResult taskResult = JsonConvert.DeserializeObject<BusinessResult>(result);
            if (taskResult.Success)
            {
                return new BusinessResult(true, "");
            }
            else
                return new BusinessResult(false, taskResult.Message);
        }
    }
}
