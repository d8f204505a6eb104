/*
 * Declares one call that fetches the host's time; the host URL parameter is optional.
 */
using Models.DtoModels;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface ISyncClientWebApiBusiness
    {
        /// <summary>
        /// 获取主机时间
        /// </summary>
        /// <returns></returns>
        BusinessResult GetHostSyncTime(string hosturl = "");
    }
}
