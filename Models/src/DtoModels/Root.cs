/*
 * Response envelope for a print request. The data property holds the AndroidPrintInfoDto payload.
 * The remaining flat properties carry a return code and message, timing strings and identifiers,
 * and no logic links them.
 */
namespace Models.DtoModels
{
    public class Root
    {
        public AndroidPrintInfoDto data { get; set; }
        public int dbid { get; set; }
        public string otherdata { get; set; }
        public string requesttime { get; set; }
        public string responsetime { get; set; }
        public int retcode { get; set; }
        public string retmsg { get; set; }
        public int runtime { get; set; }
        public string server { get; set; }
        public int sid { get; set; }
        public int spid { get; set; }
        public string uri { get; set; }
        public string uuid { get; set; }
    }
}
