/*
 * Declares serializable DTOs that mirror pad app database tables: a master record plus date, time,
 * rule and product-or-type rows, each carrying spid, sid and billid. Most columns are plain
 * auto-properties that raise no change notification. Only the IsSelected page states and giveqty
 * on the product-or-type row raise PropertyChanged, so views bound to other fields will not
 * refresh when those fields are edited.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// pad app　表，与数据库一致
    /// </summary>
    [Serializable]
    public class t_mp_pt_masterDto : BaseModel
    {
        /// <summary>
        /// The master row derives from BaseModel, while the other DTOs here derive from
        /// NotificationObject.
        /// </summary>
        public int spid { get; set; }

        public int sid { get; set; }

        public string billid { get; set; }

        public string billno { get; set; }

        public string name { get; set; }

        public int dateflag { get; set; }

        /// <summary>
        /// These are non-nullable DateTime values, so an unset startdate or enddate is
        /// DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime startdate { get; set; }

        public System.DateTime enddate { get; set; }

        public int billtype { get; set; }

        /// <summary>
        /// effectday is kept as a string, unlike the int flag columns around it.
        /// </summary>
        public string effectday { get; set; }

        public int posflag { get; set; }

        public int scanflag { get; set; }

        public int takeoutflag { get; set; }

        public int applytype { get; set; }

        public int stopflag { get; set; }

        public int appflag { get; set; }

        public string updateid { get; set; }

        public string updatename { get; set; }
    }

    /// <summary>
    /// pad app　表，与数据库一致
    /// </summary>
    [Serializable]
    public class t_mp_pt_nodateDto : NotificationObject
    {

        public int id { get; set; }

        public int spid { get; set; }

        public int sid { get; set; }

        public string billid { get; set; }

        public System.DateTime startdate { get; set; }

        public System.DateTime enddate { get; set; }
    }

    /// <summary>
    /// pad app　表，与数据库一致
    /// </summary>
    [Serializable]
    public class t_mp_pt_product_or_typeDto : NotificationObject
    {
        /// <summary>
        /// UI selection state for the page rather than one of the mirrored table columns.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// 页面状态
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged(() => IsSelected); }
        }


        public int id { get; set; }

        public int spid { get; set; }

        public int sid { get; set; }

        public string billid { get; set; }

        /// <summary>
        /// ruleid starts as an empty string rather than null, and its setter raises no
        /// notification.
        /// </summary>
        private string _ruleid = "";
        public string ruleid
        {
            get { return _ruleid; }
            set { _ruleid = value; }
        }

        public string productid { get; set; }

        public string productname { get; set; }

        public string typeid { get; set; }

        public int saletype { get; set; }

        public decimal discount { get; set; }

        public decimal price { get; set; }

        public string specid { get; set; }

        /// <summary>
        /// giveqty notifies on set, so a bound quantity field updates. The column with the same
        /// name on t_mp_pt_ruleDto is a plain auto-property.
        /// </summary>
        private decimal _giveqty;
        public decimal giveqty
        {
            get { return _giveqty; }
            set
            {
                _giveqty = value;
                RaisePropertyChanged(() => giveqty);
            }
        }
    }

    /// <summary>
    /// pad app　表，与数据库一致
    /// </summary>
    [Serializable]
    public class t_mp_pt_ruleDto : NotificationObject
    {
        /// <summary>
        /// Follows the same selection-state pattern as the product-or-type row.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 页面状态
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }



        public int id { get; set; }

        public int spid { get; set; }

        public int sid { get; set; }

        public string billid { get; set; }

        public string ruleid { get; set; }

        public decimal amt { get; set; }

        public decimal discount { get; set; }

        public decimal qty { get; set; }

        public decimal giveqty { get; set; }

        public decimal reduceamt { get; set; }

    }

    /// <summary>
    /// pad app　表，与数据库一致
    /// </summary>
    [Serializable]
    public class t_mp_pt_timeDto : NotificationObject
    {

        public int spid { get; set; }

        public int sid { get; set; }

        public string billid { get; set; }

        /// <summary>
        /// starttime and endtime are full DateTime values. Nothing here limits them to a time of
        /// day or requires start to come before end.
        /// </summary>
        public System.DateTime starttime { get; set; }

        public System.DateTime endtime { get; set; }
    }

}
