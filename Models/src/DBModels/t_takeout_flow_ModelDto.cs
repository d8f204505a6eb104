/*
 * Carries one takeout order record, with its sale and bill fields, takeout type, contact fields,
 * amount and create and update times, for data binding. Each setter first stores the value and
 * then calls RaisePropertyChanged from NotificationObject. A listener that reads the property
 * during the notification therefore already sees the new value. The notification fires on every
 * assignment, even when the value is unchanged, so loading one record raises one event per
 * property set. id, spid and sid are virtual; an override replaces the notifying setter unless it
 * calls it too.
 */
namespace Models.DBModels
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using Models.Attributes;

    /// <summary>
    /// Serializable lets runtime serializers that honour it capture the fields directly; they
    /// restore those fields without running the setters, so no change notifications fire while an
    /// object is rebuilt.
    /// </summary>
    [Serializable]
    public class t_takeout_flow_ModelDto:NotificationObject
    {
		#region Model
        private long _id;
        public virtual long id
        {
            get{ return this._id; }
            // The property name passed on is computed by a helper call rather than written as a
            // literal. Renaming a property therefore leaves the reported name as the call produces
            // it.
            set{ this._id = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1266547126 ^ 1266544414));}
        }
        private int _spid;
        public virtual int spid
        {
            get{ return this._spid; }
            set{ this._spid = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1837317754 ^ 1837334494));}
        }
        private int _sid;
        public virtual int sid
        {
            get{ return this._sid; }
            set{ this._sid = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1636610495 ^ 1636626447));}
        }
        private string _saleid;
        public string saleid
        {
            get{ return this._saleid; }
            set{ this._saleid = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1865159337 ^ -1865155633));}
        }
        private string _billno;
        public string billno
        {
            get{ return this._billno; }
            set{ this._billno = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1218326953 ^ -1218323621));}
        }
        private DateTime _billdate;
        public DateTime billdate
        {
            get{ return this._billdate; }
            set{ this._billdate = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-263865822 ^ -263854858));}
        }
        private int _takeouttype;
        public int takeouttype
        {
            get{ return this._takeouttype; }
            set{ this._takeouttype = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1676312322 ^ 1676280966));}
        }
        private string _name;
        public string name
        {
            get{ return this._name; }
            set{ this._name = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1543300427 ^ -1543304187));}
        }
        private string _mobile;
        public string mobile
        {
            get{ return this._mobile; }
            set{ this._mobile = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1692260050 ^ 1692254082));}
        }
        private string _address;
        public string address
        {
            get{ return this._address; }
            set{ this._address = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1234792309 ^ 1234766765));}
        }
        private decimal _rramt;
        public decimal rramt
        {
            get{ return this._rramt; }
            set{ this._rramt = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1837317754 ^ 1837330212));}
        }
        private DateTime _createtime;
        public DateTime createtime
        {
            get{ return this._createtime; }
            set{ this._createtime = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1636610495 ^ 1636626505));}
        }
        private DateTime _updatetime;
        public DateTime updatetime
        {
            get{ return this._updatetime; }
            set{ this._updatetime = value;this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-656164553 ^ -656147655));}
        }
		#endregion   
	}
}
