/*
 * Works out which promotions of bill type 6 apply to the current sale lines and records each match
 * in OKPromotionList. The constructor sets PromBillType, then calls LoadProm, then stores the
 * detail lines. GetPromotion keeps the active masters newest first and gathers the eligible lines
 * for each one. It sums their rramt, picks the rule with the highest threshold that the sum
 * reaches, and records that rule's reduceamt.
 */
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromFullToMoney : PromBasicMethod
    {

        private ISaleDetailTmpBusiness DetailBusiness = new SaleDetailTmpBusiness();

        public PromFullToMoney( List<t_sale_detail_tmpDto> detailList)
        {
            // The bill type is set before LoadProm runs, and GetPromotion later uses it to filter
            // masters.
            PromBillType = 6;
            LoadProm();
            DetailList = detailList;
        }



        public void GetPromotion()
        {

            if (!HasProm())
                return;
            // Ordering by createtime descending means entries are added to OKPromotionList newest
            // master first.
            var masters = PromMasters.Where(a => a.billtype == PromBillType && CheckDate(a) && !CheckNoDate(a) && CheckTime(a)&& CheckWeek(a)).Select(pmaster => new { pmaster = pmaster }).OrderByDescending(c => c.pmaster.createtime);
            if (masters.Count() <= 0)
            {
                return;
            }

            // Masters are not exclusive here, so each qualifying master adds its own entry.
            foreach (var pmaster in masters)
            {

                var billId = pmaster.pmaster.billid;
                decimal saleAmt = 0;

                List<t_sale_detail_tmpDto> details = null;

                switch (pmaster.pmaster.applytype)
                {
                    case 1:

                        // The cross join keeps lines whose typeid matches a type row of this bill,
                        // and drops lines with a nonzero bxxpxxflag or with presentflag equal to
                        // 1.
                        var detailTmp1 = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p = p, d = d }).Where(a => a.p.billid == billId && a.p.typeid == a.d.typeid  && a.d.bxxpxxflag==0 &&   a.d.presentflag !=1).Select(a => a.d);
                        details = detailTmp1 == null ? null : detailTmp1.ToList();

                        break;
                    case 2:

                        var detailTmp2 = PromProductOrTypes.SelectMany(p => DetailList, (p, d) => new { p = p, d = d }).Where(a => a.p.billid == billId && a.p.productid == a.d.productid && a.d.bxxpxxflag == 0 && a.d.presentflag != 1).Select(a => a.d);
                        details = detailTmp2 == null ? null : detailTmp2.ToList();
                        break;
                    default:
                        // Any other apply type counts every non-excluded line, whatever its
                        // product or type.
                        var detailTmp3 = DetailList.Where(d=>d.bxxpxxflag==0&& d.presentflag!=1);
                        details = detailTmp3 == null ? null : detailTmp3.ToList();
                        break;




                }

                if (details != null)
                {
                    saleAmt = details.Sum(c => c.rramt);
                    // A zero or negative total skips this master without adding an entry.
                    if (saleAmt <= 0)
                    {
                        continue;
                    }
                    var promRules = PromRules.Where(r => r.billid == billId && saleAmt >= r.amt && r.amt >=0 && r.reduceamt>=0);
                    if (promRules != null && promRules.Count() > 0)
                    {
                        // With rules 100→10 and 200→30, a total of 250 picks the 200 rule, and a
                        // total of 150 picks the 100 rule.
                        var promRule = promRules.OrderByDescending(c => c.amt).First();
                        var totalreduceamt = promRule.reduceamt;
                        promotionInfo info = new promotionInfo();
                        info.promMaster = pmaster.pmaster;
                        info.saleAmt = saleAmt;
                        info.totalReduceAmt = totalreduceamt;
                        info.FullDetailList = details;
                        info.promRule = promRule;
                        OKPromotionList.Add(info);
                    }
                }
            }

        }

    }
}
