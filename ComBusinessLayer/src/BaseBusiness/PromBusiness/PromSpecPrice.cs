/*
 * Prices one sale line under a special-price promotion for a product and, optionally, a spec.
 * GetPromotion finds the lowest matching special price and keeps a clone of the line in
 * copyDetail. GetResult sets that price on the clone with no percentage discount. GetResult needs
 * copyDetail and a non-null result from the preceding GetPromotion call.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    /// <summary>
    /// 特价
    /// </summary>
    public class PromSpecPrice : PromBasicMethod
    {

        //促销原始数据的副本
        private t_sale_detail_tmpDto copyDetail;

        public PromSpecPrice()
        {
            PromBillType = 3;
            //下载促销相关数据
            LoadProm();
        }

        public PromSpecPrice(t_vip_infoDto member)
        {
            PromBillType = 3;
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
            // A blank spec is set to an empty string on the caller's detail itself, before
            // cloning, so the spec comparison below never calls Equals on null.
            if (string.IsNullOrWhiteSpace(detail.specid))
            {
                detail.specid = "";
            }
            copyDetail = detail.DeepClone();
            //所有匹配该规则的商品组合
            var lststencils = PromMasters
                .Join(PromProductOrTypes, a => a.billid, b => b.billid, (pmaster, pdetail) => new { pmaster, pdetail }).
                Where(a => a.pmaster.billtype == PromBillType
                    && CheckDate(a.pmaster)
                        && !CheckNoDate(a.pmaster)
                        && CheckTime(a.pmaster)
                        && CheckWeek(a.pmaster)
                        && !string.IsNullOrWhiteSpace(a.pdetail.productid)
                        && copyDetail.productid.Equals(a.pdetail.productid)
                        && (string.IsNullOrWhiteSpace(a.pdetail.specid) ||
                            (!string.IsNullOrWhiteSpace(a.pdetail.specid) && copyDetail.specid.Equals(a.pdetail.specid))))
                        .Select(a => new
                        {
                            a.pmaster,
                            a.pdetail.productid,
                            a.pdetail.specid,
                            a.pdetail.price
                        })
                 .OrderBy(c => c.price)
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
                    specid = l.specid,
                    price = l.price,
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
            // Discount 100 means no percentage cut. The special price replaces the selling price
            // as it is, e.g. 12.5 stays 12.5 with no rounding.
            copyDetail.discount = 100;
            copyDetail.rrprice = info.promProductOrTypes.price;
            copyDetail.specpriceflag = 3;

            return copyDetail;
        }

    }
}
