/*
 * Gathers the figures for an operator's shift handover report from the database, always scoped to
 * the current store's SPID and SID. GetLastJKDateTime finds where the operator's previous handover
 * ended, and GetFLowNo numbers a new slip. Each detail method takes a t_sale_jkdDto and binds its
 * operid, logintimeFormat and logouttimeFormat as Dapper parameters. Every time window excludes
 * its start and includes its end, so a record stamped exactly at a boundary falls into one shift
 * only. The product and business category queries are narrowed by the print settings that
 * GetTypeHandOverPrnSetList loads.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness:IHandOverBusiness
    {

        /// <summary>
        /// 获取最后一笔交班单的时间，返回一笔时间
        /// </summary>
        public DateTime GetLastJKDateTime(string operid)
        {
            // Looks for this operator's handover slips with status 1 in the current store, newest
            // createtime first.
            t_sale_jkd t_Sale_Jkd = DbHelper.DbContext.From<t_sale_jkd>().Where(a => a.spid == CommBusiness.SPID && a.sid == CommBusiness.SID && a.status == 1 && a.operid == operid)?.OrderByDescending(a => a.createtime)?.Single();
            // When the operator has no slip, a fixed early date is returned, so a window starting
            // there takes in all of the operator's earlier records.
            if (t_Sale_Jkd == null)
            {
                return new DateTime(2023, 1, 1, 0, 0, 0);
            }
            else
            {
                // Returns the logout time rather than the creation time, so the next window begins
                // exactly where the last counted records ended.
                return t_Sale_Jkd.logouttime;
            }
        }
        public string GetFLowNo()
        {
            int result = 0;
            // Counts the slips created today whose flowno starts with this store and machine prefix.
            string prefix = "SK" + CommBusiness.systemParam.StoreInfo.code.Trim() + CommBusiness.GetMachNo();
            object v = DbHelper.ExecuteScalar("select count(*) from t_sale_jkd where substr(flowno,1,@len)=@prefix and date(createtime)=@day;", new { len = prefix.Length, prefix, day = DateTime.Now.ToString("yyyy-MM-dd") });
            if (v != null)
            {
                result = Convert.ToInt32(v);
            }
            // Adds one to the count, so the first slip of a day gets sequence 1.
            result++;
            // Example: with store code "A1", machine number "02" and two slips already made today,
            // this gives "SKA102" + yyyyMMdd + "0003". PadLeft keeps sequences below 10000 at four
            // digits; larger ones grow longer.
            return "SK" + CommBusiness.systemParam.StoreInfo.code.Trim() + CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMdd") + result.ToString().PadLeft(4, '0');
        }

        /// <summary>
        /// 获取交班单明细的销售情况部分数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetJKDSaleDataList(t_sale_jkdDto jkdDto)
        {
            // Each UNION branch yields summary rows: one total per salemode (6, 1 with tipoperid
            // set, and 2), one row per vipcode other than '00000', a discount total, a member card
            // deduction total, and one row per handover code from t_sale_handover. real_profit is
            // "profit/percent", where percent = 100*profit/(total-shouldtax) cast to an integer.
            // For example, profit 30, total 220 and shouldtax 20 give "30/15". An aggregate branch
            // with no matching rows still returns a single row with NULL sums. UNION drops rows
            // that are exact duplicates.
            string sql = string.Format(@"SELECT '销售' AS title,SUM(a.realamount) AS amount,SUM(a.total) AS total,'' AS hdcode,'' AS hdname
,CONCAT(sum(totalprofit),'/',cast(100*sum(totalprofit)/(sum(a.total)-sum(shouldtax)) as signed)) as real_profit
                         FROM  t_sale_master a WHERE a.`status`> 0 AND a.salemode=6 AND flowno<>''
AND spid = {0} AND sid = {1} AND operid = @operid
AND  createtime >@logintime AND createtime <=@logouttime

UNION SELECT '代客操作' AS title,SUM(a.realamount) AS amount,SUM(a.total) AS total,'' AS hdcode,'' AS hdname,''as real_profit
                         FROM  t_sale_master a WHERE a.`status`> 0 AND a.salemode=1 AND flowno<>'' and a.tipoperid<>''
AND spid = {0} AND sid = {1} AND operid = @operid
AND  createtime >@logintime AND createtime <=@logouttime

UNION SELECT '表格销售' AS title,SUM(a.realamount) AS amount,SUM(a.total) AS total,'' AS hdcode,'' AS hdname,''as real_profit
                         FROM  t_sale_master a WHERE a.`status`> 0 AND a.salemode=2 AND flowno<>''
AND spid = {0} AND sid = {1} AND operid = @operid
AND  createtime >@logintime AND createtime <=@logouttime

UNION SELECT CONCAT('会员',a.vipcode,'消费') as title,sum(a.realamount) as amount,SUM(a.total) AS total,'' AS hdcode ,'' AS hdname ,CONCAT(sum(totalprofit),'/',cast(100*sum(totalprofit)/(sum(a.total)-sum(shouldtax)) as signed)) as real_profit FROM t_sale_master a WHERE a.status>0 AND a.salemode =1
AND a.spid={0} AND a.sid={1} and a.operid=@operid
AND a.vipcode<>'00000' and tipoperid=''
AND a.createtime>@logintime AND a.createtime<=@logouttime GROUP BY a.vipcode

UNION SELECT '减免' AS title,SUM(a.totaldiscamount) AS amount,SUM(a.total) AS  total, '' AS hdcode, '' AS hdname,''as real_profit
                         FROM  t_sale_master a WHERE a.`status`> 0 AND a.salemode=1 AND flowno<>''
AND spid = {0} AND sid = {1} AND operid = @operid
AND  createtime >@logintime AND createtime <=@logouttime

UNION SELECT '会员卡抵扣' AS title,SUM(a.totalvcardsend) AS amount,SUM(a.total) AS  total, '' AS hdcode, '' AS hdname,''as real_profit   
                         FROM t_sale_master a WHERE a.`status`> 0 AND a.salemode=1 AND flowno<>''
AND a.spid = {0} AND a.sid = {1} AND a.operid = @operid
AND a.createtime > @logintime AND a.createtime <= @logouttime


UNION 
SELECT h.`name` AS title,SUM(j.realamount) AS amount,SUM(j.total) AS total, IFNULL(h.code,'') AS  hdcode,IFNULL(h.name,'') AS hdname,''as real_profit
FROM t_sale_handover j LEFT JOIN t_define_handover h ON h.spid=j.spid AND h.`code`=j.handovercode WHERE j.spid={0} AND j.sid={1} AND j.operid=@operid AND j.createtime>@logintime AND j.createtime<=@logouttime 
GROUP BY j.spid, j.sid, j.operid,j.handovercode,j.handovername;", CommBusiness.GetSPID(), CommBusiness.GetSID());
            // The shift bounds come from the DTO's formatted time properties, not from raw
            // DateTime values.
            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sql, new { operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat }).ToList();
        }

        /// <summary>
        /// 获取交班单明细的会员充值 
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetJKDVipDataList(t_sale_jkdDto jkdDto)
        {
            // Sums member top-up amounts for each payment code, mode and name that this operator
            // recorded within the window. paycount and paycountfmt are returned as 0 and an empty
            // string.
            string sql = string.Format(@"SELECT a.paycode,a.paymode,a.payname, SUM(a.vcardsaveamount) AS amount,'' AS hdcode,'' AS hdname,0 as paycount,'' as paycountfmt  FROM t_vip_saverecord a  LEFT JOIN t_vip_info b ON a.spid=b.spid AND a.sid=b.sid 
AND a.vipcode=b.cardcode WHERE a.spid={0} AND a.sid={1} AND a.operid=@operid
AND a.vipsavetime>@logintime AND a.vipsavetime<=@logouttime 
GROUP BY a.paycode,a.paymode,a.payname;", CommBusiness.GetSPID(), CommBusiness.GetSID());
            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sql, new { operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat }).ToList();
        }

        public List<t_type_handover_prnDto> GetTypeHandOverPrnSetList(int type)
        {
            // Loads this store's active print settings (status 1) for one typeflag. This file uses
            // 1 for product categories and 2 for business categories.
            var list = DbHelper.DbContext.From<t_type_handover_prn>()
                 .Where(a => a.spid == CommBusiness.SPID && a.typeflag == type && a.status == 1)?.Select()?.ToList();
            if (list != null)
            {
                // Maps the entities to DTOs with AutoMapper through DtoMapper. Null is returned
                // only when the query itself yields null.
                return DtoMapper.Convert<List<t_type_handover_prn>, List<t_type_handover_prnDto>>(list);
            }
            return null;
        }


        /// <summary>
        /// 获取交班单的商品类
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDProductDataList(t_sale_jkdDto jkdDto)
        {
            List<t_type_handover_prnDto> list = GetTypeHandOverPrnSetList(1);
            // Sums sale-detail amounts per product type for sale masters in the window that are
            // active and have salemode 1, 2 or 6.
            string sql = string.Format(@"SELECT 0 as flag,t.typecode,t.typename,sum(t.realamount) as realamount
,'""' as orderby,''as ordername FROM  t_sale_detail t INNER JOIN t_basic_product a ON t.spid=a.spid AND t.productid=a.productid 
WHERE t.spid={0} AND t.sid={1} and t.flowno in(select flowno from  t_sale_master where operid = @operid AND status > 0 AND salemode IN (1, 2, 6) AND flowno <> ''
AND  createtime > @logintime AND createtime <= @logouttime )", CommBusiness.GetSPID(), CommBusiness.GetSID());

            // The category filter is added only when print settings exist. With none, every
            // category is reported.
            if (list != null && list.Count > 0)
            {
                string producttype = "";

                foreach (var item in list)
                {
                    // Quotes each typeid and follows it with a comma, ready for an IN list.
                    producttype += "'" + item.typeid + "',";
                }

                if (!string.IsNullOrWhiteSpace(producttype))
                {
                    producttype = producttype.SubStringByCharLeft(producttype.Length - 1, ",");
                    // A product's category is its producttype, or, when that is 0 or NULL, the
                    // sale line's typecode with '01' appended. For example, typecode '03' with
                    // producttype 0 matches a setting whose typeid is '0301'.
                    sql += " and IFNULL(NULLIF(a.producttype,0),CONCAT(t.typecode,'01')) in(" + producttype + ")  ";
                }
            }
            sql += " group by t.typecode,t.typename ";
            sql += " order by orderby ";
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql, new { operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat }).ToList();
        }

        /// <summary>
        /// 获取交班单的营业类
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDTypeDataList(t_sale_jkdDto jkdDto)
        {
            List<t_type_handover_prnDto> list = GetTypeHandOverPrnSetList(2);
            // Returns one row labelled 'SK' that sums sale-master amounts with billtype 0 and
            // salemode 1, 2 or 6, joining product details through the master's own productid.
            string sql = string.Format(@"SELECT 0 as flag,'SK' as typecode, '消耗' as typename,sum(a.realamount)  as realamount
,'' as orderby,''as ordername FROM t_sale_master a INNER JOIN t_basic_product b ON a.spid=b.spid AND a.productid=b.productid WHERE a.spid={0} AND a.sid={1} AND a.operid=@operid
AND a.salemode in (1,2,6) AND a.`status` > 0 AND a.billtype =0 AND a.createtime > @logintime AND a.createtime <= @logouttime", CommBusiness.GetSPID(), CommBusiness.GetSID());


            if (list != null && list.Count > 0)
            {
                string producttype = "";

                foreach (var item in list)
                {
                    producttype += "'" + item.typeid + "',";
                }

                if (!string.IsNullOrWhiteSpace(producttype))
                {
                    producttype = producttype.SubStringByCharLeft(producttype.Length - 1, ",");
                    // Applies the same category rule as the product query, but uses the master's
                    // typecode as the fallback.
                    sql += " and IFNULL(NULLIF(b.producttype,0),CONCAT(a.typecode,'01')) in(" + producttype + ")  ";
                }
            }
            sql += " group by typecode,typename ";
            sql += " order by orderby ";
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql, new { operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat }).ToList();
        }

        /// <summary>
        /// 获取交班单的退货商品类
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDRefundProductDataList(t_sale_jkdDto jkdDto)
        {
            // Refund rows carry flag 1, which sets them apart from the flag 0 sale rows. No
            // print-setting filter is applied here, so every refunded category is reported.
            string sql = string.Format(@"SELECT 1 as flag,t.typecode,t.typename,sum(t.realamount) as realamount
,'""' as orderby,''as ordername FROM t_sale_refund_dtl t INNER JOIN t_basic_product a ON t.spid=a.spid AND t.productid=a.productid 
WHERE t.spid={0} AND t.sid={1} AND t.operid=@operid
AND  t.createtime > @logintime AND t.createtime <= @logouttime ", CommBusiness.GetSPID(), CommBusiness.GetSID());
            sql += " group by typecode,typename ";
            sql += " order by orderby ";
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql, new { operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat }).ToList();
        }
        public t_sale_jkdDto GetJKDMasterDataList(t_sale_jkdDto jkdDto)
        {
            // Sums the totals of status 1 handover detail rows whose amounttime falls within the
            // window. IFNULL turns an empty set into 0.
            string sql = string.Format(@"SELECT '', 'SK', '销售额', IFNULL(SUM(total), 0) as realamount
 FROM t_sale_jkd_detail WHERE spid = {0} AND sid = {1} AND operid = @operid  AND  amounttime > @logintime AND amounttime <= @logouttime AND `status`=1  order by 2 limit 1", CommBusiness.GetSPID(), CommBusiness.GetSID());
            // An aggregate without GROUP BY always returns exactly one row, which Single then maps
            // onto a new t_sale_jkdDto through its realamount column.
            return DbHelper.DbContext.Query<t_sale_jkdDto>(sql, new { operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat }).Single();
        }

    }
}
