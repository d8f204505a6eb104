/*
 * Adds reservation filters to the shared report query: a date type that defaults to "1", plus name
 * and mobile filters that default to empty strings. Each setter stores the value and then calls
 * the inherited RaisePropertyChanged with the property's own name. It does this even when the new
 * value equals the old one.
 */
using Models.ReportCenterModels.ReportQueryModels;

namespace Models.DtoModels
{
    public class ResevreReportQueryParameter : BaseReportQueryParameter
    {
        private string _datetype = "1";
        public string datetype
        {
            get { return _datetype; }
            set
            {
                _datetype = value;
                RaisePropertyChanged("datetype");
            }
        }

        private string _name = "";
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }

        private string _mobile = "";
        public string mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value;
                RaisePropertyChanged("mobile");
            }
        }
    }
}
