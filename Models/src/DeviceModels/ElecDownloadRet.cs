/*
 * Holds the outcome of a download as a returned message string and a success flag. Each property's
 * setter stores the value and then calls the inherited RaisePropertyChanged with that property's
 * own name.
 */
using System.ComponentModel.DataAnnotations;
using System;

namespace Models.DeviceModels
{
    /// <summary>
    /// 电子秤发送信息返回
    /// </summary>
    [Serializable()]
    public class ElecDownloadRet: NotificationObject
    {
        /// <summary>
        /// 返回信息字符串
        /// </summary>
        private string _DownloadRetStr = "";
        /// <summary>
        /// 返回信息字符串
        /// </summary>
        public string DownloadRetStr
        {
            get { return _DownloadRetStr; }
            // Notification is raised on every assignment, even when the value is unchanged. The
            // literal must be renamed along with the property.
            set { _DownloadRetStr = value; RaisePropertyChanged("DownloadRetStr"); }
        }
        /// <summary>
        /// 下载成功标记
        /// </summary>
        private bool _DownloadSuccess;
        /// <summary>
        /// 下载成功标记
        /// </summary>
        public bool DownloadSuccess
        {
            get { return _DownloadSuccess; }
            set { _DownloadSuccess = value; RaisePropertyChanged("DownloadSuccess"); }
        }
    }
}
