using Models.ClientModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 优惠联系
    /// </summary>
    public interface IApiCouponBusiness
    {
        /// <summary>
        /// 获取优惠列表
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetFavList(int pagesize, int page);
        /// <summary>
        /// 设置优惠券
        /// </summary>
        /// <param name="member"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult MemberSendFav(t_vip_infoDto member, List<t_favourable_infoDto> list);
        /// <summary>
        /// 服用会员优惠券
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <param name="favList">核销列表</param>
        /// <returns></returns>
        BusinessResult Verify(String vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto favList);

        /// <summary>
        /// 剔除已核销的优惠券
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusinessResult UnVerify(String vipid, String billno);
    }
}
