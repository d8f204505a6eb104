/*
 * Handles finished sale bills: saving an order, querying bills and their details, tracking upload
 * state, and the register and take-bill calls. A saved order carries its details, pay ways,
 * takeout flow and cook rows. SaveOrder works on DB-model types rather than DTOs, and its int type
 * argument defaults to 0. UpdateSaleMasterUpFlag and UpdateSaleMasterUpLoadNums take their list as
 * one string, while GetUpLoadSaleInfo takes an auto flag.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
using Models.ClientModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleMasterBusiness
    {
        bool RepalceMaster(t_sale_master_tmpDto model);
        /// <summary>
        /// 是否存在重复流水号
        /// </summary>
        bool CheckDuplicateBillNo(string billno);
        string GetTakeCodeBySaleID(string saleid);
        List<UploadSaleBillDto> GetUpLoadSaleInfo(bool auto);
        bool UpdateSaleMasterUpFlag(string list);
        bool UpdateSaleMasterUpLoadNums(string list);
        /// <summary>
        /// Takes an int sid and returns an int counter.
        /// </summary>
        int GetMaxMasterBillNoCounter(int sid);
        List<t_sale_paywayDto> GetReturnPaywayList(string billno);
        /// <summary>
        /// All five data arguments are DB models, so callers holding DTOs must convert them first.
        /// </summary>
        bool SaveOrder(t_sale_master salemaster, List<t_sale_detail> saledetailList, List<t_sale_payway> salePayWayList, t_takeout_flow saleTakeout, List<t_sale_cook> salecookList, int type = 0);
        void StartTestSaveMaster();
        t_sale_masterDto QuerySaleMaster(string saleid);
        List<t_sale_masterDto> QuerySaleMasterList(QueryOrderParameter queryOrderParameter);
        /// <summary>
        /// 查询订单详情
        /// </summary>
        OrderDetailDto QueryMasterDetail(string saleid);
        bool UpdateMasterBillflag(string saleid, int billflag);
        bool UpdateMasterOpertype(string saleid, int opertype);
        BusinessResult RegisterOrder(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList);
        int GetRegisterBillCount();
        /// <summary>
        /// billno defaults to an empty string, so a bare call passes no bill number.
        /// </summary>
        List<t_sale_masterDto> GetRegisterMasterList(string billno = "");
        bool DeleteRegister(string saleid);
        /// <summary>
        /// Needs both the new sale id and the old one.
        /// </summary>
        bool TakeBill(string NewSaleid, string OldSaleid);
        bool UpdateSaleMasterDetailSubqty(List<t_sale_detail_tmpDto> detailList);
        bool IsExistRCOrder(string mallbillid);
        void UpdateSalePaway(List<t_sale_paywayDto> salepaywaylist);
    }
}
