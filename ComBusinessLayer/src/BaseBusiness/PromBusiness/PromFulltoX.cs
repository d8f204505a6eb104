/*
 * Finds the "spend a set amount, get gifts" promotions (bill type 7) that the current sale lines
 * qualify for, and turns the gifts chosen for one of them into zero-price present lines.
 * GetPromotion filters the loaded promotion masters by date, excluded date, time and weekday,
 * newest first. For each one it sums the qualifying line amounts, picks the highest rule reached
 * and adds a candidate to OKPromotionList. GetPresent then applies one candidate: it first undoes
 * that promotion's earlier gifts through ResetPresent, then marks, splits or adds lines with
 * bxxpxxflag 4. All three methods work on the base class's DetailList, PromMasters, PromRules and
 * PromProductOrTypes, which the constructors load.
 */
using Dapper;
using Models;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using System.Data;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.BZip2;
using System.Windows;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromFulltoX : PromBasicMethod
    {
        /// <summary>
        /// Used to look up a gift product when no sale line for it exists yet.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();
        /// <summary>
        /// Used to recalculate changed lines and to insert new lines into DetailList.
        /// </summary>
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        public PromFulltoX(List<t_sale_detail_tmpDto> detailList)
        {
            // GetPromotion keeps only masters whose billtype equals this value.
            PromBillType = 7;
            LoadProm();
            // The caller's list object is stored, so every change made here to lines or membership
            // is visible to the caller.
            DetailList = detailList;
        }

        // With the member, as PromFullToMoney takes it: LoadProm reads it for the member checks.
        public PromFulltoX(List<t_sale_detail_tmpDto> detailList, t_vip_infoDto member)
        {
            PromBillType = 7;
            Member = member;
            LoadProm();
            DetailList = detailList;
        }

        /// <summary>
        /// 获取 满赠优惠 内容
        /// </summary>
        public void GetPromotion()
        {
            if (!HasProm())
            {
                return;
            }

            // Newest masters come first, so candidates reach OKPromotionList in descending
            // createtime order.
            var dtoList = PromMasters.Where(pmaster => {
                return pmaster.billtype == PromBillType && CheckDate(pmaster) && !CheckNoDate(pmaster) && CheckTime(pmaster) && CheckWeek(pmaster);
            }).Select(pmaster => new { createtime = pmaster.createtime, pmaster = pmaster }).OrderByDescending(c => c.createtime);
            if (dtoList.Count() <= 0)
            {
                return;
            }
            foreach (var dto in dtoList)
            {
                string prombillid = dto.pmaster.billid;
                List<t_sale_detail_tmpDto> detailList = null;
                switch (dto.pmaster.applytype)
                {
                    // Applytype 1 counts sale lines whose typeid matches a saletype 1 entry of
                    // this promotion, and 2 matches by productid. Any other value counts every
                    // line. In all cases a line is left out if it is bound to another promotion,
                    // has a non-zero bxxpxxflag or is already a present.
                    case 1:

                        detailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p = p, d = d })
                                                        .Where(a => (a.p.billid == prombillid)
                                                                    && (a.p.typeid == a.d.typeid)
                                                                    && (a.p.saletype == 1)
                                                                    && ((string.IsNullOrWhiteSpace(a.d.cxmbillid) || (a.d.cxmbillid.Equals(prombillid))))
                                                                    && (a.d.bxxpxxflag == 0)
                                                                    && (!(a.d.presentflag == 1)))
                                                        .Select(a => a.d).ToList();
                        break;
                    case 2:

                        detailList = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p = p, d = d })
                                                        .Where(a => (a.p.billid == prombillid)
                                                                    && (a.p.productid == a.d.productid)
                                                                    && (a.p.saletype == 1)
                                                                    && ((string.IsNullOrWhiteSpace(a.d.cxmbillid) || (a.d.cxmbillid.Equals(prombillid))))
                                                                    && (a.d.bxxpxxflag == 0)
                                                                    && (!(a.d.presentflag == 1)))
                                                        .Select(a => a.d).ToList();
                        break;
                    default:

                        detailList = DetailList.Where(d => ((string.IsNullOrWhiteSpace(d.cxmbillid) || (d.cxmbillid.Equals(prombillid))))
                                                        && (d.bxxpxxflag == 0)
                                                        && (!(d.presentflag == 1)))
                                                        .ToList();
                        break;
                }

                if (detailList == null)
                {
                    ResetPresent(prombillid);
                    continue;
                }

                // The threshold is tested on the summed rramt, for example lines of 30 and 45 give
                // 75.
                var saleAmt = detailList.Sum(c => c.rramt);
                // When nothing qualifies, gifts this promotion gave earlier are taken back.
                if (saleAmt <= 0)
                {
                    ResetPresent(prombillid);
                    continue;
                }

                // Only rules of this promotion with a non-negative amount and give quantity that
                // saleAmt reaches are kept.
                var tempRules = PromRules.Where(r =>
                {
                    return (r.billid == prombillid)
                             && (saleAmt >= r.amt) && (r.amt >= 0) && (r.giveqty >= 0);
                });

                if (tempRules == null || tempRules.Count() <= 0)
                {
                    ResetPresent(prombillid);
                    continue;
                }

                // The highest threshold reached wins, for example rules at 50 and 100 with saleAmt
                // 75 select the 50 rule.
                var rule = tempRules.OrderByDescending(c => c.amt).First();

                // Gift choices are the saletype 2 entries tied to the winning rule.
                var tempPresents = PromProductOrTypes?.FindAll(c => {
                    return c.billid.Equals(prombillid) && (c.saletype == 2) && (c.ruleid.Equals(rule.ruleid));
                });
                if (tempPresents == null || tempPresents.Count <= 0)
                {
                    continue;
                }

                var totalGiveQty = rule.giveqty;
                // If present lines for this promotion already add up to exactly the rule's give
                // quantity, for example 1 + 1 for giveqty 2, the promotion is not offered again.
                if (DetailList.Any(c => (!string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(prombillid) && (c.bxxpxxflag == 4))))
                {
                    if (DetailList.Where(c => (!string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(prombillid) && (c.bxxpxxflag == 4))).Sum(c => c.qty) == totalGiveQty)
                    {
                        continue;
                    }
                }

                // The candidate carries everything GetPresent and the caller need: master, amount,
                // rule, qualifying lines and gift choices.
                promotionInfo promotion = new promotionInfo();
                promotion.promMaster = dto.pmaster;
                promotion.saleAmt = saleAmt;
                promotion.totalGiveQty = totalGiveQty;
                promotion.FullDetailList = detailList;
                promotion.PresentList = tempPresents.ToList();
                promotion.promRule = rule;
                OKPromotionList.Add(promotion);
            }
        }
        /// <summary>
        /// 重置赠送商品
        /// </summary>
        public void ResetPresent(string prombillid)
        {
            // Gift lines are not removed. Each one becomes an ordinary line again: its price comes
            // back from presentprice, its promotion binding is cleared and it is recalculated.
            var tempDetails = DetailList.FindAll(c => {
                return (!string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(prombillid)) && (c.bxxpxxflag == 4);
            });
            if (tempDetails != null)
            {
                foreach (var tempDetail in tempDetails)
                {
                    tempDetail.bxxpxxflag = 0;
                    tempDetail.presentflag = 0;
                    tempDetail.rrprice = tempDetail.presentprice;
                    tempDetail.cxmbillid = "";
                    saleDetailTmpBusiness.DetailCalc(tempDetail);
                }
            }
        }

        /// <summary>
        /// 获取赠送 商品
        /// </summary>
        public void GetPresent(t_sale_master_tmpDto masterDto, promotionInfo promotion)
        {
            // Clearing first keeps gifts from piling up when the same promotion is applied twice.
            ResetPresent(promotion.promMaster.billid);
            foreach (var present in promotion.PresentList)
            {
                // Only gift entries the user selected, with a positive quantity, are handed out.
                // Each uses its own giveqty, not the rule total.
                if (!present.IsSelected)
                {
                    continue;
                }
                if (present.giveqty <= 0)
                {
                    continue;
                }

                var prombillid = promotion.promMaster.billid;
                var totalGiveQty = present.giveqty;
                // Existing ordinary lines of the gift product are turned into gifts first, in list
                // order.
                var tempDetails = DetailList.FindAll(c =>
                {
                    return c.productid == present.productid && (c.bxxpxxflag == 0);
                });
                foreach (var tempDetail in tempDetails)
                {
                    if (totalGiveQty <= 0)
                    {
                        break;
                    }
                    // A line that fits wholly is made free, for example giveqty 3 and line qty 2
                    // make the line a present and leave 1 to give.
                    if (tempDetail.qty <= totalGiveQty)
                    {
                        tempDetail.bxxpxxflag = 4;
                        tempDetail.presentprice = tempDetail.rrprice;
                        tempDetail.rrprice = 0;
                        tempDetail.presentflag = 1;
                        tempDetail.cxmbillid = prombillid;
                        totalGiveQty -= tempDetail.qty;
                    }
                    else
                    {
                        // A larger line is split, for example qty 5 with 1 to give keeps 4 on the
                        // paid line and puts 1 on a free clone.
                        tempDetail.qty -= totalGiveQty;

                        t_sale_detail_tmpDto newDto = tempDetail.DeepClone();
                        newDto.id = 0;
                        // The clone gets its own onlyid, and its cooklist entries are re-pointed
                        // to it so they follow the new line.
                        newDto.onlyid = CommBusiness.GetPrimaryID();
                        if (newDto.cooklist != null) newDto.cooklist.ForEach(c => c.onlyid = newDto.onlyid);
                        newDto.qty = totalGiveQty;
                        newDto.bxxpxxflag = 4;
                        // The paid price is kept in presentprice so ResetPresent can restore it.
                        newDto.presentprice = tempDetail.rrprice;
                        newDto.rrprice = 0;
                        newDto.presentflag = 1;
                        newDto.cxmbillid = prombillid;

                        saleDetailTmpBusiness.DetailCalc(newDto);
                        saleDetailTmpBusiness.DetailListAdd(masterDto, DetailList, newDto);

                        totalGiveQty = 0;
                    }
                    // The original line is recalculated whether it was converted or shortened.
                    saleDetailTmpBusiness.DetailCalc(tempDetail);
                }

                // What is still left to give goes onto an existing present line of this product
                // with id 0, such as a clone or line made here. If there is none, a new line is
                // built from the product record.
                if (totalGiveQty > 0)
                {
                    var tempPresent = DetailList.FirstOrDefault(c =>
                    {
                        return !string.IsNullOrWhiteSpace(c.cxmbillid) && c.cxmbillid.Equals(prombillid) && (c.productid == present.productid) && (c.bxxpxxflag == 4) && (c.id == 0);
                    });
                    if (tempPresent != null)
                    {
                        tempPresent.qty += totalGiveQty;
                        saleDetailTmpBusiness.DetailCalc(tempPresent);
                    }
                    else
                    {
                        var saleProduct = productBusiness.QueryProduct(present.productid);
                        if (saleProduct == null)
                        {
                            // A gift product that can no longer be found is logged and skipped,
                            // and the other gifts are still processed.
                            Log4NetService.NotesToFile("满送优惠” " + promotion.promMaster.name + " “赠送商品" + present.productid + "已经不存在！");
                            continue;
                        }
                        // The new line takes the product's normal price into presentprice before
                        // its sale price is set to zero.
                        t_sale_detail_tmpDto detailDto = saleDetailTmpBusiness.NewSaleDetailTmpDto(saleProduct);
                        detailDto.qty = totalGiveQty;
                        detailDto.bxxpxxflag = 4;
                        detailDto.presentprice = detailDto.rrprice;
                        detailDto.rrprice = 0;
                        detailDto.presentflag = 1;
                        detailDto.cxmbillid = prombillid;
                        saleDetailTmpBusiness.DetailCalc(detailDto);
                        saleDetailTmpBusiness.DetailListAdd(masterDto, DetailList, detailDto);
                    }
                }
            }
        }
    }
}
