/*
 * Holds one row of a member sales detail report: store, member name, number and mobile, type
 * names, product, unit, spec, quantity, prices, amounts, bill number and bill date. Every value is
 * a string. The public properties have lowercase names that differ from their backing fields. None
 * of the setters raises a change notification, although the class derives from NotificationObject.
 * A bound view therefore does not refresh when a value changes after binding.
 */
using System;

namespace Models.ReportModels
{
    /// <summary>
    /// 会员销售报表
    /// </summary>
    [Serializable]
    public class VipSaleDetailReportModel : NotificationObject
    {
        private string storeName;
        private string vipName;
        private string vipNo;
        private string mobileNo;
        private string typeName;
        private string proTypeName;
        private string productName;
        private string unitName;
        private string specName;
        /// <summary>
        /// Quantity, prices and amounts are held as text, so a caller must parse them before doing
        /// arithmetic. Sorting them as strings puts "10" before "9".
        /// </summary>
        private string quantity;
        private string rrPrice;
        private string rrAmount;
        private string discountAmount;
        private string amount;
        private string billNo;
        private string billDate;
        /// <summary>
        /// Bindings or column mappings must use these lowercase property names, such as storename,
        /// not the field names. Name matching in bindings is case-sensitive.
        /// </summary>
        public string storename
        {
            get { return storeName; }
            set
            {
                storeName = value;
            }
        }
        public string vipname
        {
            get { return vipName; }
            set
            {

                vipName = value;
            }
        }
        public string vipno
        {
            get { return vipNo; }
            set
            {
                vipNo = value;
            }
        }
        /// <summary>
        /// The mobile property reads and writes the mobileNo field.
        /// </summary>
        public string mobile
        {
            get { return mobileNo; }
            set
            {
                mobileNo = value;
            }
        }
        public string typename
        {
            get { return typeName; }
            set
            {
                typeName = value;
            }
        }

        public string protypename
        {
            get { return proTypeName; }
            set
            {
                proTypeName = value;
            }
        }
        public string productname
        {
            get { return productName; }
            set
            {
                productName = value;
            }
        }
        /// <summary>
        /// The unit property maps to unitName, and spec below maps to specName.
        /// </summary>
        public string unit
        {
            get { return unitName; }
            set
            {
                unitName = value;
            }
        }
        public string spec
        {
            get { return specName; }
            set
            {
                specName = value;
            }
        }
        public string qty
        {
            get { return quantity; }
            set
            {
                quantity = value;
            }
        }
        public string rrprice
        {
            get { return rrPrice; }
            set
            {
                rrPrice = value;
            }
        }

        public string rramt
        {
            get { return rrAmount; }
            set
            {
                rrAmount = value;
            }
        }
        public string discountamt
        {
            get { return discountAmount; }
            set
            {
                discountAmount = value;
            }
        }
        /// <summary>
        /// No relation between rramt, discountamt and amt is enforced. Setting one leaves the
        /// others unchanged.
        /// </summary>
        public string amt
        {
            get { return amount; }
            set
            {
                amount = value;
            }
        }


        public string billno
        {
            get { return billNo; }
            set
            {
                billNo = value;
            }
        }
        /// <summary>
        /// The bill date is kept as plain text, so nothing here parses or checks its format.
        /// </summary>
        public string billdate
        {
            get { return billDate; }
            set
            {
                billDate = value;
            }
        }
    }
}
