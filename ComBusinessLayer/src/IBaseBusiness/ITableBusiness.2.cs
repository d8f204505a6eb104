using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ITableBusiness
    {
        /// <summary>
        /// 查询台类型
        /// </summary>
        /// <returns></returns>
        List<t_table_typeDto> QueryTableTypeList();

        /// <summary>
        /// 查询当前门店的所有桌台
        /// </summary>
        /// <returns></returns>
        List<t_table_infoDto> QueryTableList();

        /// <summary>
        /// 根据桌ID获取桌台详细
        /// </summary>
        /// <returns></returns>
        t_table_infoDto QueryTable(string _tableid);

        /// <summary>
        /// 查询桌台列表
        /// </summary>
        /// <returns></returns>
        List<t_table_infoDto> QueryTableListByCondition(string condition);

        /// <summary>
        /// 根据台类型id获取台类型信息
        /// </summary>
        /// <param name="typeid">台类型id</param>
        /// <returns></returns>
        t_table_typeDto QueryTableType(string typeid);

        /// <summary>
        /// 查询台区域信息
        /// </summary>
        /// <returns></returns>
        List<t_table_areaDto> QueryTableAreaList();

        /// <summary>
        /// 查询台区域信息，包括快餐区域
        /// </summary>
        /// <returns></returns>
        List<t_table_areaDto> QueryTableAndFastFoodAreaList();
    }
}
