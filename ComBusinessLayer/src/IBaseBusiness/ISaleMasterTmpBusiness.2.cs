using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.HttpHelper.ErrHandle;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleMasterTmpBusiness
    {
        /// <summary>
        /// 客户端查询餐台信息
        /// </summary>
        /// <param name="areaid">地区ID</param>
        /// <param name="code">桌号</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="page">当前页</param>
        /// <param name="tablestatus">1空台，2落单用餐，3预结待清3清理中</param>
        /// <returns></returns>
        BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, int tablestatus = 99);
        bool isFreeTable(tableMasterTmpDto tableMaster);
        //计算销售单主表
        void MasterCalc(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList);
        t_sale_master_tmpDto NewMaster();
        /// <summary>
        /// 计算服务费
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        decimal CalcServiceAmt(tableMasterTmpDto tableMaster);
        decimal CalcLowAmt(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList);
        t_sale_master_tmpDto GetSaleMasterTmpDtoByTableID(string tableid);
        t_sale_master_tmpDto GetSaleMasterTmpDto(string saleid);
        BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool reAutoFlag = false);
        /// <summary>
        /// 开台操作
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool reAutoFlag = false);
        /// <summary>
        /// 开台预检查
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableOpenPreCheck(tableMasterTmpDto tableMaster);
        /// <summary>
        /// 保存之后处理餐台单
        /// </summary>
        /// <param name="tableMaster"></param>
        BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool reAutoFlag = false);
        /// <summary>
        /// 清理台号
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableClear(tableMasterTmpDto tableMaster, bool reAutoFlag = false);
        /// <summary>
        /// 修改餐台单
        /// </summary>
        /// <param name="tableMaster">旧餐台单</param>
        /// <param name="inTableDto">移入餐台 换台功能使用</param>
        /// <returns></returns>
        BusinessResult updateSaleMasterTmp(tableMasterTmpDto tableMaster, tableMasterTmpDto inTableDto = null, bool reAutoFlag = false);
        /// <summary>
        /// 台状态修改为停止点菜
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBeClear(tableMasterTmpDto tableMaster);
        /// <summary>
        /// 修改台状态 预结（不打印）
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster);
        /// <summary>
        /// 联台处理
        /// </summary>
        /// <param name="dicList"></param>
        /// <returns></returns>
        BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList);
        List<t_sale_master_tmpDto> QueryUnionSaleMasterList(string unitableid);
        /// <summary>
        /// 联台和取消联台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool reAutoFlag = false);
        void InitData(tableMasterTmpDto master);
        /// <summary>
        /// 查询联台所有次门店所有桌子
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid"></param>
        /// <returns></returns>
        BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, string tableid);
        /// <summary>
        /// 插入餐台单
        /// </summary>
        /// <param name="masterTmp"></param>
        /// <returns></returns>
        BusinessResult InsertSaleMasterTmp(t_sale_master_tmpDto masterTmp, bool reAutoFlag = false);
        /// <summary>
        /// 批量插入单
        /// </summary>
        /// <param name="list"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        BusinessResult InsertSaleMasterTmp(List<t_sale_master_tmpDto> list, bool reAutoFlag = false);
        /// <summary>
        /// 更新台的主机上传
        /// </summary>
        /// <param name="updateids"></param>
        /// <param name="flag"></param>
        void TableUpdateUpFlag(string updateids, int flag);
        /// <summary>
        /// 更新台的主机上传根据台号
        /// </summary>
        /// <param name="updateids"></param>
        /// <param name="flag"></param>
        void TableUpdateUpFlagByTableid(string updateids, int flag);
        /// <summary>
        /// 清台使用的对象
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        t_sale_table_clear NewLocalClearTable(tableMasterTmpDto tableMaster);
        //获取还没有上传的餐台单用来保存DB
        List<t_sale_master_tmpDto> QueryNotUpFlagList();
        BusinessResult QueryTableAreaList(int sid, int spid, int ispage, int page, int pagesize, int stopflag, string name, int infototalflag, string field, string type);
        /// <summary>
        /// 替换对象
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <returns></returns>
        bool ReplaceMasterTmpDtoByMsg(t_sale_master_tmpDto masterTmpDto);
        /// <summary>
        /// 消息来源（主机清台）
        /// </summary>
        /// <param name="saleids"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        BusinessResult TableClearByMsg(string[] saleids, bool reAutoFlag = false);
        /// <summary>
        /// 查询还有哪些数据需要更新
        /// </summary>
        /// <param name="dtcreatetime"></param>
        /// <returns></returns>
        List<t_sale_table_clear> QueryLocalSaleTableClearList(DateTime dtcreatetime);
        /// <summary>
        /// 更新本地缓存数据
        /// </summary>
        /// <param name="list"></param>
        void UpdateLocalSaleTableClearList(List<t_sale_table_clear> list);
        /// <summary>
        /// 删除联台的单
        /// </summary>
        /// <param name="uniontableid"></param>
        /// <param name="cleartableids"></param>
        void ResetUnionTables(string uniontableid, string cleartableids);
    }
}
