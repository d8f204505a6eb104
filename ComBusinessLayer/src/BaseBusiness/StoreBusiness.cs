/*
 * Loads store records: a single store whose numeric id matches the given string, or the list of
 * stores for the current SPID.
 */
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class StoreBusiness : IBaseBusiness.IStoreBusiness
    {
        public Models.DBModels.sys_store GetStoreById(string sid)
        {
            return SeviceLayer.DbService.DbHelper.DbContext.From<Models.DBModels.sys_store>().Where(z => z.id == int.Parse(sid), true).Single();
        }

        public List<Models.DBModels.sys_store> QueryStoreList()
        {
            // Limits rows to the SPID from CommBusiness.GetSPID and to stepid 1.
            string strsql = string.Format("select * from sys_store where spid={0} and stepid=1", CommBusiness.GetSPID());
            return SeviceLayer.DbService.DbHelper.DbContext.Query<Models.DBModels.sys_store>(strsql).ToList();
        }
    }
}
