/*
 * Holds one promotion price for a scale, with an optional start and end time. Each setter only
 * stores the value it is given.
 */
using System;

namespace Models.DeviceModels
{
    public class ElecDonwPromitonPriceModel
    {
        private decimal _promPrice;
        public decimal promPrice
        {
            get
            {

                return _promPrice;
            }
            set
            {

                _promPrice = value;
            }
        }

        /// <summary>
        /// Both times are nullable, so null means no time was set. Nothing here checks that the
        /// start comes before the end. The end property is spelled PromEndTime, so code that
        /// matches properties by name must use that casing.
        /// </summary>
        private DateTime? _promBeginTime;
        public DateTime? promBeginTime
        {
            get
            {

                return _promBeginTime;
            }
            set
            {

                _promBeginTime = value;
            }
        }

        private DateTime? _promEndTime;
        public DateTime? PromEndTime
        {
            get
            {

                return _promEndTime;
            }
            set
            {

                _promEndTime = value;
            }
        }
    }
}
