/*
 * Provides host sync calls: fetching the host time, where hosturl defaults to empty, and uploading
 * the log.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface ISyncClientWebApiBusiness
    {
        BusinessResult GetHostSyncTime(string hosturl = "");
        BusinessResult UploadLog();
    }
}
