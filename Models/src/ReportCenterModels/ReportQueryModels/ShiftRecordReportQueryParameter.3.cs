/*
 * ShiftRecordReportQueryParameter adds machno and operid filters to BaseReportQueryParameter, each
 * setter storing its value and raising a notification with the property name.
 */
using System;

namespace Models.ReportCenterModels.ReportQueryModels
{
    /// <summary>
    /// 交班记录报表查询条件模型
    /// </summary>
    public class ShiftRecordReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// Neither field has an initializer, so both return null until set, unlike the report
        /// parameters that start with empty strings.
        /// </summary>
        private String _machno;
        private String _operid;

        /// <summary>
        /// 机台
        /// </summary>
        public String machno
        {
            get
            {
                return this._machno;
            }
            set
            {
                this._machno = value;
                RaisePropertyChanged("machno");
            }
        }

        /// <summary>
        /// 交班人
        /// </summary>
        public String operid
        {
            get
            {
                return this._operid;
            }
            set
            {
                this._operid = value;
                RaisePropertyChanged("operid");
            }
        }
    }
}
