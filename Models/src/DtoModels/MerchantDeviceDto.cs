/*
 * Holds one registered terminal's record as plain auto-properties: identifiers, store and operator
 * details, version, token and last-access fields. It has no base class and raises no change
 * notification, so a screen bound to it does not refresh when a value is set later.
 */
namespace Models.DtoModels
{
    public class MerchantDeviceDto
    {
        public int clienttype
        {
            get;
            set;
        }

        public string gettakeoutorder
        {
            get;
            set;
        }

        public string code
        {
            get;
            set;
        }

        /// <summary>
        /// Amounts such as vipmoney and vipcharge are kept as text, so any arithmetic must parse
        /// them first; nothing here guards against null or empty values.
        /// </summary>
        public string vipmoney
        {
            get;
            set;
        }

        public string storename
        {
            get;
            set;
        }

        public int spid
        {
            get;
            set;
        }

        public string notify
        {
            get;
            set;
        }

        public string vcode
        {
            get;
            set;
        }

        public int sid
        {
            get;
            set;
        }

        public string serialno
        {
            get;
            set;
        }

        /// <summary>
        /// Flags are mixed in type: stopflag and masterflag are ints while updbflag is a string, so
        /// comparisons must match each one's type.
        /// </summary>
        public int stopflag
        {
            get;
            set;
        }

        public string updbflag
        {
            get;
            set;
        }

        public int id
        {
            get;
            set;
        }

        public string terminalsn_leshua
        {
            get;
            set;
        }

        public string serialnonew
        {
            get;
            set;
        }

        /// <summary>
        /// Times here (createtime, lasttime, updatetime) are strings, so ordering or comparing them
        /// depends on the supplied text format rather than on DateTime.
        /// </summary>
        public string createtime
        {
            get;
            set;
        }

        public string lastip
        {
            get;
            set;
        }

        public string vipcharge
        {
            get;
            set;
        }

        public string operid
        {
            get;
            set;
        }

        public string version
        {
            get;
            set;
        }

        public string token
        {
            get;
            set;
        }

        public string lasttime
        {
            get;
            set;
        }

        public string lastuserid
        {
            get;
            set;
        }

        public string lastuser
        {
            get;
            set;
        }

        public int masterflag
        {
            get;
            set;
        }

        public string opername
        {
            get;
            set;
        }

        public string name
        {
            get;
            set;
        }

        public string updatetime
        {
            get;
            set;
        }

        public string lastver
        {
            get;
            set;
        }

    }
}
