/*
 * Works out a member's price and discount for one sale line from the member's type, the product's
 * member prices and the shared settings in CommBusiness.systemParam, then lets a lower birthday or
 * member-day rate replace the discount. GetMemberPrice calls QueryVipType, IsMemberBirthDay2 and
 * IsMemberDay, and the sale-limit pair compares the amount paid with a limit derived from the
 * bill. Member lookups build SQL text limited to the current shop id and to the sharing filter
 * from GetShareVIPSql. Lookups fall back from card number to name to phone searches.
 * LocateVipUpdate writes one member record through its own SQLite connection inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Models;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.DbService;
using Dapper;
using System.Collections.ObjectModel;
using ComBusinessLayer.IBaseBusiness;
using System.Windows;
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using System.Windows.Interop;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Keeps no state of its own; every method reads shop, store and setting values from
    /// CommBusiness and data through DbHelper.
    /// </summary>
    public class MemberBusinss : IMemberBusinss
    {
        #region 会员折扣计算
        /// <summary>
        /// Returns fixed anonymous type/name pairs; types 2, 3, 5 and 6 are named by their number
        /// padded to three digits, so type 2 shows as "002".
        /// </summary>
        public ObservableCollection<object> GetOperTypeList()
        {
            return new ObservableCollection<object>() { new { type = (int)0, name = "本店会员" }
                                                      , new { type = (int)1, name = "全部会员" }
                                                      , new { type = (int)2, name = $"{((int)2).ToString().PadLeft(3, '0')}" }
                                                      , new { type = (int)3, name = $"{((int)3).ToString().PadLeft(3, '0')}" }
                                                      , new { type = (int)4, name = "通用卡号" }
                                                      , new { type = (int)5, name = $"{((int)5).ToString().PadLeft(3, '0')}" }
                                                      , new { type = (int)6, name = $"{((int)6).ToString().PadLeft(3, '0')}" }
            };
        }
        /// <summary>
        /// 查询会员类型
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public t_vip_typeDto QueryVipType(string typeid)
        {

            // Only an active type (status 1) of the current shop id is matched; GetMemberPrice
            // treats a null result or an id of 0 as having no usable type.
            t_vip_typeDto t_vip_typedto = DtoMapper.Convert<t_vip_type, t_vip_typeDto>(DbHelper.DbContext.From<t_vip_type>().Where(x => x.spid == CommBusiness.SPID && x.status == 1 && x.typeid == typeid).Single());
            return t_vip_typedto;
        }
        /// <summary>
        /// 计算会员价格
        /// </summary>
        /// <param name="member"></param>
        /// <param name="product"></param>
        /// <param name="detail"></param>
        public object[] GetMemberPrice(t_vip_infoDto member, t_bi_productDto product, t_sale_detail_tmpDto detail)
        {
            // discount is the working rate that later steps lower, while vipdiscount is the rate
            // returned and changes only when a member rate or member price actually takes effect.
            decimal discount = detail.discount; //折扣，初始值为商品表折扣
            decimal price = detail.rrprice; //商品售价
            decimal vipdiscount = detail.discount; //会员折扣
            bool isVipPrice = false;

            // Every missing input returns null instead of an array, so callers must test for null
            // before reading the price and the discount.
            if (member == null || member.id == 0) return null;
            var memberType = QueryVipType(member.typeid); //查询会员类型
            if (memberType == null || memberType.id == 0) return null;
            if (product == null) return null;
            // A type priced by member discount (prefetype 1) applies only to products whose
            // dscflag is 1; other products get null rather than an unchanged price.
            if (memberType.prefetype == 1 && product.dscflag != 1) return null;
            if (detail == null) return null;
            switch (memberType.prefetype)
            {
                case 0: //不优惠
                    break;
                case 1: //按会员优惠方式
                    price = detail.rrprice;
                    if (memberType.discount > 0)
                    {
                        discount = memberType.discount;
                        isVipPrice = true;
                    }
                    break;
                // A zero member price or a gift line (presentflag 1) keeps the current price. If
                // the line price differs from the product's sellprice, is already below the member
                // price and the setting is not "0", the lower line price is kept; e.g. rrprice 8,
                // sellprice 10, mprice1 9 keeps 8. With setting "1" the member price becomes the
                // base, and the line discount is applied to it later (9 at 90 gives 8.1);
                // otherwise both rates reset to 100.
                case 2: //按会员价格1
                    if (product.mprice1 == 0) break;
                    if (detail.presentflag == 1) break;
                    if (product.sellprice != price && price < product.mprice1 && CommBusiness.systemParam.MemberDisByDiscount != "0") break;
                    price = product.mprice1;
                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        discount = detail.discount;
                        isVipPrice = true;
                    }
                    else
                    {
                        discount = 100;
                        vipdiscount = 100;
                    }
                    break;
                // Same rules as the case above, using mprice2.
                case 3: //按会员价格2
                    if (product.mprice2 == 0) break;
                    if (detail.presentflag == 1) break;
                    if (product.sellprice != price && price < product.mprice2 && CommBusiness.systemParam.MemberDisByDiscount != "0") break;
                    price = product.mprice2;
                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        discount = detail.discount;
                        isVipPrice = true;
                    }
                    else
                    {
                        discount = 100;
                        vipdiscount = 100;
                    }
                    break;
                // Same rules again, using mprice3.
                case 4: //按会员价格3
                    if (product.mprice3 == 0) break;
                    if (detail.presentflag == 1) break;
                    if (product.sellprice != price && price < product.mprice3 && CommBusiness.systemParam.MemberDisByDiscount != "0") break;
                    price = product.mprice3;
                    if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                    {
                        discount = detail.discount;
                        isVipPrice = true;
                    }
                    else
                    {
                        discount = 100;
                        vipdiscount = 100;
                    }
                    break;

            }
            //会员生日折扣
            if (IsMemberBirthDay2(member)
             && memberType.birthdiscount > 0
              && memberType.birthdiscount != 100
              && memberType.birthdiscount < discount
              && product.dscflag == 1)
            {
                // The birthday rate replaces the working discount only when it is set, is not 100,
                // is lower than the current rate and the product allows discounts; e.g. a current
                // rate of 95 and a birthdiscount of 88 give 88.
                discount = memberType.birthdiscount;
                isVipPrice = true;
            }
            //会员日折扣
            if (IsMemberDay()
            && memberType.vipdaydiscount > 0
            && memberType.vipdaydiscount != 100
            && memberType.vipdaydiscount < discount
            && product.dscflag == 1)
            {
                // Runs after the birthday step, so the member-day rate wins only when it is lower
                // still than whatever that step left.
                discount = memberType.vipdaydiscount;
                isVipPrice = true;
            }
            // With setting "1", an applied member rate is multiplied onto the price chosen above
            // and rounded to three decimals; e.g. 12.50 at 88 gives 11.000.
            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
            {
                if (isVipPrice)
                {
                    price = Math.Round(price * discount / 100, 3); //保留小数点后3位
                    vipdiscount = discount;
                }
            }
            else //如果按最低价应价格折扣会员，先取会员折扣值算出会员价，再和会员价比较，取小的
            {
                if (isVipPrice)
                {
                    // Otherwise the rate is applied to the line's sellprice and used only when
                    // lower than the current price; e.g. sellprice 10 at 85 gives 8.5, which
                    // replaces a price of 9 but not a price of 8.
                    var vipPrice = Math.Round(detail.sellprice * discount / 100, 3); //获取当前会员优惠价格
                    if (vipPrice < price) //如果会员优惠价比当前销售价低则变更单据价格为优惠价
                    {
                        price = vipPrice;
                        vipdiscount = discount;
                    }
                }
            }
            // Index 0 is the price and index 1 the discount percentage, both boxed decimals that
            // callers must unbox as decimal.
            return new object[] { price, vipdiscount };
        }
        public bool IsMemberBirthDay2(t_vip_infoDto member)
        {
            // True when today's month and day match either the Gregorian birthday or the lunar
            // one; dates not after 1900-01-01 count as unset.
            if (member == null)
                return false;
            DateTime now = DateTime.Now;
            DateTime minDate = new DateTime(1900, 1, 1);

            if (member.birthday != null && member.birthday != default(DateTime) && member.birthday > minDate)
            {
                DateTime bir = (DateTime)member.birthday;
                if (now.Month == bir.Month && now.Day == bir.Day)
                    return true;
            }

            if (member.birthdaylan != null && member.birthdaylan != default(DateTime) && member.birthdaylan > minDate)
            {
                DateTime bir = (DateTime)member.birthdaylan;
                // The month and day stored in birthdaylan are compared directly with today's lunar
                // month and day; in a year with a leap month, months from the leap month on are
                // numbered back by one so they match the ordinary month numbers.
                System.Globalization.ChineseLunisolarCalendar chineseLunisolarCalendar = new System.Globalization.ChineseLunisolarCalendar();
                int lunarMonth = chineseLunisolarCalendar.GetMonth(now);
                int leapMonth = chineseLunisolarCalendar.GetLeapMonth(chineseLunisolarCalendar.GetYear(now));
                if (leapMonth > 0 && lunarMonth >= leapMonth)
                    lunarMonth--;
                if (lunarMonth == bir.Month && chineseLunisolarCalendar.GetDayOfMonth(now) == bir.Day)
                    return true;
            }

            return false;
        }

        public bool IsMemberDay()
        {
            // vipdayset is read as a string of flags, one character per day, where "1" marks a
            // member day.
            int nday = 0;
            switch (CommBusiness.systemParam.vipdaytype)
            {
                case "0":
                    {
                        // DayOfWeek gives Sunday as 0, so it is mapped to 7 and days run Monday 1
                        // to Sunday 7.
                        int c = System.Convert.ToInt16(DateTime.Now.DayOfWeek);
                        nday = c == 0 ? 7 : c;
                        break;
                    }
                case "1":
                    //计算今天是当前月的几号
                    nday = DateTime.Now.Day;
                    break;
                // Any vipdaytype other than "0" (weekday) or "1" (day of month) means no member
                // day.
                default:
                    return false;
            }
            // The flag at position nday - 1 must be "1", and a string shorter than nday gives
            // false; e.g. "0000011" under type "0" marks Saturday and Sunday.
            if (CommBusiness.systemParam.vipdayset.Length >= nday && CommBusiness.systemParam.vipdayset.Substring(nday - 1, 1) == "1")
                return true;
            return false;
        }
        public string GetMemberBillNo()
        {
            // The number is "sc", the machine number, and the time to the second, so two calls on
            // one machine within the same second give the same number.
            string sBillNo = "sc" + CommBusiness.GetMachNo() + DateTime.Now.ToString("yyMMddHHmmss");
            return sBillNo;
        }
        #endregion
        /// <summary>
        /// 查询会员类型列表
        /// </summary>
        /// <returns></returns>
        public List<t_vip_typeDto> QueryVipTypeList()
        {
            List<t_vip_type> t_vip_type_list = null;
            // With vipflag 1 the types of every store in the shop are listed; otherwise only those
            // of the current store SID. Either way status and stopflag must both be 1.
            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
                t_vip_type_list = DbHelper.DbContext.From<t_vip_type>().Where(x => x.spid == CommBusiness.SPID && x.status == 1 && x.stopflag == 1).Select()?.ToList();
            else
                t_vip_type_list = DbHelper.DbContext.From<t_vip_type>().Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.status == 1 && x.stopflag == 1).Select()?.ToList();
            // Returns null rather than an empty list when Select yields null.
            if (t_vip_type_list != null)
                return DtoMapper.Convert<List<t_vip_type>, List<t_vip_typeDto>>(t_vip_type_list);
            else
                return null;
        }
        #region 会员卡消费上限
        /// <summary>
        /// 会员卡消费上限计算 金额或折扣，计算为单位: 保留两位小数
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="billAmt">商品数量*售价(所有金额相加)</param>
        /// <returns></returns>
        public decimal GetVIPSaleLimitAmount(t_vip_infoDto member, decimal billAmt)
        {
            decimal limitAmt = 0;
            // Zero or negative types give 0, which CheckMemberSaleLimit treats as no limit.
            if (member.salelimittype <= 0)
                return 0;
            // Type 1 is a fixed amount; any other positive type is a percentage of billAmt rounded
            // to two decimals, e.g. a bill of 200 at 80 gives 160.00.
            if (member.salelimittype == 1)
                limitAmt = member.salelimitamt;
            else
                limitAmt = Math.Round((billAmt * member.salelimitamt / 100), 2);
            return limitAmt;
        }
        /// <summary>
        /// 会员卡消费上限检查
        /// billAmt:销售金额
        /// payAmt:付款金额
        /// </summary>
        public BusinessResult CheckMemberSaleLimit(t_vip_infoDto member, decimal billAmt, decimal payAmt)
        {
            string tipMsg = "";
            //限制类型（0=不限制;1=金额限制;2=折扣限制）
            if (member.salelimittype == 0)
                return new BusinessResult(true, "");

            decimal limitAmt = GetVIPSaleLimitAmount(member, billAmt);
            // A computed limit of 0 also lets the payment pass, so a fixed limit of 0 or a zero
            // bill is never blocked.
            if (limitAmt == 0)
                return new BusinessResult(true, "");

            // Only a payment strictly above the limit fails; paying exactly the limit passes.
            if (payAmt > limitAmt)
            {
                tipMsg = "付款金额已经超出会员刷卡限制金额(" + limitAmt.ToString() + "元)!不能结账";
                return new BusinessResult(false, tipMsg);
            }
            return new BusinessResult(true, "");
        }
        #endregion
        #region 会员查询

        /// <summary>
        /// 精确查询会员
        /// 如果查询到的会员卡状态为正常,返回
        /// 如果查询到的会员卡状态不为正常（挂失，停用，注销）返回在为通用卡中查询的记录
        /// 通用卡 查询不到,则返回不正常状态的会员查询记录
        /// </summary>
        /// <returns>会员</returns>
        public List<t_vip_infoDto> QueryVIPByCodeAccurately(string code)
        {
            // The first search runs with no card-status filter.
            List<t_vip_infoDto> list_t_vip_info = QueryVIPByCodeForCommon<t_vip_infoDto>(code);

            if (list_t_vip_info != null)
            {
                // Only a single match whose status is not 1 leads to a second search restricted to
                // cardstatus 1; that result is used if it finds anything, otherwise the first.
                // Several matches are returned as they are.
                if (list_t_vip_info.Count == 1 && list_t_vip_info[0].cardstatus != 1)//查询会员状态不为正常,去通用卡查找会员
                {
                    var t1 = QueryVIPByCodeForCommon<t_vip_infoDto>(code, 1);
                    if (t1 != null && t1.Count > 0)
                        return t1;
                    else
                        return list_t_vip_info;
                }
                else
                    return list_t_vip_info;
            }
            else
                return null;
        }
        /// <summary>
        /// Builds a WHERE fragment: with vipflag 1 members are matched by shop id, otherwise by
        /// issuing store id; prefix "a" gives "a.spid = …" or "a.issuesid = …".
        /// </summary>
        public string GetShareVIPSql(string prefix = "")
        {
            string sqlPrefix = "";
            if (!string.IsNullOrWhiteSpace(prefix))
                sqlPrefix = prefix + ".";

            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
                return $"{sqlPrefix}spid = { CommBusiness.GetSPID()}";
            else
                return $"{sqlPrefix}issuesid = {CommBusiness.GetSID()}";
        }
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so the value cannot close the quoted SQL literal it is placed
            // in; null stays null.
            return value?.Replace("'", "''");
        }
        private List<T> QueryVIPByCodeForCommon<T>(string code, int cardStatus = 0)
        {
            List<T> list = new List<T>();
            string safeCode = EscapeSql(code);
            // The base text ends with an open parenthesis; each query appends one condition and
            // the closing one. The join adds typename, left empty when no active type matches.
            string sql = $@"Select a.*, case when ifnull(b.typeid, '') <>'' Then b.typename Else '' End As typename from t_vip_info a left join t_vip_type b on (a.spid = b.spid and a.typeid = b.typeid and b.status = 1)
                                               where a.spid = {CommBusiness.systemParam.spid.ToString()} and { GetShareVIPSql("a")}
                                                    and (";
            // A nonzero cardStatus adds an equality filter ahead of the search condition.
            if (cardStatus != 0)//查询外卡类型
                sql += $"a.cardstatus = {cardStatus} and ";
            // The exact card-id match is tried only when ICReaderPort is not "COM" in any letter
            // case; otherwise the search starts with the partial card match.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "COM")//启用E104
            {
                list = DbHelper.ExecuteList<T>($"{sql} a.cardid = '{safeCode}')");//卡号精确查询
            }
            // Each later search runs only when the previous one found nothing, in this order: card
            // contains the code, name contains it (only for a code of exactly four characters),
            // tel1 equals it, tel2 equals it, tel1 contains it.
            if (list == null || list.Count() <= 0)
            {
                list = DbHelper.ExecuteList<T>($"{sql} a.cardid Like '%{safeCode}%')");//卡号模糊查询
                if (code.Length == 4)
                {
                    if (list == null || list.Count() <= 0) list = DbHelper.ExecuteList<T>($"{sql} a.vipname Like '%{safeCode}%')"); //姓名模糊查询
                }
                if (list == null || list.Count() <= 0)
                {
                    list = DbHelper.ExecuteList<T>($"{sql} a.tel1 = '{safeCode}')");//手机精确查询
                    if (list == null || list.Count() <= 0) list = DbHelper.ExecuteList<T>($"{sql} a.tel2 = '{safeCode}')");
                    if (list == null || list.Count() <= 0) list = DbHelper.ExecuteList<T>($"{sql} a.tel1 Like '%{safeCode}%')"); //手机模糊查询
                }
            }
            // Returns the result of the last query that was run.
            return list;
        }
        /// <summary>
        /// 精确查询会员
        /// 按卡号查
        /// </summary>
        /// <returns>会员</returns>
        public List<t_vip_infoDto> QueryVIPByCode(string code)
        {
            // Exact card-id match with the same shop and sharing filters, and no fallback
            // searches.
            string sql = $@"Select a.*, case when ifnull(b.typeid, '') <>'' Then b.typename Else '' End As typename from t_vip_info a 
                                left join t_vip_type b on (a.spid = b.spid and a.typeid = b.typeid and b.status = 1) where a.spid ={ CommBusiness.systemParam.spid.ToString()}
                and {GetShareVIPSql("a")} and ( a.cardid = '{EscapeSql(code)}')";

            return DbHelper.ExecuteList<t_vip_infoDto>(sql);
        }
        /// <summary>
        /// 按V卡的Id查询会员
        /// </summary>
        /// <param name="vipid">VIP内部卡id</param>
        /// <returns></returns>
        public List<t_vip_infoDto> QueryVIPByVipID(string vipid)
        {
            // Same query as QueryVIPByCode but matched on vipid.
            string sql = $@"Select a.*, case when ifnull(b.typeid, '') <>'' Then b.typename Else '' End As typename from t_vip_info a
                                left join t_vip_type b on(a.spid = b.spid and a.typeid = b.typeid and b.status = 1)
                                where a.spid = {CommBusiness.GetSPID()}
                and {GetShareVIPSql("a")} and ( a.vipid = '{EscapeSql(vipid)}')";

            return DbHelper.ExecuteList<t_vip_infoDto>(sql);
        }
        public t_vip_infoDto QueryVIP(string vipid)
        {
            // Unlike QueryVIPByVipID, this applies no store-sharing filter and does not join the
            // type name.
            t_vip_infoDto t_bi_class = DtoMapper.Convert<t_vip_info, t_vip_infoDto>(DbHelper.DbContext.From<t_vip_info>().Where(x => x.spid == CommBusiness.SPID && x.vipid == vipid).Single());
            return t_bi_class;
        }

        #endregion
        /// <summary>
        /// 定位数据
        /// </summary>
        /// <param name="vipinfo"></param>
        public void LocateVipUpdate(t_vip_infoDto vipinfo)
        {
            var t_vip_info_list = new List<t_vip_info>();
            // A null record does nothing.
            if (vipinfo != null)
            {
                // The record is stamped with the current store as issuing store before it is
                // written, so GetShareVIPSql's store filter will match it here.
                vipinfo.issuesid = CommBusiness.GetSID();
                t_vip_info_list.Add(DtoMapper.Convert<t_vip_infoDto, t_vip_info>(vipinfo));
                // Opens its own SQLite connection from the connection string instead of using
                // DbHelper.DbContext, so the write has its own transaction.
                var builder = new DbContextBuilder()
                {
                    Connection = new System.Data.SQLite.SQLiteConnection(DbHelper.getconStr()),
                    DbContextType = DbContextType.SQLite
                };
                using (var dbContext = new DbContext(builder))
                {
                    try
                    {
                        dbContext.Open();
                        dbContext.BeginTransaction();
                        dbContext.From<t_vip_info>().Replace(t_vip_info_list);
                        dbContext.CommitTransaction();
                    }
                    catch
                    {

                    }
                }
            }
        }
    }
}
