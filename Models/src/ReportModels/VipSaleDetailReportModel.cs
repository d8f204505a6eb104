/*
 * Carries one row of a member purchase detail report: store, member name, number and mobile, two
 * type names, product name, unit and spec, quantity, prices and amounts, bill number and bill
 * date. Every value, including quantities, money and the date, is held as a string exactly as
 * supplied. No parsing, arithmetic or formatting happens here. Although the class derives from
 * NotificationObject, the setters only store values and raise no change notification. A bound view
 * therefore shows the values present when it reads them, and later edits do not refresh it.
 */
using System;

namespace Models.ReportModels
{
    /// <summary>
    /// Marks the row for runtime serialization, which covers all the string backing fields.
    /// </summary>
    [Serializable]
    public class VipSaleDetailReportModel : NotificationObject
    {
        private string _storename; public string storename
        {
            get
            {
                return _storename;
            }
            set
            {
                _storename = value;

            }
        }

        private string _vipname; public string vipname
        {
            get
            {
                return _vipname;
            }
            set
            {
                _vipname = value;

            }
        }

        private string _vipno; public string vipno
        {
            get
            {
                return _vipno;
            }
            set
            {
                _vipno = value;

            }
        }

        private string _mobile; public string mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                _mobile = value;

            }
        }

        private string _typename; public string typename
        {
            get
            {
                return _typename;
            }
            set
            {
                _typename = value;

            }
        }

        private string _protypename; public string protypename
        {
            get
            {
                return _protypename;
            }
            set
            {
                _protypename = value;

            }
        }

        private string _productname; public string productname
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

        private string _unit; public string unit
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

        private string _spec; public string spec
        {
            get
            {
                return _spec;
            }
            set
            {
                _spec = value;

            }
        }

        /// <summary>
        /// Because quantity is text, sorting this column compares characters, so "10" orders before
        /// "9" unless the caller converts it first.
        /// </summary>
        private string _qty; public string qty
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
        /// The two price and amount pairs and the discount are separate strings, and nothing here
        /// checks that they agree. For example, qty times rrprice is never compared with rramt.
        /// </summary>
        private string _rrprice; public string rrprice
        {
            get
            {
                return _rrprice;
            }
            set
            {
                _rrprice = value;

            }
        }

        private string _rramt; public string rramt
        {
            get
            {
                return _rramt;
            }
            set
            {
                _rramt = value;

            }
        }

        private string _discountamt; public string discountamt
        {
            get
            {
                return _discountamt;
            }
            set
            {
                _discountamt = value;

            }
        }

        /// <summary>
        /// amt is also text, so totals must be parsed by the caller. Null or non-numeric values
        /// pass through untouched.
        /// </summary>
        private string _amt; public string amt
        {
            get
            {
                return _amt;
            }
            set
            {
                _amt = value;

            }
        }

        private string _billno; public string billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;

            }
        }

        /// <summary>
        /// billdate is a string, so its format is whatever the source produced. Sorting it as text
        /// is chronological only if that format is fixed-width and ordered from year to second.
        /// </summary>
        private string _billdate; public string billdate
        {
            get
            {
                return _billdate;
            }
            set
            {
                _billdate = value;

            }
        }
    }
}
