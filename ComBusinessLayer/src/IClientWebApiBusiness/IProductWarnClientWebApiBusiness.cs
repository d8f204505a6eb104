/*
 * Covers the web API side of stock warnings. The list is fetched with a warnfindListDto filter,
 * and warning detail lines are replaced or deleted as a list. Each call returns a BusinessResult.
 */
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.ProductWarnModels;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface IProductWarnClientWebApiBusiness
    {
        BusinessResult GetProductWarnList(warnfindListDto warnfindListParam);
        BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> productwarnlist);
        BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> productwarnlist);
    }
}
