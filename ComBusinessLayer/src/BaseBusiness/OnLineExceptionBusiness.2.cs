/*
 * Implements the online-exception interface by writing the url, parameters and query id as one
 * line to the log file.
 */
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public class OnLineExceptionBusiness : IOnLineExceptionBusiness
    {
        private string _type { get; set; }
        private string _url { get; set; }
        private string _queryid { get; set; }

        /// <summary>
        /// 添加在线异常
        /// </summary>
        /// <param name="type"></param>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="queryid"></param>
        public void AddException(string type, string url, string parameters, string queryid)
        {
            // The type argument is not included in the entry, and nothing is stored in the private
            // properties.
            Log4NetService.NotesToFile("url:" + url + " paramters:" + parameters + " queryid:" + queryid);
        }
    }
}
