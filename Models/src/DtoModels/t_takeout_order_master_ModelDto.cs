/*
 * Each property stores its value in a private field and, in its setter, raises a change notice by
 * property name through RaisePropertyChanged from the base class, so bound controls refresh. The
 * read-only text properties have no field or notice of their own: they read the same field as a
 * raw property, so that raw setter also raises the text property's name. orderstatus drives three
 * derived values: the status text, the time label and the time shown. CopyValue brings one
 * instance up to date from another by going through the setters, so every copied value sends its
 * notices as well.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace Models.DtoModels
{
    [Serializable]
    public class t_takeout_order_master_ModelDto : NotificationObject
    {

        #region 

        private bool _isSelected;

        public virtual bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private int _seq;

        public virtual int seq
        {
            get
            {
                return _seq;
            }
            set
            {
                _seq = value;
                RaisePropertyChanged("seq");
            }
        }

        /// <summary>
        /// The field names do not follow one pattern (id0, Aid, cetm and others), but each notice
        /// uses the public property's name. Renaming a property therefore means changing the string
        /// literal in its setter too, except where the setter uses nameof.
        /// </summary>
        private long id0;

        public virtual long id
        {
            get
            {
                return id0;
            }
            set
            {
                id0 = value;
                RaisePropertyChanged("id");
            }
        }


        private int _spid;

        public virtual int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
                RaisePropertyChanged("spid");
            }
        }

        private int _sid;

        public virtual int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
                RaisePropertyChanged("sid");
            }
        }


        private string _customer;

        public virtual string customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
                RaisePropertyChanged("customer");
            }
        }


        private string _phonelist;

        public virtual string phonelist
        {
            get
            {
                return _phonelist;
            }
            set
            {
                _phonelist = value;
                RaisePropertyChanged("phonelist");
            }
        }


        /// <summary>
        /// Aid is the field behind orderid.
        /// </summary>
        string Aid;
        public virtual string orderid
        {
            get
            {
                return Aid;
            }
            set
            {
                Aid = value;
                RaisePropertyChanged("orderid");
            }
        }

        private string _orderview;

        public virtual string orderview
        {
            get
            {
                return _orderview;
            }
            set
            {
                _orderview = value;
                RaisePropertyChanged("orderview");
            }
        }


        private string _shopid;

        public virtual string shopid
        {
            get
            {
                return _shopid;
            }
            set
            {
                _shopid = value;
                RaisePropertyChanged("shopid");
            }
        }

        private int _invoiced;

        public virtual int invoiced
        {
            get
            {
                return _invoiced;
            }
            set
            {
                _invoiced = value;
                RaisePropertyChanged("invoiced");
            }
        }

        private string _invoicetitle;

        public virtual string invoicetitle
        {
            get
            {
                return _invoicetitle;
            }
            set
            {
                _invoicetitle = value;
                RaisePropertyChanged("invoicetitle");
            }
        }

        private string _taxpayerid;

        public virtual string taxpayerid
        {
            get
            {
                return _taxpayerid;
            }
            set
            {
                _taxpayerid = value;
                RaisePropertyChanged("taxpayerid");
            }
        }

        /// <summary>
        /// The takeout code feeds takeoutText.
        /// </summary>
        private int _takeout;

        public virtual int takeout
        {
            get
            {
                return _takeout;
            }
            set
            {
                _takeout = value;
                RaisePropertyChanged("takeout");
                // takeoutText reads _takeout and never raises its own notice, so this second
                // notice is the only way its binding refreshes.
                RaisePropertyChanged("takeoutText");
            }
        }

        public virtual string takeoutText
        {
            get
            {
                // Only codes 1, 2 and 5 have labels. Any other value falls to default, so takeout
                // = 3 shows an empty string rather than throwing.
                switch (_takeout)
                {
                    case 1: return "堂食";
                    case 2: return "自取";
                    case 5: return "外卖";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// ordercreatetime is the only time property that is not virtual. It is also not the
        /// fallback that sendTimeText uses, which reads createtime instead.
        /// </summary>
        DateTime cetm;
        public DateTime ordercreatetime
        {
            get
            {
                return cetm;
            }
            set
            {
                cetm = value;
                RaisePropertyChanged(nameof(ordercreatetime));

            }

        }

        /// <summary>
        /// Until it is assigned, each time field holds default(DateTime), which is
        /// DateTime.MinValue. sendTimeText will show that value when the status points at a time
        /// that was never set.
        /// </summary>
        DateTime cftm;
        public virtual DateTime orderconfirmtime
        {
            get
            {
                return cftm;
            }
            set
            {
                cftm = value;
                RaisePropertyChanged(nameof(orderconfirmtime));

            }

        }
        DateTime cantm;
        public virtual DateTime ordercanceltime
        {
            get
            {
                return cantm;
            }
            set
            {
                cantm = value;
                RaisePropertyChanged(nameof(ordercanceltime));

            }

        }

        DateTime hrytm;
        public virtual DateTime orderhurrytime
        {
            get
            {
                return hrytm;
            }
            set
            {
                hrytm = value;
                RaisePropertyChanged(nameof(orderhurrytime));

            }

        }

        DateTime artm;
        public virtual DateTime orderapprefundtime
        {
            get
            {
                return artm;
            }
            set
            {
                artm = value;
                RaisePropertyChanged(nameof(orderapprefundtime));

            }

        }
        DateTime rftm;
        public virtual DateTime orderrefundtime
        {
            get
            {
                return rftm;
            }
            set
            {
                rftm = value;
                RaisePropertyChanged(nameof(orderrefundtime));

            }

        }



        /// <summary>
        /// The payment code feeds paytypeText in the same way that takeout feeds takeoutText.
        /// </summary>
        private int _paytype;

        public virtual int paytype
        {
            get
            {
                return _paytype;
            }
            set
            {
                _paytype = value;
                RaisePropertyChanged("paytype");
                RaisePropertyChanged("paytypeText");
            }
        }

        public virtual string paytypeText
        {
            get
            {
                // Code 1 and code 2 have labels, and every other code, including 0, gives an empty
                // string.
                switch (_paytype)
                {
                    case 1:
                        return "微信";
                    case 2:
                        return "支付宝";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// amt is the raw amount. Its setter also raises Fromatamt so that the formatted text stays
        /// in step.
        /// </summary>
        private decimal _amt;

        public virtual decimal amt
        {
            get
            {
                return _amt;
            }
            set
            {
                _amt = value;
                RaisePropertyChanged("amt");
                RaisePropertyChanged("Fromatamt");
            }
        }

        public virtual string Fromatamt
        {
            get
            {
                // The "0.00" format always gives two decimal places and uses the current culture's
                // decimal separator. For example, amt = 12.5 gives "￥12.50".
                return "￥" + _amt.ToString("0.00");
            }
        }


    private string _address;

        public virtual string address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                RaisePropertyChanged("address");
            }
        }

        /// <summary>
        /// deliverfee is one of two inputs to Fromatdeliverfee, so its setter raises that name as
        /// well.
        /// </summary>
        private decimal _deliverfee;

        public virtual decimal deliverfee
        {
            get
            {
                return _deliverfee;
            }
            set
            {
                _deliverfee = value;
                RaisePropertyChanged("deliverfee");
                RaisePropertyChanged("Fromatdeliverfee");
            }
        }

        public virtual string Fromatdeliverfee
        {
            get
            {
                // This shows the delivery fee net of the free part rather than the raw fee. For
                // example, deliverfee 8 and freedeliverfee 3 give "￥5.00". If the free part is
                // larger, the result is negative: 3 minus 8 shows "￥-5.00".
                return "￥" + (_deliverfee - _freedeliverfee).ToString("0.00");
            }
        }
        private decimal _freedeliverfee;

        public virtual decimal freedeliverfee
        {
            get
            {
                return _freedeliverfee;
            }
            set
            {
                _freedeliverfee = value;
                RaisePropertyChanged("freedeliverfee");
                // freedeliverfee feeds the same formatted text, so setting either input must raise
                // Fromatdeliverfee. Otherwise the shown net fee would go stale.
                RaisePropertyChanged("Fromatdeliverfee");
            }
        }

        private decimal _packageamt;

        public virtual decimal packageamt
        {
            get
            {
                return _packageamt;
            }
            set
            {
                _packageamt = value;
                RaisePropertyChanged("packageamt");
                RaisePropertyChanged("Fromatpackageamt");
            }
        }

        /// <summary>
        /// This is formatted the same way as Fromatamt, from _packageamt alone.
        /// </summary>
        public virtual string Fromatpackageamt
        {
            get
            {
                return "￥" + _packageamt.ToString("0.00");
            }
        }

        private decimal _takeoutfavour;

        public virtual decimal takeoutfavour
        {
            get
            {
                return _takeoutfavour;
            }
            set
            {
                _takeoutfavour = value;
                RaisePropertyChanged("takeoutfavour");
                RaisePropertyChanged("Fromattakeoutfavour");
            }
        }

        /// <summary>
        /// servicefee has no formatted companion, so its setter raises only its own name.
        /// </summary>
        private decimal _servicefee;

        public virtual decimal servicefee
        {
            get
            {
                return _servicefee;
            }
            set
            {
                _servicefee = value;
                RaisePropertyChanged("servicefee");
            }
        }

        /// <summary>
        /// This reads _takeoutfavour, whose setter raises this property's name.
        /// </summary>
        public virtual string Fromattakeoutfavour
        {
            get
            {
                return "￥" + _takeoutfavour.ToString("0.00");
            }
        }

        private decimal _shopfavour;

        public virtual decimal shopfavour
        {
            get
            {
                return _shopfavour;
            }
            set
            {
                _shopfavour = value;
                RaisePropertyChanged("shopfavour");
                RaisePropertyChanged("Fromatshopfavour");
            }
        }

        public virtual string Fromatshopfavour
        {
            get
            {
                // The shop discount is shown as a positive amount, with no sign added.
                return "￥" + _shopfavour.ToString("0.00");
            }
        }

        private decimal _rramt;

        public virtual decimal rramt
        {
            get
            {
                return _rramt;
            }
            set
            {
                _rramt = value;
                RaisePropertyChanged("rramt");
                RaisePropertyChanged("Fromatrramt");
            }
        }

        public virtual string Fromatrramt
        {
            get
            {
                // This is formatted from _rramt with the same two-decimal rule as the other
                // amounts.
                return "￥" + _rramt.ToString("0.00");
            }
        }

        private int _dinners;

        public virtual int dinners
        {
            get
            {
                return _dinners;
            }
            set
            {
                _dinners = value;
                RaisePropertyChanged("dinners");
            }
        }

        private string _memo;

        public virtual string memo
        {
            get
            {
                return _memo;
            }
            set
            {
                _memo = value;
                RaisePropertyChanged("memo");
            }
        }

        private string _printmark;

        public virtual string printmark
        {
            get
            {
                return _printmark;
            }
            set
            {
                _printmark = value;
                RaisePropertyChanged("printmark");
            }
        }

        /// <summary>
        /// The status code is the single input for orderstatusText, sendTimeLabel and sendTimeText.
        /// </summary>
        private int _orderstatus;

        public virtual int orderstatus
        {
            get
            {
                return _orderstatus;
            }
            set
            {
                _orderstatus = value;
                // All three derived values read _orderstatus, so all of their names are raised
                // here. Any new property that depends on the status needs a notice added to this
                // list.
                RaisePropertyChanged("orderstatus");
                RaisePropertyChanged("orderstatusText");
                RaisePropertyChanged("sendTimeLabel");
                RaisePropertyChanged("sendTimeText");
            }
        }

        public virtual string orderstatusText
        {
            get
            {
                // The known codes are 0 to 5, 10 and 12. Codes 6 to 9, 11 and any others return an
                // empty string, so a new status code needs a case here, in sendTimeLabel and in
                // sendTimeText.
                switch (_orderstatus)
                {
                    case 0: return "待确认";//待接单
                    case 1: return "已接单，待送餐";
                    case 2: return "已完成";
                    case 3: return "待退款";//申请退款
                    case 4: return "待催单";//催单
                    case 5: return "已取消";
                    case 10: return "已撤销";
                    case 12: return "无效";
                    default: return "";
                }
            }
        }

        public virtual string sendTimeLabel
        {
            get
            {
                // Only statuses 1, 4, 5 and 10 get their own label. Every other status, such as 0,
                // 2, 3 or 12, falls to default and shows the creation label.
                switch (_orderstatus)
                {
                    case 1: return "确认时间";
                    case 10: return "退单时间";
                    case 5: return "划单时间";//废单
                    case 4: return "催单时间";//催单
                    default: return "下单时间";
                }
            }
        }

        public virtual DateTime sendTimeText
        {
            get
            {
                // Each case matches a case in sendTimeLabel, so the label and the time must be
                // changed together. For example, status 4 pairs the hurry label with
                // orderhurrytime, and status 0 falls to createtime. Bindings learn of a new value
                // here only when orderstatus is set or CopyValue runs, because the time setters
                // raise only their own names.
                switch (_orderstatus)
                {
                    case 1: return orderconfirmtime;
                    case 10: return ordercanceltime;
                    case 5: return orderapprefundtime;//废单
                    case 4: return orderhurrytime;//催单
                    default: return createtime;
                }
            }
        }
        /// <summary>
        /// createtime is the fallback time for sendTimeText, separate from ordercreatetime.
        /// </summary>
        private DateTime _createtime;

        public virtual DateTime createtime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
                RaisePropertyChanged("createtime");
            }
        }

        [Column(TypeName = "datetime2")]

        private DateTime _updatetime;

        public virtual DateTime updatetime
        {
            get
            {
                return _updatetime;
            }
            set
            {
                _updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }

        /// <summary>
        /// sort feeds sortText, so its setter raises both names.
        /// </summary>
        private int _sort;

        public virtual int sort
        {
            get
            {
                return _sort;
            }
            set
            {
                _sort = value;
                RaisePropertyChanged("sort");
                RaisePropertyChanged("sortText");

            }
        }

        public virtual string sortText
        {
            get
            {
                // The integer is added after a fixed prefix. For example, sort = 3 gives "序号：3",
                // and a negative sort keeps its minus sign.
                return "序号：" + _sort.ToString();
            }
        }

        DateTime _deliver;

        public virtual DateTime deliver
        {

            get
            {
                return _deliver;
            }
            set
            {
                _deliver = value;
                RaisePropertyChanged(nameof(deliver));
            }
        }


        /// <summary>
        /// autogened is the field behind autogenedflag, which is not virtual.
        /// </summary>
        int autogened;
        public int autogenedflag
        {
            get
            {
                return autogened;
            }
            set
            {
                autogened = value;
                RaisePropertyChanged(nameof(autogenedflag));
            }
        }

        private string _remindid;

        public virtual string remindid
        {
            get
            {
                return _remindid;
            }
            set
            {
                _remindid = value;
                RaisePropertyChanged("remindid");
            }
        }

        /// <summary>
        /// realamt and onlinepayment have no formatted text; each raises only its own name through
        /// nameof.
        /// </summary>
        private decimal _realamt;

        public virtual decimal realamt
        {
            get
            {
                return _realamt;
            }
            set
            {
                _realamt = value;
                RaisePropertyChanged(nameof(realamt));
            }
        }

        private decimal _onlinepayment;

        public virtual decimal onlinepayment
        {
            get
            {
                return _onlinepayment;
            }
            set
            {
                _onlinepayment = value;
                RaisePropertyChanged(nameof(onlinepayment));
            }
        }


        /// <summary>
        /// NotMapped is the Entity Framework attribute that keeps a member out of the database
        /// mapping.
        /// </summary>
        [NotMapped]
        private ObservableCollection<t_takeout_order_detail_Model> _detail;

        /// <summary>
        /// JsonProperty makes Json.NET include detail when serializing.
        /// </summary>
        [JsonProperty] // only serialize on server to client
        [NotMapped]
        public ObservableCollection<t_takeout_order_detail_Model> detail
        {
            get
            {
                return _detail;
            }
            // The setter replaces the whole collection and raises "detail". Items added to or
            // removed from the same collection are reported by the ObservableCollection's own
            // CollectionChanged event, not by this setter.
            set
            {
                _detail = value;
                RaisePropertyChanged("detail");
            }
        }

        [JsonProperty] // only serialize on server to client
        [NotMapped]
        private string _gentext;

        /// <summary>
        /// gentext is marked for JSON and left out of the database mapping, the same as detail.
        /// </summary>
        [JsonProperty] // only serialize on server to client
        [NotMapped]
        public virtual string gentext
        {
            get
            {
                return _gentext;
            }
            set
            {
                _gentext = value;
                RaisePropertyChanged("gentext");

            }
        }

     

        #endregion

        /// <summary>
        /// WebOrderAccepter 接收时赋值用
        /// </summary>
        /// <param name="newMaster"></param>
        public void CopyValue(t_takeout_order_master_ModelDto newMaster)
        {
           // Only the status and five time values are copied. All other fields keep their current
           // values, including amounts, detail, createtime and ordercreatetime. Every assignment
           // goes through a setter, so each copied value raises its notices; sendTimeText is raised
           // again once the times are in, since the status setter raised it before them. newMaster
           // must not be null, because the first read would throw a NullReferenceException.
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
