/*
 * Finds quantity-threshold discounts of bill type 5 and applies one to its qualifying sale lines.
 * GetPromotion filters masters with the inherited checks, newest createtime first, and adds each
 * match with its lines and rule to OKPromotionList. GetResult then prices the lines of one chosen
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromFullNumsToDiscount : PromBasicMethod
    {
        ISaleDetailTmpBusiness _saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        /// <summary>
        /// Member is set before LoadProm so that HasMember is correct; DetailList is assigned
        /// afterwards.
        /// </summary>
        public PromFullNumsToDiscount(List<t_sale_detail_tmpDto> detailList, t_vip_infoDto member)
        {
            PromBillType = 5;
            Member = member;
            LoadProm();
            DetailList = detailList;
        }

        public void GetPromotion()
        {
            if (!HasProm())
            {
                return;
            }


            var promFilter = PromMasters
                .Where(a => a.billtype == PromBillType && CheckDate(a) && !CheckNoDate(a) && CheckTime(a) && CheckWeek(a) && CheckVipFlag(a))
                .Select(pmaster => new { pmaster })
                .OrderByDescending(c => c.pmaster.createtime);
            if (promFilter.Count() <= 0)
            {
                return;
            }

            foreach (var promMaster in promFilter)
            {
                var billid = promMaster.pmaster.billid;
                // Pairs this bill's product rows with sale lines by productid and drops lines with
                // presentflag 1. The qty total of those lines is tested against the rule
                // thresholds.
                var fullDetailList = PromProductOrTypes
                       .SelectMany(p => DetailList, (p, d) => new { p, d })
                       .Where(a => a.p.billid == billid && a.p.productid == a.d.productid && a.d.presentflag != 1)
                       .Select(a => a.d)?.ToList();
                var saleQty = fullDetailList?.Sum(c => c.qty) ?? 0;
                if (saleQty <= 0)
                {
                    continue;
                }

                var promRules = PromRules.Where(r => r.billid == billid && saleQty >= r.qty && r.qty >= 0 && r.discount >= 0);
                if (promRules == null || promRules.Count() <= 0)
                {
                    continue;
                }

                // Takes the highest threshold reached: with rules at qty 2 and 5 and a saleQty of
                // 6, the qty 5 rule is chosen.
                var promRule = promRules.OrderByDescending(c => c.qty).First();

                OKPromotionList.Add(new promotionInfo()
                {
                    promMaster = promMaster.pmaster,
                    saleQty = saleQty,
                    FullDetailList = fullDetailList,
                    promRule = promRule
                });

            }


        }

        public void GetResult(promotionInfo promotion)
        {
            var discount = promotion.promRule.discount;
            foreach (var detail in promotion.FullDetailList)
            {
                // discount is a percentage: sellprice 12.5 at 80 gives 10.0000. A line changes
                // only if this beats its current price, and DetailCalc then recalculates it.
                var rrprice = Math.Round(detail.sellprice * discount / 100, 4);
                if (rrprice < detail.rrprice)
                {
                    detail.rrprice = rrprice;
                    detail.discount = discount;
                    detail.bxxpxxflag = 2;
                    detail.cxmbillid = promotion.promMaster.billid;
                    _saleDetailTmpBusiness.DetailCalc(detail);
                }
            }
        }
    }
}
