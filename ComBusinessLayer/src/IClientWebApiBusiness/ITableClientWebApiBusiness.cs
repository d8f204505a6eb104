/*
 * Declares the client-side table contract used by the ordering and table screens: listing and
 * inspecting tables, locking, opening, submitting and quick-printing orders, clearing, cancelling,
 * moving, merging, pre-settling, adding dishes, advance payments with change, batch updates and
 * dish returns. Every call hands back a BusinessResult, so success and data are read from that
 * object rather than from a typed return value. A tableMasterTmpDto identifies the table almost
 * everywhere. Dish lists travel as List<t_sale_detail_tmpDto>, while payment calls switch to
 * t_sale_master_tmpDto plus a fornowid string. Nearly every method ends with a bool that turns a
 * loading indicator on or off, and its default differs from method to method.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    /// <summary>
    /// One interface here covers what the host side splits across table master, table detail and
    /// table pay interfaces. GetTableSalePayFornowList, InsertPayawyFornow and ReturnFornow
    /// correspond to IHostTablePayTmpBusiness, and GetUnionALLDetailList, GetSaveProductList and
    /// GetSaleDetailTmpList correspond to IHostTableDetailTmpBusiness. Names and flags do not line
    /// up exactly. The table list is GetMasterTableList here but GetTableInfoList on the host,
    /// UpSaleMasterTmp and UpUnionSaleMasterTmp are capitalised, and TableOpeFullOrderDishes takes
    /// showloading where the host takes isasync. Loading defaults are true for TableLock,
    /// UpSaleMasterTmp, TableUnion and CancelReturnList, but false for TableChange, TableCancel and
    /// UpdateSaleMasterTmp.
    /// </summary>
    public interface ITableClientWebApiBusiness
    {
        #region  开台
        /// <summary>
        /// 台位管理界面查询台位信息
        /// </summary>
        /// <param name="areaid">区域id</param>
        /// <param name="code">关键字查询</param>
        /// <param name="pagesize">每页记录数</param>
        /// <param name="page">当前页数</param>
        /// <param name="tablestatus">台位状态，99代表全部，不传该参数或者传值无效的时候默认查询全部</param>
        /// <param name="isloading"></param>
        /// <returns></returns>
        BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, string tablestatus = "99", bool isloading = false, int pagetype = 0);

        /// <summary>
        /// 获取台位明细（点菜界面和台位管理界面）
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <returns></returns>
        BusinessResult GetTableDetailList(tableMasterTmpDto tableMasterTmpDto,bool showLoading=false);
        /// <summary>
        /// 查询台位锁定状态
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetTableLockStatus(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);

        
        /// <summary>
        /// 对台位项目进行锁定和解锁操作
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true);
        /// <summary>
        /// 开台操作
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult TableOpeFull(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);

        /// <summary>
        /// 点菜提交
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusinessResult UpSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);
        /// <summary>
        /// 台位开台后快速点菜打单接口
        /// </summary>
        /// <param name="tableMaster">开台之后的台位实体</param>
        /// <param name="detailList">点菜菜品列表</param>
        /// <returns></returns>
        BusinessResult KuiCanPrintTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);
        /// <summary>
        /// No loading indicator is shown unless the caller passes true, whereas TableClear in both
        /// IHostTableMasterTmpBusiness and ITableMasterTmpBusiness defaults showloading to true.
        /// Its parameter list is identical to TableCancel's just below, so the compiler cannot tell
        /// a wrong choice between the two and callers must pick by name. Like every other call
        /// here, its outcome comes back inside a BusinessResult.
        /// </summary>
        BusinessResult TableClear(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);

        /// <summary>
        /// 取消开台
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <returns></returns>
        BusinessResult TableCancel(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 获取台位预付款记录
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult GetTableSalePayFornowList(string saleid, bool showLoading = true);
        /// <summary>
        /// 台位付款
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <returns></returns>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true);
        /// <summary>
        /// 获取点菜界面所有的餐台详情列表
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 修改sale_master台位信息
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult UpdateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = false);

        /// <summary>
        /// 转台
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableChange(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto, bool showloading = false);
        /// <summary>
        /// 预结单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 预付款
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 并台点菜提交（余项付款待验证）
        /// </summary>
        /// <param name="dicList">多台点菜及转台区别菜品参数：salemaster，saledetaillist，1：点餐 2转台</param>
        /// <param name="detailList">退菜（待验证）</param>
        /// <param name="prnDataTmpDtolist">补打退菜小票参数（待验证）</param>
        /// <returns></returns>
        BusinessResult UpUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<Models.DtoModels.WabApi.UpUnionPrnDto> prnDataTmpDtolist = null, bool showloading = true);
        /// <summary>
        /// 并台和合台而进行的台位锁定和解锁操作
        /// </summary>
        /// <param name="tableMaster">按台头点菜对应实体</param>        
        /// <param name="flag">1代表锁定，1代表解锁</param>
        /// <param name="showloading"></param>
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
        /// <param name="isloading"></param>
        /// <returns></returns>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false);

        /// <summary>
        /// 并台
        /// </summary>
        /// <param name="tableid">合台头的tableid</param>
        /// <param name="unionList">被并台的列表</param>
        /// <param name="cancelList">取消并台的列表</param> 
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true);

        /// <summary>
        /// 店内打单
        /// </summary>
        /// <param name="table"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true);



        /// <summary>
        /// 进入开台界面且选择台位时,无论开台成功或失败都要调用ope_full接口.设置超时直接返回
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="tablestatus"></param>
        /// <returns></returns>
        BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool showloading = true);
        #endregion

        #region 加菜

        /// <summary>
        /// 获取可加台位列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid"></param>
        /// <param name="isloading"></param>
        /// <returns></returns>
        BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false);

        /// <summary>
        /// 保存加菜
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="unionFlag"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag = false, bool showloading = true);
        /// <summary>
        /// 查询保存加菜界面面菜品列表,通常情况下是除了正在加菜中的台位的saleid对应的其他餐台的不同saleid
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetSaveProductList(tableMasterTmpDto tableMasterTmpDto, bool unionFlag = false, bool showLoading = false);

        /// <summary>
        /// 查询点菜页面菜品列表
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetSaleDetailTmpList(string saleid, bool showLoading = false);
         

        #endregion

        #region 餘項付款

        /// <summary>
        /// 餘項找零处理接口
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>       
        /// <returns></returns>
        BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid, bool showLoading = true);

        #endregion

        /// <summary>
        /// 云打印补偿+开单时间20181115
        /// </summary>
        /// <param name="tableDtos"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult BatchUpdateSaleTmpData(List<Models.DtoModels.WabApi.UpSaleMasterTmpParmDto> tableDtos, bool showloading = false);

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
