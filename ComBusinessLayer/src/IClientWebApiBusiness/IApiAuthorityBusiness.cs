/*
 * Provides one permission check over a card, a time string, a menu id and an amount. Its answer
 * comes back as a BusinessResult.
 */
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;


namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface IApiAuthorityBusiness
    {
        /// <summary>
        /// 权限校验
        /// </summary>
        /// <param name="rfid">卡</param>
        /// <param name="time">时间</param>
        /// <param name="menuid">权限码</param>
        /// <param name="amt">金额</param>
        /// <returns></returns>
        BusinessResult AuthorityCheck(string rfid, string time, string menuid, decimal amt);
    }
}
