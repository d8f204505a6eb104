/*
 * Declares coupon listing, issuing coupons to a member, and verifying or reversing their use on a
 * bill.
 */
using Models.ClientModels;
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiCouponBusiness
    {
        BusinessResult GetFavList(int pagesize, int page);
        BusinessResult MemberSendFav(t_vip_infoDto member, System.Collections.Generic.List<t_favourable_infoDto> list);
        /// <summary>
        /// Needs the whole bill, master plus dishes, while UnVerify needs only vipid and billno.
        /// </summary>
        BusinessResult Verify(string vipid, t_sale_master_tmpDto masterDto, System.Collections.Generic.List<t_sale_detail_tmpDto> detailList, VipFavourableDto favList);
        BusinessResult UnVerify(string vipid, string billno);
    }
}
