/*
 * Flat data record for one device or terminal entry, with store, operator, version, token and
 * timing fields; it has no base class and raises no change notifications.
 */
namespace Models.DtoModels
{
   public class MerchantDeviceDto
    {
        /// <summary>
        /// Only clienttype, spid, sid, stopflag, id and masterflag are ints; every other field,
        /// including flags like updbflag, is a string.
        /// </summary>
        public int clienttype { get; set; }
        public string gettakeoutorder { get; set; }
        public string code { get; set; }
        public string vipmoney { get; set; }
        public string storename { get; set; }
        public int spid { get; set; }
        public string notify { get; set; }
        public string vcode { get; set; }
        public int sid { get; set; }
        public string serialno { get; set; }
        public int stopflag { get; set; }
        public string updbflag { get; set; }
        public int id { get; set; }
        public string terminalsn_leshua { get; set; }
        public string serialnonew { get; set; }
        /// <summary>
        /// createtime, lasttime and updatetime are plain strings, so no date format is checked here
        /// and any parsing falls to the caller.
        /// </summary>
        public string createtime { get; set; }
        public string lastip { get; set; }
        public string vipcharge { get; set; }
        public string operid { get; set; }
        public string version { get; set; }
        public string token { get; set; }
        public string lasttime { get; set; }
        public string lastuserid { get; set; }
        public string lastuser { get; set; }
        public int masterflag { get; set; }
        public string opername { get; set; }
        public string name { get; set; }
        public string updatetime { get; set; }
        public string lastver { get; set; }
    }
}
