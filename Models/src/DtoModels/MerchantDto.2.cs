/*
 * Holds basic merchant information as fifteen plain fields. Only displayname raises a change
 * notification through BaseModel; the other setters just store the value, so a bound view sees
 * their later changes only if it refreshes for another reason. All strings start as null and spid
 * as 0 until they are assigned.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// 商户基本信息
    /// </summary>
    public class MerchantDto : BaseModel
    {
        /// <summary>
        /// Backing fields are written only through their properties, and no setter checks or trims
        /// its input, so null and empty strings pass through unchanged.
        /// </summary>
        private string _dacity;
        private string _code;
        /// <summary>
        /// The only numeric field; it defaults to 0, which cannot be told apart from an explicit 0.
        /// </summary>
        private int _spid;
        private string _userid;
        private string _linkman;
        private string _daprovince;
        private string _dacounty;
        private string _name;
        private string _linkaddr;
        private string _usermobile;
        private string _usercode;
        private string _account;
        private string _username;
        private string _sid;
        private string _displayname;

        /// <summary>
        /// Setters like this one raise no notification, so a bound control keeps showing the old
        /// value after a change.
        /// </summary>
        public string dacity
        {
            get => _dacity;
            set => _dacity = value;
        }

        public string code
        {
            get => _code;
            set => _code = value;
        }

        public int spid
        {
            get => _spid;
            set => _spid = value;
        }

        public string userid
        {
            get => _userid;
            set => _userid = value;
        }

        public string linkman
        {
            get => _linkman;
            set => _linkman = value;
        }

        public string daprovince
        {
            get => _daprovince;
            set => _daprovince = value;
        }

        public string dacounty
        {
            get => _dacounty;
            set => _dacounty = value;
        }

        public string name
        {
            get => _name;
            set => _name = value;
        }

        public string linkaddr
        {
            get => _linkaddr;
            set => _linkaddr = value;
        }

        public string usermobile
        {
            get => _usermobile;
            set => _usermobile = value;
        }

        public string usercode
        {
            get => _usercode;
            set => _usercode = value;
        }

        public string account
        {
            get => _account;
            set => _account = value;
        }
        public string username
        {
            get => _username;
            set => _username = value;
        }

        public string sid
        {
            get => _sid;
            set => _sid = value;
        }

        public string displayname
        {
            get => _displayname;
            // Unlike the other setters, this one notifies, so a display bound to displayname
            // updates when it is reassigned.
            set
            {
                _displayname = value;
                RaisePropertyChanged(nameof(displayname));
            }
        }

    }
}
