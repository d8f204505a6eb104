/*
 * Prices one sale line under a per-product discount promotion. GetPromotion picks the best
 * matching discount rule for the line and keeps a clone of the line in copyDetail. GetResult then
 * writes that rule's discount and the derived price into the clone. GetResult relies on copyDetail
 * and on a non-null result from the preceding GetPromotion call, so call the two in that order for
 * one line at a time.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    /// <summary>
    /// 商品折扣
    /// </summary>
    public class PromProductDiscount : PromBasicMethod
    {
        //促销原始数据的副本
        private t_sale_detail_tmpDto copyDetail;

        public PromProductDiscount()
        {
            // Only promotion masters whose billtype equals this value are matched in GetPromotion.
            PromBillType = 2;
            //下载促销相关数据
            LoadProm();
        }

        public PromProductDiscount(t_vip_infoDto member)
        {
            PromBillType = 2;
            Member = member;
            //下载促销相关数据
            LoadProm();
        }

        /// <summary>
        /// 获取促销
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public promotionInfo GetPromotion(t_sale_detail_tmpDto detail)
        {
            //是否有促销策略
            if (!HasProm())
            {
                return null;
            }

            // Later steps and GetResult read and write copyDetail, the value DeepClone returned,
            // not detail.
            copyDetail = detail.DeepClone();
            //所有匹配该规则的商品组合
            var lststencils = PromMasters
                 .SelectMany(pmaster => PromProductOrTypes, (pmaster, pdetail) => new { pmaster, pdetail })
                 .SelectMany(a => PromRules, (a, prule) => new { a.pmaster, a.pdetail, prule })
                 .Where(a => a.pmaster.billtype == PromBillType
                    && CheckDate(a.pmaster)
                        && !CheckNoDate(a.pmaster)
                        && CheckTime(a.pmaster)
                        && CheckWeek(a.pmaster)
                        && a.pmaster.billid == a.pdetail.billid
                        && !string.IsNullOrWhiteSpace(a.pdetail.productid)
                        && copyDetail.productid.Equals(a.pdetail.productid)
                        && a.pmaster.billid == a.prule.billid
                        && a.pdetail.ruleid == a.prule.ruleid)
                        .Select(a => new
                        {
                            a.pmaster,
                            a.pdetail.productid,
                            a.prule.discount
                        })
                 .OrderBy(c => c.discount)
                 .ThenByDescending(c => c.pmaster.updatetime);

            if (lststencils.Count() <= 0)
            {
                return null;
            }
            //返回促销信息
            var dic = new promotionInfo();
            foreach (var l in lststencils)
            {
                dic.promMaster = l.pmaster;
                dic.promProductOrTypes = new t_mp_pt_product_or_typeDto
                {
                    productid = l.productid,
                    discount = l.discount,
                };
                break;
            }
            return dic;
        }


        /// <summary>
        /// 获取结果
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public t_sale_detail_tmpDto GetResult(promotionInfo info)
        {
            copyDetail.discount = info.promProductOrTypes.discount;
            // Discount is a percentage: sellprice 20 with discount 85 gives 20 * 85 / 100 =
            // 17.000, rounded to three decimals.
            copyDetail.rrprice = Math.Round(copyDetail.sellprice * copyDetail.discount / 100, 3);
            copyDetail.specpriceflag = 2;

            return copyDetail;
        }
    }
}
