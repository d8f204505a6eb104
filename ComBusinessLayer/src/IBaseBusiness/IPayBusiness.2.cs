/*
 * Declares the payment contract: looking up pay methods, building and saving a bill's payment
 * lines, and keeping interim "fornow" payment rows. Payment lines are carried as
 * ObservableCollection<t_sale_paywayDto>, the type that InsertSalePaywayDto both takes and returns
 * and that SavePayInfo accepts together with the master and its detail list. Fornow rows can be
 * saved or inserted for a master, listed per sale or for upload, and turned back into
 * t_sale_paywayDto lists with ToSalePaywayList.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IPayBusiness
    {
        /// <summary>
        /// 支付方式查询
        /// </summary>
        /// <returns></returns>
        List<t_bi_paywayDto> QueryPaywayList();
        /// <summary>
        /// 单据支付独崔查询
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<t_sale_paywayDto> QuerySalePaywayList(string saleid);

        /// <summary>
        /// Takes the current payment collection along with the sale id, pay method, paid amount and
        /// change amount, and returns a collection of the same type.
        /// </summary>
        ObservableCollection<t_sale_paywayDto> InsertSalePaywayDto(string saleid, t_bi_paywayDto model, decimal payamt, decimal changeamt, ObservableCollection<t_sale_paywayDto> salePaywayDtos);

        /// <summary>
        /// 支付矫正
        /// </summary>
        /// <param name="master"></param>
        /// <param name="payway"></param>
        /// <param name="payamount"></param>
        /// <returns></returns>
        t_sale_master_tmpDto PayCalculation(t_sale_master_tmpDto master, t_bi_paywayDto payway, decimal payamount);

        /// <summary>
        /// Receives the master, its details and its payment lines together and reports the outcome
        /// only as a bool.
        /// </summary>
        bool SavePayInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> paywaylist);

        /// <summary>
        /// 根据Id获取指定支付方式对象
        /// </summary>
        /// <param name="payid"></param>
        /// <returns></returns>
        t_bi_paywayDto QueryPayway(string payid);

        /// <summary>
        /// 查询储值充值类型支付方式
        /// </summary>
        /// <returns>储值充值类型支付方式List</returns>
        List<t_bi_paywayDto> QueryMemberAddMoneyPaywayList();

        /// <summary>
        /// 查询押金支付方式  1：小程序存款  2：设备存款
        /// </summary>
        /// <returns>押金支付方式List</returns>
        List<t_bi_paywayDto> QueryDepositPaywayList();
        /// <summary>
        /// 获取最终支付方式
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<Models.DBModels.t_sale_payway> GetSalePaywayList(string saleid);
        /// <summary>
        /// Saves fornow payments under a given fornowid for a master and its details; unlike
        /// SavePayInfo it returns a BusinessResult.
        /// </summary>
        BusinessResult SavePayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> paywaylist);

        /// <summary>
        /// Lists fornow rows for upload; UpdateSalePaywayFornowUpFlag takes a string list of rows
        /// to flag.
        /// </summary>
        List<t_sale_payway_fornowDto> GetUploadSalePayFornowList();
        /// <summary>
        /// Lists the fornow rows of a single sale by saleid.
        /// </summary>
        List<t_sale_payway_fornowDto> GetSalePaywayFornowList(string saleid);
        /// <summary>
        /// Converts fornow rows into ordinary t_sale_paywayDto rows so they can be used where sale
        /// payment lines are expected.
        /// </summary>
        List<t_sale_paywayDto> ToSalePaywayList(List<t_sale_payway_fornowDto> list);
        /// <summary>
        /// Produces a list of amount strings from a bill total.
        /// </summary>
        List<string> CalcFastPayAmount(decimal totalAmt);
        /// <summary>
        /// Inserts prepared fornow rows rather than building them from detail lists; reAutoFlag
        /// defaults to false.
        /// </summary>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool reAutoFlag = false);
        /// <summary>
        /// 清除暂结表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        bool UpdateSalePaywayFornowUpFlag(string list, bool reAutoFlag = false);


    }
}
