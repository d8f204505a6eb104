/*
 * Looks up stores as sys_store DB models: one store by its sid string, or the full list.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using DBCA.DBUtility;
using System.Data.SQLite;
using SeviceLayer.IUtility;
using SeviceLayer.Utility;
using Models.DtoModels;
using Models.DBModels;
using ComBusinessLayer.ClientWebApi;
using ComBusinessLayer.CommonMethod;
using ComBusinessLayer.CacheBusiness;
using Models.Enums;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface IStoreBusiness
    {
        sys_store GetStoreById(string sid);
        List<sys_store> QueryStoreList();
    }
}
