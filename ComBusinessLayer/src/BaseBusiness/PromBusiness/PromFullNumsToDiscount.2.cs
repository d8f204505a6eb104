/*
 * Finds quantity-based discount promotions for the current sale lines and applies them as a
 * percentage of each line's sell price. GetPromotion walks the active masters of bill type 5
 * newest first, totals qty over matching non-present lines, and stores the best reached rule per
 * master in OKPromotionList. GetResult then takes one such record and lowers the prices of its
 * lines.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer.IBaseService.ODSService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromFullNumsToDiscount : PromBasicMethod
    {
        ISaleDetailTmpBusiness detailTmpBase = new SaleDetailTmpBusiness();
        /// <summary>
        /// PromBillType is set before LoadProm runs, and the given lines become the DetailList that
        /// GetPromotion reads.
        /// </summary>
        public PromFullNumsToDiscount(List<t_sale_detail_tmpDto> detailList)
        {
            PromBillType = 5;
            LoadProm();
            DetailList = detailList;
        }

        /// <summary>
        /// 查询出一个满赠数量折扣的规则
        /// </summary>
        public void GetPromotion()
        {
            if (!HasProm())
                return;

            //计算数量
            //按创建时间从后往前 取出单据
            var promList = PromMasters.Where(a => a.billtype == PromBillType && CheckDate(a) && !CheckNoDate(a) && CheckTime(a) && CheckWeek(a))
                .Select(pmaster => new { pmaster = pmaster })
                .OrderByDescending(c => c.pmaster.createtime);

            if (promList.Count() <= 0)
                return;

            //遍历优惠单
            foreach (var pm in promList)
            {
                // Each master gets its own total. The cross join below pairs this bill's product
                // entries with sale lines of the same productid and skips lines whose presentflag
                // is 1. A line matched by two entries is listed, and counted, twice.
                var promDetail = new { TID = pm.pmaster.billid, TQty = 0.0m };
                //计算出所有匹配的菜品数量
                var detailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p, d })
                    .Where(a => a.p.billid == promDetail.TID && a.p.productid == a.d.productid && a.d.presentflag != 1)
                    .Select(a => a.d).ToList();


                if (detailList != null)
                {
                    promDetail = new { promDetail.TID, TQty = detailList.Sum(c => c.qty) };
                    if (promDetail.TQty <= 0)
                        continue;

                    //匹配的优惠规则
                    var ruleList = PromRules.Where(r =>
                        r.billid == promDetail.TID
                        && promDetail.TQty >= r.qty
                        && (r.qty >= 0 && r.discount >= 0));
                    if (ruleList == null || ruleList.Count() <= 0)
                        continue;

                    // The highest threshold reached wins. With rules at qty 3 and qty 5 and a
                    // total of 6, the qty 5 rule is kept.
                    var rule = ruleList.OrderByDescending(c => c.qty).First();

                    //保存优惠信息
                    OKPromotionList.Add(new promotionInfo
                    {
                        promMaster = pm.pmaster,
                        saleQty = promDetail.TQty,
                        FullDetailList = detailList,
                        promRule = rule
                    });
                }
            }
        }

        /// <summary>
        /// 得到优惠
        /// </summary>
        /// <param name="promotion"></param>
        public void GetResult(promotionInfo promotion)
        {
            var discount = promotion.promRule.discount;

            //设置优惠活动的菜品折扣
            foreach (t_sale_detail_tmpDto saleDetail in promotion.FullDetailList)
            {
                //计算折扣价(打几折)
                var price = Math.Round(saleDetail.sellprice * discount / 100, 4);
                // discount is a percentage of sellprice, so a sellprice of 25 at discount 80 gives
                // 20.0000. The price is written only when it is below the current rrprice, so a
                // lower price set earlier stays.
                if (price < saleDetail.rrprice)
                {
                    saleDetail.rrprice = price;
                    saleDetail.discount = discount;
                    saleDetail.bxxpxxflag = 2;//标记为优惠折扣的菜品
                    saleDetail.cxmbillid = promotion.promMaster.billid; //记录优惠规则ID
                    detailTmpBase.DetailCalc(saleDetail);
                }
            }
        }
    }
}
