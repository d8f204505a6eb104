/*
 * Holds a merchant's record: region, contact, user and account fields. Only displayname raises a
 * change notification; the rest are plain auto-properties, so a bound screen refreshes only when
 * displayname is set.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    public class MerchantDto : BaseModel
    {
        public string dacity
        {
            get;
            set;
        }

        public string code
        {
            get;
            set;
        }

        public int spid
        {
            get;
            set;
        }

        public string userid
        {
            get;
            set;
        }

        public string linkman
        {
            get;
            set;
        }

        public string daprovince
        {
            get;
            set;
        }

        public string dacounty
        {
            get;
            set;
        }

        public string name
        {
            get;
            set;
        }

        public string linkaddr
        {
            get;
            set;
        }

        public string usermobile
        {
            get;
            set;
        }

        public string usercode
        {
            get;
            set;
        }

        public string account
        {
            get;
            set;
        }

        public string username
        {
            get;
            set;
        }

        /// <summary>
        /// sid is a string here but an int in MerchantDeviceDto, so matching the two needs a
        /// conversion.
        /// </summary>
        public string sid
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class fills displayname from the other fields; it stays null until a
        /// caller assigns it, and each assignment notifies bound screens.
        /// </summary>
        public string displayname
        {
            get { return _displayname; }
            set { _displayname = value; RaisePropertyChanged("displayname"); }
        }

        

        private string _displayname;
    }
}
