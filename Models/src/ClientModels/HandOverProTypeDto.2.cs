/*
 * Serializable row for a handover summary, holding a product name, quantity, amount and type id
 * and name. It derives from NotificationObject, but its setters only store the value and raise no
 * change notification, so a bound view sees only the values present when it first reads them.
 */
using System;

namespace Models.ClientModels
{
    [Serializable]
    public class HandOverProTypeDto : NotificationObject
    {
        private string _productname;
        public string productname
        {
            get { return _productname; }
            set
            {
                _productname = value;
            }
        }
        private decimal _qty;
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
            }
        }
        private decimal _rramt;
        public decimal rramt
        {
            get { return _rramt; }
            set
            {
                _rramt = value;
            }
        }
        private string _typeid;
        public string typeid
        {
            get { return _typeid; }
            set
            {
                _typeid = value;
            }
        }

        private string _typename;
        public string typename
        {
            get { return _typename; }
            set
            {
                _typename = value;
            }
        }
    }
}
