/*
 * Holds one loan bill's detail for a return screen: the header fields, a DetailInfo wrapper and
 * its observable list of LeaveProduct rows. Each row keeps the lent qty and decqty. The text typed
 * into Displayqty is parsed and capped at qty minus decqty, and the numeric result is kept in
 * displayqty. Setting qty seeds both views, so decqty has to be assigned before qty.
 */
using System;
using System.Collections.ObjectModel;

namespace Models.DtoModels.Leave
{
    public class LeaveDetailInfoDto : NotificationObject
    {
        public DateTime createtime { get; set; }
        public string salename { get; set; }
        public string saleid { get; set; }
        public string name { get; set; }
        public string mobile { get; set; }
        private DetailInfo _detailList;
        /// <summary>
        /// Notifies so that a bound view picks up a replaced DetailInfo; the auto-properties above
        /// raise no change notification.
        /// </summary>
        public DetailInfo detailList {
            get { return _detailList; }
            set
            {
                _detailList = value;
                RaisePropertyChanged("detailList");
            }
        }
        public string memo { get; set; }
        public int spid { get; set; }
        public string billno { get; set; }
        public int sid { get; set; }
        public DateTime validate { get; set; }
    }

    public class DetailInfo : NotificationObject
    {
        public int count { get; set; }
        private ObservableCollection<LeaveProduct> _list;

        /// <summary>
        /// Replacing the whole collection raises list; adds and removes on the collection notify
        /// through ObservableCollection itself.
        /// </summary>
        public ObservableCollection<LeaveProduct> list
        {
            get { return _list; }
            set
            {
                _list = value;
                RaisePropertyChanged("list");
            }
        }
    }

    public class LeaveProduct : NotificationObject
    {
        public string unit { get; set; }
        public string productid { get; set; }
        public string size { get; set; }
        public decimal decqty { get; set; }
        private decimal _qty;

        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                // Writes the backing field directly, so the cap is skipped and no Displayqty
                // change is raised; with qty 10 and decqty 4 the text becomes "6".
                this._displayqty = (value - this.decqty).ToString();
                // The number starts at the same remainder as the text, and stays so until
                // Displayqty is next set.
                this.displayqty = value - this.decqty;
                RaisePropertyChanged("qty");
            }
        }

        public string productname { get; set; }
        public decimal displayqty { get; set; }
        private string _displayqty;
        public string Displayqty
        {
            get
            {
                return _displayqty;
            }
            set
            {
                _displayqty = value;
                decimal outvalue;
                // Text that does not parse is kept as typed, and displayqty keeps its previous
                // number.
                if (decimal.TryParse(value,out outvalue))
                {
                    // Cap example with qty 10 and decqty 4: input "8" becomes text "6" and
                    // displayqty 6, while input "5" is kept and displayqty becomes 5.
                    if (outvalue> (qty - decqty))
                    {
                        _displayqty =(qty-decqty).ToString();
                        this.displayqty = (qty - decqty);

                    }
                    else
                    {
                        this.displayqty = outvalue;

                    }
                }
                RaisePropertyChanged("Displayqty");
            }
        }
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        private string _rkflag="0";
        public string rkflag { get { return _rkflag; } set { _rkflag = value; } }

    }
}
