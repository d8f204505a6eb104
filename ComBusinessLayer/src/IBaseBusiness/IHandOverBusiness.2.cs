using Models.ClientModels;
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IHandOverBusiness
    {
        t_sale_jkdDto InitJKD();
        /// <summary>
        /// 初始语营业概要数据
        /// </summary>
        /// <returns></returns>
        t_sale_jkdDto InitBusinessSummary();
        List<string> GetJKDPrintInfo(t_sale_jkdDto JKDInfo, List<t_sale_jkd_detailDto> JKDFlowList, List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList);
        List<string> GetJKDHistoryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list);
        List<string> GetBusinessSummaryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list, List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList);
        /// <summary>
        /// 获取日结表明细 （交易变动）
        /// </summary>
        /// <param name="jkdDto">日结数据</param>
        /// <returns>日结表明细交易变动</returns>
        List<t_sale_jkd_detailDto> GetJKDSaleDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取日结表明细 （会员变动）
        /// </summary>
        /// <param name="jkdDto">日结数据</param>
        /// <returns>日结表明细会员变动</returns>
        List<t_sale_jkd_detailDto> GetJKDVipDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取日结表明细 （菜品数量金额）
        /// </summary>
        /// <param name="jkdDto">日结数据</param>
        /// <returns>日结表明细菜品数量金额</returns>
        List<HandOverProTypeDto> GetJKDProductDataList(t_sale_jkdDto jkdDto);


        List<t_type_handover_prnDto> GetTypeHandOverPrnSetList(int type);

        /// <summary>
        /// 获取日结表明细 （类别数量金额） 
        /// </summary>
        /// <param name="jkdDto">日结数据</param>
        /// <returns>日结表类别数量金额</returns>
        List<HandOverProTypeDto> GetJKDTypeDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取日结表明细 （退单获赠） 
        /// </summary>
        /// <param name="jkdDto">日结数据</param>
        /// <returns>日结表退单菜品</returns>
        List<HandOverProTypeDto> GetJKDRefundProductDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 获取日结表主表数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        t_sale_jkdDto GetJKDMasterDataList(t_sale_jkdDto jkdDto);

        /// <summary>
        /// 保存日结数据
        /// </summary>
        /// <param name="jkdDto">日结主表数据</param>
        /// <param name="jkdDetails">日结明细数据</param>
        /// <returns>保存结果</returns>
        BusinessResult SaveHandOver(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails,bool reAutoFlag = false);

        /// <summary>
        /// 从数据库获取日结信息
        /// </summary>
        /// <returns></returns>
        List<t_sale_jkdDto> GetUpLoadHandOver();
        /// <summary>
        /// 上送总部数据查询
        /// </summary>
        /// <param name="fowids">flowids =xxxxx，xxxx</param>
        /// <returns>t_sale_jkd_detailDto集合</returns>
        List<t_sale_jkd_detailDto> GetUpLoadHandOverDetails(string fowids);
        /// <summary>
        /// 更新上传总部标识
        /// </summary>
        /// <param name="list"></param>
        void UpdateHandOverUpflag(string list);
        /// <summary>
        /// 获取日结流水数据
        /// </summary>
        /// <returns></returns>
        List<t_sale_jkdDto> GetSaleJKDList();
        /// <summary>
        /// 根据flowid 获取日结流水明细数据
        /// </summary>
        /// <param name="flowid"></param>
        /// <returns></returns>
        List<t_sale_jkd_detailDto> GetSaleJKDDetailList(string flowid);
        BusinessResult SetHandOverTypeSet(int typeflag, List<t_type_handover_prnDto> setList, bool reAutoFlag = false);
        List<HandOverProTypeDto> GetJKDPresentProductDataList(t_sale_jkdDto jkdDto);
    }
}
