/*
 * Records a network connection failure as one log line built from the url, parameters and query
 * id; the type argument is not part of the logged text.
 */
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 异常消息处理业务
    /// </summary>
    public class OnLineExceptionBusiness : IOnLineExceptionBusiness
    {
        private string ExceptionType { get; set; }

        private string Url { get; set; }

        private string Parameters { get; set; }

        /// <summary>
        /// 增加异常信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="queryid"></param>
        public void AddException(string type, string url, string parameters, string queryid)
        {
            // A null argument joins as empty text, so the line is still written.
            Log4NetService.NotesToFile("网络连接异常: url:" + url + ",parameters:" + parameters + ",queryid:" + queryid);
        }
    }
}
