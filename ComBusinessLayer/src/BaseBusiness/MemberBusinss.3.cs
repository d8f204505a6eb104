/*
 * Provides member pricing and lookup for sales. QueryVipType loads the member's active type, and
 * GetMemberPrice combines it with the product and the sale line to produce a member unit price and
 * discount percent. Along the way it consults IsMemberBirthDay2 and IsMemberDay. The limit helpers
 * turn a member's spending-limit settings into a payable cap. The lookup methods build SQL over
 * s_view_vip, scoped by GetShareVIPSql, and try several matching columns in turn. All of them read
 * shared static settings from CommBusiness (systemParam, SPID, SID, machine number).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

using AutoMapper;
using Models.DBModels;
using Models;
using SeviceLayer.DbService;
using ComBusinessLayer.IBaseBusiness;
using Dapper.Extensions;
using System.Data.SqlClient;

namespace ComBusinessLayer.BaseBusiness
{
    public class MemberBusinss : IMemberBusinss
    {
        /// <summary>
        /// 获取会员操作类型（充值记录专用）
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<object> GetOperTypeList()
        {
            // Each call builds a new collection of anonymous objects exposing id and name, with
            // ids 0 to 6 in order; consumers must bind to those property names since there is no
            // named type.
            ObservableCollection<object> list = new ObservableCollection<object>
            {
                new {id=0,name = "充值"},
                new {id=1,name="退款"},
                new {id=2,name="积分赠送"},
                new {id=3,name="积分扣减"},
                new {id=4,name="备用金赠送"},
                new {id=5,name = "备用金扣减"},
                new {id=6,name = "积分兑换备用金"}
            };

            return list;
        }

        /// <summary>
        /// 获取当前会员类型
        /// </summary>
        /// <returns></returns>
        public Models.DtoModels.t_vip_typeDto QueryVipType(string typeid)
        {
            // Filters on the current SPID, status 1 and the requested typeid; GetMemberPrice
            // treats a null result or an id of 0 as no member type.
            var list = SeviceLayer.DbService.DbHelper.DbContext
                .From<Models.DBModels.t_vip_type>()
                .Where(n => n.spid == CommBusiness.SPID && n.status == 1 && n.typeid == typeid).Single();

            return DtoMapper.Convert<Models.DBModels.t_vip_type, Models.DtoModels.t_vip_typeDto>(list);
        }

        /// <summary>
        /// Returns null when member pricing does not apply; otherwise returns a two-element array
        /// of boxed decimals: the final unit price and the discount percent, where 100 means no
        /// discount.
        /// </summary>
        public object[] GetMemberPrice(Models.DtoModels.t_vip_infoDto member, Models.DtoModels.t_bi_productDto product, Models.DtoModels.t_sale_detail_tmpDto detail)
        {
            // price is the candidate discount percent, ssPrice the working unit price starting
            // from the line's rrprice, and OldDis the discount percent that is finally returned.
            decimal price = detail.discount, ssPrice = detail.rrprice,OldDis=detail.discount;
            // Set whenever a percentage discount has been chosen that still has to be applied to a
            // price in the final step.
            bool isPreferential = false;
            Models.DtoModels.t_vip_typeDto list = null;
            // A missing member or an unsaved member (id 0) gets no member price.
            if (member == null || member.id == 0)
            {
                return null;
            }
            //所有商品均按照会员价进行结算
            else if (member != null && member.id != 0)
            {
                //根据会员编号获取会员类型
                list = QueryVipType(member.typeid);

                //如果没有找到会员类型则不使用会员价进行结算
                if (list == null || list.id == 0)
                {
                    return null;
                }
                else
                {
                    if (product == null)
                    {
                        return null;
                    }

                    //过滤不能打折的商品
                    if (list.prefetype == 1 && product.dscflag != (int)CommBusiness.IsOnOrOff.On)
                    {
                        // prefetype 1 means the type only grants a discount, so a product whose
                        // dscflag is not On cannot benefit and no member price is returned.
                        return null;
                    }

                    if (detail == null)
                    {
                        return null;
                    }

                    //只按照会员价进行结算
                    if (list.prefetype == 1)
                    {
                        // A type discount of 0 leaves the line's own discount in place; any
                        // positive value replaces it.
                        ssPrice = detail.rrprice;
                        if (list.discount > 0)
                        {
                            price = list.discount;
                            isPreferential = true;
                        }

                    }
                    //价格1优惠
                    else if (list.prefetype == 2)
                    {
                        // The member price mprice1 is used only when it is set, the line is not a
                        // gift (presentflag not On), and one of these holds: the line is still at
                        // the standard sellprice, it is at or above mprice1, or discount mode is
                        // on. For example, with sellprice 10, line price 8, mprice1 9 and discount
                        // mode off, none hold and the cheaper 8 is kept.
                        if (product.mprice1 != decimal.Zero && detail.presentflag != (int)CommBusiness.IsOnOrOff.On && (product.sellprice == ssPrice || ssPrice >= product.mprice1 || CommBusiness.systemParam.MemberDisByDiscount == "1"))
                        {
                            ssPrice = product.mprice1;
                            // In discount mode the line's discount is kept and applied to the
                            // member price at the end; otherwise the member price is final and the
                            // discount resets to 100.
                            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                            {
                                price = detail.discount;
                                isPreferential = true;
                            }
                            else
                            {
                                price = 100;
                                OldDis = 100;
                            }

                            
                        }
                    }
                    //价格2优惠
                    else if (list.prefetype == 3)
                    {
                        // Same rule as the mprice1 branch, using mprice2.
                        if (product.mprice2 != decimal.Zero && detail.presentflag != (int)CommBusiness.IsOnOrOff.On && (product.sellprice == ssPrice || ssPrice >= product.mprice2 || CommBusiness.systemParam.MemberDisByDiscount == "1"))
                        {
                            ssPrice = product.mprice2;
                            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                            {
                                price = detail.discount;
                                isPreferential = true;
                            }
                            else
                            {
                                price = 100;
                                OldDis = 100;
                            }
                        }
                    }
                    //价格3优惠
                    else if (list.prefetype == 4)
                    {
                        // Same rule as the mprice1 branch, using mprice3.
                        if (product.mprice3 != decimal.Zero && detail.presentflag != (int)CommBusiness.IsOnOrOff.On && (product.sellprice == ssPrice || ssPrice >= product.mprice3 || CommBusiness.systemParam.MemberDisByDiscount == "1"))
                        {
                            ssPrice = product.mprice3;
                            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                            {
                                price = detail.discount;
                                isPreferential = true;
                            }
                            else
                            {
                                price = 100;
                                OldDis = 100;
                            }
                        }
                    }


                }
            }

            //判断当前会员是否存在生日折扣
            if (IsMemberBirthDay2(member) && list.birthdiscount > 0 && list.birthdiscount != 100 && list.birthdiscount < price && product.dscflag == (int)CommBusiness.IsOnOrOff.On)
            {
                // The birthday discount replaces price only if it is a real discount (above 0, not
                // 100), lower than the current candidate, and the product is discountable. Because
                // the member-price branches reset price to 100, any birthday discount below 100
                // qualifies there.
                price = list.birthdiscount;
                isPreferential = true;
            }

            //判断当前是否存在会员日
            if (IsMemberDay() && list.vipdaydiscount > 0 && list.vipdaydiscount != 100 && list.vipdaydiscount < price && product.dscflag == (int)CommBusiness.IsOnOrOff.On)
            {
                // Checked after the birthday discount and also required to beat the current
                // candidate, so when both apply the lower wins; with birthday 90 and member day 85
                // the result is 85.
                price = list.vipdaydiscount;
                isPreferential = true;
            }

            //使用会员折扣
            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
            {
                if (isPreferential)
                {
                    // Discount mode applies the percent to ssPrice, which may already be a member
                    // price, rounding to 3 decimals; for example 9 at 90 gives 8.1.
                    ssPrice = System.Math.Round((ssPrice * price) / 100m, 3);
                    OldDis = price;
                }
            }
            else
            {
                if (isPreferential)
                {
                    // Outside discount mode the percent is applied to the product's standard
                    // sellprice, falling back to the line's sellprice when the product has none.
                    decimal firstPrice = product.sellprice;
                    if (product.sellprice==0 && detail.sellprice!=0)
                    {
                        firstPrice = detail.sellprice;
                    }
                    decimal twoPrice = System.Math.Round(firstPrice * price / 100, 3);

                    //最低的作为会员打折后的价格
                    if (twoPrice < ssPrice)
                    {
                        // The discounted standard price is taken only when cheaper. For example,
                        // with sellprice 10, member price 9 and a discount of 85, the result is
                        // 8.5, so 8.5 and 85 are returned.
                        ssPrice = twoPrice;
                        OldDis = price;
                    }
                }
            }


            return new object[] { ssPrice,OldDis};
        }

        /// <summary>
        /// 判断会员是否为生日会员
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool IsMemberBirthDay2(Models.DtoModels.t_vip_infoDto member)
        {
            if (member == null)
            {
                return false;
            }
            System.DateTime now = DateTime.Now;
            // Dates on or before 1900-01-01, like the default date, are treated as not set.
            System.DateTime MinDate = new DateTime(1900, 1, 1);
            if (member.birthday!= null && member.birthday != default(System.DateTime))
            {
                if (member.birthday != null && member.birthday > MinDate)
                {
                    //判断阳历生日
                    var birthday = member.birthday.Value;
                    // Only month and day are compared, so the birth year is ignored.
                    if(now.Month==birthday.Month && now.Day == birthday.Day)
                    {
                        return true;
                    }
                }
            }

            if(member.birthdaylan!= null && member.birthdaylan != default(System.DateTime))
            {
                if (member.birthdaylan != null && member.birthdaylan > MinDate)
                {
                    //判断农历生日
                    var birthdaylan = member.birthdaylan.Value;
                    // The stored lunar birthday is a DateTime whose Month and Day are read as the
                    // lunar month and day.
                    System.Globalization.ChineseLunisolarCalendar cc = new System.Globalization.ChineseLunisolarCalendar();
                    int lunarMonth = cc.GetMonth(now);
                    // In a year with a leap month, ChineseLunisolarCalendar numbers months 1 to
                    // 13. The leap month and every month after it are shifted down by one, so the
                    // leap month shares the number of the month it follows. For example, with the
                    // leap month at index 5, index 5 becomes 4 and index 6 becomes 5.
                    int leapMonth = cc.GetLeapMonth(cc.GetYear(now));
                    if (leapMonth > 0 && lunarMonth >= leapMonth)
                    {
                        lunarMonth--;
                    }

                    //如果存在农历生日，则用农历和当前日期比较，否则用阳历生日
                    if (lunarMonth == birthdaylan.Month && cc.GetDayOfMonth(now) == birthdaylan.Day)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 当前门店是否存在会员日
        /// </summary>
        /// <returns></returns>
        public bool IsMemberDay()
        {
            //获取当前日期为周几或几号
            System.Int32 nowValue = 0;
            // vipdaytype selects whether member days are weekdays or days of the month; any other
            // value means there is no member day.
            if (CommBusiness.systemParam.vipdaytype == "周几")
            {
                var nowWeek = Convert.ToInt16(System.DateTime.Now.DayOfWeek);
                // DayOfWeek gives Sunday as 0, so it is mapped to 7, numbering Monday through
                // Sunday as 1 through 7.
                nowValue = nowWeek == 0 ? 7 : nowWeek;
            }
            else if (CommBusiness.systemParam.vipdaytype == "几号")
            {
                nowValue = System.DateTime.Now.Day;
            }
            else
            {
                return false;
            }

            // vipdayset is a flag string where a "1" at 1-based position n marks day n; with
            // weekday mode, "0000011" marks Saturday and Sunday. A string too short to reach
            // position n yields false.
            if (CommBusiness.systemParam.vipdayset.Length >= nowValue && CommBusiness.systemParam.vipdayset.Substring(nowValue - 1, 1) == "1")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取会员购买记录单据编号
        /// </summary>
        /// <returns></returns>
        public string GetMemberBillNo()
        {
            // The bill number is "IP", then the machine number, then the current time down to
            // milliseconds.
            return "IP" + CommBusiness.GetMachNo() + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// 查询会员类型列表
        /// </summary>
        /// <returns></returns>
        public List<Models.DtoModels.t_vip_typeDto> QueryVipTypeList()
        {
            List<Models.DBModels.t_vip_type> list = null;
            // With vipflag 1, member types are shared across the whole SPID; otherwise only types
            // of the current store (SID) are listed. Both queries require status 1 and stopflag 1.
            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
            {
                list = SeviceLayer.DbService.DbHelper.DbContext
                      .From<Models.DBModels.t_vip_type>()
                      .Where(n => n.spid == CommBusiness.SPID && n.status == 1 && n.stopflag == 1).Select()
                      .ToList();
            }
            else
            {
                list = SeviceLayer.DbService.DbHelper.DbContext
                     .From<Models.DBModels.t_vip_type>()
                     .Where(n => n.spid == CommBusiness.SPID && n.sid == CommBusiness.SID && n.status == 1 && n.stopflag == 1).Select()
                     .ToList();
            }
            

            if(list != null)
            {
                return DtoMapper.Convert<List<Models.DBModels.t_vip_type>, List<Models.DtoModels.t_vip_typeDto>>(list);
            }
            return null;

        }

        /// <summary>
        /// 获取会员限额（按照金额进行限制）
        /// </summary>
        /// <param name="member"></param>
        /// <param name="billAmt"></param>
        /// <returns></returns>
        public decimal GetVIPSaleLimitAmount(Models.DtoModels.t_vip_infoDto member, decimal billAmt)
        {
            decimal vipPayLimitAmt = 0;
            // A salelimittype of 0 or less means no limit and returns 0. A value of 1 is a fixed
            // amount. Any other value is a percentage of billAmt rounded to 2 decimals, so 200 at
            // 30 gives 60.00.
            if (member.salelimittype <= 0)
            {
                return decimal.Zero;
            }
            else if (member.salelimittype == 1)
            {
                vipPayLimitAmt = member.salelimitamt;
            }
            else
            {
                vipPayLimitAmt = System.Math.Round(billAmt * member.salelimitamt / 100, 2);
            }

            return vipPayLimitAmt;
        }

        /// <summary>
        /// 检查会员的消费限额
        /// </summary>
        /// <param name="member">会员信息</param>
        /// <param name="billAmt">单据净销售额(已消费金额)</param>
        /// <param name="payAmt">单据支付金额(待消费金额)</param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult CheckMemberSaleLimit(Models.DtoModels.t_vip_infoDto member, decimal billAmt, decimal payAmt)
        {
            var retMsg = "";

            //不限额
            if (member.salelimittype == 0)
            {
                return new Models.DtoModels.BusinessResult(true, "");
            }

            //计算可用限额
            var vipCanPayLimitAmt = GetVIPSaleLimitAmount(member,billAmt);
            // A computed limit of 0, for example from a salelimitamt of 0, is treated as
            // unlimited.
            if(vipCanPayLimitAmt == decimal.Zero)//当可用限额为0时，不需要检查。
            {
                return new Models.DtoModels.BusinessResult(true, "");
            }

            // A payment exactly equal to the limit is allowed; only a larger one fails with a
            // message showing the limit to 2 decimals.
            if (payAmt > vipCanPayLimitAmt)
            {
                retMsg = "会员支付额度不能大于" + vipCanPayLimitAmt.ToString("0.00") + "元";
                return new Models.DtoModels.BusinessResult(false, retMsg);
            }
            return new Models.DtoModels.BusinessResult(true, "");
        }

        /// <summary>
        /// 根据会员手机号/身份证/会员卡精确查询会员
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public List<Models.DtoModels.t_vip_infoDto> QueryVIPByCodeAccurately(string code)
        {
            // When exactly one member matches and its cardstatus is not 1, the search is repeated
            // restricted to childflag 1. Those rows are preferred when any are found; otherwise
            // the original single match is returned.
            var listVips = this.QueryVIPByCode<Models.DtoModels.t_vip_infoDto>(code);

            if(listVips!=null && listVips.Count == 1)
            {
                if(listVips[0].cardstatus != 1)
                {
                    var list2 = this.QueryVIPByCode<Models.DtoModels.t_vip_infoDto>(code, 1);
                    if (list2 != null && list2.Count > 0)
                    {
                        return list2;
                    }
                    else
                    {
                        return listVips;
                    }
                }
            }

            return listVips;
        }

        /// <summary>
        /// Returns a predicate on spid (when vipflag is 1) or sid (otherwise) that callers wrap in
        /// parentheses inside the WHERE clause; callers in this class pass the alias "a".
        /// </summary>
        public string GetShareVIPSql(string prefix="")
        {
            string sql = " a ";
            if (!string.IsNullOrWhiteSpace(prefix))
            {
                sql = prefix + ".";
            }

            //如果是集团模式
            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
            {
                return sql+ @" spid="+ CommBusiness.GetSPID().ToString();
            }
            else
            {
                return sql+ @" sid=" + CommBusiness.GetSID().ToString() ;
            }
        }

        private List<T> QueryVIPByCode<T>(string code, int childFlag = 0)
        {
            List<T> list = new List<T>();
            // Single quotes are doubled because the code is spliced into SQL string literals
            // below.
            var safeCode = (code ?? string.Empty).Replace("'", "''");
            // The base query selects active members (status 1) of the configured spid, narrowed by
            // the sharing predicate; each lookup appends one more condition.
            var viewSql = string.Format(@"
select * from s_view_vip a 
where a.spid={0} and status=1 and({1})
", CommBusiness.systemParam.spid.ToString(), GetShareVIPSql("a"));

            // A childFlag of 0 means no childflag filter.
            if(childFlag!= 0)
            {
                viewSql = viewSql + string.Format(@" and childflag={0}",childFlag);
            }
            // Card-code lookup is tried first unless the card reader port is USB.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "USB")
            {
                list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(string.Format(@"
{0} and cardcode='{1}' ", viewSql, safeCode));
            }

            //如果卡号查询不到，则使用手机号查询 
            if (list == null || list.Count() <= 0)
            {
                list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(string.Format(@"
{0} and mobileno='{1}' ", viewSql, safeCode));

                //如果是担保卡号，则使用身份证查询
                if (code.Length == 4)
                {
                    if (list == null || list.Count() <= 0)
                    {
                        list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(string.Format(@"
{0} and cardid='{1}' ", viewSql, safeCode));
                    }
                }

                //如果身份证查询不到，则使用会员卡号查询
                if (list == null || list.Count() <= 0)
                {
                    list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(string.Format(@"
{0} and cardcode='{1}' ", viewSql, safeCode));

                    //如果会员卡号查不到，则使用会员姓名查询
                    if (list == null || list.Count() <= 0)
                    {
                        list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(string.Format(@"
{0} and vipname='{1}' ", viewSql, safeCode));

                        if (list == null || list.Count() <= 0)
                        {
                            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(string.Format(@"
{0} and vipname like '%{1}%' ", viewSql, safeCode));
                        }
                    }
                }
            }
            
            return list;
        }

        /// <summary>
        /// 根据检索会员号，获取会员列表
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public List<Models.DtoModels.t_vip_infoDto> QueryVIPByCode(string code)
        {
            var safeCode = (code ?? string.Empty).Replace("'", "''");
            var listVips=SeviceLayer.DbService.DbHelper.ExecuteList<Models.DtoModels.t_vip_infoDto>(string.Format(@"
select * from s_view_vip a 
where a.spid={0} and status=1 and({1} and (cardcode='{2}' or mobileno='{2}' or cardid='{2}' ) )
", CommBusiness.systemParam.spid.ToString() , GetShareVIPSql("a"), safeCode));
            return listVips;
        }
    }
}
