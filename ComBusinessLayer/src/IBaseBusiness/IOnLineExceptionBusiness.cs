using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
	/// <summary>
	/// 联网功能异常日志业务逻辑接口
	/// </summary>
	public interface IOnLineExceptionBusiness
	{
		/// <summary>
		/// 记录异常信息
		/// </summary>
		/// <param name="type">请求类型</param>
		/// <param name="url">路径</param>
		/// <param name="parameters">参数</param>
		/// <param name="queryid">查询ID</param>
		void AddException(string type,string url,string parameters,string queryid);
	}
}
