/*
 * Holds one takeout order's header data as a bindable object: each setter stores its backing field
 * and then calls RaisePropertyChanged with the property's name. Read-only text properties such as
 * takeoutText, the Fromat amounts, orderstatusText, sendTimeLabel and sendTimeText are computed
 * from those fields on every read. For that reason, the setter of each source field also raises
 * the names of the computed properties that depend on it. CopyValue refreshes an existing instance
 * from a newer one, and it copies only the status and the status timestamps.
 */
using System;
using System.Collections.ObjectModel;

namespace Models.DtoModels
{
    /// <summary>
    /// Marks the type for .NET binary serialization, so every private field below is part of the
    /// serialized state, including the selection flag and the detail collection.
    /// </summary>
    [Serializable]
    public class t_takeout_order_master_ModelDto : NotificationObject
    {
        /// <summary>
        /// Selection state kept beside the order data; CopyValue never touches it, so a selected
        /// row stays selected when its data is refreshed.
        /// </summary>
        private bool _IsSelected;
        private int  _seq               ;
        private long _id                ;
        private int  _spid              ;
        private int  _sid               ;
        private String _customer           ;
        private String _phonelist          ;
        private String _orderid            ;
        private String _orderview          ;
        private String _shopid             ;
        private int  _invoiced          ;
        private String _invoicetitle       ;
        private String _taxpayerid         ;
        private int  _takeout           ;
        /// <summary>
        /// DateTime fields hold DateTime.MinValue until they are assigned, and sendTimeText returns
        /// them as they are, with no check for an unset value.
        /// </summary>
        private DateTime _ordercreatetime    ;
        private DateTime _orderconfirmtime   ;
        private DateTime _ordercanceltime    ;
        private DateTime _orderhurrytime     ;
        private DateTime _orderapprefundtime ;
        private DateTime _orderrefundtime    ;
        private int  _paytype           ;
        private decimal _amt                ;
        private String _address            ;
        private decimal _deliverfee         ;
        private decimal _freedeliverfee     ;
        private decimal _packageamt         ;
        private decimal _takeoutfavour      ;
        private decimal _shopfavour         ;
        private decimal _rramt              ;
        private int  _dinners           ;
        private String _memo               ;
        private String _printmark          ;
        private int  _orderstatus       ;
        private DateTime _createtime         ;
        private DateTime _updatetime         ;
        private int  _sort              ;
        private DateTime _deliver            ;
        private int _autogenedflag     ;
        private String _remindid           ;
        private decimal _realamt            ;
        private decimal _onlinepayment      ;
        /// <summary>
        /// _detail stays null until the detail setter is called, because nothing in this class
        /// creates the collection.
        /// </summary>
        private ObservableCollection<t_takeout_order_detail_Model> _detail ;
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        public virtual int seq {
            get {return _seq              ;}
            set {_seq               = value;RaisePropertyChanged("seq");}
        }
        public virtual long id {
            get {return _id               ;}
            set {_id                = value;RaisePropertyChanged("id");}
        }
        public virtual int spid {
            get {return _spid             ;}
            set {_spid              = value;RaisePropertyChanged("spid");}
        }
        public virtual int sid {
            get {return _sid              ;}
            set {_sid               = value;RaisePropertyChanged("sid");}
        }
        public virtual String customer {
            get {return _customer          ;}
            set {_customer           = value;RaisePropertyChanged("customer");}
        }
        public virtual String phonelist {
            get {return _phonelist         ;}
            set {_phonelist          = value;RaisePropertyChanged("phonelist");}
        }
        public virtual String orderid {
            get {return _orderid           ;}
            set {_orderid            = value;RaisePropertyChanged("orderid");}
        }
        public virtual String orderview {
            get {return _orderview         ;}
            set {_orderview          = value;RaisePropertyChanged("orderview");}
        }
        public virtual String shopid {
            get {return _shopid            ;}
            set {_shopid             = value;RaisePropertyChanged("shopid");}
        }
        public virtual int invoiced {
            get {return _invoiced          ;}
            set {_invoiced           = value;RaisePropertyChanged("invoiced");}
        }
        public virtual String invoicetitle {
            get {return _invoicetitle      ;}
            set {_invoicetitle       = value;RaisePropertyChanged("invoicetitle");}
        }
        public virtual String taxpayerid {
            get {return _taxpayerid        ;}
            set {_taxpayerid         = value;RaisePropertyChanged("taxpayerid");}
        }
        public virtual int takeout {
            get {return _takeout          ;}
            // Also raises takeoutText, since that property is computed from _takeout and has no
            // setter of its own to raise it.
            set { _takeout = value; RaisePropertyChanged("takeout");
                RaisePropertyChanged("takeoutText");}
        }

