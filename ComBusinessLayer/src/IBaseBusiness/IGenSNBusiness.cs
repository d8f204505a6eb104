using ComBusinessLayer.BaseBusiness;
using System;

namespace ComBusinessLayer.IBaseBusiness
{
	/// <summary>
	/// 流水号业务逻辑接口
	/// </summary>
	public interface IGenSNBusiness
	{
		/// <summary>
		/// 获取SN流水号  
		/// </summary>
		/// <param name="gettype"></param>
		/// <param name="getsndate"></param>
		/// <returns></returns>
		int GetSN(string gettype, DateTime? getsndate = null);
	}
}
