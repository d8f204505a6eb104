/*
 * Keeps the store's promotion tables in static fields shared by every run, and picks the best
 * single-line price. LoadPromotion fills the cache, loading masters first and then the child
 * tables keyed by those masters' billids. GetPrice asks the category discount, item discount and
 * special-price runs for one candidate each and writes back the lowest.
 */
using System;
using System.Collections.Generic;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromBusinessManage
    {
        public static List<t_mp_pt_masterDto> PromMasters;
        public static List<t_mp_pt_ruleDto> PromRules;
        public static List<t_mp_pt_product_or_typeDto> PromProductOrTypes;
        public static List<t_mp_pt_timeDto> PromTimes;
        public static List<t_mp_pt_nodateDto> PromNoDates;
        public static List<t_mp_pt_vip_typeDto> PromVipTypes;

        public static void LoadPromotion()
        {
            PromMasters = null;
            // Masters are limited to this SPID, an end date not yet passed, status 1, and either
            // this store's SID or sflag 1.
            PromMasters = DbHelper.ExecuteList<t_mp_pt_masterDto>("select * from t_mp_pt_master where(spid = " + CommBusiness.SPID + ") and enddate >= '" + DateTime.Today.ToString("yyyy-MM-dd") + "' and status = 1 and(sid = " + CommBusiness.SID + " or sflag = 1)");

            // Builds a quoted, comma-separated list with single quotes doubled: bills A and B give
            // 'A','B'. Each child query uses it in its IN clause.
            var billids = "";
            foreach (var promMaster in PromMasters)
            {
                billids += "'" + promMaster.billid?.Replace("'", "''") + "',";
            }
            if (billids.Length > 0)
            {
                billids = billids.TrimEnd(',');
            }

            PromRules = null;
            PromRules = DbHelper.ExecuteList<t_mp_pt_ruleDto>($"select * from t_mp_pt_rule where billid in ({billids})");

            PromProductOrTypes = null;
            PromProductOrTypes = DbHelper.ExecuteList<t_mp_pt_product_or_typeDto>($"select * from t_mp_pt_product_or_type where billid in ({billids})");

            PromTimes = null;
            PromTimes = DbHelper.ExecuteList<t_mp_pt_timeDto>($"select * from t_mp_pt_time where billid in ({billids})");

            PromNoDates = null;
            PromNoDates = DbHelper.ExecuteList<t_mp_pt_nodateDto>($"select * from t_mp_pt_nodate where billid in ({billids})");

            PromVipTypes = null;
            PromVipTypes = DbHelper.ExecuteList<t_mp_pt_vip_typeDto>($"select * from t_mp_pt_vip_type where billid in ({billids})");
        }

        /// <summary>
        /// Each run gets the member, and the candidates are compared by rrprice. On a tie the
        /// earlier candidate stays, because only a strictly lower price replaces it. Example: a
        /// line at 10 with category 9, item 8.5 and special 9 ends at 8.5.
        /// </summary>
        public static void GetPrice(t_sale_detail_tmpDto detail, t_vip_infoDto member)
        {
            t_sale_detail_tmpDto newDetail = null;

            var typeDiscount = new PromTypeDiscount(member);
            var promTypeInfo = typeDiscount.GetPromotion(detail);
            if (promTypeInfo != null)
            {
                newDetail = typeDiscount.GetResult(promTypeInfo);
            }

            /*用折扣后的价格去比较，这样才能取单品折扣最优惠的*/
            var productDiscount = new PromProductDiscount(member);
            var promInfo = productDiscount.GetPromotion(detail);
            if (promInfo != null)
            {
                var productDetail = productDiscount.GetResult(promInfo);
                if (newDetail == null || productDetail.rrprice < newDetail.rrprice)
                {
                    newDetail = productDetail;
                }
            }

            var specPrice = new PromSpecPrice(member);
            var specpriceInfo = specPrice.GetPromotion(detail);
            if (specpriceInfo != null)
            {
                var specpriceDetail = specPrice.GetResult(specpriceInfo);
                if (newDetail == null || specpriceDetail.rrprice < newDetail.rrprice)
                {
                    newDetail = specpriceDetail;
                }
            }

            // The line changes only if the best candidate beats its current rrprice. Only rrprice,
            // discount and specpriceflag are copied.
            if (newDetail != null && newDetail.rrprice < detail.rrprice)
            {
                detail.rrprice = newDetail.rrprice;
                detail.discount = newDetail.discount;
                detail.specpriceflag = newDetail.specpriceflag;
            }
        }
    }
}
