/*
 * Finds amount-based discount promotions for the current sale lines and applies them as a
 * percentage of each line's sell price. GetPromotion walks the active masters of bill type 8
 * newest first, picks their lines by type, by product or all lines, totals rramt, and stores the
 * best reached rule per master in OKPromotionList. GetResult takes one such record and lowers the
 * prices of its lines, marking them with bxxpxxflag 5.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromFullToDiscount : PromBasicMethod
    {
        ISaleDetailTmpBusiness detailTmpBase = new SaleDetailTmpBusiness();
        /// <summary>
        /// PromBillType is set ahead of LoadProm, the same order the member overload keeps.
        /// </summary>
        public PromFullToDiscount(List<t_sale_detail_tmpDto> detailList)
        {
            PromBillType = 8;
            LoadProm();
            DetailList = detailList;
        }

        // With the member, as PromFullToMoney takes it: LoadProm reads it for the member checks.
        public PromFullToDiscount(List<t_sale_detail_tmpDto> detailList, t_vip_infoDto member)
        {
            PromBillType = 8;
            Member = member;
            LoadProm();
            DetailList = detailList;
        }

        /// <summary>
        /// 查询出一个满折扣的规则
        /// </summary>
        public void GetPromotion()
        {
            if (!HasProm())
                return;

            //计算金额
            //按创建时间从后往前 取出单据
            var promList = PromMasters.Where(a => a.billtype == PromBillType && CheckDate(a) && !CheckNoDate(a) && CheckTime(a) && CheckWeek(a))
                .Select(pmaster => new { pmaster = pmaster })
                .OrderByDescending(c => c.pmaster.createtime);

            if (promList.Count() <= 0)
                return;

            //遍历优惠单
            foreach (var pm in promList)
            {
                var promDetail = new { TID = pm.pmaster.billid, TAmt = 0.0m };
                List<t_sale_detail_tmpDto> detailList = null;

                // applytype picks the scope: 1 joins this bill's entries to lines by typeid, 2
                // joins them by productid, and any other value takes every line. Lines with
                // presentflag 1 are left out in each case, and a line matched by two entries of
                // the bill appears twice.
                switch (pm.pmaster.applytype)
                {
                    case 1: //菜品大类
                        detailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p, d })
                        .Where(a => a.p.billid == promDetail.TID && a.p.typeid == a.d.typeid && a.d.presentflag != 1)
                        .Select(a => a.d).ToList();
                        break;
                    case 2: //菜品
                        detailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p, d })
                        .Where(a => a.p.billid == promDetail.TID && a.p.productid == a.d.productid && a.d.presentflag != 1)
                        .Select(a => a.d).ToList();
                        break;
                    default: //全部
                        detailList = DetailList.Where(d => d.presentflag != 1).ToList();
                        break;
                }

                if (detailList != null)
                {
                    // The total is the sum of rramt over the chosen lines. A zero or negative
                    // total skips this master, so a rule with amt 0 cannot fire on an empty match.
                    promDetail = new { promDetail.TID, TAmt = detailList.Sum(c => c.rramt) };
                    if (promDetail.TAmt <= 0)
                        continue;

                    //匹配的优惠规则
                    var ruleList = PromRules.Where(r =>
                        r.billid == promDetail.TID
                        && promDetail.TAmt >= r.amt
                        && (r.amt >= 0 && r.discount >= 0));
                    if (ruleList == null || ruleList.Count() <= 0)
                        continue;

                    // The largest amt threshold at or below the total wins. For a total of 180
                    // with rules at amt 100 (discount 90) and amt 150 (discount 85), the amt 150
                    // rule is stored.
                    var rule = ruleList.OrderByDescending(c => c.amt).First();

                    //保存优惠信息
                    OKPromotionList.Add(new promotionInfo
                    {
                        promMaster = pm.pmaster,
                        saleAmt = promDetail.TAmt,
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
                // With discount 85, a sellprice of 40 gives 34.0000. The line changes only when
                // this is below its current rrprice, and it is then passed to DetailCalc carrying
                // bxxpxxflag 5 and the master's billid.
                if (price < saleDetail.rrprice)
                {
                    saleDetail.rrprice = price;
                    saleDetail.discount = discount;
                    saleDetail.bxxpxxflag = 5;//标记为优惠折扣的菜品
                    saleDetail.cxmbillid = promotion.promMaster.billid; //记录优惠规则ID
                    detailTmpBase.DetailCalc(saleDetail);
                }
            }
        }
    }
}
