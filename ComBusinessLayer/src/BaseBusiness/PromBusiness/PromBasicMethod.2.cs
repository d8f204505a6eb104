using Models;
using Models.DtoModels;
using Models.Enums;
using SeviceLayer.DbService;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Data.Odbc;
using System.Windows.Documents;

namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public class PromBasicMethod
    {
        public int PromBillType;//0：零售；1：开单

        public DateTime CurrentPromTime;//当前促销时间
        public DateTime CurrentPromDate;//当前促销日期
        public int CurrentWeek;//当前周几
        #region 本地促销
        /// <summary>
        /// 本地促销主信息
        /// </summary>
        public List<t_mp_pt_masterDto> PromMasters;
        /// <summary>
        /// 本地促销规则
        /// </summary>
        public List<t_mp_pt_ruleDto> PromRules;
        /// <summary>
        /// 本地促销货品类别
        /// </summary>
        public List<t_mp_pt_product_or_typeDto> PromProductOrTypes;
        /// <summary>
        /// 本地促销有效时间
        /// </summary>
        public List<t_mp_pt_timeDto> PromTimes;
        /// <summary>
        /// 本地促销生效时间
        /// </summary>
        public List<t_mp_pt_nodateDto> PromNoDates;
        #endregion

        //零售或开单明细集合
        public List<t_sale_detail_tmpDto> DetailList;
        //已经符合满足条件、则等待推荐 程序一次性将所有满足条件的都找到
        public List<promotionInfo> OKPromotionList = new List<promotionInfo>();

        #region 存储变量
        /// <summary>
        /// 加载促销数据
        /// </summary>
        public void LoadProm()
        {
            PromMasters = PromBusinessManage.PromMasters;
            PromRules = PromBusinessManage.PromRules;
            PromProductOrTypes = PromBusinessManage.PromProductOrTypes.DeepClone();
            PromTimes = PromBusinessManage.PromTimes;
            PromNoDates = PromBusinessManage.PromNoDates;

            CurrentPromTime = GetPromTime();
            CurrentPromDate = GetPromDate();
            CurrentWeek = GetPromWeekDay();
        }
        /// <summary>
        /// 得到促销时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetPromTime()
        {
            return System.DateTime.Now;
        }
        /// <summary>
        /// 得到促销日期
        /// </summary>
        /// <returns></returns>
        public DateTime GetPromDate()
        {
            DateTime currDate = System.DateTime.Now;
            return new DateTime(currDate.Year, currDate.Month, currDate.Day, 0, 0, 0);
        }
        /// <summary>
        /// 得到促销星期几
        /// </summary>
        /// <returns></returns>
        public int GetPromWeekDay()
        {
            int currWeek = Convert.ToInt16(DateTime.Now.DayOfWeek);
            if (currWeek == 0)
            {
                currWeek = 7;
            }
            return currWeek;
        }
        #endregion

        #region 基础方法  符合促销的条件
        /// <summary>
        /// 是否存在促销
        /// </summary>
        /// <returns></returns>
        public bool HasProm()
        {
            if (PromMasters == null || PromMasters.Count <= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查日期
        /// </summary>
        /// <param name="masterDto"></param>
        /// <returns></returns>
        public bool CheckDate(t_mp_pt_masterDto masterDto)
        {
            //0-所有时间;1-有限日期
            if (masterDto.dateflag == (int)PromDateEnum.All || (masterDto.dateflag == (int)PromDateEnum.Limit && (CurrentPromDate >= masterDto.startdate && CurrentPromDate <= masterDto.enddate)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查有效时间
        /// </summary>
        /// <param name="masterDto"></param>
        /// <returns></returns>
        public bool CheckTime(t_mp_pt_masterDto masterDto)
        {
            if (PromTimes != null && PromTimes.Any(c => c.billid.Equals(masterDto.billid) && (CurrentPromTime >= c.starttime && CurrentPromTime <= c.endtime)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查生效天
        /// </summary>
        /// <param name="masterDto"></param>
        /// <returns></returns>
        public bool CheckWeek(t_mp_pt_masterDto masterDto)
        {
            if (!string.IsNullOrWhiteSpace(masterDto.effectday) && (masterDto.effectday.Substring(CurrentWeek - 1, 1) == StringEnum.GetStringValue(EffectDayEnum.ChoiceDay)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查生效日期
        /// </summary>
        /// <param name="masterDto"></param>
        /// <returns></returns>
        public bool CheckNoDate(t_mp_pt_masterDto masterDto)
        {
            //判断当前日期是否在无效日期内
            if (PromNoDates != null && PromNoDates.Any(c => c.billid.Equals(masterDto.billid) && (CurrentPromDate >= c.startdate && CurrentPromDate <= c.enddate)))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
