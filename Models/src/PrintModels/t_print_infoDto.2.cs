/*
 * Holds one dish's print choices as bindable state. It is meant for the dishlist collection of a
 * printer model. Most members are strings with looked-up defaults, one for each order type plus
 * style and dish flags. Each setter stores the value and then calls the inherited
 * RaisePropertyChanged, with a name obtained from the same lookup call. areaids and productids are
 * the exception: they only store their value, so changes to them reach no binding.
 */
using System;
using System.Linq.Expressions ;
using Models.PrintModels ;

namespace Models.PrintModels {
	/// <summary>
	/// Each instance raises its own notifications. A printer's dishlist collection does not relay
	/// an item's property changes, so views that show item values must bind to the item itself.
	/// </summary>
	public class t_print_infoDto : BaseModel {
		/// <summary>
		/// name and dishid start as null. A fresh item has no dish identity until both are
		/// assigned.
		/// </summary>
		private String _name ;

		public String name {
			get =>
				this._name ;
			set {
				this._name = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 476271991 ^ - 476268371)) ;
			}
		}

		private String _dishid ;

		public String dishid {
			get =>
				this._dishid ;
			set {
				this._dishid = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(684178911 ^ 684174217)) ;
			}
		}

		/// <summary>
		/// printstyle and printdish start from looked-up strings, so an item added without explicit
		/// settings already carries these defaults.
		/// </summary>
		private String _printstyle = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 1470849648 + 619009967) ^ - 851839787) ;

		public String printstyle {
			get =>
				this._printstyle ;
			set {
				this._printstyle = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1257166834 >> 1 ^ - 628587935)) ;
			}
		}

		private String _printdish = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1807704326 ^ 1807704300) ;

		public String printdish {
			get =>
				this._printdish ;
			set {
				this._printdish = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- - 869587384) ^ 869584838)) ;
			}
		}

		/// <summary>
		/// This default is built from the same three-term XOR as the ponotype notification name on
		/// the printer model, but with a different last operand. Copying such expressions between
		/// members gives a different lookup argument.
		/// </summary>
		private String _cporder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
			- 2128304028 ^ 1811420538 ^ - 354632050) ;

		public String cporder {
			get =>
				this._cporder ;
			set {
				this._cporder = value ;
				// The notification name is computed with unchecked addition, so an overflow wraps
				// instead of throwing. The wrapped sum is then XORed to form the lookup argument.
				this.RaisePropertyChanged(
					nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
						unchecked(1659778314 + 635209971) ^ - 1999983767)) ;
			}
		}

		private String _tcorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 307895198 ^ - 307894286) ;

		public String tcorder {
			get =>
				this._tcorder ;
			set {
				this._tcorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 476271991 ^ - 476267473)) ;
			}
		}

		private String _ccorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 16308492 ^ - 16308892) ;

		public String ccorder {
			get =>
				this._ccorder ;
			set {
				this._ccorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(684178911 ^ 684174183)) ;
			}
		}

		private String _qcorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 1598374386 + - 1301303711) ^ 1395290111) ;

		public String qcorder {
			get =>
				this._qcorder ;
			set {
				this._qcorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 621493579 ^ - 621489025)) ;
			}
		}

		/// <summary>
		/// areaname raises a notification like the other properties, but its companion areaids
		/// below does not.
		/// </summary>
		private String _areaname ;

		public String areaname {
			get =>
				this._areaname ;
			set {
				this._areaname = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 334086194 ^ - 334092014)) ;
			}
		}

		private String _areaids ;

		public String areaids {
			get =>
				this._areaids ;
			// This setter only stores the value and raises no change notification. A view bound to
			// areaids will not update when code assigns it later, unless some other notification
			// causes a refresh.
			set =>
				this._areaids = value ;
		}

		private String _productids ;

		public String productids {
			get =>
				this._productids ;
			// productids behaves like areaids: assignment is silent to bindings.
			set =>
				this._productids = value ;
		}

		/// <summary>
		/// The default is built from the same expression that startsndstoptext in the printer model
		/// compares stopflag against. If that expression changes in one place, the two values no
		/// longer match.
		/// </summary>
		private String _yjorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
			unchecked(- 2119622905 + 1605988945)
			^ - 513633592) ;

		public String yjorder {
			get =>
				this._yjorder ;
			set {
				this._yjorder = value ;
				this.RaisePropertyChanged(
					nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
						- 1320853036 ^ - 1320847580)) ;
			}
		}

		private String _jzorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
			unchecked(- 898532319) ^ - 898531407) ;

		public String jzorder {
			get =>
				this._jzorder ;
			set {
				this._jzorder = value ;
				this.RaisePropertyChanged(
					nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
						unchecked(- 2119622905 + 1605988945)
						^ - 513636774)) ;
			}
		}

		private String _ydaorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1323819832 ^ 1323819176) ;

		public String ydaorder {
			get =>
				this._ydaorder ;
			set {
				this._ydaorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
					unchecked(
						- 478684122
						- - 1769033263) ^ 1290353985)) ;
			}
		}

		private String _czorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(967154950 + - 297572910) ^ 669581640) ;

		public String czorder {
			get =>
				this._czorder ;
			set {
				this._czorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 644971260 ^ - 644967892)) ;
			}
		}

		private String _jborder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ - 434101661 ^ 434101772) ;

		public String jborder {
			get =>
				this._jborder ;
			set {
				this._jborder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(973217364 ^ 973212014)) ;
			}
		}

		private String _ydorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- (1383493839)) ^ - 1383494495) ;

		public String ydorder {
			get =>
				this._ydorder ;
			set {
				this._ydorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
					- 1994969455 ^ - 1454288089
					^ 541485818)) ;
			}
		}

		private String _jcorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(
			1615147625 ^ - 1692244801 ^ - 77114042) ;

		public String jcorder {
			get =>
				this._jcorder ;
			set {
				this._jcorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1726544448 ^ 1726541086)) ;
			}
		}

		private String _kdorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1335534154 ^ 1335534042) ;

		public String kdorder {
			get =>
				this._kdorder ;
			set {
				this._kdorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1327906005 << 1 ^ - 1639158054)) ;
			}
		}

		private String _gqorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 1018278056) ^ - 1018278712) ;

		public String gqorder {
			get =>
				this._gqorder ;
			set {
				this._gqorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 582171091 << 2 ^ 1966280502)) ;
			}
		}

		private String _ztorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 621493579 ^ - 621493979) ;

		public String ztorder {
			get =>
				this._ztorder ;
			set {
				this._ztorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- 1429895955 + 371919988) ^ - 1057978635)) ;
			}
		}

		private String _yajorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1737810298 ^ - 1737810666) ;

		public String yajorder {
			get =>
				this._yajorder ;
			set {
				this._yajorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(- - 53519968) ^ 53522886)) ;
			}
		}

		private String _btorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1667561697 ^ 1667562353) ;

		public String btorder {
			get =>
				this._btorder ;
			set {
				this._btorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ 1489737554 ^ - 1489731817)) ;
			}
		}

		private String _opertype ;

		/// <summary>
		/// This opertype is a per-dish value, separate from the printer model's own opertype.
		/// Setting one never changes the other.
		/// </summary>
		public String opertype {
			get =>
				this._opertype ;
			set {
				this._opertype = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ 1489737554 ^ - 1489737775)) ;
			}
		}

		private String _printtypeorder = nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~ - 434101661 ^ 434101366) ;

		/// <summary>
		/// printtypeorder follows the same pattern as the order fields above: a looked-up default,
		/// and a notification on every assignment, even when the value is unchanged.
		/// </summary>
		public String printtypeorder {
			get =>
				this._printtypeorder ;
			set {
				this._printtypeorder = value ;
				this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(- 1536058619 >> 1 ^ - 768026034)) ;
			}
		}
	}
}
