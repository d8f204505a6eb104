namespace ComBusinessLayer.IBaseBusiness
{
    public interface IOnLineExceptionBusiness
    {

        /// <summary>
        /// 新增上传解析之外异常至上传表
        /// </summary>
        /// <param name="type">数据上传时type</param>
        /// <param name="url">数据上传地址</param>
        /// <param name="parameters">参数</param>
        /// <param name="queryid">数据编号</param>
        /// <returns></returns>
        void AddException(string type, string url, string parameters, string queryid);
    }
}