        public virtual string takeoutText
        {
            // Maps _takeout to a fixed label: codes 1, 2 and 5 each have their own label, and any
            // other value, 0 or 3 for example, gets the final label.
            get { if(_takeout==1) return "外卖";
                if (_takeout==2) return "自提";
                if (_takeout==5) return "预订";
                else return "堂食"; }

        }
        public virtual DateTime ordercreatetime {
            get {return _ordercreatetime    ;}
            set {_ordercreatetime     = value;RaisePropertyChanged("ordercreatetime");}
        }
        public virtual DateTime orderconfirmtime {
            get {return _orderconfirmtime   ;}
            set {_orderconfirmtime    = value;RaisePropertyChanged("orderconfirmtime");}
        }
        public virtual DateTime ordercanceltime {
            get {return _ordercanceltime    ;}
            set {_ordercanceltime     = value;RaisePropertyChanged("ordercanceltime");}
        }
        public virtual DateTime orderhurrytime {
            get {return _orderhurrytime     ;}
            set {_orderhurrytime      = value;RaisePropertyChanged("orderhurrytime");}
        }
        public virtual DateTime orderapprefundtime {
            get {return _orderapprefundtime ;}
            set {_orderapprefundtime  = value;RaisePropertyChanged("orderapprefundtime");}
        }
        public virtual DateTime orderrefundtime {
            get {return _orderrefundtime    ;}
            set {_orderrefundtime     = value;RaisePropertyChanged("orderrefundtime");}
        }
        public virtual int paytype {
            get {return _paytype          ;}
            set {_paytype           = value;
                 RaisePropertyChanged("paytype");
                 // Raising paytypeText here keeps the derived label in step with the stored code.
                 RaisePropertyChanged("paytypeText");}
        }

        public virtual string paytypeText
        {
            get  {
                // Only codes 1 and 2 have labels; any other paytype, including the default 0,
                // yields an empty string.
                if (_paytype == 1) return "现金充值";
                if (_paytype == 2)  return "钱包支付";
                else return "";
               
            }
               
        }
        public virtual decimal amt {
            get {return _amt                ;}
            // amt feeds Fromatamt, so both names are raised after the field is stored.
            set {_amt                 = value;RaisePropertyChanged("amt");
                 RaisePropertyChanged("Fromatamt");
            }
        }

        public virtual String Fromatamt
        {
            // Prefixes ￥ and formats with exactly two decimals, so an amt of 12.5 gives "￥12.50".
            get { return "￥" + _amt.ToString("f2"); }

        }
        public virtual String address {
            get {return _address            ;}
            set {_address             = value;RaisePropertyChanged("address");}
        }
        public virtual decimal deliverfee {
            get {return _deliverfee         ;}
            set {_deliverfee          = value;RaisePropertyChanged("deliverfee");
                 RaisePropertyChanged("Fromatdeliverfee");
            }

        }

        public virtual String Fromatdeliverfee
        {
            // Shows the fee net of its free part: deliverfee 8 and freedeliverfee 3 give "￥5.00".
            // If freedeliverfee is larger, for example 5 against 3, the text is "￥-2.00".
            get { return "￥" + (_deliverfee-_freedeliverfee).ToString("f2"); }

        }

