/*
 * Holds an order-detail query result: product lines and payment lines in ObservableCollections, an
 * OrderInfo header, and a plain list of cook entries. Only the product-line and payment-line
 * setters raise change notifications. Replacing either collection notifies through the setter,
 * while adding or removing items raises the collection's own change events. The header and cook
 * list update silently.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Models.DtoModels
{
    /// <summary>
    /// 查询订单明细返回结果
    /// </summary>
    public class OrderDetailDto: BaseModel
    {

        /// <summary>
        /// Starts as null, so code reading prolist before it is assigned must check for null.
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _prolist;
        public ObservableCollection<t_sale_detail_tmpDto> prolist
        {
            get => _prolist;
            set
            {
                _prolist = value;
                RaisePropertyChanged(nameof(prolist));
            }
        }

        private ObservableCollection<t_sale_paywayDto> _paylist;
        public ObservableCollection<t_sale_paywayDto> paylist
        {
            get => _paylist;
            set
            {
                _paylist = value;
                RaisePropertyChanged(nameof(paylist));
            }
        }

        /// <summary>
        /// Reassigning the header raises no notification, and OrderInfo itself has no change
        /// notification, so views bound to its fields do not refresh on change.
        /// </summary>
        private OrderInfo _orderinfo;
        public OrderInfo orderinfo
        {
            get => _orderinfo;
            set => _orderinfo = value;
        }

        /// <summary>
        /// A plain List raises no events for adds or removals, and its setter does not notify
        /// either.
        /// </summary>
        private List<t_sale_cook_tmpDto> _cooklist;
        public List<t_sale_cook_tmpDto> cooklist
        {
            get => _cooklist;
            set => _cooklist = value;
        }
    }

    /// <summary>
    /// Does not derive from BaseModel, so none of these fields notifies a binding when changed.
    /// </summary>
    public class OrderInfo
    {
        private string _servername;
        private string _tableid;
        private string _remark;
        /// <summary>
        /// Defaults to 0 when no guest count has been set.
        /// </summary>
        private int _personnum;
        private string _serverid;
        private string _tableno;
        private string _code;
        private string _name;
        private string _tablename;


        public string servername
        {
            get => _servername;
            set => _servername = value;
        }

        public string tableid
        {
            get => _tableid;
            set => _tableid = value;
        }

        public string remark
        {
            get => _remark;
            set => _remark = value;
        }

        public int personnum
        {
            get => _personnum;
            set => _personnum = value;
        }

        public string serverid
        {
            get => _serverid;
            set => _serverid = value;
        }

        public string tableno
        {
            get => _tableno;
            set => _tableno = value;
        }

        public string code
        {
            get => _code;
            set => _code = value;
        }

        public string name
        {
            get => _name;
            set => _name = value;
        }

        public string tablename
        {
            get => _tablename;
            set => _tablename = value;
        }


    }
}
