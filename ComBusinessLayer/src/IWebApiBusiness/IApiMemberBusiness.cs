/*
 * Declares member operations: lookups and histories, balance and point changes, card status
 * changes, password handling, card issue, renewal and replacement, point cash-out, discount plans
 * previewed against a bill, voucher bill settlement and card code generation. Results mostly come
 * as BusinessResult. GetMemberInfo instead returns a t_vip_infoDto directly, and MemberOverMoney
 * and MemberBillSettle return Models.ClientModels.BusunessResult, a different type from the rest.
 * Amounts are decimal throughout, and most calls that move money or points carry a billno to tie
 * the change to a document.
 */
using System;
using System.Collections.Generic;
using Models.DtoModels;
using Models.ReportModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// Operator identity is passed as a Models.DBModels.sys_user only on MemberAddMoney,
    /// MemberChangePoint, MemberAdd, MemberPointToMoney and MemberBillSettle, while
    /// MemberChangeMoney takes none. GetMemberFavPayList and GetMemberFavPayDetailList both
    /// evaluate plans against a t_sale_master_tmpDto and its dish list. The first pages through
    /// plans for a vipid, and the second works on a single favid and its VipFavourableDto.
    /// GetVipBillSettleDetailList defaults member to null so callers can omit it. MemberReplacement
    /// needs both a new card number and rfcode.
    /// </summary>
    public interface IApiMemberBusiness
    {
        /// <summary>
        /// 获取会员列表
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="cardstatus"></param>
        /// <param name="cond"></param>
        /// <returns></returns>
        BusinessResult GetList(string typeid, string cardstatus, string cond, string sids);
        /// <summary>
        /// 根据条件查询会员
        /// </summary>
        /// <param name="cond"></param>
        /// <returns></returns>
        BusinessResult GetListByCond(string cond);
        /// <summary>
        /// 会员消费记录
        /// </summary>
        /// <param name="query"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetVipSaleDetailList(QueryCriteriaModel query, int pagesize, int page);
        /// <summary>
        /// 会员账务记录
        /// </summary>
        /// <param name="query"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetVipSalePayDetailList(QueryCriteriaModel query, int pagesize, int page);
        /// <summary>
        /// 查询会员详细
        /// </summary>
        /// <returns></returns>
        t_vip_infoDto GetMemberInfo(string vipid);

        /// <summary>
        /// Parameters overlap IApiElleNiaMemberBusiness.OneCardMemberPay (vipid, vipno, payid,
        /// payname, payamt, billno), but billno comes first here, so arguments cannot be carried
        /// over positionally. rfbillno and salecapitalmoney are optional, the latter defaulting to
        /// -1. With four adjacent string ids before payname, swapping vipid and vipno still
        /// compiles.
        /// </summary>
        BusinessResult MemberPay(string billno, string vipid, string vipno, string payid, string payname, decimal payamt, string rfbillno = "", decimal salecapitalmoney = -1);
        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="member">会员信息</param>
        /// <param name="payway">付款方式</param>
        /// <param name="saleUser">操作员信息</param>
        /// <param name="billno">单据号</param>
        /// <param name="payamt">充值金额</param>
        /// <param name="givemoney">赠送金额</param>
        /// <param name="givepoint">赠送积分</param>
        /// <returns></returns>

        BusinessResult MemberAddMoney(t_vip_infoDto member, t_bi_paywayDto payway, Models.DBModels.sys_user saleUser, string billno, decimal payamt, decimal givemoney, decimal givepoint);
        /// <summary>
        /// 会员增减余额
        /// </summary>
        /// <param name="changetype">会员变动类型</param>
        /// <param name="member">会员信息</param>
        /// <param name="saleUser">操作人员</param>
        /// <param name="payamt">金额</param>
        /// <param name="givemoney">赠送金额</param>
        /// <param name="givepoint">赠送积分</param>
        /// <param name="billno">单据编号</param>
        /// <returns></returns>

        BusinessResult MemberChangeMoney(string changetype, t_vip_infoDto member, string billno, string memo, decimal payamt, decimal givemoney);
        /// <summary>
        /// 会员增减积分
        /// </summary>
        /// <param name="changetype">会员变动类型</param>
        /// <param name="member">会员信息</param>
        /// <param name="saleUser">操作人员</param>
        /// <param name="point">冲正积分</param>
        /// <param name="billno">收银工单号</param>
        /// <param name="memo">备注</param>
        /// <returns></returns>

        BusinessResult MemberChangePoint(string changetype, t_vip_infoDto member, Models.DBModels.sys_user saleUser, decimal point, string billno, string memo);
        /// <summary>
        /// 会员卡启用
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberCardStatusOpen(t_vip_infoDto member);
        /// <summary>
        /// 会员卡停用
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberCardStatusStop(t_vip_infoDto member);
        /// <summary>
        /// 挂失
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberCardStatusLoss(t_vip_infoDto member);
        /// <summary>
        /// 卡作废
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberCardStatusVoid(t_vip_infoDto member);
        /// <summary>
        /// 会员资料修改
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberUpdate(t_vip_infoDto member);
        /// <summary>
        /// 会员充值金额与赠送金额
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult GetDefaultAddMoneySet(t_vip_infoDto member);
        /// <summary>
        /// 生日充值赠送
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="amt">金额</param>
        /// <returns></returns>
        BusinessResult GetGiveMoney(t_vip_infoDto member, decimal amt);
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="orgpassword">旧密码</param>
        /// <param name="password">新密码</param>
        /// <returns></returns>
        BusinessResult MemberChangePwd(t_vip_infoDto member, string orgpassword, string password);
        /// <summary>
        /// 清除密码
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberClearPwd(t_vip_infoDto member);
        /// <summary>
        /// 会员开卡
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberAdd(t_vip_infoDto member, Models.DtoModels.t_bi_paywayDto payway, Models.DBModels.sys_user saleUser, string billno, decimal payamt);
        /// <summary>
        /// 会员优惠列表
        /// </summary>
        /// <param name="typeid">会员类型ID</param>
        /// <param name="pagesize">页记录数</param>
        /// <param name="page">当前页码</param>
        /// <returns>t_favourable_infoDto</returns>
        BusinessResult GetVipFavList(string vipid, int pagesize, int page);
        /// <summary>
        /// 获取优惠预算详情列表
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <param name="masterDto">销售主单数据</param>
        /// <param name="detailList">销售明细列表数据</param>
        /// <param name="pagesize">页码</param>
        /// <param name="page">页数</param>
        /// <param name="fno">当前选中的优惠活动ID</param>
        /// <returns></returns>
        BusinessResult GetMemberFavPayList(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, int pagesize, int page, string fno = "");
        /// <summary>
        /// 获取优惠详情列表
        /// </summary>
        /// <param name="favid">优惠活动ID</param>
        /// <param name="fav">优惠活动</param>
        /// <returns></returns>
        BusinessResult GetVipFavDetailList(string favid, Models.ClientModels.VipFavourableDto fav);
        /// <summary>
        /// 获取优惠预算详情列表
        /// </summary>
        /// <param name="favid">优惠活动ID</param>
        /// <param name="masterDto">销售主单数据</param>
        /// <param name="detailList">销售明细列表数据</param>
        /// <param name="fav">优惠活动</param>
        /// <returns></returns>
        BusinessResult GetMemberFavPayDetailList(string favid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, Models.ClientModels.VipFavourableDto fav);
        /// <summary>
        /// 会员卡请续
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="date">请续期间</param>
        /// <returns></returns>
        BusinessResult MemberRenewDate(t_vip_infoDto member,DateTime date);
        /// <summary>
        /// 会员卡补换
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="newvipno">新卡号</param>
        /// <returns></returns>
        BusinessResult MemberReplacement(t_vip_infoDto member, string newvipno,string rfcode);
        /// <summary>
        /// 积分兑现
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="saleUser">操作人员</param>
        /// <param name="point">需要兑现多少积分</param>
        /// <returns></returns>

        BusinessResult MemberPointToMoney(t_vip_infoDto member, Models.DBModels.sys_user saleUser, decimal point);
        /// <summary>
        /// 会员卡密码重置
        /// </summary>
        /// <param name="member">会员</param>
        /// <returns></returns>
        BusinessResult MemberResetPwd(t_vip_infoDto member);

        /// <summary>
        /// 超额付款
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <param name="vipno">会员编码</param>
        /// <param name="payamt">付款金额</param>
        /// <param name="billno">单据编号</param>
        /// <param name="billid"></param>
        /// <returns></returns>
        Models.ClientModels.BusunessResult MemberOverMoney(string vipid, string vipno, decimal payamt, string billno, string billid);


        #region 代金券记账相关
        /// <summary>
        /// 查询会员账单结算记录
        /// </summary>
        /// <returns></returns>
        BusinessResult GetVipBillSettleDetailList(QueryCriteriaModel query, int pagesize, int page, t_vip_infoDto member = null);
        /// <summary>
        /// 会员账单结算
        /// </summary>
        /// <param name="member"></param>
        /// <param name="Payway"></param>
        /// <param name="payamt"></param>
        /// <param name="decamt"></param>
        /// <param name="list"></param>
        /// <param name="saleUser"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        Models.ClientModels.BusunessResult MemberBillSettle(t_vip_infoDto member, t_bi_paywayDto Payway, decimal payamt, decimal decamt, List<VipBillSettleDetailModel> list, Models.DBModels.sys_user saleUser, string billno);
        /// <summary>
        /// 获取结算单据号
        /// </summary>
        /// <returns></returns>
        BusinessResult GetVipBillSettleNo();
        #endregion

        /// <summary>
        /// 生成会员卡号
        /// </summary>
        /// <param name="switchFlag"></param>
        /// <param name="typecode"></param>
        /// <returns></returns>
        BusinessResult GenerateVipCode(string typecode);
    }
}
