/*
 * Works out member prices and finds and saves member records for the checkout. GetMemberPrice
 * loads the member's type through QueryVipType and checks the type's balance rule. It then picks a
 * type percentage or a tier price, and lets IsMemberBirthDay2 and IsMemberDay lower the percentage
 * further before it returns the price and percentage pair. The lookups build SQL text scoped by
 * the store IDs in CommBusiness and by GetShareVIPSql. The exact lookup tries card number, phone,
 * temphone and vipid in turn until one returns rows, and LocateVipUpdate writes one member row
 * back to the local SQLite file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Models;
using SeviceLayer.DbService;
using AutoMapper;
using Models.DtoModels;
using Models.DBModels;
using System.Collections.ObjectModel;
using ComBusinessLayer.IBaseBusiness;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;
using System.Data.SQLite;
using Dapper;

namespace ComBusinessLayer.BaseBusiness
{
    public class MemberBusinss : IMemberBusinss
    {
        /// <summary>
        /// Returns anonymous ID/Name items for binding to a list control; the IDs are fixed here by
        /// position, so any code that switches on the selected ID depends on this order.
        /// </summary>
        public ObservableCollection<object> GetOperTypeList()
        {
            ObservableCollection<object> source = new ObservableCollection<object>
            {
                new { ID = 0, Name = "新增会员" },
                new { ID = 1, Name = "删除当此操作会员" },
                new { ID = 2, Name = "修改会员余额" },
                new { ID = 3, Name = "积分转换成储值" },
                new { ID = 4, Name = "储值充值" },
                new { ID = 5, Name = "储值退款" },
                new { ID = 6, Name = "修改会员积分" }
            };
            return source;
        }
        public t_vip_typeDto QueryVipType(string typeid)
        {
            return (from m in DbHelper.DbContext.From<t_vip_type>()
                    where m.spid == CommBusiness.SPID && m.status == BasicTableColum.StatusInit && m.typeid == typeid
                    select m).Single().
                    Convert<t_vip_type, t_vip_typeDto>();
        }

        //---------------------普通会员,10：计算会员价格----------------------------------------//
        public object[] GetMemberPrice(t_vip_infoDto member, t_bi_productDto product, t_sale_detail_tmpDto detail,
            decimal totalAmt)
        {
            // disCount is the percentage the rules settle on, rrprice the price being worked out
            // and memDis the percentage reported back; all start from the sale line, so a member
            // with no better rule keeps the line's own values. disByDis records whether a
            // percentage still has to be applied to a price at the end.
            decimal disCount = detail.discount;
            decimal rrprice = detail.rrprice;
            decimal memDis = detail.discount;
            bool disByDis = false;
            // Null means no member pricing: every guard below returns it, so callers get either
            // null or the two-item array built at the end.
            if (member == null || member.id == 0)
            {
                return null;
            }
            t_vip_typeDto vipType = QueryVipType(member.typeid);
            if (vipType == null || vipType.id == 0)
            {
                return null;
            }
            if (product == null)
            {
                return null;
            }

            // Types with prefetype 1 price by percentage, so they only apply to products whose
            // dscflag is 1.
            if (vipType.prefetype == 1
                && product.dscflag != 1)
            {
                return null;
            }
            if (detail == null)
            {
                return null;
            }
            // A nonzero vipdiscountflag ties member pricing to the stored balance nowmoney. Flag 3
            // needs a positive balance, flag 2 needs a zero or negative one, and flag 1 needs a
            // balance that covers totalAmt. For example, flag 1 with a balance of 50 and a
            // totalAmt of 80 gives null.
            if (vipType.vipdiscountflag != 0)
            {
                if(vipType.vipdiscountflag==3 && member.nowmoney <= 0)
                {
                    return null;
                }
                if (vipType.vipdiscountflag == 2 && member.nowmoney > 0)
                {
                    return null;
                }
                if (vipType.vipdiscountflag == 1 && member.nowmoney < totalAmt)
                {
                    return null;
                }
            }

            // prefetype picks the rule: 1 takes the type's own percentage, and 2 to 4 move the
            // line to the product's mprice1, mprice2 or mprice3. Any other value leaves the line
            // values for the birthday and member-day checks.
            switch (vipType.prefetype)
            {
                case 1:
                    //会员折扣
                    rrprice = detail.rrprice;
                    // A zero type discount leaves disByDis false, so the line keeps its own price
                    // unless a birthday or member-day percentage is found later.
                    if (vipType.discount > 0)
                    {
                        disCount = vipType.discount;
                        disByDis = true;
                    }
                    break;
                case 2:
                    // The tier price replaces the line price only when it is set and the line is
                    // not a present (presentflag 1). The line must also still show the shelf
                    // price, or already be at or above the tier price, or discount mode must be
                    // on. Outside discount mode, a line already below the tier price is left
                    // alone.
                    if (product.mprice1 != 0 && detail.presentflag != 1
                        && (product.sellprice == rrprice || rrprice >= product.mprice1 || CommBusiness.systemParam.MemberDisByDiscount == "1"))
                    {
                        // Outside discount mode: sellprice 10, line price 10 and mprice1 8 give
                        // rrprice 8, with disCount and memDis set to 100. The tier price then
                        // stands unless a birthday or member-day rate wins later. In discount
                        // mode, a line discount of 95 gives 8 * 95 / 100 = 7.600 at the final
                        // step.
                        rrprice = product.mprice1;
                        if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                        {
                            disCount = detail.discount;
                            disByDis = true;
                        }
                        else
                        {
                            disCount = 100;
                            memDis = 100;
                        }
                    }
                    break;
                case 3:
                    //会员2价
                    if (product.mprice2 != 0
                        && detail.presentflag != 1
                        && (product.sellprice == rrprice
                            || rrprice >= product.mprice2
                            || CommBusiness.systemParam.MemberDisByDiscount == "1"))
                    {
                        rrprice = product.mprice2;
                        if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                        {
                            disCount = detail.discount;
                            disByDis = true;
                        }
                        else
                        {
                            disCount = 100;
                            memDis = 100;
                        }
                    }
                    break;
                case 4:
                    //会员3价
                    if (product.mprice3 != 0
                        && detail.presentflag != 1)
                    {
                        // This is the same entry test as the tiers above, written as the negation
                        // of its opposite: the tier applies unless the line differs from the shelf
                        // price, is below mprice3 and discount mode is off.
                        if (!(product.sellprice != rrprice
                        && rrprice < product.mprice3
                        && CommBusiness.systemParam.MemberDisByDiscount != "1"))
                        {
                            rrprice = product.mprice3;
                            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                            {
                                disCount = detail.discount;
                                disByDis = true;
                            }
                            else
                            {
                                disCount = 100;
                                memDis = 100;
                            }
                        }

                    }
                    break;
            }
            //生日折扣大于0,并且不等于100
            if (IsMemberBirthDay2(member) && vipType.birthdiscount > 0 && vipType.birthdiscount != 100 && vipType.birthdiscount < disCount && product.dscflag == 1)
            {
                disCount = vipType.birthdiscount;
                disByDis = true;
            }
            //会员日
            if (IsMemberDay() && vipType.vipdaydiscount > 0 && vipType.vipdaydiscount != 100 && vipType.vipdaydiscount < disCount && product.dscflag == 1)
            {
                disCount = vipType.vipdaydiscount;
                disByDis = true;
            }
            //根据折扣计算
            if (CommBusiness.systemParam.MemberDisByDiscount == "1")
            {
                if (disByDis)
                {
                    rrprice = Math.Round(rrprice * disCount / 100, 3);
                    memDis = disCount;
                }
            }

            else
            {
                // Outside discount mode the percentage is applied to the line's sellprice, not to
                // the tier price, and used only when the result is lower. With sellprice 20, a
                // tier rrprice of 18 and a birthday rate of 85, 17.000 replaces 18 and memDis
                // becomes 85.
                if (disByDis)
                {
                    decimal discountPrice = Math.Round(detail.sellprice * disCount / 100, 3);
                    if (discountPrice < rrprice)
                    {
                        rrprice = discountPrice;
                        memDis = disCount;
                    }
                }

            }

            // Both values are boxed decimals: index 0 is the member price, rounded to three places
            // where a percentage was applied, and index 1 is the percentage shown for it.
            return new object[] { rrprice, memDis };
        }

        //---------------------普通会员,11：检查会员是否在生日----------------------------------------//
        public bool IsMemberBirthDay2(t_vip_infoDto member)
        {
            if (member == null)
            {
                return false;
            }
            DateTime now = DateTime.Now;
            // Dates on or before 1900-01-01, and default dates, count as not set for both the
            // solar and the lunar birthday.
            DateTime turnDay = new DateTime(1900, 01, 01);
            //公历
            if(member.birthday != null  && member.birthday != default(DateTime) && member.birthday > turnDay)
            {
                if (now.Month == member.birthday.Value.Month && now.Day == member.birthday.Value.Day)
                {
                    return true;
                }
            }
            //农历
            if (member.birthdaylan != null && member.birthdaylan != default(DateTime) && member.birthdaylan > turnDay)
            {
                // birthdaylan holds the lunar month and day in an ordinary DateTime, so today's
                // date is converted to the Chinese lunisolar month and day and compared field by
                // field.
                ChineseLunisolarCalendar chineseLunisolar = new ChineseLunisolarCalendar();
                int lunarMonth = chineseLunisolar.GetMonth(now);
                int leapMonth = chineseLunisolar.GetLeapMonth(chineseLunisolar.GetYear(now));
                if (leapMonth > 0 && lunarMonth >= leapMonth)
                {
                    lunarMonth--;
                }
                if(
                    lunarMonth == member.birthdaylan.Value.Month 
                    && chineseLunisolar.GetDayOfMonth(now) == member.birthdaylan.Value.Day)
                {
                    return true;
                }
            }
            return false;
        }

        //---------------------普通会员,12：检查会员是否在会员日----------------------------------------//
        public bool IsMemberDay()
        {
            // vipdayset is a string of '0' and '1' flags, read one character per position. With
            // vipdaytype "1" the position is the weekday, and with "2" it is the day of the month;
            // any other type means no member day.
            int weekOrDay = 0;
            switch(CommBusiness.systemParam.vipdaytype)
            {
                case "1":
                    weekOrDay = Convert.ToInt16(DateTime.Now.DayOfWeek);
                    // DayOfWeek counts Sunday as 0, so it is moved to 7 to give Monday 1 through
                    // Sunday 7; on a Sunday with vipdayset "0000001", the seventh character is '1'
                    // and the day counts.
                    weekOrDay = weekOrDay == 0 ? 7 : weekOrDay;
                    break;
                case "2":
                    weekOrDay = DateTime.Now.Day;
                    break;
                default:
                    return false;
            }
            // A set shorter than the position needed means no member day, for example a
            // seven-character weekly set on the 15th in day-of-month mode, instead of reading past
            // the end.
            if (CommBusiness.systemParam.vipdayset.Length >= weekOrDay )
            {
                if(CommBusiness.systemParam.vipdayset.Substring(weekOrDay-1, 1) == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //----------------------------20:获取会员订单编号--------------------------//
        public string GetMemberBillNo()
        {
            // A bill number is the letter H, then the machine number from CommBusiness, then the
            // local time to the second.
            return "H" + CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        //---------------------普通会员,18：获取会员类型列表----------------------------------------//

        public List<t_vip_typeDto> QueryVipTypeList()
        {
            List<t_vip_type> dbmodels = null;
            // When the store's vipflag is 1, member types are shared across the whole SPID;
            // otherwise only the current SID's types are listed. Both queries skip inactive and
            // stopped types.
            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
            {
                dbmodels = DbHelper.DbContext.From<t_vip_type>().Where(m => m.spid == CommBusiness.SPID && m.status == BasicTableColum.StatusInit
                && m.stopflag == BasicTableColum.StopFlagNotStop).Select()?.ToList();
            }
            else
            {
                dbmodels = DbHelper.DbContext.From<t_vip_type>().Where(m => m.spid == CommBusiness.SPID
                && m.sid == CommBusiness.SID && m.status == BasicTableColum.StatusInit
                && m.stopflag == BasicTableColum.StopFlagNotStop).Select()?.ToList();
            }
            if (dbmodels != null)
            {
                return dbmodels.Convert<List<t_vip_type>, List<t_vip_typeDto>>();
            }
            // Returns null, not an empty list, when the query yields null.
            return null;
        }
        //----------------------21:查询会员最高消费限额最高消费限额--------------------------//
        /// <summary>
        /// 获取会员最高消费限额---会员最高消费限额
        /// </summary>
        public decimal GetVIPSaleLimitAmount(t_vip_infoDto member, decimal billAmt)
        {
            // A salelimittype of 0 or below means no limit and yields 0. Type 1 reads salelimitamt
            // as a fixed amount, and any other value reads it as a percentage of the bill: billAmt
            // 250 and salelimitamt 40 give 100.00.
            decimal limitAmount = 0;
            if (member.salelimittype <= 0)
            {
                return 0;
            }
            if (member.salelimittype == 1)
            {
                limitAmount = member.salelimitamt;
            }
            else
            {
                limitAmount = Math.Round((billAmt * member.salelimitamt / 100), 2);
            }
            return limitAmount;
        }
        public BusinessResult CheckMemberSaleLimit(t_vip_infoDto member, decimal billAmt, decimal payAmt)
        {
            string limitMessage = "";
            if (member.salelimittype == 0)
            {
                return new BusinessResult(true, "");
            }
            var limitAmount = GetVIPSaleLimitAmount(member, billAmt);
            // A computed limit of 0 is treated as no limit, so a percentage limit on a zero bill
            // never blocks payment.
            if (limitAmount == 0)
            {
                return new BusinessResult(true, "");
            }
            // Only payment above the limit fails: with a limit of 100.00, paying 100 passes, while
            // paying 120 returns false with the limit shown to two decimals in the message.
            if (payAmt > limitAmount)
            {
                limitMessage = "最高消费消费金额不能大于" + limitAmount.ToString("F2") + "元,请修改!";
                return new BusinessResult(false, limitMessage);
            }
            return new BusinessResult(true, "");
        }
        //----------------------16：根据手机和会员卡查找会员--------------------------//
        public List<t_vip_infoDto> QueryVIPByCodeAccurately(string code)
        {
            //先进行精确查询
            List<t_vip_infoDto> vip_infoDto = QueryVIPByPageAndInPage<t_vip_infoDto>(code, 0);
            // If the first, unfiltered search finds exactly one member whose cardstatus is not 1,
            // the search is rerun for cardstatus 1 only, and those rows win if there are any.
            // Otherwise, and whenever zero or several members matched, the first result is
            // returned as it is.
            if (vip_infoDto != null && vip_infoDto.Count == 1 && vip_infoDto[0].cardstatus != 1)
            {
                List<t_vip_infoDto> vips = QueryVIPByPageAndInPage<t_vip_infoDto>(code, 1);
                if (vips != null && vips.Count > 0)
                {
                    return vips;
                }
                else
                {
                    return vip_infoDto;
                }
            }
            else
            {
                return vip_infoDto;
            }
        }

        /// <summary>
        /// 返回会员查询固定字段
        /// </summary>
        public string GetShareVIPSql(string prefix = "")
        {
            // Builds the vipflag condition that scopes members: rows are compared with the SPID
            // when the store's vipflag is 1, otherwise with the SID. The optional prefix qualifies
            // the vipflag column for a joined alias.
            string spidSql = "isnull(vipflag,1) ";
            if (!string.IsNullOrWhiteSpace(prefix))
            {
                spidSql = "isnull(" + prefix + ".vipflag,1) ";
            }
            if (CommBusiness.systemParam.StoreInfo.vipflag == 1)
            {
                return spidSql + " = " + CommBusiness.GetSPID().ToString();
            }
            else
            {
                return spidSql + " = " + CommBusiness.GetSID().ToString();
            }
        }
        /// <summary>
        /// 会员查询一个方法
        /// </summary>
        private List<T> QueryVIPByPageAndInPage<T>(string code, int cardstatus = 0)
        {
            // A cardstatus of 0 means no card status filter; any other value is added to the
            // shared query.
            List<T> vip_infoDto = new List<T>();
            // Single quotes are doubled because the code is placed into the SQL text by string
            // formatting.
            string safeCode = code?.Replace("'", "''");
            string strSql = $"select vip.*,vt.prefetype,vt.discount from {BasicTableColum.Table_VIP_INFO} vip " +
                $"left join t_vip_type vt on vip.typeid = vt.typeid and vt.status = 1 " +
                $"where vip.spid = {CommBusiness.systemParam.spid.ToString()} and vip.status = 1 " +
                $"and {GetShareVIPSql("vip")}";
            if (cardstatus != 0)
            {
                strSql += $" and vip.cardstatus = {cardstatus}";
            }
            // The binary card-number match is tried only when the IC reader port is not USB;
            // ToUpper makes that comparison case-insensitive.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "USB")
            {
                vip_infoDto = DbHelper.ExecuteList<T>(string.Format(strSql + " and binary vip.vipcardno = '{0}' ", safeCode));
            }
            // Each later search runs only if every earlier one came back empty. The order is card
            // number, card-number suffix for four-character codes, phone, temphone, then vipid,
            // and the first non-empty result is returned.
            if ((vip_infoDto == null || vip_infoDto.Count() <= 0))
            {
                vip_infoDto = DbHelper.ExecuteList<T>(string.Format(strSql + " and vip.vipcardno = '{0}' ", safeCode));
                // A four-character code also matches the end of a card number, for example 1234
                // finds card 88001234, so this step can return several members.
                if (code.Length == 4)
                {
                    if (vip_infoDto == null || vip_infoDto.Count() <= 0)
                    {
                        vip_infoDto = DbHelper.ExecuteList<T>(string.Format(strSql + " and binary vip.vipcardno like '%{0}' ", safeCode));
                    }
                }
                if (vip_infoDto == null || vip_infoDto.Count() <= 0)
                {
                    vip_infoDto = DbHelper.ExecuteList<T>(string.Format(strSql + " and vip.phone = '{0}' ", safeCode));
                    if (vip_infoDto == null || vip_infoDto.Count() <= 0)
                    {
                        vip_infoDto = DbHelper.ExecuteList<T>(string.Format(strSql + " and vip.temphone = '{0}' ", safeCode));
                        if (vip_infoDto == null || vip_infoDto.Count() <= 0)
                        {
                            vip_infoDto = DbHelper.ExecuteList<T>(string.Format(strSql + " and vip.vipid = '{0}' ", safeCode));
                        }
                    }
                }
            }

            return vip_infoDto;
        }

        //---------------------普通会员,22：通过卡号或手机号模糊查询会员信息-----------//
        public List<t_vip_infoDto> QueryVIPByCode(string code)
        {
            // Searches for the code as a substring of the card number, phone and temphone, so a
            // short code such as 12 can match many members; it uses the same join and store scope
            // as the exact lookup.
            string safeCode = code?.Replace("'", "''");
            string strSql = $"select vip.*,vt.prefetype,vt.discount from {BasicTableColum.Table_VIP_INFO} vip " +
                $"left join t_vip_type vt on vip.typeid = vt.typeid and vt.status = 1 " +
                $"where vip.spid = {CommBusiness.systemParam.spid.ToString()} and vip.status = 1 " +
                $"and {GetShareVIPSql("vip")}" +
                $" and (vip.vipcardno like '%{safeCode}%' or vip.phone like '%{safeCode}%' or vip.temphone like '%{safeCode}%')";
            return DbHelper.ExecuteList<t_vip_infoDto>(strSql);
        }

        //---------------------普通会员,23：通过主键查询会员信息-----------//
        public List<t_vip_infoDto> QueryVIPByVipID(string vipid)
        {
            // Looks up by vipid through SQL, so the result carries the type's prefetype and
            // discount from the join, unlike QueryVIP.
            string safeVipid = vipid?.Replace("'", "''");
            string strSql = $"select vip.*,vt.prefetype,vt.discount from {BasicTableColum.Table_VIP_INFO} vip " +
                $"left join t_vip_type vt on vip.typeid = vt.typeid and vt.status = 1 " +
                $"where vip.spid = {CommBusiness.GetSPID()} and vip.status = 1 " +
                $"and {GetShareVIPSql("vip")}" +
                $" and vip.vipid = '{safeVipid}'";
            return DbHelper.ExecuteList<t_vip_infoDto>(strSql);
        }

        //---------------------普通会员,20：通过vipid获取会员信息-----------//
        public t_vip_infoDto QueryVIP(string vipid)
        {
            // Queries the table model directly, with no status filter and without the type join.
            return (from m in DbHelper.DbContext.From<t_vip_info>()
                    where m.spid == CommBusiness.SPID && m.vipid == vipid
                    select m).Single().Convert<t_vip_info, t_vip_infoDto>();
        }
        //------------------------普通会员,21:会员注销后，更新会员信息------------------//
        /// <summary>
        /// 会员注销后，更新会员信息
        /// </summary>
        public void LocateVipUpdate(t_vip_infoDto vipinfo)
        {
            List<t_vip_info> vipList = new List<t_vip_info>();
            if (vipinfo != null)
            {
                // Stamps the member with the current SID before saving.
                vipinfo.issuesid = CommBusiness.GetSID();
                vipList.Add(vipinfo.Convert<t_vip_infoDto, t_vip_info>());
                // Opens its own SQLite connection from the local connection string instead of
                // using DbHelper.DbContext; Replace then writes the whole row inside one
                // transaction.
                DbContextBuilder local = new DbContextBuilder
                {
                    Connection = new SQLiteConnection(DbHelper.getconStr()),
                    DbContextType = DbContextType.SQLite
                };
                using (DbContext dbContext = new DbContext(local))
                {
                    try
                    {
                        dbContext.Open();
                        dbContext.BeginTransaction();
                        dbContext.From<t_vip_info>().Replace(vipList);
                        dbContext.CommitTransaction();
                    }
                    catch
                    {

                    }
                }
            }
        }

        public ObservableCollection<object> GetVipSettleOperTypeList()
        {
            // These labels also appear in GetOperTypeList but are numbered from 0 here, so IDs
            // from the two lists cannot be mixed.
            ObservableCollection<object> source = new ObservableCollection<object>
            {
                new { ID = 0, Name = "储值充值" },
                new { ID = 1, Name = "储值退款" },
                new { ID = 2, Name = "修改会员积分" },
            };
            return source;
        }
    }
}
