/*
 * Builds the shift-handover record and the whole-day or period summary record, and lays out the
 * header lines of the printed handover report. InitJKD stamps the current store, terminal and
 * login user, a new primary id and a flow number, with the shift running from the value
 * GetLastJKDateTime gives for this operator to one second past now. InitBusinessSummary fills the
 * same record type, but takes its time window from the shared query settings and falls back to
 * today. GetJKDPrintInfo joins the header, middle, product and end sections, in that order, into
 * one list of print lines, each sized to the itmplinewords line width.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using Models;
using ComBusinessLayer.IBaseBusiness;

using AutoMapper;
using Models.Common;
using Models.DtoModels;
using Models.ClientModels;

using SeviceLayer;



namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 交班处理相关.
    /// </summary>
    public partial class HandOverBusiness : IHandOverBusiness
    {
        #region 初始化交班信息.

        /// <summary>
        /// 初始化交班信息.
        /// </summary>
        /// <returns></returns>
        public t_sale_jkdDto InitJKD()
        {
            t_sale_jkdDto obj = new t_sale_jkdDto();
            #region *** 赋值需要用到的值 ***
            obj.sid = CommBusiness.GetSID();
            obj.spid = CommBusiness.GetSPID(); ;
            obj.flowid = CommBusiness.GetVarcharPrimaryID();
            obj.flowno = GetFLowNo();
            obj.operid = CommBusiness.GetLoginUserId();
            obj.opername = CommBusiness.systemParam.SysUserModel.name;
            // The shift start comes from GetLastJKDateTime for the operator id set just above, so
            // operid must be assigned before this line.
            obj.logintime = GetLastJKDateTime(obj.operid);
            // The end time is one second past the current time from GetNow, the same offset the
            // header uses for its print time.
            obj.logouttime = CommBusiness.GetNow().AddSeconds(1);
            obj.machno = CommBusiness.GetMachNo();
            obj.status = 1;
            obj.upflag = 0;
            #endregion

            // Writes the flow number, both times, the terminal and the operator to the log file,
            // so each handover can be matched against its printed report.
            Log4NetService.NotesToFile(string.Format("交班流水号：{0}，上次交班时间：{1}，本次交班时间：{2}，终端号：{3}，操作员：{4}",
                obj.flowno, obj.logintime, obj.logouttime, obj.machno, obj.operid));

            return obj;
        }

        /// <summary>
        /// 初始化营业汇总信息.
        /// </summary>
        /// <returns></returns>
        public t_sale_jkdDto InitBusinessSummary()
        {
            t_sale_jkdDto obj = new t_sale_jkdDto();
            #region *** 赋值需要用到的值 ***
            obj.sid = CommBusiness.GetSID();
            obj.spid = CommBusiness.GetSPID(); ;
            obj.operid = CommBusiness.GetLoginUserId();
            obj.opername = CommBusiness.systemParam.SysUserModel.name;
            // The custom window applies only when queryflag is 1 and both querystarttime and
            // queryendtime are set. Every other case covers today from 00:00:00 to 23:59:59. For
            // example, with queryflag 1, a start time set and no end time, the start is ignored
            // and the record covers the whole of today.
            if (CommonParameter.queryflag == 1)
            {
                if (CommonParameter.querystarttime != null)
                {
                    if (CommonParameter.queryendtime != null)
                    {
                        obj.logintime = CommonParameter.querystarttime.Value;
                        obj.logouttime = CommonParameter.queryendtime.Value;
                    }
                    else
                    {
                        // Midnight and the last second of today are made by formatting the date as
                        // text and parsing it back, using the machine clock DateTime.Now.
                        obj.logintime = DateTime.Parse(DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " 00:00:00");
                        obj.logouttime = DateTime.Parse(DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " 23:59:59");
                    }
                }
                else
                {
                    obj.logintime = DateTime.Parse(DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " 00:00:00");
                    obj.logouttime = DateTime.Parse(DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " 23:59:59");
                }
            }
            else
            {
                obj.logintime = DateTime.Parse(DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " 00:00:00");
                obj.logouttime = DateTime.Parse(DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " 23:59:59");
            }            
            obj.machno = CommBusiness.GetMachNo();
            #endregion

            return obj;
        }

        #endregion

        #region 获取交班打印信息.

        /// <summary>
        /// 获取交班打印信息.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <param name="prolist"></param>
        /// <param name="proTypeList"></param>
        /// <param name="returnProList"></param>
        /// <param name="presentProList"></param>
        /// <param name="itmplinewords"></param>
        /// <returns></returns>
        public List<string> GetJKDPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList,
            List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList,
            int itmplinewords = 42)
        {
            // The sections are appended in print order, so reordering these calls reorders the
            // paper report.
            List<string> content = new List<string>();

            content.AddRange(GetHeaderPrintInfo(info, 1, itmplinewords));
            content.AddRange(GetMiddlePrintInfo(info, list, itmplinewords));
            content.AddRange(GetProductPrintInfo(prolist, proTypeList, returnProList, presentProList, itmplinewords));
            content.AddRange(GetEndPrintInfo(info, itmplinewords));

            return content;
        }

        /// <summary>
        /// 获得交班打印头部信息.
        /// type 1:交班打印 2:全天汇总打印 3:时间段汇总打印
        /// </summary>
        /// <param name="info"></param>
        /// <param name="type"></param>
        /// <param name="itmplinewords"></param>
        /// <returns></returns>
        public List<string> GetHeaderPrintInfo(t_sale_jkdDto info, int type = 1, int itmplinewords = 42)
        {
            // Each statistics row has two columns. The left column is value_words wide, and the
            // right column takes the rest of line_words. At the default width of 42 this gives 22
            // and 20; at a width of 32 it gives 16 and 16.
            int line_words = itmplinewords;
            int value_words = 16;
            if (itmplinewords > 32)
            {
                value_words = 22;
            }
            #region *** 声明使用变量 ***
            List<string> content = new List<string>();
            string name = "";
            #endregion

            name = CommBusiness.systemParam.StoreInfo.name;
            // Type 2 prints the daily title and type 3 the period title. Any other value,
            // including 1, prints the handover title.
            if (type == 2)
            {
                // The title is centred over line_words - 2 characters, the same width used by the
                // two separator lines.
                content.Add(StringExtensions.SubStringByCharCenter("每日营业汇总", line_words - 2, " ", 1) + "\n");
            }
            else if (type == 3)
            {
                content.Add(StringExtensions.SubStringByCharCenter("时间段营业汇总", line_words - 2, " ", 1) + "\n");
            }
            else
            {
                content.Add(StringExtensions.SubStringByCharCenter("交班报表", line_words - 2, " ", 1) + "\n");
            }            
            content.Add(StringExtensions.SubStringByCharRight(string.Empty, line_words - 2, "=") + "\n");
            content.Add("门店名称" + name + "\n");
            content.Add("终  端  号" + info.machno + "\n");
            // logintime is read with ?., so a missing start time prints only the label, followed
            // by the line break.
            content.Add("开始时间" + (info.logintime)?.ToString("yyyy年MM月dd日 HH:mm:ss") + "\n");
            content.Add("结束时间" + info.logouttime.ToString("yyyy年MM月dd日 HH:mm:ss") + "\n");
            content.Add("打印时间" + (CommBusiness.GetNow().AddSeconds(1)).ToString("yyyy年MM月dd日 HH:mm:ss") + "\n");
            content.Add("营 业 员" + info.opername + "\n");
            content.Add("\n");
            // Each row pads the label and value to its column width with spaces. Person and bill
            // counts print as they are, and the per-person spend is rounded to a whole number by
            // "f0".
            content.Add(StringExtensions.SubStringByCharRight("人数统计" + info.personnum.ToString(),
                value_words, " ") + StringExtensions.SubStringByCharRight(
                    "人均消费" + info.perpersonprice.ToString("f0"), line_words - value_words, " ") + "\n");
            content.Add(StringExtensions.SubStringByCharRight("账单统计" + info.billnum.ToString(),
                value_words, " ") + StringExtensions.SubStringByCharRight(
                    "点菜单金额" + info.amt.ToString("f0"), line_words - value_words, " ") + "\n");
            // The left-column amounts on this row and the next use default number formatting,
            // while the right-column amounts are rounded by "f0".
            content.Add(StringExtensions.SubStringByCharRight("赠送菜金额" + info.presentamt.ToString(),
                value_words, " ") + StringExtensions.SubStringByCharRight(
                    "打折菜金额" + info.discountamt.ToString("f0"), line_words - value_words, " ") + "\n");
            content.Add(StringExtensions.SubStringByCharRight("服务费金额" + info.serviceamt.ToString(),
                value_words, " ") + StringExtensions.SubStringByCharRight(
                    "低消金额" + info.lowamt.ToString("f0"), line_words - value_words, " ") + "\n");
            // A dashed rule closes the header, before the caller appends the middle section.
            content.Add(StringExtensions.SubStringByCharRight(string.Empty, line_words - 2, "—") + "\n");
            return content;
        }
        #endregion
    }
}
