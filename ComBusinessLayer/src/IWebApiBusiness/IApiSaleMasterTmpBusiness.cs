/*
 * Declares operations on dining tables and their temporary sale masters: listing and searching
 * tables, changing a table's state (open, lock, cancel, clear and the pending states), merging
 * tables, moving tables or dishes, and pushing master and detail records in single or batch form.
 * Single-table calls take a tableMasterTmpDto and an optional showloading flag that defaults to
 * true. TableUnion takes separate lists of bills to merge and bills to unmerge, while
 * upUnionSaleMasterTmp writes all merged tables in one batch as dictionary rows.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// Some lookups take plain strings instead of a DTO: GetTableInfoList and GetCanUniTables page
    /// by pagesize and page, GetDataiCode takes a table id, and GetUnionTableInfoList takes a union
    /// table id.
    /// </summary>
    public interface IApiSaleMasterTmpBusiness
    {
        /// <summary>
        /// 获取所有的桌台信息
        /// </summary>
        /// <param name="areaid">区域id</param>
        /// <param name="code">桌号或人数</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="page">页码或人数</param>
        /// <param name="tablestatus">桌台状态 tablestatus等于99查询全部 tableid如果不为空 可以查询单一桌台</param>
        BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, int tablestatus = 99,string tableid="");

        /// <summary>
        /// 开台
        /// </summary>
        BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool showloading = true);


        /// <summary>
        /// Lock status is read back through GetLockStatus, which takes the same arguments.
        /// </summary>
        BusinessResult TableLock(tableMasterTmpDto tableMaster, bool showloading = true);


        /// <summary>
        /// Has the same parameter list as TableLock.
        /// </summary>
        BusinessResult TableUnLock(tableMasterTmpDto tableMaster, bool showloading = true);



        /// <summary>
        /// Has the same single-table shape as TableOpen; no reason and no detail list are passed.
        /// </summary>
        BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true);



        /// <summary>
        /// Separate from TableToBeClear below; both take the same arguments, so only the method
        /// name selects which one runs.
        /// </summary>
        BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true);

        /// <summary>
        /// 合并桌
        /// </summary>
        /// <param name="tableid">合并主桌id</param>
        /// <param name="unionList">待合并的账单</param>
        /// <param name="cancelList">取消合并的账单</param>
        BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true);

        /// <summary>
        /// 餐桌转换
        /// </summary>
        BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable, bool showloading = true);

        /// <summary>
        /// 更新masterTmp
        /// </summary>
        BusinessResult UploadSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);

        /// <summary>
        /// 转菜（出桌到入桌）
        /// </summary>
        BusinessResult ChangeProduct(tableMasterTmpDto outTable, tableMasterTmpDto inTable, List<t_sale_detail_tmpDto> list);
        /// <summary>
        /// 更新masterTmp
        /// masterTmpDto：主账单状态
        /// </summary>
        /// <param name="inTableDto">合并列表第一个账单 如主桌桌台合并将人数更新到新的人数上</param>
        BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null,bool showloading=true);
        /// <summary>
        /// 大台
        /// </summary>
        BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true);
        /// <summary>
        /// 获取大台编号
        /// </summary>
        BusinessResult GetDataiCode(string tableid);


        #region 当餐清台处理
        /// <summary>
        /// 清台 修改为待清台
        /// </summary>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true);

        #endregion

        #region 当餐买单处理
        /// <summary>
        /// 买单 修改为待清台
        /// </summary>
        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true);

        #endregion

        //锁台
        BusinessResult GetLockStatus(tableMasterTmpDto tableMaster, bool showloading = true);

        /// <summary>
        /// 获取合并的桌台
        /// </summary>
        BusinessResult GetUnionTableInfoList(string unitableid);

        /// <summary>
        /// 批量更新，用于合并桌，一次把待合并的桌台更新
        /// </summary>
        BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, bool showloading = true);

        /// <summary>
        /// 更新外卖或zidan状态
        /// </summary>
        BusinessResult UpdateOrderStatus(string billno, string ordertype);

        /// <summary>
        /// Unlike TableOpen, also carries detail lines, the same master-plus-details pair that
        /// UploadSaleMasterTmp takes.
        /// </summary>
        BusinessResult TableSanOpen(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);

        /// <summary>
        /// 调用存储过程获取可合并的桌台
        /// </summary>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page,t_table_infoDto masterTable);

        /// <summary>
        /// Sends three lists in one call: master records, dictionary rows in the
        /// List&lt;Dictionary&lt;object, object&gt;&gt; form that upUnionSaleMasterTmp uses, and
        /// table-clear records of the type that upLoadClearTableBatch sends on its own. It has no
        /// showloading parameter.
        /// </summary>
        BusinessResult batchUpLoadSaleMasterTmp(List<t_sale_master_tmpDto> masterList, List<Dictionary<object, object>> list,
            List<Models.DBModels.t_sale_table_clear> clearlist);
        /// <summary>
        /// 上传清台记录，用于微距离筛选未同步离线账单
        /// </summary>
        BusinessResult upLoadClearTableBatch(List<Models.DBModels.t_sale_table_clear> list);
    }
}
