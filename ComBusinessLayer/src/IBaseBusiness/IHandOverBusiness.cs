using Models.ClientModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 交班数据接口
    /// </summary>
    public interface IHandOverBusiness
    {
        /// <summary>
        ///初始化交班数据
        /// </summary>
        /// <returns></returns>
        t_sale_jkdDto InitJKD();

        /// <summary>
        ///初始化营业汇总数据
        /// </summary>
        /// <returns></returns>
        t_sale_jkdDto InitBusinessSummary();

        /// <summary>
        /// 获取交班数据打印格式信息
        /// </summary>
        /// <param name="JKDInfo"></param>
        /// <param name="JKDFlowList"></param>
        /// <returns></returns>
        List<string> GetJKDPrintInfo(t_sale_jkdDto JKDInfo, List<t_sale_jkd_detailDto> JKDFlowList,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42);

       /// <summary>
       /// 获取历史交班数据打印格式信息
       /// </summary>
       /// <param name="info"></param>
       /// <param name="list"></param>
       /// <param name="prolist"></param>
       /// <param name="proTypeList"></param>
       /// <param name="returnProList"></param>
       /// <param name="presentProList"></param>
       /// <returns></returns>
        List<string> GetJKDHistoryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42);


        /// <summary>
        /// 获取营业汇总打印格式信息
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        List<string> GetBusinessSummaryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42);

        /// <summary>
        /// 获取交班数据销售信息
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<t_sale_jkd_detailDto> GetJKDSaleDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取交班数据会员儲值
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<t_sale_jkd_detailDto> GetJKDVipDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取交班数据产品销售
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<HandOverProTypeDto> GetJKDProductDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取类别交班打印设置列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        List<t_type_handover_prnDto> GetTypeHandOverPrnSetList(int type);

        /// <summary>
        /// 获取交班数据类别
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<HandOverProTypeDto> GetJKDTypeDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 退货明细数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<HandOverProTypeDto> GetJKDRefundProductDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取交班主表数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        t_sale_jkdDto GetJKDMasterDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 交班保存数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <param name="jkdDetails"></param>
        /// <param name="reAutoFlag">需要设置的不自动上传</param>
        BusinessResult SaveHandOver(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails, bool reAutoFlag = false);

        /// <summary>
        /// 获取需要上传的交班主表记录
        /// </summary>
        /// <returns></returns>
        List<t_sale_jkdDto> GetUpLoadHandOver();

        /// <summary>
        /// 获取需要上传的交班明细表记录
        /// </summary>
        /// <param name="fowids"></param>
        /// <returns></returns>
        List<t_sale_jkd_detailDto> GetUpLoadHandOverDetails(string fowids);

        /// <summary>
        /// 修改交班记录上传标识
        /// </summary>
        /// <param name="list"></param>
        void UpdateHandOverUpflag(string list);

        /// <summary>
        /// 查询交班记录
        /// </summary>
        /// <returns></returns>
        List<t_sale_jkdDto> GetSaleJKDList();

        /// <summary>
        /// 获取交班单据明细表记录
        /// </summary>
        /// <param name="flowid"></param>
        /// <returns></returns>
        List<t_sale_jkd_detailDto> GetSaleJKDDetailList(string flowid);

        /// <summary>
        /// 交班设置保存
        /// </summary>
        BusinessResult SetHandOverTypeSet(int typeflag, List<t_type_handover_prnDto> setList, bool reAutoFlag = false);

        /// <summary>
        /// 获取交班数据产品赠送
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<HandOverProTypeDto> GetJKDPresentProductDataList(t_sale_jkdDto jkdDto);


        /// <summary>
        /// 获安卓打印内容
        /// <paramref name="info"></paramref>
        /// </summary>
        List<string> GetAndroidHandOverInfo(AndroidPrintInfoDto info);


        /// <summary>
        /// 押金统计数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        List<t_sale_jkd_detailDto> GetDepositDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 押金总余额
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        decimal GetDepositRemAmt(t_sale_jkdDto jkdDto);
        
        /// <summary>
        /// 获取最新的交班时间
        /// </summary>
        /// <param name="operid"></param>
        /// <returns></returns>
        DateTime GetLastJKDateTime(string operid);
    }
}
