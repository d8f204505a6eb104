/*
 * VipRoyaltyReportQueryParameter adds three string filters, opertype, typeid and saleid, to
 * BaseReportQueryParameter, and each setter stores its value and then raises RaisePropertyChanged
 * with the property name.
 */
using System;

namespace Models.ReportCenterModels.ReportQueryModels
{
    /// <summary>
    /// 会员提成报表 查询条件模型
    /// </summary>
    public class VipRoyaltyReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// 0-按流水小计 1-按会员类型
        /// </summary>
        public string opertype
        {
            get
            {
                return this._opertype;
            }
            // opertype is a string, and nothing here limits it to the two values named in its
            // summary.
            set
            {
                this._opertype = value;
                RaisePropertyChanged("opertype");
            }
        }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string typeid
        {
            get
            {
                return this._typeid;
            }
            set
            {
                this._typeid = value;
                RaisePropertyChanged("typeid");
            }
        }

        /// <summary>
        /// 会员交易流水号
        /// </summary>
        public string saleid
        {
            get
            {
                return this._saleid;
            }
            set
            {
                this._saleid = value;
                RaisePropertyChanged("saleid");
            }
        }

        /// <summary>
        /// opertype and typeid start as empty strings while saleid starts null, so a check for a
        /// missing value must handle both cases.
        /// </summary>
        private string _opertype = "";
        private string _typeid = "";
        private String _saleid;
    }
}
