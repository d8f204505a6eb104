/*
 * Holds one print-ticket setting record as a set of string properties that views can bind to.
 * Every property except two calls RaisePropertyChanged, inherited from BaseModel, after storing
 * the new value. The style, dish and "order" fields start with values returned by
 * hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94. The name, dishid, areaname, areaids,
 * productids and opertype fields have no initializer, so they start as null. No member depends on
 * another, so properties can be set in any order.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.PrintModels
{
	/// <summary>
	/// 打印小票基本类型
	/// </summary>
    public class t_print_infoDto : BaseModel
    {
        /// <summary>
        /// These initializers run when the object is constructed, so a new instance already holds
        /// the k6kuwEerD94 results before any setter runs. Constructing an instance therefore calls
        /// k6kuwEerD94 seventeen times, once per field.
        /// </summary>
        private string _printstyle = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(580700502 ^ 580700348);
        private string _printdish = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(~136359317 ^ -136359040);
        private string _cporder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1644091907 ^ 1644091795);
        private string _tcorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(2049938132 ^ 2049937732);
        private string _ccorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(690959683 ^ 690960083);
        private string _qcorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(~136359317 ^ -136359430);
        private string _yjorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1357853370 >> 6 ^ -21217115);
        private string _jzorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(339213155 ^ 339212531);
        private string _ydaorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1140746751 ^ -1140746863);
        private string _czorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-133899435 + -1085004593) ^ -1218903116);
        private string _jborder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(~-2039419496 ^ 2039419383);
        /// <summary>
        /// The argument here is the same integer expression as the one passed for _cporder.
        /// </summary>
        private string _ydorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1644091907 ^ 1644091795);
        private string _jcorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-163192383 ^ -163192239);
        private string _kdorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1186141164 << 3 ^ -899194064);
        private string _gqorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(2128151034 ^ 1656527391 ^ 476420213);
        private string _yajorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-184765349 ^ -184764469);
        private string _btorder = hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1607226211 ^ -1607225587);

        private string _name;
        /// <summary>
        /// The getter returns the backing field unchanged, so it yields null until a value is
        /// assigned.
        /// </summary>
        public string name
        {
            get => _name;
            set
            {
                // The value is stored before the notification is raised. A handler that reads name
                // back during the event therefore sees the new value.
                _name = value;
                // There is no equality check before this call, so assigning the value a property
                // already holds still raises the notification. The same pattern is used by every
                // other notifying setter in this class.
                RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1003515471 ^ 1003512213));
            }
        }
        private string _dishid;
        /// <summary>
        /// Like name, dishid has no initializer, so it reads null until it is set.
        /// </summary>
        public string dishid { get => _dishid; set { _dishid = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1296893318 ^ 1296897896)); } }//菜ID
        /// <summary>
        /// printstyle and the other properties that follow share backing fields that were
        /// initialized above. Reading one before any assignment returns its k6kuwEerD94 result, not
        /// null.
        /// </summary>
        public string printstyle { get => _printstyle; set { _printstyle = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1931018034 ^ -1931013584)); } }
        public string printdish { get => _printdish; set { _printdish = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-4816194 ^ 1163910027 ^ -1159116253)); } }
        public string cporder { get => _cporder; set { _cporder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-184776998 ^ 1546923569 ^ -1463239737)); } }
        public string tcorder { get => _tcorder; set { _tcorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-(1441233587)) ^ -1441229197)); } }
        public string ccorder { get => _ccorder; set { _ccorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-184776998 ^ 1546923569 ^ -1463239749)); } }
        public string qcorder { get => _qcorder; set { _qcorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1348103957 ^ -1348107383)); } }
        private string _areaname;
        /// <summary>
        /// areaname is one of the notifying properties that has no initializer, so bindings show
        /// null until it is first assigned.
        /// </summary>
        public string areaname { get => _areaname; set { _areaname = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-(178785383)) ^ -178790163)); } }//厨房区域
        private string _areaids;
        /// <summary>
        /// This setter only stores the value and raises no notification. A view bound to areaids is
        /// not told when the value changes and keeps the old value until it reads the property
        /// again.
        /// </summary>
        public string areaids { get => _areaids; set { _areaids = value; } }//区域IDs
        private string _productids;
        /// <summary>
        /// As with areaids, assigning productids raises no notification, so bound views are not
        /// refreshed. Whatever stores or parses the IDs string gets no help from this property,
        /// which keeps the string exactly as given.
        /// </summary>
        public string productids { get => _productids; set { _productids = value; } }//菜品IDs
        /// <summary>
        /// The properties from yjorder through btorder follow the same pattern as cporder: each
        /// stores the value first and then notifies with its own k6kuwEerD94 argument.
        /// </summary>
        public string yjorder { get => _yjorder; set { _yjorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(339213155 ^ 339208427)); } }
        public string jzorder { get => _jzorder; set { _jzorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1607226211 ^ -1607221497)); } }
        public string ydaorder { get => _ydaorder; set { _ydaorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(~867238553 ^ -867242294)); } }
        public string czorder { get => _czorder; set { _czorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-133899435 + -1085004593) ^ -1218898972)); } }
        public string jborder { get => _jborder; set { _jborder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-500468383 << 3 ^ 291223770)); } }
        public string ydorder { get => _ydorder; set { _ydorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(1408265616 - 1904390321) ^ -496128197)); } }
        public string jcorder { get => _jcorder; set { _jcorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-1796105149 + 1736720887) ^ -59388468)); } }
        public string kdorder { get => _kdorder; set { _kdorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-133899435 + -1085004593) ^ -1218898900)); } }
        public string gqorder { get => _gqorder; set { _gqorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-806081176 ^ -806078094)); } }
        public string yajorder { get => _yajorder; set { _yajorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1788571084 ^ -847550021 ^ -1478487973)); } }
        public string btorder { get => _btorder; set { _btorder = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1538521490 ^ -1538518482)); } }
        private string _opertype;
        /// <summary>
        /// opertype has no initializer, so it reads null until set. Like the other setters, it
        /// passes any value through without checks, including null and empty strings.
        /// </summary>
        public string opertype { get => _opertype; set { _opertype = value; RaisePropertyChanged(hVLdANuy9CfHthX75vcn.XHaJLAuymLdanANZwIYI.k6kuwEerD94(unchecked(-(949818471)) ^ -949819759)); } }
    }
}
