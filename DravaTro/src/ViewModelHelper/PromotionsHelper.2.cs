/*
 * Collects the promotions that currently apply to a sale's detail lines from several promotion
 * calculators, lets the cashier choose among them in a PaySelectPromotionView dialog, then hands
 * each selected promotion back to the calculator that found it. GetXtoX covers single-item and
 * full-amount gift promotions for one detail line. GetPresent covers discount and amount-reduction
 * promotions for the whole detail list, and writes reductions into the table master. Both return 1
 * when selections were applied, and -1 when nothing qualified or the dialog was cancelled. Each
 * calculator instance is kept from collecting to applying, because its GetPresent or GetResult is
 * called for the promotions it produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DravaTro.View.PayManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using Models.DtoModels;

namespace DravaTro.ViewModelHelper
{
    public class PromotionsHelper
    {
        /// <summary>
        /// calctype chooses which calculators run: 0 runs both, 4 only the single-item one, and 7
        /// only the full-amount one. Any other value collects nothing and so returns -1.
        /// </summary>
        public static int GetXtoX(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detaillist,
            t_sale_detail_tmpDto detail, int calctype = 0)
        {
            var promlist = new List<promotionInfo>();
            var PromXtoX = new PromXtoX(detaillist); //单品促销
            if (calctype == 0 || calctype == 4)
            {
                PromXtoX.GetPromotion(detail);
                if (PromXtoX.OKPromotionList != null && PromXtoX.OKPromotionList.Count() > 0)
                {
                    promlist.AddRange(PromXtoX.OKPromotionList);
                }
            }

            var PromFulltoX = new PromFulltoX(detaillist); //满减促销
            if (calctype == 0 || calctype == 7)
            {
                PromFulltoX.GetPromotion();
                if (PromFulltoX.OKPromotionList != null && PromFulltoX.OKPromotionList.Count() > 0)
                {
                    promlist.AddRange(PromFulltoX.OKPromotionList);
                }
            }

            if (promlist == null || promlist.Count <= 0)
            {
                return -1;
            }

            // A lone promotion is preselected, so with one promotion and at most one present no
            // dialog opens and it is applied directly.
            if (promlist.Count == 1)
            {
                promlist.ForEach(c => c.IsSelected = true);
            }

            foreach (var item in promlist)
            {
                if (item.PresentList != null && item.PresentList.Count() > 0)
                {
                    // Only the first present receives the promotion's total give quantity.
                    item.PresentList[0].giveqty = item.totalGiveQty;
                    if (item.PresentList.Count == 1)
                    {
                        item.PresentList[0].IsSelected = true;
                    }
                }
            }

            // The dialog opens only when there is a real choice: several promotions, or a
            // promotion with several presents to pick from.
            if (promlist.Count > 1 || promlist.Any(c => c.PresentList?.Count > 1))
            {
                var selectWin = new PaySelectPromotionView(BaseHelper.ToObservableCollection(promlist));
                // ShowDialog returns a nullable bool, and only an explicit false counts as a
                // cancel.
                if (selectWin.ShowDialog() == false)
                {
                    return -1;
                }
            }


            foreach (var prom in promlist)
            {
                if (prom.IsSelected)
                {
                    // billtype routes each selected promotion back to the calculator that produced
                    // it; other billtype values are skipped.
                    switch (prom.promMaster.billtype)
                    {
                        case 4:
                            PromXtoX.GetPresent(masterDto, prom, detail);
                            break;
                        case 7:
                            PromFulltoX.GetPresent(masterDto, prom);
                            break;
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// Unlike GetXtoX, this method shows the selection dialog even when only one promotion
        /// qualifies and is preselected, so the cashier can confirm or cancel it.
        /// </summary>
        public static int GetPresent(List<t_sale_detail_tmpDto> detaillist, tableMasterTmpDto tableMasterTmpDto)
        {
            var promlist = new List<promotionInfo>();
            var PromFullNumsToDiscount = new PromFullNumsToDiscount(detaillist); //X件n折促销
            PromFullNumsToDiscount.GetPromotion();
            if (PromFullNumsToDiscount.OKPromotionList != null && PromFullNumsToDiscount.OKPromotionList.Count() > 0)
            {
                promlist.AddRange(PromFullNumsToDiscount.OKPromotionList);
            }

            var PromFullToDiscount = new PromFullToDiscount(detaillist); //满x折促销
            PromFullToDiscount.GetPromotion();
            if (PromFullToDiscount.OKPromotionList != null && PromFullToDiscount.OKPromotionList.Count() > 0)
            {
                promlist.AddRange(PromFullToDiscount.OKPromotionList);
            }

            var PromFullToMoney = new PromFullToMoney(detaillist); //满x元送y元
            PromFullToMoney.GetPromotion();
            if (PromFullToMoney.OKPromotionList != null && PromFullToMoney.OKPromotionList.Count() > 0)
            {
                promlist.AddRange(PromFullToMoney.OKPromotionList);
            }


            if (promlist.Count() <= 0)
            {
                return -1;
            }

            if (promlist.Count == 1)
            {
                promlist.ForEach(c => c.IsSelected = true);
            }

            var selectWin = new PaySelectPromotionView(BaseHelper.ToObservableCollection(promlist));
            if (selectWin.ShowDialog() == false)
            {
                return -1;
            }

            foreach (var prom in promlist)
            {
                if (prom.IsSelected)
                {
                    switch (prom.promMaster.billtype)
                    {
                        case 5:
                            PromFullNumsToDiscount.GetResult(prom);
                            break;
                        case 6:
                            // Amount reductions are not summed, and the larger value wins. With
                            // cxreduceamt at 10, a promotion reducing 15 sets it to 15, while one
                            // reducing 8 leaves it at 10.
                            if (tableMasterTmpDto.tmp.cxreduceamt < prom.totalReduceAmt)
                            {
                                tableMasterTmpDto.tmp.cxreduceamt = prom.totalReduceAmt;
                            }

                            break;
                        case 8:
                            PromFullToDiscount.GetResult(prom);
                            break;
                    }
                }
            }

            return 1;
        }
    }
}
