/*
 * Applies a buy-N-get-M promotion to a sale's temporary detail lines. GetPromotion picks the
 * promotions that match a scanned product and adds each one whose sale lines reach the rule
 * quantity to OKPromotionList, with the number of free units earned. GetPresent then marks
 * existing lines, or adds new ones, for the chosen present products, setting their rrprice to
 * zero. ResetPresent undoes that marking for one promotion. All three read and change the shared
 * DetailList in place and recalculate each changed line through detailTmpBusiness.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    /// <summary>
    /// 买几送几
    /// </summary>
    public class PromXtoX : PromBasicMethod
    {
        /// <summary>
        /// Used only by GetPresent, to build a new line when no existing line can take the
        /// remaining free quantity.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();
        /// <summary>
        /// Recalculates each line whose qty or price is changed here, and appends new lines to the
        /// list.
        /// </summary>
        private ISaleDetailTmpBusiness detailTmpBusiness = new SaleDetailTmpBusiness();

        public PromXtoX(List<t_sale_detail_tmpDto> detailList)
        {
            // Set before LoadProm is called, and compared with each master's billtype in
            // GetPromotion.
            PromBillType = 4;
            LoadProm();
            DetailList = detailList;
        }

        // With the member, as PromFullToMoney takes it: LoadProm reads it for the member checks.
        public PromXtoX(List<t_sale_detail_tmpDto> detailList, t_vip_infoDto member)
        {
            PromBillType = 4;
            Member = member;
            LoadProm();
            DetailList = detailList;
        }

        public void GetPromotion(t_sale_detail_tmpDto detailDto)
        {
            if (!HasProm())
            {
                return;
            }
            // Pairs every master with every rule, then keeps the pairs that share a billid, have
            // non-zero qty and giveqty, pass the date, time and week checks, and list the scanned
            // product with saletype 1. Newest createtime comes first.
            var okpromotions = PromMasters.SelectMany((t_mp_pt_masterDto pmaster) =>
           {
               return PromRules;
           }, (pmaster, prule) => new
           {
               pmaster,
               prule
           })
                .Where(a => a.pmaster.billtype == PromBillType && CheckDate(a.pmaster) && !CheckNoDate(a.pmaster)
                           && CheckTime(a.pmaster) && CheckWeek(a.pmaster) && a.pmaster.billid == a.prule.billid && a.prule.giveqty != 0 && a.prule.qty != 0 && PromProductOrTypes.Any(c => c.billid.Equals(a.pmaster.billid) && c.saletype == 1 && c.productid.Equals(detailDto.productid))).OrderByDescending(c => c.pmaster.createtime);
            if (okpromotions.Count() <= 0)
            {
                return;
            }
            // A promotion is added only if it has saletype 2 products, enough eligible sale
            // quantity, and its already marked lines do not match the free quantity just computed.
            foreach (var okpr in okpromotions)
            {
                //买品
                List<t_mp_pt_product_or_typeDto> promBuyProducts = PromProductOrTypes?.FindAll(c => c.billid.Equals(okpr.pmaster.billid) && c.saletype == 2);

                if (promBuyProducts == null || promBuyProducts.Count <= 0)
                {
                    continue;
                }
                // Eligible sale lines are this promotion's saletype 1 products that are untagged
                // or tagged with this billid, have bxxpxxflag 0 and are not presents.
                var saleProducts = PromProductOrTypes
                                .SelectMany(p => DetailList, (p, d) => new
                                {
                                    p,
                                    d
                                })
                                .Where(a => a.p.billid == okpr.pmaster.billid && a.p.productid == a.d.productid && a.p.saletype == 1
                                        && (string.IsNullOrWhiteSpace(a.d.cxmbillid) || a.d.cxmbillid.Equals(okpr.pmaster.billid))
                                        && a.d.bxxpxxflag == 0 && a.d.presentflag != 1
                                        ).Select(a => a.d);
                if (saleProducts == null || saleProducts.Count() <= 0)
                {
                    // With nothing left to qualify, present lines this promotion marked earlier
                    // are unmarked.
                    ResetPresent(okpr.pmaster.billid);
                    continue;
                }
                List<t_sale_detail_tmpDto> saleList = saleProducts.ToList();
                decimal saleQty = saleList.Sum(c => c.qty);

                if (saleQty < okpr.prule.qty)
                {
                    ResetPresent(okpr.pmaster.billid);
                    continue;
                }

                //赠送数量
                decimal giveQty = Math.Floor(saleQty / okpr.prule.qty) * okpr.prule.giveqty;

                // If the lines already marked for this billid add up to exactly giveQty, nothing
                // has changed, so the promotion is not offered again.
                if (DetailList.Any(c => !string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(okpr.pmaster.billid) && c.bxxpxxflag == 1)
                    && DetailList.Where(c => !string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(okpr.pmaster.billid) && c.bxxpxxflag == 1).Sum(c => c.qty) == giveQty)
                {
                    continue;
                }

                // Tags the qualifying lines so a later pass counts them only for this promotion.
                saleList.ForEach(c => c.cxmbillid = okpr.pmaster.billid);
                promotionInfo promotion = new promotionInfo()
                {
                    promMaster = okpr.pmaster,
                    saleQty = saleQty,
                    totalGiveQty = giveQty,
                    FullDetailList = saleList,
                    PresentList = promBuyProducts.ToList()
                };
                OKPromotionList.Add(promotion);
            }
        }

        public void ResetPresent(string prombillid)
        {

            // Finds the lines this promotion marked and puts each back to a normal priced line,
            // taking rrprice back from presentprice.
            var dlist = DetailList.FindAll(c => !string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(prombillid) && c.bxxpxxflag == 1);
            if (dlist != null)
            {
                foreach (t_sale_detail_tmpDto detail in dlist)
                {
                    detail.bxxpxxflag = 0;
                    detail.presentflag = 0;
                    detail.rrprice = detail.presentprice;
                    detail.cxmbillid = "";
                    detailTmpBusiness.DetailCalc(detail);
                }
            }
        }
        /// <summary>
        /// 优惠匹配
        /// 
        /// </summary>
        public void GetPresent(t_sale_master_tmpDto masterDto, promotionInfo promotion, t_sale_detail_tmpDto detailDto)
        {
            // Clears earlier marking first, so the free quantity is applied from a clean state and
            // is not counted twice.
            ResetPresent(promotion.promMaster.billid);

            foreach (var present in promotion.PresentList)
            {
                if (!present.IsSelected || present.giveqty <= 0)
                {
                    continue;
                }
                decimal giveqty = present.giveqty;
                // Candidates are unmarked lines of the present product that are not among the
                // purchased lines in FullDetailList.
                var presentList = DetailList.FindAll(c => c.productid == present.productid && c.bxxpxxflag == 0 && !promotion.FullDetailList.Where(t => t.onlyid == c.onlyid).Any());
                foreach (t_sale_detail_tmpDto detail in presentList)
                {
                    if (giveqty <= 0)
                    {
                        break;
                    }
                    // Whole lines are marked while they fit. For a free quantity of 3 and lines of
                    // qty 2 and 5, the first is marked (1 left), then the second drops to 4 and
                    // the loop stops, leaving 1 for the step below.
                    if (detail.qty <= giveqty)
                    {
                        detail.bxxpxxflag = 1;
                        detail.presentprice = detail.rrprice;
                        detail.rrprice = 0;
                        detail.presentflag = 1;
                        detail.cxmbillid = promotion.promMaster.billid;
                        giveqty -= detail.qty;
                    }
                    else
                    {
                        detail.qty -= giveqty;
                        detailTmpBusiness.DetailCalc(detail);
                        break;
                    }
                    detailTmpBusiness.DetailCalc(detail);
                }
                // Any leftover free quantity is added to an unsaved (id 0) marked line of the same
                // product, or else placed on a new line.
                if (giveqty > 0)
                {
                    t_sale_detail_tmpDto datildto = DetailList.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c.cxmbillid) && c.productid == present.productid && c.bxxpxxflag == 1 && c.id == 0);
                    if (datildto != null)
                    {
                        datildto.qty += giveqty;
                        detailTmpBusiness.DetailCalc(datildto);
                    }
                    else
                    {
                        t_bi_productDto primaryKey = productBusiness.QueryProduct(present.productid);
                        if (primaryKey == null)
                        {
                            Log4NetService.NotesToFile("赠品处理时，" + promotion.promMaster.name + "优惠存在赠品，赠品编码" + present.productid + "商品库中找不到相关信息，请先补充商品信息");
                            // If the product is not found, the leftover for this present is logged
                            // and skipped, and the next present is tried.
                            continue;
                        }
                        t_sale_detail_tmpDto tdto = detailTmpBusiness.NewSaleDetailTmpDto(primaryKey);
                        tdto.qty = giveqty;
                        tdto.bxxpxxflag = 1;
                        tdto.presentprice = tdto.rrprice;
                        tdto.rrprice = 0;
                        tdto.presentflag = 1;
                        tdto.cxmbillid = promotion.promMaster.billid;
                        detailTmpBusiness.DetailCalc(tdto);
                        detailTmpBusiness.DetailListAdd(masterDto, DetailList, tdto);
                    }
                }
            }

        }

    }
}
