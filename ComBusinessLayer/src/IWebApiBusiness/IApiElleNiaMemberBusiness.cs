using Models.ClientModels;
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 一卡通会员充值业务类
    /// </summary>
    public interface IApiElleNiaMemberBusiness
    {
        /// <summary>
        /// 一卡通扣款
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <param name="vipno">会员编码</param>
        /// <param name="payid">付款方式id</param>
        /// <param name="payname">付款方式支付类型名称</param>
        /// <param name="payamt">付款金额</param>
        /// <param name="billno">单据编号</param>
        /// <param name="remark">交易备注：POS-TYPEID</param>
        /// <returns></returns>
        BusinessResult OneCardMemberPay(string vipid, string vipno, string payid, string payname, decimal payamt, string billno, string remark = "");
        
        /// <summary>
        /// 一卡通退款
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <param name="vipno">会员编码</param>
        /// <param name="payid">付款方式id</param>
        /// <param name="payname">付款方式支付类型名称</param>
        /// <param name="payamt">付款金额</param>
        /// <param name="billno">单据编号</param>
        /// <returns></returns>
        BusinessResult OneCardMemberUnPay(string vipid, string vipno, string payid, string payname, decimal payamt, string billno);
        
        /// <summary>
        /// 获取一卡通会员信息列表
        /// </summary>
        /// <param name="code">类型：姓名，类型，手机号，身份证号，会员号，卡号</param>
        /// <returns>t_vip_infoDto</returns>
        BusinessResult GetOneCardMemberList(string code);
        
       /// <summary>
        /// 查询一卡通余额
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <returns>t_vip_infoDto</returns>
        BusinessResult GetOneCardMemberInfo(string vipid);
    }
}
