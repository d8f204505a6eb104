using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IPCMoneyDetailBusiness
    {
        /// <summary>
        /// 新记录
        /// </summary>
        /// <param name="type"></param>
        /// <param name="member"></param>
        /// <param name="billno"></param>
        /// <param name="payway"></param>
        /// <param name="rramt"></param>
        /// <param name="givemoney"></param>
        void SaveFlow(EnumPCMoneyType type, t_vip_infoDto member, string billno, t_bi_paywayDto payway, decimal rramt,decimal givemoney=0m);


        void SaveFlow(EnumPCMoneyType type, string billno, t_bi_paywayDto payway, decimal rramt);
    }
}
