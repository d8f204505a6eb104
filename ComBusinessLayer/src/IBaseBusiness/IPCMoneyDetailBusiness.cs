using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 付款业务接口
    /// </summary>
    public interface IPCMoneyDetailBusiness
    {
        /// <summary>
        /// 金额流水
        /// </summary>
        /// <param name="type"></param>
        /// <param name="member"></param>
        /// <param name="billno"></param>
        /// <param name="payway"></param>
        /// <param name="rramt"></param>
        /// <param name="givemoney"></param>
        void SaveFlow(EnumPCMoneyType type, t_vip_infoDto member, string billno, t_bi_paywayDto payway, decimal rramt, decimal givemoney = 0);

        /// <summary>
        /// 会员退储流水
        /// </summary>
        /// <param name="type"></param>
        /// <param name="billno"></param>
        /// <param name="payway"></param>
        /// <param name="rramt"></param>
        void SaveFlow(EnumPCMoneyType type, string billno, t_bi_paywayDto payway, decimal rramt);

        /// <summary>
        /// 删除付款流水
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        bool DeleteFlow(string billno);
    }
}
