/*
 * Attribute storing a date-time as a plain string. The constructor requires this string but never
 * parses or validates it.
 */
using System;

namespace Model.Attributes
{
    public class LastUpdateDateTimeAttribute : Attribute
    {
        private string _dateTime;
        public LastUpdateDateTimeAttribute(string dateTime)
        {
            DateTime = dateTime;
        }

        public string DateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
    }
}
