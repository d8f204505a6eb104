/*
 * Keeps one order header as a set of bindable fields. Every setter stores its value and then
 * raises change notification through the inherited RaisePropertyChanged. Some setters also raise
 * the names of computed display properties that read the same field. Those computed properties
 * turn integer codes for order type, payment type and status into labels, format money as a
 * currency string with two decimals, and pick which stored time to show for the current status.
 * They hold no state of their own, so they refresh in a view only when some setter raises their
 * names. CopyValue refreshes status and status times from another instance in place, so existing
 * bindings to this object keep working.
 */
using pos.common.UI.Validation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace Models.DtoModels
{
    /// <summary>
    /// Every setter below notifies without comparing old and new values, so assigning the same
    /// value still raises events. The names passed are plain strings that must match the property
    /// names exactly, or bound views will not refresh; renaming a property means changing its
    /// string too.
    /// </summary>
    [Serializable]
    public class t_takeout_order_master_ModelDto : NotificationObject
    {





        /// <summary>
        /// Holds selection state for the view only; nothing else in this class reads it.
        /// </summary>
        bool _IsSelected;
        public virtual bool IsSelected
        {
            get => _IsSelected;
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }




        int _seq;
        public virtual int seq
        {
            get => _seq;
            set
            {
                _seq = value;
                RaisePropertyChanged("seq");
            }
        }




        long _id;
        public virtual long id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }




        int _spid;
        public virtual int spid
        {
            get => _spid;
            set
            {
                _spid = value;
                RaisePropertyChanged("spid");
            }
        }




        int _sid;
        public virtual int sid
        {
            get => _sid;
            set
            {
                _sid = value;
                RaisePropertyChanged("sid");
            }
        }




        string _customer;
        public virtual string customer
        {
            get => _customer;
            set
            {
                _customer = value;
                RaisePropertyChanged("customer");
            }
        }




        string _phonelist;
        public virtual string phonelist
        {
            get => _phonelist;
            set
            {
                _phonelist = value;
                RaisePropertyChanged("phonelist");
            }
        }




        string _orderid;
        public virtual string orderid
        {
            get => _orderid;
            set
            {
                _orderid = value;
                RaisePropertyChanged("orderid");
            }
        }




        string _orderview;
        public virtual string orderview
        {
            get => _orderview;
            set
            {
                _orderview = value;
                RaisePropertyChanged("orderview");
            }
        }




        string _shopid;
        public virtual string shopid
        {
            get => _shopid;
            set
            {
                _shopid = value;
                RaisePropertyChanged("shopid");
            }
        }




        int _invoiced;
        public virtual int invoiced
        {
            get => _invoiced;
            set
            {
                _invoiced = value;
                RaisePropertyChanged("invoiced");
            }
        }




        string _invoicetitle;
        public virtual string invoicetitle
        {
            get => _invoicetitle;
            set
            {
                _invoicetitle = value;
                RaisePropertyChanged("invoicetitle");
            }
        }




        string _taxpayerid;
        public virtual string taxpayerid
        {
            get => _taxpayerid;
            set
            {
                _taxpayerid = value;
                RaisePropertyChanged("taxpayerid");
            }
        }




        int _takeout;
        public virtual int takeout
        {
            get => _takeout;
            set
            {
                _takeout = value;
                RaisePropertyChanged("takeout");
                // takeoutText is computed from _takeout, so it is announced here as well; without
                // this a view bound to the label would keep showing the old type.
                RaisePropertyChanged("takeoutText");
            }
        }





        /// <summary>
        /// Maps type codes 1, 2 and 5 to fixed Chinese labels. Any other code, including the
        /// default 0, gives an empty string: takeout = 5 shows the third label, and takeout = 3
        /// shows nothing.
        /// </summary>
        public virtual string takeoutText
        {
            get
            {
                if (_takeout == 1)
                {
                    return "到店";
                }
                else if (_takeout == 2)
                {
                    return "预订";
                }
                else if (_takeout == 5)
                {
                    return "外卖";
                }
                else
                {
                    return "";
                }

            }
        }




        /// <summary>
        /// This is not the time sendTimeText falls back to; that fallback reads _createtime
        /// instead.
        /// </summary>
        DateTime _ordercreatetime;
        public virtual DateTime ordercreatetime
        {
            get => _ordercreatetime;
            set
            {
                _ordercreatetime = value;
                RaisePropertyChanged("ordercreatetime");
            }
        }




        /// <summary>
        /// Returned by sendTimeText while orderstatus is 1; if it is never assigned it stays
        /// DateTime.MinValue.
        /// </summary>
        DateTime _orderconfirmtime;
        public virtual DateTime orderconfirmtime
        {
            get => _orderconfirmtime;
            set
            {
                _orderconfirmtime = value;
                RaisePropertyChanged("orderconfirmtime");
            }
        }




        /// <summary>
        /// Returned by sendTimeText while orderstatus is 10.
        /// </summary>
        DateTime _ordercanceltime;
        public virtual DateTime ordercanceltime
        {
            get => _ordercanceltime;
            set
            {
                _ordercanceltime = value;
                RaisePropertyChanged("ordercanceltime");
            }
        }




        /// <summary>
        /// Returned by sendTimeText while orderstatus is 4.
        /// </summary>
        DateTime _orderhurrytime;
        public virtual DateTime orderhurrytime
        {
            get => _orderhurrytime;
            set
            {
                _orderhurrytime = value;
                RaisePropertyChanged("orderhurrytime");
            }
        }




        /// <summary>
        /// Returned by sendTimeText while orderstatus is 5.
        /// </summary>
        DateTime _orderapprefundtime;
        public virtual DateTime orderapprefundtime
        {
            get => _orderapprefundtime;
            set
            {
                _orderapprefundtime = value;
                RaisePropertyChanged("orderapprefundtime");
            }
        }




        /// <summary>
        /// No status selects this time in sendTimeText, so it is stored and copied by CopyValue but
        /// not shown through that property.
        /// </summary>
        DateTime _orderrefundtime;
        public virtual DateTime orderrefundtime
        {
            get => _orderrefundtime;
            set
            {
                _orderrefundtime = value;
                RaisePropertyChanged("orderrefundtime");
            }
        }




        int _paytype;
        public virtual int paytype
        {
            get => _paytype;
            set
            {
                _paytype = value;
                RaisePropertyChanged("paytype");
                // paytypeText reads _paytype, so its name is raised with every change.
                RaisePropertyChanged("paytypeText");
            }
        }






        /// <summary>
        /// Codes 1 and 2 map to the two fixed labels; every other value, including 0, gives an
        /// empty string.
        /// </summary>
        public virtual string paytypeText
        {
            get
            {
                if (_paytype == 1)
                {
                    return "线下支付";
                }
                else if (_paytype == 2)
                {
                    return "线上支付";
                }
                else
                {
                    return "";
                }

            }
        }




        decimal _amt;
        public virtual decimal amt
        {
            get => _amt;
            set
            {
                _amt = value;
                RaisePropertyChanged("amt");
                RaisePropertyChanged("Fromatamt");
            }
        }





        /// <summary>
        /// Adds the yen sign and a space, then formats with two decimals using the current
        /// culture's separator. For example, amt 12.5 gives "¥ 12.50" and amt 3.456 gives "¥ 3.46".
        /// </summary>
        public virtual string Fromatamt
        {
            get
            {
                return "¥ " + _amt.ToString("F2");
            }
        }





        string _address;
        public virtual string address
        {
            get => _address;
            set
            {
                _address = value;
                RaisePropertyChanged("address");
            }
        }




        decimal _deliverfee;
        public virtual decimal deliverfee
        {
            get => _deliverfee;
            set
            {
                _deliverfee = value;
                RaisePropertyChanged("deliverfee");
                // Fromatdeliverfee reads this field, so it must be announced again whenever
                // deliverfee changes.
                RaisePropertyChanged("Fromatdeliverfee");
            }
        }





        /// <summary>
        /// Shows the fee left after subtracting freedeliverfee. For example, deliverfee 8 and
        /// freedeliverfee 3 give "¥ 5.00". If the free part is larger the result is negative:
        /// deliverfee 3 and freedeliverfee 8 give "¥ -5.00". The raw deliverfee is never shown by
        /// this property.
        /// </summary>
        public virtual string Fromatdeliverfee
        {
            get
            {
                return "¥ " + (_deliverfee - _freedeliverfee).ToString("F2");
            }
        }




        decimal _freedeliverfee;
        public virtual decimal freedeliverfee
        {
            get => _freedeliverfee;
            set
            {
                _freedeliverfee = value;
                RaisePropertyChanged("freedeliverfee");
                RaisePropertyChanged("Fromatdeliverfee");
            }
        }






        decimal _packageamt;
        public virtual decimal packageamt
        {
            get => _packageamt;
            set
            {
                _packageamt = value;
                RaisePropertyChanged("packageamt");
                RaisePropertyChanged("Fromatpackageamt");
            }
        }





        /// <summary>
        /// Uses the same format as Fromatamt, so packageamt 2 gives "¥ 2.00".
        /// </summary>
        public virtual string Fromatpackageamt
        {
            get
            {
                return "¥ " + _packageamt.ToString("F2");
            }
        }




        decimal _takeoutfavour;
        public virtual decimal takeoutfavour
        {
            get => _takeoutfavour;
            set
            {
                _takeoutfavour = value;
                RaisePropertyChanged("takeoutfavour");
                RaisePropertyChanged("Fromattakeoutfavour");
            }
        }




        /// <summary>
        /// Has no formatted companion property, so only its own name is raised.
        /// </summary>
        decimal _servicefee;
        public virtual decimal servicefee
        {
            get => _servicefee;
            set
            {
                _servicefee = value;
                RaisePropertyChanged("servicefee");
            }
        }





        /// <summary>
        /// The minus sign is part of the fixed prefix, not taken from the value. A stored 2 shows
        /// as "-¥ 2.00", and a stored -2 gives "-¥ -2.00".
        /// </summary>
        public virtual string Fromattakeoutfavour
        {
            get
            {
                return "-¥ " + _takeoutfavour.ToString("F2");
            }
        }




        decimal _shopfavour;
        public virtual decimal shopfavour
        {
            get => _shopfavour;
            set
            {
                _shopfavour = value;
                RaisePropertyChanged("shopfavour");
                RaisePropertyChanged("Fromatshopfavour");
            }
        }






        /// <summary>
        /// Unlike Fromattakeoutfavour it has no minus prefix, so shopfavour 4 shows as "¥ 4.00".
        /// </summary>
        public virtual string Fromatshopfavour
        {
            get
            {
                return "¥ " + _shopfavour.ToString("F2");
            }
        }




        decimal _rramt;
        public virtual decimal rramt
        {
            get => _rramt;
            set
            {
                _rramt = value;
                RaisePropertyChanged("rramt");
                RaisePropertyChanged("Fromatrramt");
            }
        }





        /// <summary>
        /// Uses the same two-decimal currency format as the other amounts.
        /// </summary>
        public virtual string Fromatrramt
        {
            get
            {
                return "¥ " + _rramt.ToString("F2");
            }
        }




        int _dinners;
        public virtual int dinners
        {
            get => _dinners;
            set
            {
                _dinners = value;
                RaisePropertyChanged("dinners");
            }
        }




        string _memo;
        public virtual string memo
        {
            get => _memo;
            set
            {
                _memo = value;
                RaisePropertyChanged("memo");
            }
        }




        string _printmark;
        public virtual string printmark
        {
            get => _printmark;
            set
            {
                _printmark = value;
                RaisePropertyChanged("printmark");
            }
        }




        int _orderstatus;
        public virtual int orderstatus
        {
            get => _orderstatus;
            set
            {
                _orderstatus = value;
                RaisePropertyChanged("orderstatus");
                // Three computed properties read _orderstatus, so all of them are announced here.
                // sendTimeText also depends on the time fields, and those setters raise only their
                // own names.
                RaisePropertyChanged("orderstatusText");
                RaisePropertyChanged("sendTimeLabel");
                RaisePropertyChanged("sendTimeText");
            }
        }





        /// <summary>
        /// Codes 0 to 5, 10 and 12 have labels. The gaps 6 to 9 and 11, any code above 12 and any
        /// negative code give an empty string.
        /// </summary>
        public virtual string orderstatusText
        {
            get
            {
                if (_orderstatus == 0)
                {
                    return "待接单";
                }
                else if (_orderstatus == 1)
                {
                    return "待配送";
                }
                else if (_orderstatus == 2)
                {
                    return "配送完成";
                }
                else if (_orderstatus == 3)
                {
                    return "退款";
                }
                else if (_orderstatus == 4)
                {
                    return "催单";
                }
                else if (_orderstatus == 5)
                {
                    return "退款审批";
                }
                else if (_orderstatus == 10)
                {
                    return "客户取消";
                }
                else if (_orderstatus == 12)
                {
                    return "超时退款";
                }
                else
                {
                    return "";
                }
            }
        }




        /// <summary>
        /// Must stay in step with sendTimeText. Both test codes 1, 10, 5 and 4, and each label
        /// names the time that sendTimeText returns for that code. Every other status, including 0,
        /// 2, 3 and 12, falls back to the creation-time label.
        /// </summary>
        public virtual string sendTimeLabel
        {
            get
            {
                if (_orderstatus == 1)
                {
                    return "接单时间";
                }
                else if (_orderstatus == 10)
                {
                    return "取消时间";
                }
                else if (_orderstatus == 5)
                {
                    return "退款审批时间";
                }
                else if (_orderstatus == 4)
                {
                    return "催单时间";
                }
                else
                {
                    return "下单时间";
                }
            }
        }




        /// <summary>
        /// Returns the time that matches the status: orderstatus 10 returns _ordercanceltime, and
        /// orderstatus 2 returns _createtime. It returns a DateTime rather than text, so any
        /// formatting is left to the binding.
        /// </summary>
        public virtual DateTime sendTimeText
        {
            get
            {
                if (_orderstatus == 1)
                {
                    return _orderconfirmtime;
                }
                else if (_orderstatus == 10)
                {
                    return _ordercanceltime;
                }
                else if (_orderstatus == 5)
                {
                    return _orderapprefundtime;
                }
                else if (_orderstatus == 4)
                {
                    return _orderhurrytime;
                }
                else
                {
                    return _createtime;
                }
            }
        }




        /// <summary>
        /// This is the fallback time for sendTimeText, used for every status that has no time of
        /// its own.
        /// </summary>
        DateTime _createtime;
        public virtual DateTime createtime
        {
            get => _createtime;
            set
            {
                _createtime = value;
                RaisePropertyChanged("createtime");
            }
        }




        DateTime _updatetime;
        public virtual DateTime updatetime
        {
            get => _updatetime;
            set
            {
                _updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }




        int _sort;
        public virtual int sort
        {
            get => _sort;
            set
            {
                _sort = value;
                RaisePropertyChanged("sort");
                // sortText is built from _sort, so its name is raised with every change.
                RaisePropertyChanged("sortText");
            }
        }





        /// <summary>
        /// Builds an opening parenthesis followed by the number, so sort 7 gives "(7", with no
        /// closing mark added here.
        /// </summary>
        public virtual string sortText
        {
            get { return "(" + _sort.ToString(); }
        }




        DateTime _deliver;
        public virtual DateTime deliver
        {
            get => _deliver;
            set
            {
                _deliver = value;
                RaisePropertyChanged("deliver");
            }
        }




        /// <summary>
        /// Unlike the other properties it is not virtual, so a subclass cannot override it.
        /// </summary>
        int _autogenedflag;
        public int autogenedflag
        {
            get => _autogenedflag;
            set
            {
                _autogenedflag = value;
                RaisePropertyChanged("autogenedflag");
            }
        }





        string _remindid;
        public virtual string remindid
        {
            get => _remindid;
            set
            {
                _remindid = value;
                RaisePropertyChanged("remindid");
            }
        }




        decimal _realamt;
        public virtual decimal realamt
        {
            get => _realamt;
            set
            {
                _realamt = value;
                RaisePropertyChanged("realamt");
            }
        }




        decimal _onlinepayment;
        public virtual decimal onlinepayment
        {
            get => _onlinepayment;
            set
            {
                _onlinepayment = value;
                RaisePropertyChanged("onlinepayment");
            }
        }




        /// <summary>
        /// Replacing the collection raises detail. Items added to or removed from it are reported
        /// by the ObservableCollection's own change events, not by this class. The field stays null
        /// until it is assigned.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<t_takeout_order_detail_Model> _detail;
        public System.Collections.ObjectModel.ObservableCollection<t_takeout_order_detail_Model> detail
        {
            get => _detail;
            set
            {
                _detail = value;
                RaisePropertyChanged("detail");
            }
        }



        /// <summary>
        /// Copies only the status and the five status times from newMaster. Each value goes through
        /// its setter, so every bound view is notified. Amounts, customer data, detail and every
        /// other field are left unchanged. newMaster must not be null, since its properties are
        /// read directly.
        /// </summary>
        public void CopyValue(t_takeout_order_master_ModelDto newMaster)
        {
            this.orderstatus = newMaster.orderstatus;
            this.orderconfirmtime = newMaster.orderconfirmtime;
            this.ordercanceltime = newMaster.ordercanceltime;
            this.orderapprefundtime = newMaster.orderapprefundtime;
            this.orderhurrytime = newMaster.orderhurrytime;
            this.orderrefundtime = newMaster.orderrefundtime;
            RaisePropertyChanged("sendTimeText");
        }
    }




}