        public virtual decimal freedeliverfee {
            get {return _freedeliverfee     ;}
            set {_freedeliverfee      = value;RaisePropertyChanged("freedeliverfee");
                // freedeliverfee raises Fromatdeliverfee as well, because the net text depends on
                // both fee fields.
                RaisePropertyChanged("Fromatdeliverfee");
            }
        }

        public virtual decimal packageamt {
            get {return _packageamt         ;}
            set {_packageamt          = value;RaisePropertyChanged("packageamt");
                 RaisePropertyChanged("Fromatpackageamt");
            }
        }

        /// <summary>
        /// Uses the same ￥ and two-decimal format as Fromatamt, with no subtraction; the Fromat
        /// properties for takeoutfavour, shopfavour and rramt follow this same pattern.
        /// </summary>
        public virtual String Fromatpackageamt
        {
            get { return "￥" + _packageamt.ToString("f2"); }

        }
        public virtual decimal takeoutfavour {
            get {return _takeoutfavour      ;}
            set {_takeoutfavour       = value;RaisePropertyChanged("takeoutfavour");
                 RaisePropertyChanged("Fromattakeoutfavour");
            }
        }

        public virtual String Fromattakeoutfavour
        {
            get { return "￥" + _takeoutfavour.ToString("f2"); }

        }
        public virtual decimal shopfavour {
            get {return _shopfavour         ;}
            set {_shopfavour          = value;RaisePropertyChanged("shopfavour");
                 RaisePropertyChanged("Fromatshopfavour");
            }
        }

        public virtual String Fromatshopfavour
        {
            get { return "￥" + _shopfavour.ToString("f2"); }

        }
        public virtual decimal rramt {
            get {return _rramt              ;}
            set {_rramt               = value;RaisePropertyChanged("rramt");
                 RaisePropertyChanged("Fromatrramt");
            }
        }

        public virtual String Fromatrramt
        {
            get { return "￥" + _rramt.ToString("f2"); }

        }
        public virtual int dinners {
            get {return _dinners          ;}
            set {_dinners           = value;RaisePropertyChanged("dinners");}
        }
        public virtual String memo {
            get {return _memo               ;}
            set {_memo                = value;RaisePropertyChanged("memo");}
        }
        public virtual String printmark {
            get {return _printmark          ;}
            set {_printmark           = value;RaisePropertyChanged("printmark");}
        }
        public virtual int orderstatus {
            get {return _orderstatus      ;}
            set {_orderstatus       = value;RaisePropertyChanged("orderstatus");
                 // A status change affects three computed properties, so all three are raised
                 // after the field is stored; raising them before the assignment would let
                 // listeners read the old status.
                 RaisePropertyChanged("orderstatusText");
                 RaisePropertyChanged("sendTimeLabel");
                 RaisePropertyChanged("sendTimeText");}
        }
        public virtual string sendTimeLabel
        {
            get {
                // Chooses the caption that goes with sendTimeText. Codes 0, 2, 3, 12 and any
                // unlisted code share the first caption, and for those codes sendTimeText falls
                // back to _createtime.
                if (_orderstatus == 0)
                    return "发送时间";
                if (_orderstatus == 1)
                    return "接单时间";
                if (_orderstatus == 10)
                    return "完成时间";
                if (_orderstatus == 5)
                    return "退款时间";
                if (_orderstatus == 4)
                    return "催单时间";
                else return "发送时间";
                
            }

        }

