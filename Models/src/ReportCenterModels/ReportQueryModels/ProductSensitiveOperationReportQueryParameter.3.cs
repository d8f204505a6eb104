/*
 * ProductSensitiveOperationReportQueryParameter extends BaseReportQueryParameter with three string
 * filters: datetype, opertypes and operid. Each setter stores its value and raises
 * RaisePropertyChanged with the property name.
 */
using System;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductSensitiveOperationReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// 营业日期
        /// </summary>
        public string datetype
        {
            get
            {
                return this._datetype;
            }
            set
            {
                this._datetype = value;
                RaisePropertyChanged("datetype");
            }
        }


        /// <summary>
        /// opertypes is one string, and this class does not split or check its contents.
        /// </summary>
        public string opertypes
        {
            get
            {
                return this._opertypes;
            }
            set
            {
                this._opertypes = value;
                RaisePropertyChanged("opertypes");
            }
        }

        public string operid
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

        /// <summary>
        /// All three filters start as empty strings, so a new instance gives empty filter values
        /// rather than null.
        /// </summary>
        private String _datetype = "";

        private String _opertypes = "";

        private String _operid = "";
    }
}
