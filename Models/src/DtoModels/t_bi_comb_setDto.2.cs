/*
 * Holds one selectable item of a combo set: its identifiers, the product it offers, quantities and
 * price, and the state of the cashier's choice. Only IsSelected and inputqty announce changes.
 * Every other property is a bare get/set that stores the value as given, so a view bound to one of
 * them will not refresh when it is reassigned after binding.
 */
namespace Models.DtoModels
{
    using System;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Serializable, so binary formatters can copy its private fields; string fields start as null
    /// and numeric fields as zero until assigned.
    /// </summary>
    [Serializable]
    public class t_bi_comb_setDto : BaseModel
    {
        private int _spid;

        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }
        private int _sid;

        public int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        private string _combid;

        public string combid
        {
            get
            {
                return _combid;
            }
            set
            {
                _combid = value;
            }
        }

        /// <summary>
        /// Quantities and price use decimal, so fractional amounts such as 0.5 keep exact base-ten
        /// values in arithmetic, unlike float or double.
        /// </summary>
        private decimal _selectqty;

        public decimal selectqty
        {
            get
            {
                return _selectqty;
            }
            set
            {
                _selectqty = value;
            }
        }

        /// <summary>
        /// Flags are plain ints and the setters accept any integer, so callers decide which values
        /// mean what.
        /// </summary>
        private int _repeatflag;

        public int repeatflag
        {
            get
            {
                return _repeatflag;
            }
            set
            {
                _repeatflag = value;
            }
        }

        /// <summary>
        /// productid and barcode are separate strings; neither setter trims them, checks them for
        /// null or ties one to the other.
        /// </summary>
        private string _productid;

        public string productid
        {
            get
            {
                return _productid;
            }
            set
            {
                _productid = value;
            }
        }

        private string _barcode;

        public string barcode
        {
            get
            {
                return _barcode;
            }
            set
            {
                _barcode = value;
            }
        }

        private string _productname;

        public string productname
        {
            get
            {
                return _productname;
            }
            set
            {
                _productname = value;
            }
        }

        private string _unit;

        public string unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }

        private string _size;

        public string size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        private decimal _qty;

        public decimal qty
        {
            get
            {
                return _qty;
            }
            set
            {
                _qty = value;
            }
        }

        /// <summary>
        /// price is stored exactly as given, and nothing in this class multiplies it by qty or
        /// selectqty.
        /// </summary>
        private decimal _price;

        public decimal price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
            }
        }

        private int _defflag;

        public int defflag
        {
            get
            {
                return _defflag;
            }
            set
            {
                _defflag = value;
            }
        }

        private string _groupid;

        public string groupid
        {
            get
            {
                return _groupid;
            }
            set
            {
                _groupid = value;
            }
        }

        private string _groupname;

        public string groupname
        {
            get
            {
                return _groupname;
            }
            set
            {
                _groupname = value;
            }
        }
        /// <summary>
        /// Raises a change notification on every set, even when the new value equals the current
        /// one, because the setter compares nothing.
        /// </summary>
        private bool _isSelected;

        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                this._isSelected = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-206516125 ^ -206519677));
            }
        }
        /// <summary>
        /// inputqty is kept apart from qty and selectqty; its setter stores any decimal, including
        /// zero or a negative value, and then notifies.
        /// </summary>
        private decimal _inputqty;

        public decimal inputqty
        {
            get
            {
                return this._inputqty;
            }
            set
            {
                this._inputqty = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-513275672 << 5 ^ 755062586));
            }
        }
        /// <summary>
        /// ClickSeq holds whatever number a caller assigns and starts at zero; its setter neither
        /// notifies nor checks for order or duplicates.
        /// </summary>
        private int _clickSeq;
        public int ClickSeq
        {
            get
            {
                return this._clickSeq;
            }
            set
            {
                this._clickSeq = value;
            }
        }
    }
}
