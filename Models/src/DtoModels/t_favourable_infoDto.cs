/*
 * Holds one promotion record a customer can pick, with its amounts, limits, time windows and stop
 * flag as plain auto-properties. Only IsSelected, qty and showdetailflag raise a change notice
 * when set, so a bound screen refreshes for those three alone. Changes to the other properties
 * reach the screen only if it binds again.
 */
using System;

namespace Models.DtoModels {
    public class t_favourable_infoDto : BaseModel {
        private bool _IsSelected = false;


        /// <summary>
        /// Selecting and unselecting both go through this setter, which notifies on every
        /// assignment, even when the new value equals the old one.
        /// </summary>
        public bool IsSelected {
            get {
                return _IsSelected;
            }
            set {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        public int spid {
            get;
            set;
        }
        public int sid {
            get;
            set;
        }
        public string favid {
            get;
            set;
        }
        public string name {
            get;
            set;
        }
        public int favtype {
            get;
            set;
        }
        public int favqty {
            get;
            set;
        }
        public decimal favamt {
            get;
            set;
        }
        public string clienttype {
            get;
            set;
        }
        public int favsource {
            get;
            set;
        }
        public int favlimit {
            get;
            set;
        }
        /// <summary>
        /// Unset DateTime properties hold DateTime.MinValue, since none of them has an initializer.
        /// </summary>
        public DateTime favlevstarttime {
            get;
            set;
        }
        public DateTime favlevendtime {
            get;
            set;
        }
        public decimal favbaseamt {
            get;
            set;
        }
        public int favtimeflag {
            get;
            set;
        }
        public int favtimeday {
            get;
            set;
        }
        public DateTime favvalistarttime {
            get;
            set;
        }
        public DateTime favvaliendtime {
            get;
            set;
        }
        public string favenioy {
            get;
            set;
        }
        public int stopflag {
            get;
            set;
        }
        public int favlimitqty {
            get;
            set;
        }
        public int proflag {
            get;
            set;
        }
        private int _qty;
        /// <summary>
        /// Quantity chosen for this promotion. It starts at zero, and the setter neither checks the
        /// range nor skips equal values.
        /// </summary>
        public int qty {
            get { return _qty; }
            set { _qty = value; RaisePropertyChanged("qty"); }
        }
        private int _showdetailflag;
        
        /// <summary>
        /// Notifies under its own name, so a view that shows or hides details by this flag updates
        /// as soon as the flag is set.
        /// </summary>
        public int showdetailflag {
            get { return _showdetailflag; }
            set { _showdetailflag = value; RaisePropertyChanged("showdetailflag"); }
        }

        public string storename {
            get;
            set;
        }
        public string pronames {
            get;
            set;
        }
    }
}