        public virtual DateTime sendTimeText
        {
            get
            {
                // Returns the timestamp that fits the status: 1 gives _orderconfirmtime, 10 gives
                // _ordercanceltime, 5 gives _orderapprefundtime and 4 gives _orderhurrytime. Every
                // other status, 0 included, gives _createtime.
                if (_orderstatus == 1)
                    return _orderconfirmtime;
                if (_orderstatus == 10)
                    return _ordercanceltime;
                if (_orderstatus == 5)
                    return _orderapprefundtime;
                if (_orderstatus == 4)
                    return _orderhurrytime;
                else return _createtime;

            }

        }

        public virtual string orderstatusText
        {
            get{
                // Each listed status code maps to a fixed label; codes 3 and 12 return the same
                // text, and any code not listed here, such as 6, yields an empty string.
                if (_orderstatus == 0) return "已下单";
                if (_orderstatus == 1) return "已确认";
                if (_orderstatus == 2) return "已完成";
                if (_orderstatus == 3) return "已退款";
                if (_orderstatus == 4) return "已催单";
                if (_orderstatus == 5) return "已退单";
                if (_orderstatus == 10) return "已送出";
                if (_orderstatus == 12) return "已退款";
                else return "";
            }
              
        }

        public virtual DateTime createtime {
            get {return _createtime         ;}
            set {_createtime          = value;RaisePropertyChanged("createtime");}
        }
        public virtual DateTime updatetime {
            get {return _updatetime         ;}
            set {_updatetime          = value;RaisePropertyChanged("updatetime");}
        }
        public virtual int sort {
            get {return _sort              ;}
            set {_sort               = value;RaisePropertyChanged("sort");
                 RaisePropertyChanged("sortText");
            }
        }

        public virtual String sortText {
            // Prefixes a fixed label to the number, so sort 3 gives that label followed by "3";
            // the sort setter raises this name.
            get { return "下单顺序" + _sort.ToString(); }
               
        }

        public virtual DateTime deliver {
            get {return _deliver            ;}
            set {_deliver             = value;RaisePropertyChanged("deliver");}
        }
        /// <summary>
        /// Unlike the other properties, autogenedflag and detail are not virtual, so a derived type
        /// cannot override them.
        /// </summary>
        public int autogenedflag {
            get {return _autogenedflag    ;}
            set {_autogenedflag     = value;RaisePropertyChanged("autogenedflag");}
        }
        public virtual String remindid {
            get {return _remindid          ;}
            set {_remindid           = value;RaisePropertyChanged("remindid");}
        }
        public virtual decimal realamt {
            get {return _realamt           ;}
            set {_realamt            = value;RaisePropertyChanged("realamt");}
        }
        public virtual decimal onlinepayment {
            get {return _onlinepayment     ;}
            set {_onlinepayment      = value;RaisePropertyChanged("onlinepayment");}
        }
        public ObservableCollection<t_takeout_order_detail_Model> detail {
            get {return _detail            ;}
            // Only replacing the whole collection raises detail here; adds and removes inside it
            // are reported by ObservableCollection's own events, not by this class.
            set {_detail             = value;RaisePropertyChanged("detail");}
        }

        /// <summary>
        /// Refreshes this instance in place from newMaster, copying only orderstatus and the five
        /// status timestamps; amounts, customer fields, detail and IsSelected stay as they were. A
        /// null newMaster throws a NullReferenceException on its first read.
        /// </summary>
        public void CopyValue(t_takeout_order_master_ModelDto newMaster)
        {

            // orderstatus is copied first, so its setter raises sendTimeText while the old
            // timestamps are still in place.
            orderstatus = newMaster.orderstatus;
            orderconfirmtime = newMaster.orderconfirmtime;
            ordercanceltime = newMaster.ordercanceltime;
            orderapprefundtime = newMaster.orderapprefundtime;
            orderhurrytime = newMaster.orderhurrytime;
            orderrefundtime = newMaster.orderrefundtime;
            // Raised again after all the timestamps are copied, because each timestamp setter
            // raises only its own name. Without this call, a listener that read sendTimeText on
            // the first notification would never be told of the new time.
            RaisePropertyChanged("sendTimeText");
        }
    }
}
