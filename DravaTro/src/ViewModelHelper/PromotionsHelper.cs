/*
 * Finds the promotions that apply to a sale line or a whole sale and lets the cashier confirm or
 * choose among them. It then applies each selected promotion through the calculator of its
 * billtype. GetXtoX handles the gift promotions (billtype 4 and 7) and GetPresent the checkout
 * promotions (billtype 5, 6 and 8). Each calculator is created once, searches before the dialog
 * opens and is then reused to apply what the cashier kept. Both methods return -1 when nothing
 * applies or the dialog is cancelled, and 1 otherwise.
 */
using DravaTro.View.PayManage;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using Models;
using Models.DtoModels;
using StyleCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.ViewModelHelper
{
    public class PromotionsHelper
    {
        /// <summary>
        /// XtoX
        /// Calctype是定义促销显示类型 0 全部 1 特价 2 M 4 X 5 TX 6 JT 7 MT 8 JF
        /// </summary>
        public static int GetXtoX(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detaillist, t_sale_detail_tmpDto detail, t_vip_infoDto member, int calctype = 0)
        {
            List<promotionInfo> presentpromotionlist = new List<promotionInfo>();

            // Both calculators are built whatever calctype is, because the apply loop below calls
            // GetPresent on the same instance that found the promotion.
            var PromXtoX = new PromXtoX(detaillist, member);
            // calctype 0 runs both searches, 4 only this one and 7 only the full-amount one. Any
            // other value finds nothing and ends at the -1 return.
            if (calctype == 0 || calctype == 4)
            {
                PromXtoX.GetPromotion(detail);
                if (PromXtoX.OKPromotionList?.Count() > 0)
                    presentpromotionlist.AddRange(PromXtoX.OKPromotionList);
            }

            var PromFulltoX = new PromFulltoX(detaillist, member);
            if (calctype == 0 || calctype == 7)
            {
                PromFulltoX.GetPromotion();
                if (PromFulltoX.OKPromotionList?.Count() > 0)
                    presentpromotionlist.AddRange(PromFulltoX.OKPromotionList);
            }
            if (presentpromotionlist == null || presentpromotionlist.Count <= 0) return -1;

            //所有促销全选
            if (presentpromotionlist.Count == 1)
            {
                // Only a lone promotion is preselected. With several, none is selected until the
                // cashier picks in the dialog.
                presentpromotionlist.ForEach(c => { c.IsSelected = true; });
            }
            //默认1个促销赠品 促销赠送数量等于促销数量
            foreach (var c in presentpromotionlist)
            {
                if (c.PresentList?.Count > 0)
                {
                    // The first gift always receives the promotion's whole give quantity. For
                    // example, totalGiveQty 3 sets giveqty 3 on PresentList[0], and any further
                    // gifts keep their own giveqty.
                    c.PresentList[0].giveqty = c.totalGiveQty;
                    if (c.PresentList.Count == 1)
                    {
                        c.PresentList[0].IsSelected = true;
                    }
                }
            }

            // The dialog is skipped only when there is one promotion with at most one gift, which
            // the code above has already fully preselected. One promotion with two gifts still
            // opens the dialog.
            if (presentpromotionlist.Count > 1 || presentpromotionlist.Any(c => c.PresentList?.Count > 1))
            {
                var win = new PaySelectPromotionView(presentpromotionlist.ToObservableCollection());
                // ShowDialog returns a nullable bool, so only an explicit false cancels; a null
                // result goes on to apply the selection.
                if (win.ShowDialog() == false)
                {
                    return -1;
                }
            }
            foreach (var c in presentpromotionlist.Where(c => c.IsSelected))
            {
                // XtoX applies its gift against the current line, while full-to-X works from the
                // sale master alone. Other billtypes are passed over.
                switch (c.promMaster.billtype)
                {
                    case 4:
                        PromXtoX.GetPresent(masterDto, c, detail);
                        break;
                    case 7:
                        PromFulltoX.GetPresent(masterDto, c);
                        break;
                }
            }
            return 1;
        }
        /// <summary>
        /// 结算时计算结算赠送
        /// </summary>
        public static int GetPresent(List<t_sale_detail_tmpDto> detaillist, tableMasterTmpDto tableMasterTmpDto, t_vip_infoDto member)
        {
            // Gathers the checkout promotions from three calculators into one list, in the same
            // way as GetXtoX.
            List<promotionInfo> presentpromotionlist = new List<promotionInfo>();

            var PromFullNumsToDiscount = new PromFullNumsToDiscount(detaillist, member);
            PromFullNumsToDiscount.GetPromotion();
            if (PromFullNumsToDiscount.OKPromotionList?.Count() > 0)
                presentpromotionlist.AddRange(PromFullNumsToDiscount.OKPromotionList);

            var PromFullToDiscount = new PromFullToDiscount(detaillist, member);
            PromFullToDiscount.GetPromotion();
            if (PromFullToDiscount.OKPromotionList?.Count() > 0)
                presentpromotionlist.AddRange(PromFullToDiscount.OKPromotionList);

            var PromFullToMoney = new PromFullToMoney(detaillist, member);
            PromFullToMoney.GetPromotion();
            if (PromFullToMoney.OKPromotionList?.Count() > 0)
                presentpromotionlist.AddRange(PromFullToMoney.OKPromotionList);

            if (presentpromotionlist.Count() <= 0) return -1;
            //所有促销全选
            if (presentpromotionlist.Count == 1)
            {
                presentpromotionlist.ForEach(c => { c.IsSelected = true; });
            }

            // Unlike GetXtoX, the dialog always opens here, even when the single promotion is
            // already preselected, so the cashier always confirms checkout promotions.
            var win = new PaySelectPromotionView(presentpromotionlist.ToObservableCollection());
            if (win.ShowDialog() == false)
            {
                return -1;
            }

            foreach (var c in presentpromotionlist.Where(c => c.IsSelected))
            {

                switch (c.promMaster.billtype)
                {
                    case 5:
                        PromFullNumsToDiscount.GetResult(c);
                        break;
                    case 6:
                        // This keeps the larger reduction and does not add them together. With
                        // cxreduceamt 5 and totalReduceAmt 8 the result is 8, and a second
                        // selected billtype 6 promotion worth 6 then leaves it at 8.
                        tableMasterTmpDto.tmp.cxreduceamt = (tableMasterTmpDto.tmp.cxreduceamt < c.totalReduceAmt) ? c.totalReduceAmt : tableMasterTmpDto.tmp.cxreduceamt;
                        break;
                    case 8:
                        PromFullToDiscount.GetResult(c);
                        break;
                }
            }
            return 1;
        }
    }

}
