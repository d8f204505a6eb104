using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
	/// <summary>
	/// 数据同步业务接口
	/// </summary>
	public interface IDataSynBusiness
	{
		/// <summary>
		/// 同步表数据
		/// </summary>
		/// <returns></returns>
		BusinessResult SynTableData<T>(string tablename);
	}
}
