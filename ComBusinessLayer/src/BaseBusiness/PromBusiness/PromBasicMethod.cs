/*
 * Holds one promotion run's working state: the promotion tables taken from the static cache in
 * PromBusinessManage, the current time, date and weekday, the sale lines and the member.
 * Subclasses set PromBillType and Member, call LoadProm, then use the Check methods to filter
 * PromMasters; a master applies when the date, time, weekday and member checks pass and the
 * excluded-date check fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.DtoModels;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromBasicMethod
    {
        public int PromBillType = 0;
        public DateTime CurrentPromTime;
        public DateTime CurrentPromDate;
        public int CurrentWeek;
        public List<t_mp_pt_masterDto> PromMasters;
        public List<t_mp_pt_ruleDto> PromRules;
        public List<t_mp_pt_product_or_typeDto> PromProductOrTypes;
        public List<t_mp_pt_timeDto> PromTimes;
        public List<t_mp_pt_nodateDto> PromNoDates;
        public List<t_mp_pt_vip_typeDto> PromVipTypes;
        public List<t_sale_detail_tmpDto> DetailList;
        public t_vip_infoDto Member;
        public bool HasMember;

        /// <summary>
        /// Member must be set before this runs, because HasMember is taken from it here. Only the
        /// product list goes through DeepClone; the other lists are the same objects as the static
        /// fields, so LoadPromotion must already have filled them.
        /// </summary>
        public void LoadProm()
        {
            PromMasters = PromBusinessManage.PromMasters;
            PromRules = PromBusinessManage.PromRules;
            PromProductOrTypes = PromBusinessManage.PromProductOrTypes.DeepClone();
            PromTimes = PromBusinessManage.PromTimes;
            PromNoDates = PromBusinessManage.PromNoDates;
            PromVipTypes = PromBusinessManage.PromVipTypes;
            CurrentPromTime = GetPromTime();
            CurrentPromDate = GetPromDate();
            CurrentWeek = GetPromWeekDay();
            HasMember = Member != null;
        }

        public DateTime GetPromTime()
        {
            return DateTime.Now;
        }

        public DateTime GetPromDate()
        {
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        }

        /// <summary>
        /// Maps DayOfWeek to 1–7 with Monday as 1, moving Sunday from 0 to 7, so CheckWeek can use
        /// it as a 1-based position in effectday.
        /// </summary>
        public int GetPromWeekDay()
        {
            int week = Convert.ToInt16(DateTime.Now.DayOfWeek);
            if (week == 0)
            {
                week = 7;
            }
            return week;
        }

        public bool HasProm()
        {
            if (PromMasters?.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// dateflag 0 means no date limit; dateflag 1 needs today's midnight within
        /// startdate..enddate inclusive; any other value fails.
        /// </summary>
        public bool CheckDate(t_mp_pt_masterDto masterDto)
        {
            if (masterDto.dateflag == 0 || (masterDto.dateflag == 1 && CurrentPromDate >= masterDto.startdate && CurrentPromDate <= masterDto.enddate))
            {
                return true;
            }
            return false;
        }

        public bool CheckTime(t_mp_pt_masterDto masterDto)
        {
            if (PromTimes != null && PromTimes.Any(c => c.billid.Equals(masterDto.billid) && CurrentPromTime >= c.starttime && CurrentPromTime <= c.endtime))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// effectday holds one character per weekday: on Wednesday (3) the character at index 2
        /// must be "1". An empty or blank effectday fails.
        /// </summary>
        public bool CheckWeek(t_mp_pt_masterDto masterDto)
        {
            if (!string.IsNullOrWhiteSpace(masterDto.effectday) && masterDto.effectday.Substring(CurrentWeek - 1, 1) == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when today falls inside an excluded range for this bill, so callers negate
        /// the result.
        /// </summary>
        public bool CheckNoDate(t_mp_pt_masterDto masterDto)
        {
            if (PromNoDates != null && PromNoDates.Any(c => c.billid.Equals(masterDto.billid) && CurrentPromDate >= c.startdate && CurrentPromDate <= c.enddate))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// vipflag 0 or 1 always passes; 2 passes only without a member; 3 passes only for a member
        /// whose typeid is listed for this bill in PromVipTypes.
        /// </summary>
        public bool CheckVipFlag(t_mp_pt_masterDto masterDto)
        {
            if (masterDto.vipflag == 1 || masterDto.vipflag == 0 || (masterDto.vipflag == 2 && !HasMember) || (masterDto.vipflag == 3 && HasMember && PromVipTypes.Any(c => c.billid.Equals(masterDto.billid) && c.typeid.Equals(Member.typeid))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filled by subclass GetPromotion methods with each master that matched.
        /// </summary>
        public List<promotionInfo> OKPromotionList = new List<promotionInfo>();
    }
}
