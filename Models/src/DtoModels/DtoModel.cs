/*
 * Three data classes live here, all without logic. The first holds one member type record (会员类型表)
 * as private backing fields behind plain get/set properties. The second holds version details as
 * public fields. The third holds report query parameters, and each of its setters calls
 * RaisePropertyChanged so that listeners see the change. Unset int and decimal fields are 0 and
 * unset strings are null, except where the third class gives defaults.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// The Serializable attribute lets field-based runtime serializers write the private backing
    /// fields, so renaming a field changes the serialized shape even when the property name stays
    /// the same.
    /// </summary>
    [System.Serializable]
    public class t_vip_typeDto : BaseModel
    {
        //会员类型表
        private int _spid;
        private int _sid;
        private string _typeid;
        private string _code;
        private string _name;
        private int _prefetype;
        private int _discount;
        private int _birthdiscount;
        /// <summary>
        /// 生日积分比例
        /// </summary>
        private decimal _birthpointratio;
        private int _vipdaydiscount;
        /// <summary>
        /// 会员日积分比例
        /// </summary>
        private decimal _vipdaypointratio;
        private int _pointflag;
        private int _pointtype;
        private int _pointbase;
        private decimal _point;
        private decimal _salemoney;
        private decimal _beginpoint;
        private decimal _endpoint;
        private int _isvipmoney;
        private string _background_img;
        private string _privilege_remark;
        private int _validdays;
        private decimal _nowmoney;
        private int _usepointflag;
        private decimal _usepoints;
        private decimal _usepointtomoney;
        private decimal _salelimittype;
        private decimal _salelimitamt;
        private decimal _salelimitset;
        private int _isort;
        private decimal _capitalrate;
        private decimal _giverate;
        private int _stopflag;
        private int _rechargeflag;
        private int _rechargetype;
        private decimal _rechargepoint;
        private decimal _rechargeamt;
        private decimal _lowaddmoney;
        /// <summary>
        /// Each property reads or writes its field directly with no checks, so negative amounts,
        /// out-of-range flags and null strings are all stored as given.
        /// </summary>
        public int spid { get { return _spid; } set { _spid = value; } }
        public int sid { get { return _sid; } set { _sid = value; } }
        public string typeid { get { return _typeid; } set { _typeid = value; } }
        public string code { get { return _code; } set { _code = value; } }
        public string name { get { return _name; } set { _name = value; } }
        public int prefetype { get { return _prefetype; } set { _prefetype = value; } }
        public int discount { get { return _discount; } set { _discount = value; } }
        public int birthdiscount { get { return _birthdiscount; } set { _birthdiscount = value; } }
        public decimal birthpointratio { get { return _birthpointratio; } set { _birthpointratio = value; } }
        public int vipdaydiscount { get { return _vipdaydiscount; } set { _vipdaydiscount = value; } }
        public decimal vipdaypointratio { get { return _vipdaypointratio; } set { _vipdaypointratio = value; } }
        public int pointflag { get { return _pointflag; } set { _pointflag = value; } }
        public int pointtype { get { return _pointtype; } set { _pointtype = value; } }
        public int pointbase { get { return _pointbase; } set { _pointbase = value; } }
        public decimal point { get { return _point; } set { _point = value; } }
        public decimal salemoney { get { return _salemoney; } set { _salemoney = value; } }
        public decimal beginpoint { get { return _beginpoint; } set { _beginpoint = value; } }
        public decimal endpoint { get { return _endpoint; } set { _endpoint = value; } }
        public int isvipmoney { get { return _isvipmoney; } set { _isvipmoney = value; } }
        public string background_img { get { return _background_img; } set { _background_img = value; } }
        public string privilege_remark { get { return _privilege_remark; } set { _privilege_remark = value; } }
        public int validdays { get { return _validdays; } set { _validdays = value; } }
        public decimal nowmoney { get { return _nowmoney; } set { _nowmoney = value; } }
        public int usepointflag { get { return _usepointflag; } set { _usepointflag = value; } }
        public decimal usepoints { get { return _usepoints; } set { _usepoints = value; } }
        public decimal usepointtomoney { get { return _usepointtomoney; } set { _usepointtomoney = value; } }
        public decimal salelimittype { get { return _salelimittype; } set { _salelimittype = value; } }
        public decimal salelimitamt { get { return _salelimitamt; } set { _salelimitamt = value; } }
        public decimal salelimitset { get { return _salelimitset; } set { _salelimitset = value; } }
        public int isort { get { return _isort; } set { _isort = value; } }
        public decimal capitalrate { get { return _capitalrate; } set { _capitalrate = value; } }
        public decimal giverate { get { return _giverate; } set { _giverate = value; } }
        public int stopflag { get { return _stopflag; } set { _stopflag = value; } }
        public int rechargeflag { get { return _rechargeflag; } set { _rechargeflag = value; } }
        public int rechargetype { get { return _rechargetype; } set { _rechargetype = value; } }
        public decimal rechargepoint { get { return _rechargepoint; } set { _rechargepoint = value; } }
        public decimal rechargeamt { get { return _rechargeamt; } set { _rechargeamt = value; } }
        public decimal lowaddmoney { get { return _lowaddmoney; } set { _lowaddmoney = value; } }
    }
    /// <summary>
    /// This class uses public fields, not properties; a serializer that binds only properties, such
    /// as System.Text.Json with its default settings, will skip all of them.
    /// </summary>
    [System.Serializable]
    public class versioninfo
    {
        public int vcode;
        public string vname;
        public string remark;
        public string downaddress;
        public string updateaddress;
        /// <summary>
        /// forceupdate is an int, not a bool, so its meaning depends on whatever values the code
        /// that reads it checks for.
        /// </summary>
        public int forceupdate;
        public string updateinfo;
        public string cname;
        public string size;
    }

    public class ResevreReportQueryParameter : Models.ReportCenterModels.ReportQueryModels.BaseReportQueryParameter
    {
        /// <summary>
        /// A new query starts with datetype set to "today"; the setter accepts any string without
        /// validation.
        /// </summary>
        private string _datetype = "today";
        public string datetype
        {
            get { return _datetype; }
            set
            {
                _datetype = value;
                // The name passed is a literal string, so renaming the property without updating
                // this string makes listeners receive a name that no longer matches. The event is
                // raised on every set, even when the value is unchanged.
                RaisePropertyChanged("datetype");
            }
        }

        /// <summary>
        /// name and mobile start as empty strings, not null, so a fresh query carries empty
        /// filters.
        /// </summary>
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
