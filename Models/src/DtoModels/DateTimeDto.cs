/*
 * Wraps a single DateTime so that a bound screen is notified whenever it is reassigned.
 */
using System;

namespace Models.DtoModels
{
    public class DateTimeDto : BaseModel
    {
        public DateTime DataDateTime { get { return _datetime; } set { _datetime = value; RaisePropertyChanged("DataDateTime"); } }


        private DateTime _datetime;
    }
}
