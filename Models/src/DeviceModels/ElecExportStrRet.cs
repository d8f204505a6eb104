/*
 * Carries the results of an export: a data string, a hot-key data string, a product comment
 * string, a DataTable and a success flag. Every property setter stores the value and then calls
 * the inherited RaisePropertyChanged with its own name, without comparing against the old value.
 */
using System.ComponentModel.DataAnnotations;
using System;
using System.Data;

namespace Models.DeviceModels
{
    [Serializable()]
    public class ElecExportStrRet: NotificationObject
    {
        /// <summary>
        /// 导出数据字符串
        /// </summary>
        private string _ExportStr = "";
        /// <summary>
        /// 导出数据字符串
        /// </summary>
        public string ExportStr
        {
            get { return _ExportStr; }
            // The string fields start as empty strings, so readers get "" rather than null until a
            // setter assigns something else.
            set { _ExportStr = value; RaisePropertyChanged("ExportStr"); }
        }
        /// <summary>
        /// 下载热键数据字符串
        /// </summary>
        private string _ExportHotKeyStr = "";
        /// <summary>
        /// 下载热键数据字符串
        /// </summary>
        public string ExportHotKeyStr
        {
            get { return _ExportHotKeyStr; }
            set { _ExportHotKeyStr = value; RaisePropertyChanged("ExportHotKeyStr"); }
        }
        /// <summary>
        /// 导出数据表
        /// </summary>
        private DataTable _ExportTable = new DataTable();
        /// <summary>
        /// 导出数据表
        /// </summary>
        public DataTable ExportTable
        {
            // The table starts as an empty instance, so readers can use it before any export. The
            // setter accepts any value, including null.
            get { return _ExportTable; }
            // Only replacing the whole table goes through here. Edits to rows or columns of the
            // current table raise no notification from this class.
            set { _ExportTable = value; RaisePropertyChanged("ExportTable"); }
        }
        /// <summary>
        /// 导出成功标记
        /// </summary>
        private bool _ExportSuccess;
        /// <summary>
        /// 导出成功标记
        /// </summary>
        public bool ExportSuccess
        {
            get { return _ExportSuccess; }
            // Defaults to false until a setter call.
            set { _ExportSuccess = value; RaisePropertyChanged("ExportSuccess"); }
        }
        /// <summary>
        /// 导出商品评论信息字符串
        /// </summary>
        private string _ExportProductCommentStr = "";
        /// <summary>
        /// 导出商品评论信息字符串
        /// </summary>
        public string ExportProductCommentStr
        {
            get { return _ExportProductCommentStr; }
            set { _ExportProductCommentStr = value; RaisePropertyChanged("ExportProductCommentStr"); }
        }
    }
}
