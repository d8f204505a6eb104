/*
 * Manages open bills held as temporary master records for table service. Opening, locking, saving
 * products, pre-paying, marking a table to be cleared and clearing each return a BusinessResult.
 * Merged tables go through the union methods, which take dictionaries, a union table id or a table
 * master. Most write calls carry a reAutoFlag that defaults to false. MasterCalc, CalcServiceAmt
 * and CalcLowAmt work from the table master and, where given, its detail lines. Upload state is
 * kept by TableUpdateUpFlag and read back by QueryNotUpFlagList. ReplaceMasterTmpDtoByMsg and
 * TableClearByMsg act on pushed records and sale id arrays.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;
using AutoMapper;
using Models.DtoModels.WabApi;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleMasterTmpBusiness
    {

        /// <summary>
        /// Paged by pagesize and page and filtered by areaid and code. tablestatus is a string
        /// defaulting to "99", and pagetype defaults to 0.
        /// </summary>
        BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, string tablestatus = "99", int pagetype = 0);
        /// <summary>
        /// 是否空台
        /// </summary>
        bool isFreeTable(tableMasterTmpDto tableMaster);
        /// <summary>
        /// Returns nothing, so its effect reaches the caller only through the objects it is given
        /// or other shared state. withfornowflag defaults to false.
        /// </summary>
        void MasterCalc(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool withfornowflag = false);
        t_sale_master_tmpDto NewMaster(bool RegisterFlag = false);
        /// <summary>
        /// Returns a decimal from the table master alone. CalcLowAmt below also needs the detail
        /// lines.
        /// </summary>
        decimal CalcServiceAmt(tableMasterTmpDto tableMaster);
        decimal CalcLowAmt(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList);
        t_sale_master_tmpDto GetSaleMasterTmpDtoByTableID(string tableid);
        t_sale_master_tmpDto GetSaleMasterTmpDto(string saleid);
        /// <summary>
        /// Takes an int flag with no default. TableLockByUnion takes the same three arguments for
        /// merged tables.
        /// </summary>
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool reAutoFlag = false);
        BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool reAutoFlag = false);

        /// <summary>
        /// Unlike TableOpen, takes only the table master and no reAutoFlag.
        /// </summary>
        BusinessResult TableOpenPreCheck(tableMasterTmpDto tableMaster);

        /// <summary>
        /// 更新消费中餐台及产品
        /// </summary>
        /// <returns></returns>
        BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool reAutoFlag = false);

        /// <summary>
        /// 清台
        /// </summary>
        /// <returns></returns>
        BusinessResult TableClear(tableMasterTmpDto tableMaster, bool reAutoFlag = false);

        /// <summary>
        /// 更新餐台状态
        /// </summary>
        BusinessResult updateSaleMasterTmp(tableMasterTmpDto tableMaster, tableMasterTmpDto inTableDto = null, bool reAutoFlag = false);

        /// <summary>
        /// Like TableToBePrePaid below, takes only the table master and has no reAutoFlag.
        /// </summary>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster);

        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster);

        /// <summary>
        /// 更新合台
        /// </summary>
        BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList);

        /// <summary>
        /// Takes the union table id and returns the temporary masters found for it as DTOs.
        /// </summary>
        List<t_sale_master_tmpDto> QueryUnionSaleMasterList(string unitableid);
        /// <summary>
        /// 一次性锁台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"> 1 点菜主单关联子单餐台任务，2 结账方式主单关联子单餐台任务</param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool reAutoFlag = false);

        /// <summary>
        /// 初始化餐台信息
        /// </summary>
        void InitData(tableMasterTmpDto master, sys_user mealuser = null);

        /// <summary>
        /// 可以合台的餐台
        /// </summary>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, string tableid);
        /// <summary>
        /// 新建单个tmp
        /// </summary>
        BusinessResult InsertSaleMasterTmp(t_sale_master_tmpDto masterTmp, bool reAutoFlag = false);
        /// <summary>
        /// 新建多个tmp
        /// </summary>
        BusinessResult InsertSaleMasterTmp(List<t_sale_master_tmpDto> list, bool reAutoFlag = false);

        /// <summary>
        /// Both take the ids as one string and an int flag. The second one matches on table ids.
        /// </summary>
        void TableUpdateUpFlag(string updateids, int flag);
        void TableUpdateUpFlagByTableid(string updateids, int flag);
        /// <summary>
        /// Builds a t_sale_table_clear DB model from a table master.
        /// </summary>
        t_sale_table_clear NewLocalClearTable(tableMasterTmpDto tableMaster);
        List<t_sale_master_tmpDto> QueryNotUpFlagList();
        /// <summary>
        /// Takes store ids sid and spid, paging through ispage, page and pagesize, a stopflag, a
        /// name filter, an infototalflag, and field and type strings.
        /// </summary>
        BusinessResult QueryTableAreaList(int sid, int spid, int ispage, int page, int pagesize, int stopflag, string name, int infototalflag, string field, string type);
        /// <summary>
        /// 通过MsgDto新增删除未上传的订单/通过订单更新访问次数
        /// </summary>
        bool ReplaceMasterTmpDtoByMsg(t_sale_master_tmpDto masterTmpDto);
        /// <summary>
        /// 清台通过消息推送
        /// </summary>
        BusinessResult TableClearByMsg(string[] saleids, bool reAutoFlag = false);
        /// <summary>
        /// Filtered by a creation time. UpdateLocalSaleTableClearList writes such a list back.
        /// </summary>
        List<t_sale_table_clear> QueryLocalSaleTableClearList(DateTime dtcreatetime);
        void UpdateLocalSaleTableClearList(List<t_sale_table_clear> list);
        /// <summary>
        /// Takes the union table id and the tables to clear as one string.
        /// </summary>
        void ResetUnionTables(string uniontableid, string cleartableids);
        /// <summary>
        /// 可以加单的餐台
        /// </summary>
        BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, string tableid);
        /// <summary>
        /// 保存点菜
        /// </summary>
        BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag, bool reAutoFlag = false);
        /// <summary>
        /// 提交餐台
        /// </summary>
        BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos, bool reAutoFlag = false);
        /// <summary>
        /// 取消退单
        /// </summary>
        BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool reAutoFlag = false);
    }
}
