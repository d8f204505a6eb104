/*
 * Works out the one spend-threshold reduction an order gets, based on the promotions loaded for
 * this member. The constructor sets the bill type and member and loads promotions through the base
 * class. GetPromotion then reads PromMasters, PromRules, PromProductOrTypes and DetailList from
 * that shared state. It gathers one candidate per qualifying promotion and appends only the best
 * one to OKPromotionList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    /// <summary>
    /// 满减活动
    /// </summary>
    public class PromFullToMoney : PromBasicMethod
    {
        ISaleDetailTmpBusiness isdetaiiTmpHeard = new SaleDetailTmpBusiness();
        public PromFullToMoney(List<t_sale_detail_tmpDto> detailList, t_vip_infoDto member)
        {
            PromBillType = BillType.mp_000006; //满减
            Member = member;
            this.LoadProm(); //加载所有参与活动的单据

            // Only GetPromotion reads DetailList, so the list passed in must be complete before
            // that call.
            this.DetailList = detailList;
        }

        public void GetPromotion()
        {
            // With no promotions loaded, OKPromotionList is left unchanged.
            if (!this.HasProm())
            {
                return;
            }
            List<promotionInfo> promlist = new List<promotionInfo>();

            // Ordering newest first matters later: OrderByDescending is stable, so when two
            // candidates give equal reductions, the more recently created promotion wins.
            var promList = this.PromMasters.Where(a => a.billtype == this.PromBillType && this.CheckDate(a) && !this.CheckNoDate(a) && this.CheckTime(a) && this.CheckWeek(a) && this.CheckVipFlag(a)).Select(pmaster => new { pmaster })
                .OrderByDescending(c => c.pmaster.createtime);
            if (promList.Count() > 0)
            {
                foreach (var prom in promList)
                {
                    var billNo = prom.pmaster.billid;
                    //判断当前订单适应的品类
                    List<t_sale_detail_tmpDto> fullmoneyDetailList = null;
                    switch (prom.pmaster.applytype)
                    {
                        case ApplyType.MType://按品类
                            // Pairs each type row of this bill with every order line and keeps
                            // lines of a matching type whose bxxpxxflag is 0 and whose presentflag
                            // is not 1, so gift lines never count toward the threshold.
                            fullmoneyDetailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p, d }).Where(a => a.p.billid == billNo && a.p.typeid == a.d.typeid && a.d.bxxpxxflag == 0 && a.d.presentflag != 1).Select(a => a.d).ToList();
                            break;
                        case ApplyType.Product:
                            fullmoneyDetailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p, d }).Where(a => a.p.billid == billNo && a.p.productid == a.d.productid && a.d.bxxpxxflag == 0 && a.d.presentflag != 1).Select(a => a.d).ToList();
                            break;
                        default:
                            // Any other apply type takes every non-gift line of the order with
                            // bxxpxxflag 0.
                            fullmoneyDetailList = DetailList.Where(d => d.bxxpxxflag == 0 && d.presentflag != 1).ToList();
                            break;
                    }
                    if (fullmoneyDetailList != null)
                    {
                        //计算捆绑的订单金额
                        var saleAmt = fullmoneyDetailList.Sum(c => c.rramt);
                        // A zero or negative eligible total skips this promotion entirely.
                        if (saleAmt > 0)
                        {
                            //取满足的规则
                            var promRules = this.PromRules.Where(r => r.billid == billNo && saleAmt >= r.amt && r.amt >= 0 && r.reduceamt >= 0);
                            if (promRules != null && promRules.Count() > 0)
                            {
                                // With a total of 250 and rules at 100 (10 off) and 200 (30 off),
                                // both rules qualify and the 200 rule is chosen, giving a
                                // reduction of 30.
                                var promRule = promRules.OrderByDescending(c => c.amt).First(); //降序取最大值
                                var reduceAmt = promRule.reduceamt; //满减金额

                                promotionInfo tmpinfo = new promotionInfo();
                                tmpinfo.promMaster = prom.pmaster; //当前主表
                                tmpinfo.saleAmt = saleAmt; //总金额
                                tmpinfo.totalReduceAmt = reduceAmt; //优惠金额                            
                                tmpinfo.FullDetailList = fullmoneyDetailList; //参与促销的明细
                                tmpinfo.promRule = promRule; //促销规则
                                promlist.Add(tmpinfo);
                            }
                        }
                    }
                }

                var prominfo = promlist.OrderByDescending(c => c.totalReduceAmt).FirstOrDefault(); //降序取第一个
                if (prominfo != null)
                {
                    // Each call adds at most one promotion.
                    this.OKPromotionList.Add(prominfo); //放入最终列表
                    return;
                }
            }
        }

    }
}
