using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    public interface IHostTableMasterTmpBusiness
    {
        /// <summary>
        /// 获取最大更新时间
        /// </summary>
        /// <returns></returns>
        DateTime? GetSyncDateTime();

        /// <summary>
        /// 客户端查询餐台信息
        /// </summary>
        /// <param name="areaid">地区ID</param>
        /// <param name="code">桌号</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="page">当前页</param>
        /// <param name="tablestatus">1空台，2落单用餐，3预结待清3清理中</param>
        /// <returns></returns>
        BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, int tablestatus = 99);

        /// <summary>
        /// 获取锁定状态
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult GetLockStatus(tableMasterTmpDto tableMaster);

        /// <summary>
        /// 餐台锁定接口
        /// </summary>
        /// <param name="tableMaster">餐台收单对象</param>
        /// <param name="flag">0:正常锁定 1:强行解锁 2：正常台状态变更5  锁定其他对象 </param>
        /// <returns></returns>
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true);

        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableOpeFull(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 清理台数据，重新计算销售单数据
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="tablestatus"></param>
        /// <returns></returns>
        BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus);
        /// <summary>
        /// 修改销售单临时单(此方法已作废)
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true);

        /// <summary>
        /// 餐台清台
        /// 1.只对预结带清的台才可以执行该操作（避免并发问题）。
        /// 2.保存销售单数据（清理钱箱，打印完成之后采取调用。）
        /// 3.将销售单临时表数据变更为清理状态（临时单据表，AT，此功能仅主机才有。）
        /// 4.将数据保存到云端，云端数据处理需要有缓冲队列。
        /// 3.各终端定时获取餐台数据，广播。
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true);

        /// <summary>
        /// 订单退单分为两种情况。
        /// 1.未打印情况。
        /// 2.已打印情况
        /// </summary>
        /// <returns></returns>
        BusinessResult TableCancel(tableMasterTmpDto tableMaster);

        /// <summary>
        /// 修改餐台临时单
        /// </summary>
        /// <param name="masterTmpDto">旧餐台单</param>
        /// <param name="inTableDto">新餐台单(主要为餐台信息，接单台信息等)</param>
        /// <returns></returns>
        BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null);

        /// <summary>
        /// 换台处理操作
        /// </summary>
        /// <param name="outTable"></param>
        /// <param name="inTable"></param>
        /// <returns></returns>
        BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable);

        /// <summary>
        /// 台状态为停止点菜
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true);
        /// <summary>
        /// 修改台状态 预结（不打印）
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster);

        /// <summary>
        /// 联台处理方式
        /// </summary>
        /// <param name="dicList">需要修改状态的台号对象</param>
        /// <param name="detailList">需要保存的详情对象</param>
        /// <param name="prnDataTmpDtolist">需要的出单参数对象（共有单的方式）</param>
        /// <returns></returns>
        BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<UpUnionPrnDto> prnDataTmpDtolist = null);

        /// <summary>
        /// 联台和取消联台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag">0 锁定联台 1 取消联台流程</param>
        /// <returns></returns>
        BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true);

        /// <summary>
        /// 查询联台所有次门店所有桌子
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="masterTable"></param>
        /// <returns></returns>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable);
        /// <summary>
        /// 联台处理
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="unionList"></param>
        /// <param name="cancelList"></param>
        /// <returns></returns>
        BusinessResult TableUnion(String tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList);

        /// <summary>
        /// 餐台打台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        BusinessResult TableDaTai(tableMasterTmpDto table);

    }
}
