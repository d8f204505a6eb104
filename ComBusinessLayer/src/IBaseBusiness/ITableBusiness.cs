/*
 * Provides read-only table lookups returning DTOs: table types, tables and areas, plus single
 * tables found by id or by code.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface ITableBusiness
    {
        List<t_table_typeDto> QueryTableTypeList();
        List<t_table_infoDto> QueryTableList();
        t_table_infoDto QueryTable(string _tableid);
        t_table_infoDto QueryTableByCode(string tablecode);
        /// <summary>
        /// The filter goes in as a single condition string.
        /// </summary>
        List<t_table_infoDto> QueryTableListByCondition(string condition);
        t_table_typeDto QueryTableType(string typeid);
        List<t_table_areaDto> QueryTableAreaList();
        /// <summary>
        /// QueryTableAreaList above returns areas only; this one, going by its name, also returns
        /// fast-food areas.
        /// </summary>
        List<t_table_areaDto> QueryTableAndFastFoodAreaList();
    }
}
