/*
 * Reads a store's production orders for the current supplier and attaches each order's product
 * lines. Both methods start from the same filter on the store and supplier ids held by
 * CommBusiness, joined to the supplier table. Type 0 narrows this to unfinished orders of one
 * area, so the count matches the list for the same arguments. The list is fetched first, then one
 * more query per order fills its product lines.
 */
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.AppService;
using SeviceLayer.DbService;
using ComBusinessLayer.FileBusiness;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    public class MustBusiness: IMustBusiness
    {
        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<t_must_masterDto> GetMustMaster(string areaid, int type)
        {
            // The supplier name comes back under the alias areaname. The store and supplier ids
            // are written into the text, while the area goes in as a parameter.
            string sql = $"select t.*,sp.spName areaname from t_must_master t inner join t_sys_supplier sp on t.spid = sp.id  where   t.sid={CommBusiness.SID}  and t.spid={CommBusiness.SPID} ";
            // Type 0 keeps unfinished (status 0) orders of the area, and type 1 keeps all orders.
            // Any other type adds no filter and no ordering.
            if (type == 0)
            {
                sql = sql + " and t.status = 0 and t.areaid = @areaid order by t.inputDate desc"; //未完成
            }
            else if (type == 1)
            {
                sql = sql + " order by t.inputDate desc";
            }
            // The areaid parameter is passed on every call, even when the query text does not use
            // it.
            var result = DbHelper.DbContext.Query<t_must_masterDto>(sql, new { areaid })?.ToList();
            if (result == null)
            {
                return null;
            }

            foreach (t_must_masterDto item in result)
            {
               // Each order's billid selects its lines, so n orders cost n+1 queries.
               var mustproduct=DbHelper.DbContext.From<t_must_product>()?.Where(t => t.billid == item.billid).Select(null)?.ToList();
                if (result != null)
                {
                    //转换dto
                    item.mustproductList = ComBusinessLayer.BaseBusiness. DtoMapper.Convert<t_must_product, t_must_productDto>(mustproduct);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取生产订单数量
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetMustMasterCount(string areaid, int type)
        {
            // With equal arguments this count equals the length of the list GetMustMaster returns.
            string sql = $"select count(*) from t_must_master t inner join t_sys_supplier sp on t.spid = sp.id where t. sid={ CommBusiness.SID}  and t.spid={CommBusiness.SPID} ";
            if (type == 0)
            {
                sql = sql + " and t.status = 0 and t.areaid = @areaid"; //未完成
            }
            else if (type == 1)
            {
                sql = sql + "";
            }
            return DbHelper.DbContext.ExecuteScalar<int>(sql, new { areaid });
        }
    }
}
