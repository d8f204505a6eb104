/*
 * Holds the print settings of one dish: its name and dishid, printstyle and printdish, area and
 * product id lists, and one string per ticket type named with an "order" suffix. Each setter
 * stores the value and, for most properties, raises a change notification with that property's
 * name through BaseModel. That lets lists of these objects, such as t_printer_infoDto.dishlist,
 * update bound rows in place when a field is edited. All order values are strings, so no numeric
 * range, uniqueness or sort is enforced here.
 */
namespace Models.PrintModels
{

    public class t_print_infoDto : BaseModel
    {
        /// <summary>
        /// Every property starts null, because no field has an initializer.
        /// </summary>
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name"); }
        }
        private string _dishid;
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; RaisePropertyChanged("dishid"); }
        }
        private string _printstyle;
        public string printstyle
        {
            get { return _printstyle; }
            set { _printstyle = value; RaisePropertyChanged("printstyle"); }
        }
        private string _printdish;
        public string printdish
        {
            get { return _printdish; }
            set { _printdish = value; RaisePropertyChanged("printdish"); }
        }
        /// <summary>
        /// cporder's setter is split over several lines but behaves exactly like the one-line
        /// setters: store, then notify.
        /// </summary>
        private string _cporder;
        public string cporder
        {
            get { return _cporder; }
            set
            {
                _cporder = value; RaisePropertyChanged("cporder");
            }
        }
        private string _tcorder;
        public string tcorder
        {
            get { return _tcorder; }
            set { _tcorder = value; RaisePropertyChanged("tcorder"); }
        }
        private string _ccorder;
        public string ccorder
        {
            get { return _ccorder; }
            set { _ccorder = value; RaisePropertyChanged("ccorder"); }
        }
        private string _qcorder;
        public string qcorder
        {
            get { return _qcorder; }
            set { _qcorder = value; RaisePropertyChanged("qcorder"); }
        }
        private string _areaname;
        public string areaname
        {
            get { return _areaname; }
            set { _areaname = value; RaisePropertyChanged("areaname"); }
        }
        /// <summary>
        /// Assigning areaids raises no notification, unlike areaname, so a view bound to it keeps
        /// showing the old value until it reads the property again for some other reason.
        /// </summary>
        private string _areaids;
        public string areaids
        {
            get { return _areaids; }
            set { _areaids = value; }
        }
        /// <summary>
        /// productids likewise raises no notification when assigned.
        /// </summary>
        private string _productids;
        public string productids
        {
            get { return _productids; }
            set { _productids = value; }
        }
        /// <summary>
        /// Each order property holds this dish's position for one ticket type. Because the values
        /// are stored as text, a sort on the raw value puts "10" before "3".
        /// </summary>
        private string _yjorder;
        public string yjorder
        {
            get { return _yjorder; }
            set { _yjorder = value; RaisePropertyChanged("yjorder"); }
        }
        private string _jzorder;
        public string jzorder
        {
            get { return _jzorder; }
            set { _jzorder = value; RaisePropertyChanged("jzorder"); }
        }
        private string _ydaorder;
        public string ydaorder
        {
            get { return _ydaorder; }
            set { _ydaorder = value; RaisePropertyChanged("ydaorder"); }
        }
        private string _czorder;
        public string czorder
        {
            get { return _czorder; }
            set { _czorder = value; RaisePropertyChanged("czorder"); }
        }
        private string _jborder;
        public string jborder
        {
            get { return _jborder; }
            set { _jborder = value; RaisePropertyChanged("jborder"); }
        }
        private string _ydorder;
        public string ydorder
        {
            get { return _ydorder; }
            set { _ydorder = value; RaisePropertyChanged("ydorder"); }
        }
        private string _jcorder;
        public string jcorder
        {
            get { return _jcorder; }
            set { _jcorder = value; RaisePropertyChanged("jcorder"); }
        }
        private string _kdorder;
        public string kdorder
        {
            get { return _kdorder; }
            set { _kdorder = value; RaisePropertyChanged("kdorder"); }
        }
        private string _gqorder;
        public string gqorder
        {
            get { return _gqorder; }
            set { _gqorder = value; RaisePropertyChanged("gqorder"); }
        }
        private string _ztorder;
        public string ztorder
        {
            get { return _ztorder; }
            set { _ztorder = value; RaisePropertyChanged("ztorder"); }
        }
        private string _zcorder;
        public string zcorder
        {
            get { return _zcorder; }
            set { _zcorder = value; RaisePropertyChanged("zcorder"); }
        }
        private string _yajorder;
        public string yajorder
        {
            get { return _yajorder; }
            set { _yajorder = value; RaisePropertyChanged("yajorder"); }
        }
        private string _btorder;
        public string btorder
        {
            get { return _btorder; }
            set { _btorder = value; RaisePropertyChanged("btorder"); }
        }
        /// <summary>
        /// opertype shares its name with the printer's opertype, but nothing here copies a value
        /// from one to the other.
        /// </summary>
        private string _opertype;
        public string opertype
        {
            get { return _opertype; }
            set { _opertype = value; RaisePropertyChanged("opertype"); }
        }
        /// <summary>
        /// printtypeorder is a single string that sits beside the per-type order fields, and
        /// nothing here derives it from them or keeps it in step with them.
        /// </summary>
        private string _printtypeorder;
        public string printtypeorder
        {
            get { return _printtypeorder; }
            set { _printtypeorder = value; RaisePropertyChanged("printtypeorder"); }
        }
        /// <summary>
        /// Setters never compare old and new values, so assigning gzorder or qhorder its current
        /// value still raises a notification.
        /// </summary>
        private string _gzorder;
        public string gzorder
        {
            get { return _gzorder; }
            set { _gzorder = value; RaisePropertyChanged("gzorder"); }
        }
        private string _qhorder;
        public string qhorder
        {
            get { return _qhorder; }
            set { _qhorder = value; RaisePropertyChanged("qhorder"); }
        }
    }
}
