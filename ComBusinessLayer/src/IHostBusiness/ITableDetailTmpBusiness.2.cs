using Models.DBModels;
using Models.DtoModels;

namespace ComBusinessLayer.IHostBusiness
{
    public interface ITableDetailTmpBusiness
    {
        /// <summary>
        /// 获取餐台明细数据
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
       BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false);
        /// <summary>
        /// 按台号获取销售单详情数据
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        BusinessResult GetDetailListByTableid(string tableid);
        /// <summary>
        /// 服务端查询联台数据明细
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster);
        
    }
}
