using ComBusinessLayer.BaseBusiness.PromBusiness;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromBusinessManage
    {
        #region 本地促销
        /// <summary>
        /// 本地促销主信息
        /// </summary>
        public static List<t_mp_pt_masterDto> PromMasters;
        /// <summary>
        /// 本地促销规则
        /// </summary>
        public static List<t_mp_pt_ruleDto> PromRules;
        /// <summary>
        /// 本地促销货品类别
        /// </summary>
        public static List<t_mp_pt_product_or_typeDto> PromProductOrTypes;
        /// <summary>
        /// 本地促销有效时间
        /// </summary>
        public static List<t_mp_pt_timeDto> PromTimes;
        /// <summary>
        /// 本地促销生效时间
        /// </summary>
        public static List<t_mp_pt_nodateDto> PromNoDates;
        #endregion

        /// <summary>
        /// 加载本地促销
        /// </summary>
        public static void LoadPromotion()
        {
            #region 本地促销信息查询
            //门店ID
            PromMasters = null;
            PromMasters = DbHelper.ExecuteList<t_mp_pt_masterDto>(string.Format(@"SELECT * FROM t_mp_pt_master WHERE spid={0}", CommBusiness.SPID)
                + " AND (enddate>='" + DateTime.Now.ToString("yyyy-MM-dd") + "' OR enddate IS NULL) "
                + string.Format(@" AND (SID={0} OR promtype = 2)", CommBusiness.SID));

            string billids = "";
            foreach (t_mp_pt_masterDto master in PromMasters)
            {
                billids += @"'" + (master.billid == null ? null : master.billid.ToString().Replace("'", "''")) + @"',";
            }
            if (billids.Length > 0) billids = billids.TrimEnd(',');

            //规则表
            PromRules = null;
            PromRules = DbHelper.ExecuteList<t_mp_pt_ruleDto>(string.Format(@"SELECT * FROM t_mp_pt_rule WHERE BILLID IN ( {0})", billids));

            //适用范围 --需要查询产品，货品名称
            PromProductOrTypes = null;
            PromProductOrTypes = DbHelper.ExecuteList<t_mp_pt_product_or_typeDto>(string.Format(@"SELECT a.*,b.ptypename,c.productname,c.unitprice FROM t_mp_pt_product_or_type a"
                + " LEFT JOIN t_basic_ptype b ON a.seqno=b.ptypecode"
                + " LEFT JOIN t_basic_product c ON a.seqno=c.productcode"
                + " WHERE a.billid IN({0})", billids));

            //有效次时段
            PromTimes = null;
            PromTimes = DbHelper.ExecuteList<t_mp_pt_timeDto>(string.Format(@"SELECT * FROM t_mp_pt_time WHERE billid IN({0})", billids));

            //无效日期
            PromNoDates = null;
            PromNoDates = DbHelper.ExecuteList<t_mp_pt_nodateDto>(string.Format(@"SELECT * FROM t_mp_pt_nodate WHERE billid IN({0})", billids));
            #endregion
        }

        public static void GetPrice(t_sale_detail_tmpDto detail)
        {
            t_sale_detail_tmpDto stdTypeDiscount = null, stdProductDiscount = null, stdSpecPrice = null;

            PromTypeDiscount promTypeDiscount = new PromTypeDiscount();
            promotionInfo promTypeDiscountInfo = promTypeDiscount.GetPromotion(detail);
            if (promTypeDiscountInfo != null)
            {
                stdTypeDiscount = promTypeDiscount.GetResult(promTypeDiscountInfo);
            }

            PromProductDiscount promProductDiscount = new PromProductDiscount();
            promotionInfo promProductDiscountInfo = promProductDiscount.GetPromotion(detail);
            if (promProductDiscountInfo != null)
            {
                stdProductDiscount = promProductDiscount.GetResult(promProductDiscountInfo);
                if (stdTypeDiscount == null || stdProductDiscount.rrprice < stdTypeDiscount.rrprice)
                {
                    stdTypeDiscount = stdProductDiscount;
                }
            }

            PromSpecPrice promSpecPrice = new PromSpecPrice();
            promotionInfo promSpecPriceInfo = promSpecPrice.GetPromotion(detail);
            if (promSpecPriceInfo != null)
            {
                stdSpecPrice = promSpecPrice.GetResult(promSpecPriceInfo);
                if (stdTypeDiscount == null || stdSpecPrice.rrprice < stdTypeDiscount.rrprice)
                {
                    stdTypeDiscount = stdSpecPrice;
                }
            }

            if (stdTypeDiscount != null && stdTypeDiscount.rrprice < detail.rrprice)
            {
                detail.rrprice = stdTypeDiscount.rrprice;
                detail.discount = stdTypeDiscount.discount;
                detail.specpriceflag = stdTypeDiscount.specpriceflag;
            }
        }
    }
}
