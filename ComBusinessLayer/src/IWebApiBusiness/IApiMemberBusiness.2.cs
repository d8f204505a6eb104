/*
 * Declares member account operations: listing and searching members, reading sales, charge and
 * coupon history, and changing balance, points, password, card status and expiry. Every call
 * except GetMemberInfo returns a BusinessResult; GetMemberInfo returns the member DTO directly.
 * Most changing calls take the whole member DTO rather than an id, while MemberPay works from ids,
 * names and an amount alone.
 */
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using Models.SetModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiMemberBusiness
    {
        /// <summary>
        /// All four filters, including the store ids, are passed as strings.
        /// </summary>
        BusinessResult GetList(string typeid, string cardstatus, string cond,string sids);
        BusinessResult GetListByCond(string cond);
        BusinessResult GetVipSaleDetailList(QueryCriteriaModel query,int pagesize,int page);

        /// <summary>
        /// 查询会员记账记录
        /// </summary>
        /// <returns></returns>
        BusinessResult GetVipSalePayDetailList(QueryCriteriaModel query, int pagesize, int page);


        t_vip_infoDto GetMemberInfo(string vipid);
        /// <summary>
        /// Names the member by both vipid and vipno, and the pay method by both id and name.
        /// </summary>
        BusinessResult MemberPay(string billno, string vipid, string vipno, string payid,string payname, decimal payamt);
        /// <summary>
        /// A top-up carries the pay method, selling user and bill number, with the paid amount kept
        /// apart from the bonus money and bonus points.
        /// </summary>
        BusinessResult MemberAddMoney(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt, decimal givemoney, decimal givepoint);
        /// <summary>
        /// changetype picks the kind of change; payamt and givemoney are passed separately.
        /// </summary>
        BusinessResult MemberChangeMoney(string changetype, t_vip_infoDto member, string billno, string memo, decimal payamt, decimal givemoney);
        BusinessResult MemberChangePoint(string changetype, t_vip_infoDto member, sys_user saleUser, decimal point, string billno, string memo);
        /// <summary>
        /// The four card status calls each take only the member DTO.
        /// </summary>
        BusinessResult MemberCardStatusOpen(t_vip_infoDto member);
        BusinessResult MemberCardStatusStop(t_vip_infoDto member);
        BusinessResult MemberCardStatusLoss(t_vip_infoDto member);
        BusinessResult MemberCardStatusVoid(t_vip_infoDto member);
       
        BusinessResult MemberUpdate(t_vip_infoDto member);

        BusinessResult GetDefaultAddMoneySet(t_vip_infoDto member);
        BusinessResult GetGiveMoney(t_vip_infoDto member, Decimal amt);
        /// <summary>
        /// Takes the current password with the new one, whereas MemberClearPwd takes neither.
        /// </summary>
        BusinessResult MemberChangePwd(t_vip_infoDto member, string orgpassword, string password);
        BusinessResult MemberClearPwd(t_vip_infoDto member);
        /// <summary>
        /// Takes the same pay method, user, bill number and amount as a top-up, but no bonus
        /// values.
        /// </summary>
        BusinessResult MemberAdd(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt);
        BusinessResult GetVipFavList(String vipid, int pagesize, int page);
        /// <summary>
        /// 获取会员优惠列表
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <param name="pagesize"></param>
        BusinessResult GetMemberFavPayList(String vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, int pagesize, int page,String fno = "");
        BusinessResult GetVipFavDetailList(String favid, VipFavourableDto fav);
        /// <summary>
        /// Like GetVipFavDetailList, but also takes the current sale master and its detail lines.
        /// </summary>
        BusinessResult GetMemberFavPayDetailList(string favid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav);
        BusinessResult MemberRenewDate(t_vip_infoDto member, DateTime date);
        BusinessResult MemberReplacement(t_vip_infoDto member, string newvipno, string rfcode);
        /// <summary>
        /// Takes only the point amount and selling user, with no bill number or memo, unlike
        /// MemberChangePoint.
        /// </summary>
        BusinessResult MemberPointToMoney(t_vip_infoDto member, sys_user saleUser, decimal point);
    }
}
