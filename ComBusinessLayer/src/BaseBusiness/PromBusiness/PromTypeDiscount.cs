/*
 * Prices one sale line under a category discount promotion. GetPromotion rejects items not flagged
 * for category discounts, then picks the best rule whose category code is a prefix of the item's,
 * keeping a clone of the line in copyDetail. GetResult applies that discount to the clone.
 * GetResult needs copyDetail and a non-null result from the preceding GetPromotion call.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    /// <summary>
    /// 分类折扣
    /// </summary>
    public class PromTypeDiscount : PromBasicMethod
    {
        //促销原始数据的副本
        private t_sale_detail_tmpDto copyDetail;

        public PromTypeDiscount()
        {
            PromBillType = 1;
            //下载促销相关数据
            LoadProm();
        }

        public PromTypeDiscount(t_vip_infoDto member)
        {
            PromBillType = 1;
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
            //判断当前商品是否允许做分类管理
            if (detail.ProductInfo.dscflag != 1)
            {
                return null;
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
                        && !string.IsNullOrWhiteSpace(a.pdetail.typeid)
                        && copyDetail.typeid.StartsWith(a.pdetail.typeid))
                        .Select(a => new
                        {
                            a.pmaster,
                            a.pdetail.typeid,
                            a.pdetail.discount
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
                    typeid = l.typeid,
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
            // A sellprice of 9.99 at discount 90 gives 8.991, rounded to three decimals.
            copyDetail.rrprice = Math.Round(copyDetail.sellprice * copyDetail.discount / 100, 3);
            // The flag stored on the line is 1, the same number as this class's PromBillType.
            copyDetail.specpriceflag = 1;

            return copyDetail;
        }
    }
}
