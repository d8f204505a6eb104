/*
 * Holds one kitchen printer's settings as bindable state. Each property keeps its value in a
 * private backing field, and every assignment calls the inherited RaisePropertyChanged with a name
 * string returned by a lookup call that takes an integer argument. Connection, paper, status and
 * flag values are strings, while modes and counts are ints with fixed starting values. Per-dish
 * options live in dishlist, a collection of t_print_infoDto items that raise their own
 * notifications. startsndstoptext is the only computed member; it is read from stopflag, whose
 * setter raises two notifications.
 */
using System;
using System.Collections.ObjectModel ;
using System.Linq.Expressions ;

namespace Models.PrintModels {
	/// <summary>
	/// The attribute marks instances of this class for runtime serialization. It covers only the
	/// fields declared here, not those inherited from BaseModel.
	/// </summary>
	[Serializable]
	public class t_printer_infoDto : BaseModel {
		/// <summary>
		/// String fields with no initializer, such as this one, start as null until a value is
		/// assigned, so readers must allow for null.
		/// </summary>
		private String _code ;

		public String code {
			get =>
				this._code ;
			set {
				this._code = value ;
				// Setters never compare the new value with the old one, so assigning an equal
				// value still notifies every binding. The name passed here comes from a call, not
				// from nameof. Renaming a property therefore leaves its notification name
				// unchanged, and the two must be kept in step by hand.
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1737810298 ^ - 1737814854)) ;
			}
		}

		private String _name ;

		public String name {
			get =>
				this._name ;
			set {
				this._name = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ - 434101661 ^ 434098104)) ;
			}
		}

		private String _pono ;

		public String pono {
			get =>
				this._pono ;
			set {
				this._pono = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1652752863 ^ - 1652757097)) ;
			}
		}

		private String _chkno ;

		public String chkno {
			get =>
				this._chkno ;
			set {
				this._chkno = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(29111881 << 1 ^ 58228560)) ;
			}
		}

		private String _remark ;

		public String remark {
			get =>
				this._remark ;
			set {
				this._remark = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 466625212 ^ - 466628972)) ;
			}
		}

		private String _pagetype ;

		public String pagetype {
			get =>
				this._pagetype ;
			set {
				this._pagetype = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1761635702 ^ 1761640086)) ;
			}
		}

		/// <summary>
		/// The size fields width, pcwidth, labelwidth and height start from looked-up strings
		/// rather than null. A newly built printer therefore already has size values before any are
		/// loaded.
		/// </summary>
		private String _width = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 644971260 ^ - 644967652) ;

		public String width {
			get =>
				this._width ;
			set {
				this._width = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1761635702 ^ 1761640066)) ;
			}
		}

		private String _pcwidth = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1018421894 ^ 1018422124) ;

		public String pcwidth {
			get =>
				this._pcwidth ;
			set {
				this._pcwidth = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1737810298 ^ - 1737815420)) ;
			}
		}

		private String _labelwidth = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1257166834 >> 1 ^ - 628582931) ;

		public String labelwidth {
			get =>
				this._labelwidth ;
			set {
				this._labelwidth = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ - 1385716258 ^ 1385713205)) ;
			}
		}

		private String _height = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- - 1666534920) ^ 1666537512) ;

		public String height {
			get =>
				this._height ;
			set {
				this._height = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1748263598 ^ 1748268674)) ;
			}
		}

		private String _printtype = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 822927735 ^ 1852984804 ^ - 1602137859) ;

		public String printtype {
			get =>
				this._printtype ;
			set {
				this._printtype = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 48812152 ^ - 48809036)) ;
			}
		}

		/// <summary>
		/// printway, printsigntype and labeltype all start at 1, and nothing here limits which
		/// integers they may later hold.
		/// </summary>
		private int _printway = 1 ;

		public int printway {
			get =>
				this._printway ;
			set {
				this._printway = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1046655978 ^ - 1046652860)) ;
			}
		}

		/// <summary>
		/// dishnames and dishids start as empty strings rather than null, so string operations on
		/// them work on a fresh instance without a null check.
		/// </summary>
		private String _dishnames = "" ;

		public String dishnames {
			get =>
				this._dishnames ;
			set {
				this._dishnames = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 1018278056) ^ - 1018275010)) ;
			}
		}

		private String _dishids = "" ;

		public String dishids {
			get =>
				this._dishids ;
			set {
				this._dishids = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 307895198 ^ - 307892194)) ;
			}
		}

		/// <summary>
		/// stopflag starts from the same lookup argument as pcwidth, so both begin with equal text.
		/// </summary>
		private String _stopflag = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1018421894 ^ 1018422124) ;

		public String stopflag {
			get =>
				this._stopflag ;
			set {
				this._stopflag = value ;
				// A second notification follows the one for stopflag itself. startsndstoptext has
				// no setter and raises nothing of its own, so any refresh of it depends on
				// notifications raised from here.
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 335191140 ^ - 335187666)) ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1446662295 ^ 1446659097)) ;
			}
		}

		/// <summary>
		/// Computed on every read, with no backing field. It is virtual, so a subclass can replace
		/// the text.
		/// </summary>
		public virtual String startsndstoptext {
			get {
				// String == compares by value and ordinally. Any stopflag that is not exactly the
				// looked-up string, including null or a value differing only in case, takes the
				// else branch.
				if( this.stopflag == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 2119622905 + 1605988945) ^ - 513633592) ) {
					return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 41996498 - 1287615060) ^ - 1329616792) ;
				} else {
					return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 942655005 ^ - 942658215) ;
				}
			}
		}

		/// <summary>
		/// printerstatu starts from the same lookup argument as labelwidth, so both begin with
		/// equal text.
		/// </summary>
		private String _printerstatu = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1257166834 >> 1 ^ - 628582931) ;

		public String printerstatu {
			get =>
				this._printerstatu ;
			set {
				this._printerstatu = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ - 2121154970 ^ 2121160027)) ;
			}
		}

		private String _ip = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(2027030720 - - 281170165) ^ - 1986768995) ;

		/// <summary>
		/// The address is kept as free text. Nothing here parses or checks it, so malformed input
		/// is stored as given.
		/// </summary>
		public String ip {
			get =>
				this._ip ;
			set {
				this._ip = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1415393910 ^ 1415390888)) ;
			}
		}

		private String _port = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 476271991 ^ - 476267337) ;

		/// <summary>
		/// The port is a string, not a number. Any conversion, and any failure from it, happens
		/// wherever it is read.
		/// </summary>
		public String port {
			get =>
				this._port ;
			set {
				this._port = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(824852912 ^ 824857942)) ;
			}
		}

		private String _printflag = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- - 1410403154) ^ 1410402498) ;

		public String printflag {
			get =>
				this._printflag ;
			set {
				this._printflag = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1667561697 ^ 1667558419)) ;
			}
		}

		private String _pcprintflag = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(567159784 ^ 567158904) ;

		public String pcprintflag {
			get =>
				this._pcprintflag ;
			set {
				this._pcprintflag = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(973217364 ^ 973212508)) ;
			}
		}

		/// <summary>
		/// divername starts empty rather than null, unlike kitchenids, ponotype and opertype below.
		/// </summary>
		private String _divername = "" ;

		public String divername {
			get =>
				this._divername ;
			set {
				this._divername = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 909565302 ^ - 909559896)) ;
			}
		}

		private String _baudname = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ - 2121154970 ^ 2121156295) ;

		public String baudname {
			get =>
				this._baudname ;
			set {
				this._baudname = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 2119622905 + 1605988945) ^ - 513637280)) ;
			}
		}

		private String _statusMsg = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1446662295 ^ 1446662919) ;

		/// <summary>
		/// The backing field is _statusMsg while the property is status_msg. The notification name
		/// comes from the lookup, not from either identifier.
		/// </summary>
		public String status_msg {
			get =>
				this._statusMsg ;
			set {
				this._statusMsg = value ;
				this.RaisePropertyChanged(
					nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
						1576796160
						^ 201986195
						^ 1375077855)) ;
			}
		}

		private String _comno = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 334086194 ^ - 334091900) ;

		public String comno {
			get =>
				this._comno ;
			set {
				this._comno = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(1780310222 + 584395502) ^ - 1930256680)) ;
			}
		}

		private String _kitchenids ;

		public String kitchenids {
			get =>
				this._kitchenids ;
			set {
				this._kitchenids = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 476271991 ^ - 476266501)) ;
			}
		}

		private String _ponotype ;

		public String ponotype {
			get =>
				this._ponotype ;
			set {
				this._ponotype = value ;
				this.RaisePropertyChanged(
					nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
						- 2128304028
						^ 1811420538
						^ - 354637676)) ;
			}
		}

		private String _opertype ;

		public String opertype {
			get =>
				this._opertype ;
			set {
				this._opertype = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 259470265 ^ - 259472581)) ;
			}
		}

		/// <summary>
		/// The collection is created up front, so callers can add items to a new instance without
		/// first assigning one.
		/// </summary>
		private ObservableCollection < t_print_infoDto > _dishlist = new ObservableCollection < t_print_infoDto >() ;

		public ObservableCollection < t_print_infoDto > dishlist {
			get =>
				this._dishlist ;
			// Only replacing the whole collection reaches this notification. Adding or removing
			// items raises the collection's own CollectionChanged instead, and edits inside an
			// item are announced by that t_print_infoDto. Assigning null is accepted and stored as
			// is.
			set {
				this._dishlist = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(326011159 ^ 326016137)) ;
			}
		}

		private int _printsigntype = 1 ;

		public int printsigntype {
			get =>
				this._printsigntype ;
			set {
				this._printsigntype = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 307895198 ^ - 307891760)) ;
			}
		}

		private int _labeltype = 1 ;

		public int labeltype {
			get =>
				this._labeltype ;
			set {
				this._labeltype = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1454152362 ^ 1454149498)) ;
			}
		}

		private String _machno = "" ;

		public String machno {
			get =>
				this._machno ;
			set {
				this._machno = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(905364695 << 1 ^ 1810733302)) ;
			}
		}

		/// <summary>
		/// fmflag starts at 0, while fmcount starts at 1 and fmtime at 100. None of the three is
		/// range-checked, so zero or negative values are stored unchanged.
		/// </summary>
		private int _fmflag ;

		public int fmflag {
			get =>
				this._fmflag ;
			set {
				this._fmflag = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1536058619 >> 1 ^ - 768026524)) ;
			}
		}

		private int _fmcount = 1 ;

		public int fmcount {
			get =>
				this._fmcount ;
			set {
				this._fmcount = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 621493579 ^ - 621488317)) ;
			}
		}

		private int _fmtime = 100 ;

		public int fmtime {
			get =>
				this._fmtime ;
			set {
				this._fmtime = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1846634250 ^ 1846636802)) ;
			}
		}
	}
}
