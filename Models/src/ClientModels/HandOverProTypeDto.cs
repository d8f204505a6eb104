/*
 * One summary line for a shift handover, grouped by product type, holding the product's name,
 * spec, quantity, amount and the type's id and name. The class derives from NotificationObject and
 * is Serializable, but its setters only store the value and raise no change notification. A bound
 * view therefore does not refresh when these fields are edited after binding.
 */
namespace Models.ClientModels
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using Models.Attributes;

    [Serializable]
    public class HandOverProTypeDto:NotificationObject
    {
		#region Model
        private string _productname;
        public string productname
        {
            get{ return this._productname; }
            set{ this._productname = value;}
        }
        private string _spec;
        public string spec
        {
            get{ return this._spec; }
            set{ this._spec = value;}
        }
        private decimal _qty;
        public decimal qty
        {
            get{ return this._qty; }
            set{ this._qty = value;}
        }
        private decimal _rramt;
        public decimal rramt
        {
            get{ return this._rramt; }
            set{ this._rramt = value;}
        }
        private string _typeid;
        public string typeid
        {
            get{ return this._typeid; }
            set{ this._typeid = value;}
        }
        private string _typename;
        public string typename
        {
            get{ return this._typename; }
            set{ this._typename = value;}
        }
		#endregion   
	}
}
