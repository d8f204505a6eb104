/*
 * Fetches a table's saved product list, with a union flag and an optional loading indicator.
 */
using System.Data.SQLite;
using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleDetailSaveBusiness
    {
        BusinessResult GetSaveProductList(tableMasterTmpDto tableMaster, bool unionFlag, bool showLoading = false);
    }
}
