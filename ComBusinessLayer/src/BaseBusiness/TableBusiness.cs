/*
 * Reads the store's table types, tables and table areas from the local database (the rows the
 * head office sends down to t_table_type, t_table_info and t_table_area), always for the current
 * SPID and SID, and hands them out as DTOs. Stopped tables and areas (stopflag 1) are left out.
 * QueryTableAreaList returns the areas that hold tables; QueryTableAndFastFoodAreaList returns
 * every area, the fast-food areas (areas without tables) included.
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class TableBusiness : ITableBusiness
    {
        public List<t_table_typeDto> QueryTableTypeList()
        {
            var list = DbHelper.DbContext.From<t_table_type>()
                .Where(t => t.spid == CommBusiness.SPID && t.sid == CommBusiness.SID)
                .Select().ToList();
            return DtoMapper.Convert<t_table_type, t_table_typeDto>(list);
        }

        public List<t_table_infoDto> QueryTableList()
        {
            var list = DbHelper.DbContext.From<t_table_info>()
                .Where(t => t.spid == CommBusiness.SPID && t.sid == CommBusiness.SID && t.stopflag == 0)
                .Select().OrderBy(t => t.isort).ThenBy(t => t.code).ToList();
            return DtoMapper.Convert<t_table_info, t_table_infoDto>(list);
        }

        public t_table_infoDto QueryTable(string _tableid)
        {
            var table = DbHelper.DbContext.From<t_table_info>()
                .Where(t => t.spid == CommBusiness.SPID && t.sid == CommBusiness.SID && t.tableid == _tableid)
                .Select().FirstOrDefault();
            return table == null ? null : DtoMapper.Convert<t_table_info, t_table_infoDto>(table);
        }

        public t_table_infoDto QueryTableByCode(string tablecode)
        {
            var table = DbHelper.DbContext.From<t_table_info>()
                .Where(t => t.spid == CommBusiness.SPID && t.sid == CommBusiness.SID && t.code == tablecode)
                .Select().FirstOrDefault();
            return table == null ? null : DtoMapper.Convert<t_table_info, t_table_infoDto>(table);
        }

        /// <summary>
        /// condition is a SQL condition on t_table_info written by the caller; it is added to the
        /// store filter.
        /// </summary>
        public List<t_table_infoDto> QueryTableListByCondition(string condition)
        {
            string sql = "select * from t_table_info where spid=@spid and sid=@sid and stopflag=0";
            if (!string.IsNullOrWhiteSpace(condition))
            {
                sql += " and (" + condition + ")";
            }
            sql += " order by isort,code";
            var list = DbHelper.DbContext.Query<t_table_info>(sql, new { spid = CommBusiness.SPID, sid = CommBusiness.SID }).ToList();
            return DtoMapper.Convert<t_table_info, t_table_infoDto>(list);
        }

        public t_table_typeDto QueryTableType(string typeid)
        {
            var type = DbHelper.DbContext.From<t_table_type>()
                .Where(t => t.spid == CommBusiness.SPID && t.sid == CommBusiness.SID && t.tabletypeid == typeid)
                .Select().FirstOrDefault();
            return type == null ? null : DtoMapper.Convert<t_table_type, t_table_typeDto>(type);
        }

        public List<t_table_areaDto> QueryTableAreaList()
        {
            var tableAreaIds = new HashSet<string>(QueryTableList().Select(t => t.areaid));
            return QueryTableAndFastFoodAreaList().Where(a => tableAreaIds.Contains(a.areaid)).ToList();
        }

        public List<t_table_areaDto> QueryTableAndFastFoodAreaList()
        {
            var list = DbHelper.DbContext.From<t_table_area>()
                .Where(a => a.spid == CommBusiness.SPID && a.sid == CommBusiness.SID && a.stopflag == 0)
                .Select().OrderBy(a => a.isort).ThenBy(a => a.areaid).ToList();
            return list.Select(a => new t_table_areaDto { spid = a.spid, sid = a.sid, areaid = a.areaid, name = a.name, stopflag = a.stopflag, isort = a.isort }).ToList();
        }
    }
}
