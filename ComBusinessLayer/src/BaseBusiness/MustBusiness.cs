/*
 * Loads active must-master rows for the current store, using sid and spid from CommBusiness, and
 * attaches each bill's product rows as DTOs. A companion count reads the same masters for the current
 * store and applies the same type-based filters.
 */
using System.Collections.Generic;
using System.Linq;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class MustBusiness : IMustBusiness
    {
        public List<t_must_masterDto> GetMustMaster(string areaid,int type)
        {
            string sql =
                $@"select * from  t_must_master where isdeled=0 and sid=@sid and spid =@spid";
            // Type 0 keeps rows whose areaid contains the given text, so "A1" becomes "%A1%". Type
            // 1 keeps only bills with no area rows and no food-step rows. Any other value returns
            // every active row for the store.
            if (type == 0)
            {
                sql += $@" and areaid like @areaid";
            }
            else if (type == 1)
            {
                sql =
                    $@"select * from  t_must_master where isdeled=0 and sid=@sid and spid =@spid";
                sql += $@" and billid not in(select billid from t_must_area) and billid not in(select billid from t_must_food_step)";
            }
            var masterlist = DbHelper.DbContext.Query<t_must_masterDto>(sql,
                new { sid = CommBusiness.SID, spid = CommBusiness.SPID, areaid = "%" + areaid + "%" })?.ToList();

            if (masterlist == null)
            {
                return null;
            }

            // Each master's products are fetched by billid in a separate query.
            foreach (var t_must_masterDto in masterlist)
            {
                var productList = DbHelper.DbContext.From<t_must_product>()
                    .Where(q => q.billid == t_must_masterDto.billid).Select().ToList();
                if (masterlist != null)
                {
                    t_must_masterDto.mustproductList = DtoMapper.Convert<t_must_product,t_must_productDto>(productList);
                }

            }
            return masterlist;
        }

        public int GetMustMasterCount(string areaid, int type)
        {
            // Each active master of the current store is counted once.
            string sql =
                $@"select count(*) from  t_must_master a where a.isdeled=0 and a.sid=@sid and a.spid=@spid";
            if (type == 0)
            {
                sql += $@" and areaid like @areaid";
            }
            else if (type == 1)
            {
                // In the count, type 1 excludes bills that have area rows or food steps.
                sql +=
                    $@" and a.billid not in(select billid from t_must_area) and a.billid not in(select x.billid from t_must_food_step x )";
            }
            return DbHelper.DbContext.ExecuteScalar<int>(sql, new { sid = CommBusiness.SID, spid = CommBusiness.SPID, areaid = "%" + areaid + "%" });
        }
    }
}
