/*
 * Groups one order for display: item lines and payment lines in observable collections, a plain
 * OrderInfo header, and a list of cooking notes. Only prolist and paylist call
 * RaisePropertyChanged when the whole collection is replaced; orderinfo and cooklist just store
 * the value. All four start as null, so callers must assign them before reading or adding items.
 * OrderInfo stands alone, does not derive from BaseModel, and none of its setters raise
 * notifications.
 */
using Models.DtoModels;
using Models.PrintModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Models.DtoModels
{
    public class OrderDetailDto : BaseModel
    {
        /// <summary>
        /// Null until assigned. Setting prolist swaps the whole collection and notifies, while adds
        /// and removes inside it are reported by ObservableCollection through its own
        /// CollectionChanged event.
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _prolist;

        public ObservableCollection<t_sale_detail_tmpDto> prolist
        {
            get { return _prolist; }
            set { _prolist = value; RaisePropertyChanged("prolist"); }
        }

        private ObservableCollection<t_sale_paywayDto> _paylist;

        public ObservableCollection<t_sale_paywayDto> paylist
        {
            get { return _paylist; }
            set { _paylist = value; RaisePropertyChanged("paylist"); }
        }

        private OrderInfo _orderinfo;

        public OrderInfo orderinfo
        {
            get { return _orderinfo; }
            set { _orderinfo = value; }
        }

        /// <summary>
        /// A plain List, unlike prolist and paylist, so neither replacing it nor adding to it
        /// raises anything.
        /// </summary>
        private List<Models.DtoModels.t_sale_cook_tmpDto> _cooklist;

        public List<Models.DtoModels.t_sale_cook_tmpDto> cooklist
        {
            get { return _cooklist; }
            set { _cooklist = value; }
        }

    }

    /// <summary>
    /// Header fields of an order, kept in OrderDetailDto.orderinfo. The setters only store values
    /// and the class implements no change interface, so a bound view does not learn of later edits.
    /// </summary>
    public class OrderInfo
    {
        private string _servername;

        public string servername
        {
            get { return _servername; }
            set { _servername = value; }
        }

        private string _tableid;

        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        private string _billno;

        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        private string _remark;

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Reads 0 when never set, since an int cannot be null.
        /// </summary>
        private int _personnum;

        public int personnum
        {
            get { return _personnum; }
            set { _personnum = value; }
        }

        private string _serverid;

        public string serverid
        {
            get { return _serverid; }
            set { _serverid = value; }
        }

        private string _tableno;

        public string tableno
        {
            get { return _tableno; }
            set { _tableno = value; }
        }

        private string _code;

        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _tablename;

        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }

    }
}
