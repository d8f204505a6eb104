/*
 * Serializable, change-notifying record of one takeout order. It holds store identifiers, sale and
 * bill numbers, the order type, customer name, mobile and address, the amount, and creation and
 * update times. Every setter stores the value and then calls RaisePropertyChanged with the
 * property's name, so bound views refresh on each assignment.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// Formatter-based serialization of a [Serializable] type also requires its base class,
    /// NotificationObject, to be serializable.
    /// </summary>
    [Serializable]
    public class t_takeout_flow_ModelDto : NotificationObject
    {
        private long _id;
        /// <summary>
        /// id, spid and sid are virtual, so a subclass can override them; an override that skips
        /// the base setter also skips the notification.
        /// </summary>
        public virtual long id
        {
            get { return _id; }
            set
            {
                _id = value;
                // The name is a string literal rather than nameof, so renaming a property without
                // updating its literal leaves listeners waiting on a name that never fires.
                RaisePropertyChanged("id");
            }
        }

        private Int32 _spid;
        public virtual Int32 spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
                RaisePropertyChanged("spid");
            }
        }

        private Int32 _sid;
        public virtual Int32 sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                RaisePropertyChanged("sid");
            }
        }

        private string _saleid;
        public string saleid
        {
            get { return _saleid; }
            set
            {
                // The setter notifies on every assignment, even when the value is unchanged,
                // because it never compares the old and new values.
                _saleid = value; RaisePropertyChanged("saleid");
            }
        }

        private string _billno;
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value; RaisePropertyChanged("billno");
            }
        }

        private DateTime _billdate;
        /// <summary>
        /// Unassigned DateTime fields hold DateTime.MinValue, so an order built without setting
        /// billdate, createtime or updatetime reports that value rather than null.
        /// </summary>
        public DateTime billdate
        {
            get { return _billdate; }
            set
            {
                _billdate = value; RaisePropertyChanged("billdate");
            }
        }

        private int _takeouttype;
        public int takeouttype
        {
            get { return _takeouttype; }
            set
            {
                _takeouttype = value; RaisePropertyChanged("takeouttype");
            }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set
            {
                _name = value; RaisePropertyChanged("name");
            }
        }

        private string _mobile;
        public string mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value; RaisePropertyChanged("mobile");
            }
        }

        private string _address;
        public string address
        {
            get { return _address; }
            set
            {
                _address = value; RaisePropertyChanged("address");
            }
        }

        private decimal _rramt;
        public decimal rramt
        {
            get { return _rramt; }
            set
            {
                _rramt = value; RaisePropertyChanged("rramt");
            }
        }

        private DateTime _createtime;
        public DateTime createtime
        {
            get { return _createtime; }
            set
            {
                _createtime = value; RaisePropertyChanged("createtime");
            }
        }

        private DateTime _updatetime;
        public DateTime updatetime
        {
            get { return _updatetime; }
            set
            {
                _updatetime = value; RaisePropertyChanged("updatetime");
            }
        }
    }

}
