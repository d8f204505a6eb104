using SeviceLayer.HttpHelper.ErrHandle;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 日志上传接口
    /// </summary>
    public interface IUpLogBusiness
    {
        /// <summary>
        /// 上传日志文件
        /// </summary>
        /// <returns></returns>
        int UpLoadDBLogALL();
        /// <summary>
        /// 所有的数据
        /// </summary>
        /// <returns></returns>
        int UpLoadLogFile();
        /// <summary>
        /// 自动删除日志文件
        /// </summary>
        void AutoDeleteLogFile();
        /// <summary>
        /// 备份DB
        /// </summary>
        void BackupDB();
        /// <summary>
        /// 自动删除安装包
        /// </summary>
        void AutoDeleteHistoryPackage();
    }
}
