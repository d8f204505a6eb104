using Models.DtoModels;
using Models.DtoModels.WabApi;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface ITableClientWebApiBusiness
    {
        /// <summary>
        /// 获取餐台数据
        /// </summary>
        /// <param name="areaid">地区Id</param>
        /// <param name="code">桌号</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="page">当前页</param>
        /// <param name="tablestatus">1空台，2落单用餐，3预结带清，4清理中 99获取所有数据</param>
        /// <param name="isloading">显示等待进度条</param>
        /// <returns></returns>
        BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, int tablestatus = 99, bool isloading = false);
        /// <summary>
        /// 获取餐台明细数据
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetTableDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 获取桌台锁定状态
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <returns></returns>
        BusinessResult GetTableLockStatus(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 桌台锁定
        /// </summary>
        /// <param name="tableMaster">餐台对象</param>
        /// <returns></returns>
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true);
        /// <summary>
        /// 餐台开台
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <returns></returns>
        BusinessResult TableOpeFull(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);

        /// <summary>
        /// 保存销售单（这不是最终的保存方式）
        /// </summary>
        /// <param name="tableMaster">销售单主信息</param>
        /// <param name="detailList">销售单详情</param>
        /// <param name="showloading">显示加载框</param>
        /// <returns></returns>
        BusinessResult UpSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);
        /// <summary>
        /// 清台处理
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <returns></returns>
        BusinessResult TableClear(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 退台操作
        /// </summary>
        /// <returns></returns>
        BusinessResult TableCancel(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 获取准备结算的数据（接收）
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult GetTableSalePayFornowList(string saleid, bool showLoading = true);
        /// <summary>
        /// 产生结算方式给客户端收银台用（这是一个中间数据）
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, String fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true);
        /// <summary>
        /// 服务端查询联台数据明细
        /// </summary>
        /// <param name="tableMasterTmpDto"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false);
        /// <summary>
        /// 客户端修改销售单（例如换台功能）
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult UpdateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = false);
        /// <summary>
        /// 换台处理
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableChange(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto, bool showloading = false);
        /// <summary>
        /// 停止点菜--修改台状态
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 修改台状态 预结（不打印）
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 台状态修改（联台的时候）
        /// </summary>
        /// <param name="dicList">台状态修改</param>
        /// <param name="detailList">保存详情信息</param>
        /// <param name="prnDataTmpDtolist">对应的菜系出品信息 需要的则传值 不需要可不传值</param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult UpUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<UpUnionPrnDto> prnDataTmpDtolist = null, bool showloading = true);
        /// <summary>
        /// 联台和取消联台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true);
        /// <summary>
        /// 可以选择联台的台号
        /// </summary>
        /// <param name="areaid">区域ID</param>
        /// <param name="code">桌号</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="page">当前页</param>
        /// <param name="masterTable">当前餐台</param>
        /// <param name="isloading">显示等待进度条</param>
        /// <returns></returns>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false);
        /// <summary>
        /// 联台功能
        /// </summary>
        /// <param name="tableid">主机餐台Id</param>
        /// <param name="unionList">联台的台列表</param>
        /// <param name="cancelList">取消联台的台列表</param>
        /// <param name="showloading">显示加载框</param>
        /// <returns></returns>
        BusinessResult TableUnion(String tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true);
        /// <summary>
        /// 餐台打台
        /// </summary>
        /// <param name="table"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true);
        /// <summary>
        /// 清理台数据，重新计算销售单数据
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool showloading = true);
    }
}
