/*
 * Records an uncaught exception by writing its URL, parameters and query id to the log file; the
 * type argument is not written.
 */
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public class OnLineExceptionBusiness : IOnLineExceptionBusiness
    {
        public void AddException(string type, string url, string parameters, string queryid)
        {
            Log4NetService.NotesToFile("未捕获异常:URL:" + url + ";参数:" + parameters + ";QueryId:" + queryid);
        }
    }
}
