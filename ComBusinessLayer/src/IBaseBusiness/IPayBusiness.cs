using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 付款业务接口
    /// </summary>
    public interface IPayBusiness
    {
        /// <summary>
        /// 付款方式列表
        /// </summary>
        /// <returns></returns>
        List<t_bi_paywayDto> QueryPaywayList();

        /// <summary>
        /// 商品付款列表
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<t_sale_paywayDto> QuerySalePaywayList(string saleid);

        /// <summary>
        /// 插入付款方式dto
        /// </summary>
        /// <param name="saleid">单号</param>
        /// <param name="model"></param>
        /// <param name="payamt">支付金额</param>
        /// <param name="changeamt">找零金额</param>
        /// <param name="salePaywayDtos">付款方式列表</param>
        ObservableCollection<t_sale_paywayDto> InsertSalePaywayDto(string saleid, t_bi_paywayDto model, decimal payamt, decimal changeamt, ObservableCollection<t_sale_paywayDto> salePaywayDtos);

        /// <summary>
        /// 计算付款方式
        /// </summary>
        /// <param name="master"></param>
        /// <param name="payway"></param>
        /// <param name="payamount"></param>
        /// <returns></returns>
        t_sale_master_tmpDto PayCalculation(t_sale_master_tmpDto master, t_bi_paywayDto payway, decimal payamount);

        /// <summary>
        /// 保存付款信息
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <param name="paywaylist"></param>
        bool SavePayInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> paywaylist);

        /// <summary>
        /// 获取付款方式
        /// </summary>
        /// <param name="payid"></param>
        /// <returns></returns>
        t_bi_paywayDto QueryPayway(string payid);

        /// <summary>
        /// 添加会员充值付款方式
        /// </summary>
        /// <returns></returns>
        List<t_bi_paywayDto> QueryMemberAddMoneyPaywayList();

        /// <summary>
        /// 押金支付方式列表
        /// </summary>
        /// <returns></returns>
        List<t_bi_paywayDto> QueryDepositPaywayList();

        /// <summary>
        /// 获取单据付款表
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<t_sale_payway> GetSalePaywayList(string saleid);

        /// <summary>
        /// 添加订单挂单付款方式
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid">单号</param>
        /// <param name="detailList"></param>
        /// <param name="paywaylist"></param>
        BusinessResult SavePayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> paywaylist);

        /// <summary>
        /// 上传收款列表
        /// </summary>
        List<t_sale_payway_fornowDto> GetUploadSalePayFornowList();

        /// <summary>
        /// 获取订单付款表
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<t_sale_payway_fornowDto> GetSalePaywayFornowList(string saleid);

        /// <summary>
        /// 类型转换t_sale_payway_fornowDto-t_sale_paywayDto
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        List<t_sale_paywayDto> ToSalePaywayList(List<t_sale_payway_fornowDto> list);

        /// <summary>
        /// 计算快捷付款
        /// </summary>
        /// <param name="totalAmt"></param>
        /// <returns></returns>
        List<string> CalcFastPayAmount(decimal totalAmt);

        /// <summary>
        /// 新建暂存支付流水
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="reAutoFlag">需要设置的不自动上传</param>
        /// <returns></returns>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool reAutoFlag = false);

        /// <summary>
        /// 设置上传支付流水
        /// </summary>
        /// <param name="list">暂存单集合</param>
        /// <param name="reAutoFlag">需要设置的不自动上传</param>
        /// <returns></returns>
        bool UpdateSalePaywayFornowUpFlag(string list, bool reAutoFlag = false);

        /// <summary>
        /// 获取普通支付类型
        /// </summary>
        /// <returns></returns>
        List<t_bi_paywayDto> QueryGeneralPaywayList();

        /// <summary>
        /// 清除暂存单
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="reAutoFlag">需要设置的不自动上传</param>
        /// <returns></returns>
        BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid, bool reAutoFlag = false);
    }
}
