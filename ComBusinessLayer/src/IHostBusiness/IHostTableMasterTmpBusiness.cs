/*
 * Declares the host-side table contract: paged table listing by area, keyword and status, lock
 * checks and toggles, opening, order submission and quick printing, clearing and cancelling,
 * moving, pre-settlement, advance payment, merging with its own locking, in-store bill printing,
 * adding dishes to other tables, batch updates and dish returns. GetSyncDateTime is the one member
 * that returns a plain value, a nullable DateTime, instead of a BusinessResult. Single-table calls
 * take a tableMasterTmpDto. Merging takes the head table's id string plus separate lists of tables
 * to join and to detach. Merged order submission takes a list of object-keyed dictionaries, whose
 * shape the compiler does not check.
 */
using Models.DtoModels;
using Models.DtoModels.WabApi;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// Shares most members with ITableMasterTmpBusiness, but the signatures differ in ways callers
    /// must respect. GetSyncDateTime here is DateTime? while the other returns DateTime, and the
    /// table list is GetTableInfoList rather than GetMasterTableList. GetCanUniTables and
    /// GetCanAddTables take a t_table_infoDto instead of a tableid string, and there is no
    /// QueryTableAreaList. Loading flags appear here but not there on TableLock, TableLockByUnion,
    /// TableToBeClear, BatchUpdateSaleTmpData and CancelReturnList, and the reverse holds for
    /// TableCancel, TableUnion and TableDaTai.
    /// </summary>
    public interface IHostTableMasterTmpBusiness
    {
        /// <summary>
        /// 获取总的同步数据的时间,如果没有则返回null
        /// </summary>
        /// <returns></returns>
        DateTime? GetSyncDateTime();

        /// <summary>
        /// 台位管理界面查询台位信息
        /// </summary>
        /// <param name="areaid">区域id</param>
        /// <param name="code">关键字查询</param>
        /// <param name="pagesize">每页记录数</param>
        /// <param name="page">当前页数</param>
        /// <param name="tablestatus">台位状态，99代表全部，不传该参数或者传值无效的时候默认查询全部</param>
        /// <returns></returns>
        BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, string tablestatus = "99", int pagetype = 0);
        /// <summary>
        /// 查询台位锁定状态
        /// </summary> 
        /// <returns></returns>
        BusinessResult GetLockStatus(tableMasterTmpDto tableMaster);
        /// <summary>
        /// 对台位项目进行锁定和解锁操作
        /// </summary>
        /// <param name="tableMaster">项目编码</param>
        /// <param name="userid">员工号</param>
        /// <param name="flag">1代表锁定，1代表解锁</param>
        /// <returns></returns>
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true);

        /// <summary>
        /// 开台操作
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableOpeFull(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 进入开台界面且选择台位时,无论开台成功或失败都要调用ope_full接口.设置超时直接返回
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="tablestatus"></param>
        /// <returns></returns>
        BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool isasync=true);
        /// <summary>
        /// 点菜提交
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);
        /// <summary>
        /// 台位开台后快速点菜打单接口
        /// </summary>
        /// <param name="tableMaster">开台之后的台位实体</param>
        /// <param name="detailList">点菜菜品列表</param>
        /// <returns></returns>
        BusinessResult KuiCanPrintTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);
        /// <summary>
        /// 取消开台按钮接口
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 取消开台按钮接口
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableCancel(tableMasterTmpDto tableMaster);
        /// <summary>
        /// 修改sale_master
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <returns></returns>
        BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null);

        /// <summary>
        /// 转台
        /// </summary>
        /// <param name="outTable">原始台位信息</param>
        /// <param name="inTable">目标台位信息</param>
        /// <returns></returns>
        BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable);
        /// <summary>
        /// 预结单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 预付款
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster);
        /// <summary>
        /// 并台点菜提交方法
        /// </summary>
        /// <param name="dicList">多台点菜及转台区别菜品参数：salemaster，saledetaillist，1：点餐 2转台</param>
        /// <param name="detailList">并台退菜提交菜品列表（两台或多台并台）</param>
        /// <param name="prnDataTmpDtolist">补打退菜小票参数</param>
        /// <returns></returns>
        BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<UpUnionPrnDto> prnDataTmpDtolist = null);
        /// <summary>
        /// 并台和合台而进行的台位锁定和解析操作
        /// </summary>
        /// <param name="tableMaster">按台头点菜对应实体</param>
        /// <param name="flag">1代表锁定，1代表解锁</param>
        /// <returns></returns>
        BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true);
        /// <summary>
        /// 获取可合台位列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid"></param>
        /// <returns></returns>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable);

        /// <summary>
        /// 合台,该方法只是保存到本地，后台不做任何保存操作
        /// </summary>
        /// <param name="tableid">合台头的tableid</param>
        /// <param name="unionList">被并台的列表</param>
        /// <param name="cancelList">取消并台的列表</param>         
        /// <returns></returns>
        BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList);
        /// <summary>
        /// 店内打单
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        BusinessResult TableDaTai(tableMasterTmpDto table);

        #region 加菜

        /// <summary>
        /// 获取可加餐台列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid"></param>
        /// <returns></returns>
        BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable);


        /// <summary>
        /// 保存加菜
        /// Saleid对应的是加菜台位详情原来的id
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        ///<param name="unionFlag"></param>
        /// <returns></returns>
        BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag = false, bool showloading = true);

        #endregion
          
        /// <summary>
        /// 云打印补偿+开单时间20181115
        /// </summary>
        /// <param name="mixOldSaleMaster"></param>
        /// <returns></returns>
        BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos, bool showloading = true);

        /// <summary>
        /// 退菜退单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);
    }
}
