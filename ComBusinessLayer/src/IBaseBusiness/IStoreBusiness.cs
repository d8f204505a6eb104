/*
 * Looks up stores as sys_store DB models: one store by its sid string, or the full list.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface IStoreBusiness
    {
        sys_store GetStoreById(string sid);
        List<sys_store> QueryStoreList();
    }
}
