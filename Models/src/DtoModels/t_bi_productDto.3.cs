/*
 * Holds one product record as plain state, with one property for each private field, for binding
 * and transfer. Each property reads and writes only its own backing field: no property computes
 * from or changes another. Some setters also call RaisePropertyChanged from BaseModel with their
 * property name: selection, name, typename, unit, sellprice, warnqty, leftqty, productwarnflag,
 * dishid and AIFeatNum. So a listener hears about changes to those but not to the rest, such as
 * inprice, the mprice fields or most of the flags.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 产品信息
    /// </summary>
    [Serializable]
	public class t_bi_productDto:BaseModel
	{
		#region Model
		/// <summary>
		/// Selection state is kept beside the product data, and the property over it is virtual, so
		/// a subclass can replace its behaviour.
		/// </summary>
		private bool _isSelected;
		private int _spid;
		/// <summary>
		/// String fields other than _dishid start as null, so code reading a fresh instance must
		/// allow for null values.
		/// </summary>
		private string _productid;
		private string _barcode;
		private string _code;
		private string _name;
		private string _typeid;
		private string _typename;
		private string _helpcode;
		private string _unit;
		/// <summary>
		/// Money and quantity fields are decimal, which keeps exact base-10 values such as 0.1 that
		/// a double would round.
		/// </summary>
		private decimal _sellprice;
		private decimal _warnqty;
		private decimal _leftqty;
		/// <summary>
		/// Flag fields are plain ints, and nothing here limits them to 0 or 1; any int a caller
		/// sets is kept as given.
		/// </summary>
		private int _productwarnflag;
		/// <summary>
		/// Starts as an empty string rather than null, so dishid reads "" on a new instance until
		/// it is assigned; assigning null still stores null.
		/// </summary>
		private string _dishid="";
		private decimal _mprice1;
		private decimal _mprice2;
		private decimal _mprice3;
		private decimal _inprice;
		private int _isort;
		private int _dscflag;
		private int _printflag;
		private int _labelflag;
		private int _pointflag;
		private int _minsaleflag;
		private int _presentflag;
		private int _curflag;
		private int _stockflag;
		private int _eatinstoreflag;
		private int _bagflag;
		private int _recommendflag;
		private string _imageurl;
		private int _pcshowflag;
		private int _scanshowflag;
		private int _padshowflag;
		private int _mobileshowflag;
		private int _saledateflag;
		private int _combflag;
		private string _remark;
		private int _stopflag;
		private int _cookflag;
		private int _specflag;
		private int _weighflag;
		private int _combtype;
		private int _combsource;
		private int _rawflag;
		/// <summary>
		/// Unsigned 64-bit, so it holds values from 0 to 18446744073709551615 and can never be
		/// negative.
		/// </summary>
		private ulong _aiFeatNum;
		/// <summary>
		/// 是否已经Selected
		/// </summary>
		public virtual bool IsSelected
		{
			// The field is stored before the notification, so a handler that reads IsSelected sees
			// the new value. There is no equality check, so assigning the same value notifies
			// again.
			set 
			{
				this._isSelected=value;
				RaisePropertyChanged("IsSelected");
			}
			get
			{
				return this._isSelected;
			}
		}
		/// <summary>
		/// spid
		/// </summary>		
		public int spid
		{
			set{ this._spid=value;}
			get{return this._spid;}
		}
		/// <summary>
		/// productid
		/// </summary>		
		public string productid
		{
			set{ this._productid=value;}
			get{return this._productid;}
		}
		/// <summary>
		/// barcode
		/// </summary>		
		public string barcode
		{
			set{ this._barcode=value;}
			get{return this._barcode;}
		}
		/// <summary>
		/// code
		/// </summary>		
		public string code
		{
			set{ this._code=value;}
			get{return this._code;}
		}
		/// <summary>
		/// name
		/// </summary>		
		public string name
		{
			// The name passed to RaisePropertyChanged is a string literal that the compiler does
			// not check, so it must be changed along with the property name.
			set
			{ 
                this._name=value;
				RaisePropertyChanged("name");
			}
			get{return this._name;}
		}
		/// <summary>
		/// typeid
		/// </summary>		
		public string typeid
		{
			set{ this._typeid=value;}
			get{return this._typeid;}
		}
		/// <summary>
		/// typename
		/// </summary>		
		public string typename
		{
			set
			{ 
			    this._typename=value;
				RaisePropertyChanged("typename");
			}
			get{return this._typename;}
		}
		/// <summary>
		/// helpcode
		/// </summary>		
		public string helpcode
		{
			set{ this._helpcode=value;}
			get{return this._helpcode;}
		}
		/// <summary>
		/// unit
		/// </summary>		
		public string unit
		{
			set
			{ 
			    this._unit=value;
				RaisePropertyChanged("unit");
			}
			get{return this._unit;}
		}
		/// <summary>
		/// sellprice
		/// </summary>		
		public decimal sellprice
		{
			// Of the price fields, only sellprice notifies; inprice and mprice1 to mprice3 change
			// silently, so a change listener is not told when only those are set.
			set
			{ 
			    this._sellprice=value;
				RaisePropertyChanged("sellprice");
			}
			get{return this._sellprice;}
		}
		/// <summary>
		/// warnqty
		/// </summary>		
		public decimal warnqty
		{
			set
			{ 
			    this._warnqty=value;
				RaisePropertyChanged("warnqty");
			}
			get{return this._warnqty;}
		}
		/// <summary>
		/// leftqty
		/// </summary>		
		public decimal leftqty
		{
			// No check ties leftqty to warnqty or productwarnflag. Setting a quantity changes
			// nothing else, so a caller that relies on productwarnflag must set it itself.
			set
			{ 
			    this._leftqty=value;
				RaisePropertyChanged("leftqty");
			}
			get{return this._leftqty;}
		}
		/// <summary>
		/// productwarnflag
		/// </summary>		
		public int productwarnflag
		{
			set
			{ 
			    this._productwarnflag=value;
				RaisePropertyChanged("productwarnflag");
			}
			get{return this._productwarnflag;}
		}
		/// <summary>
		/// dishid
		/// </summary>		
		public string dishid
		{
			// A null assignment replaces the empty-string default, and the notification fires
			// either way.
			set{this._dishid=value;
				RaisePropertyChanged("dishid");
			}
			get{return this._dishid;}
		}
		/// <summary>
		/// mprice1
		/// </summary>		
		public decimal mprice1
		{
			// Stored without notification or range checks, so zero or negative prices are kept as
			// given.
			set{ this._mprice1=value;}
			get{return this._mprice1;}
		}
		/// <summary>
		/// mprice2
		/// </summary>		
		public decimal mprice2
		{
			set{ this._mprice2=value;}
			get{return this._mprice2;}
		}
		/// <summary>
		/// mprice3
		/// </summary>		
		public decimal mprice3
		{
			set{ this._mprice3=value;}
			get{return this._mprice3;}
		}
		/// <summary>
		/// inprice
		/// </summary>		
		public decimal inprice
		{
			set{ this._inprice=value;}
			get{return this._inprice;}
		}
		/// <summary>
		/// isort
		/// </summary>		
		public int isort
		{
			set{ this._isort=value;}
			get{return this._isort;}
		}
		/// <summary>
		/// dscflag
		/// </summary>		
		public int dscflag
		{
			set{ this._dscflag=value;}
			get{return this._dscflag;}
		}
		/// <summary>
		/// printflag
		/// </summary>		
		public int printflag
		{
			set{ this._printflag=value;}
			get{return this._printflag;}
		}
		/// <summary>
		/// labelflag
		/// </summary>		
		public int labelflag
		{
			set{ this._labelflag=value;}
			get{return this._labelflag;}
		}
		/// <summary>
		/// pointflag
		/// </summary>		
		public int pointflag
		{
			set{ this._pointflag=value;}
			get{return this._pointflag;}
		}
		/// <summary>
		/// minsaleflag
		/// </summary>		
		public int minsaleflag
		{
			set{ this._minsaleflag=value;}
			get{return this._minsaleflag;}
		}
		/// <summary>
		/// presentflag
		/// </summary>		
		public int presentflag
		{
			set{ this._presentflag=value;}
			get{return this._presentflag;}
		}
		/// <summary>
		/// curflag
		/// </summary>		
		public int curflag
		{
			set{ this._curflag=value;}
			get{return this._curflag;}
		}
		/// <summary>
		/// stockflag
		/// </summary>		
		public int stockflag
		{
			set{ this._stockflag=value;}
			get{return this._stockflag;}
		}
		/// <summary>
		/// eatinstoreflag
		/// </summary>		
		public int eatinstoreflag
		{
			set{ this._eatinstoreflag=value;}
			get{return this._eatinstoreflag;}
		}
		/// <summary>
		/// bagflag
		/// </summary>		
		public int bagflag
		{
			set{ this._bagflag=value;}
			get{return this._bagflag;}
		}
		/// <summary>
		/// recommendflag
		/// </summary>		
		public int recommendflag
		{
			set{ this._recommendflag=value;}
			get{return this._recommendflag;}
		}
		/// <summary>
		/// imageurl
		/// </summary>		
		public string imageurl
		{
			// Stored as given, with no format check on the address text.
			set{ this._imageurl=value;}
			get{return this._imageurl;}
		}
		/// <summary>
		/// pcshowflag
		/// </summary>		
		public int pcshowflag
		{
			set{ this._pcshowflag=value;}
			get{return this._pcshowflag;}
		}
		/// <summary>
		/// scanshowflag
		/// </summary>		
		public int scanshowflag
		{
			set{ this._scanshowflag=value;}
			get{return this._scanshowflag;}
		}
		/// <summary>
		/// padshowflag
		/// </summary>		
		public int padshowflag
		{
			set{ this._padshowflag=value;}
			get{return this._padshowflag;}
		}
		/// <summary>
		/// mobileshowflag
		/// </summary>		
		public int mobileshowflag
		{
			set{ this._mobileshowflag=value;}
			get{return this._mobileshowflag;}
		}
		/// <summary>
		/// saledateflag
		/// </summary>		
		public int saledateflag
		{
			set{ this._saledateflag=value;}
			get{return this._saledateflag;}
		}
		/// <summary>
		/// combflag
		/// </summary>		
		public int combflag
		{
			set{ this._combflag=value;}
			get{return this._combflag;}
		}
		/// <summary>
		/// remark
		/// </summary>		
		public string remark
		{
			set{ this._remark=value;}
			get{return this._remark;}
		}
		/// <summary>
		/// stopflag
		/// </summary>		
		public int stopflag
		{
			set{ this._stopflag=value;}
			get{return this._stopflag;}
		}
		/// <summary>
		/// cookflag
		/// </summary>		
		public int cookflag
		{
			set{ this._cookflag=value;}
			get{return this._cookflag;}
		}
		/// <summary>
		/// specflag
		/// </summary>		
		public int specflag
		{
			set{ this._specflag=value;}
			get{return this._specflag;}
		}
		/// <summary>
		/// weighflag
		/// </summary>		
		public int weighflag
		{
			set{ this._weighflag=value;}
			get{return this._weighflag;}
		}
		/// <summary>
		/// combtype
		/// </summary>		
		public int combtype
		{
			set{ this._combtype=value;}
			get{return this._combtype;}
		}
		/// <summary>
		/// combsource
		/// </summary>		
		public int combsource
		{
			set{ this._combsource=value;}
			get{return this._combsource;}
		}
		/// <summary>
		/// rawflag
		/// </summary>		
		public int rawflag
		{
			set{ this._rawflag=value;}
			get{return this._rawflag;}
		}
		/// <summary>
		/// AIFeatNum
		/// </summary>		
		public ulong AIFeatNum
		{
			// Uses nameof, so the notified name follows the property if it is renamed, unlike the
			// literal names in the other setters.
			set
			{ 
			    this._aiFeatNum=value;
				RaisePropertyChanged(nameof(AIFeatNum));
			}
			get{return this._aiFeatNum;}
		}
		#endregion Model

	}
}
