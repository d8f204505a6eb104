/*
 * Declares the contract for the full table lifecycle: paged listing by area, keyword and status,
 * lock checks and toggles, opening, order submission and quick printing, clearing, cancelling,
 * moving, pre-settlement, advance payment, merging, in-store bill printing, area lookup, adding
 * dishes across tables, batch updates and dish returns. Apart from GetSyncDateTime, which returns
 * a non-nullable DateTime, each call hands back a BusinessResult. Single-table operations identify
 * the table with a tableMasterTmpDto. The merge and add-dish candidate lists take the current
 * table as a tableid string instead. Locking is driven by an int flag rather than a bool or enum,
 * so any int value compiles.
 */
using System;
using System.Collections.Generic;
using Models.DtoModels;
using Models.DtoModels.WabApi;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// Merged-table order submission takes List&lt;Dictionary&lt;object, object&gt;&gt;, so the
    /// compiler checks neither key names nor value types. Its detailList and prnDataTmpDtolist
    /// default to null, so a plain submission passes only dicList. QueryTableAreaList has ten
    /// required positional parameters, seven of them int, so swapping page and pagesize, or ispage
    /// and stopflag, still compiles. Every optional loading or isasync flag here defaults to true.
    /// updateSaleMasterTmp defaults inTableDto to null, so a single-table update can omit the
    /// second argument.
    /// </summary>
    public interface ITableMasterTmpBusiness
    {
        /// <summary>
        /// 获取总的同步数据的时间,如果没有则返回DateTime.MinValue
        /// </summary>
        /// <returns></returns>
        DateTime GetSyncDateTime();

        /// <summary>
        /// 台位管理界面查询台位信息
        /// </summary>
        /// <param name="areaid">区域id</param>
        /// <param name="code">关键字查询</param>
        /// <param name="pagesize">每页记录数</param>
        /// <param name="page">当前页数</param>
        /// <param name="tablestatus">台位状态，99代表全部，不传该参数或者传值无效的时候默认查询全部</param>
        /// <returns></returns>
        BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, string tablestatus = "99", int pagetype = 0);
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
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag);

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
        BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 修改sale_master台位信息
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
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster);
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
        /// 并台和合台而进行的台位锁定和解锁操作
        /// </summary>
        /// <param name="tableMaster">按台头点菜对应实体</param>        
        /// <param name="flag">1代表锁定，1代表解锁</param>
        /// <returns></returns>
        BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag);
        /// <summary>
        /// 获取可合台位列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid"></param>
        /// <returns></returns>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, string tableid);

        /// <summary>
        /// 合台, 
        /// </summary>
        /// <param name="tableid">合台头的tableid</param>
        /// <param name="unionList">被并台的列表</param>
        /// <param name="cancelList">取消并台的列表</param>
        /// <returns></returns>
        BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true);

        /// <summary>
        /// 店内打单
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true);

        /// <summary>
        /// 台位查询页面获取可用餐台区域
        /// </summary>
        /// <param name="sconid">配置id</param>
        /// <param name="spid">父级编码</param>
        /// <param name="ispage">是否分页 0否 1是</param>
        /// <param name="page">页数</param>
        /// <param name="pagesize">每页记录数</param>
        /// <param name="stopflag">0启用 1停用</param>
        /// <param name="name"></param>
        /// <param name="infototalflag">0查询所有不包括子级 1查询所有包括所有级</param>
        /// <param name="field"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        BusinessResult QueryTableAreaList(int sid, int spid, int ispage, int page, int pagesize, int stopflag, string name, int infototalflag, string field, string type);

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
        BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, string tableid);


        /// <summary>
        /// 保存加菜
        /// Saleid对应的是加菜台位详情原来的id
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag = false, bool showloading = true);

        #endregion

        /// <summary>
        /// 云打印补偿+开单时间20181115
        /// </summary>
        /// <param name="mixOldSaleMaster"></param>
        /// <returns></returns>
        BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos);

        /// <summary>
        /// 退菜退单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList);
    }
}
