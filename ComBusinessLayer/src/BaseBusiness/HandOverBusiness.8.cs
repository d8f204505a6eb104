/*
 * Creates handover slip records for the logged-in operator and till, and turns one into printable
 * text lines. InitJKD fills a new shift slip with fresh IDs, a flow number and shift times.
 * InitBusinessSummary fills a slip that spans the whole current day and carries no flow IDs.
 * GetJKDPrintInfo joins the header, middle, product and end sections, all sized to one printer
 * line width.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.ClientModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// 初始化交接单
        /// </summary>
        public t_sale_jkdDto InitJKD()
        {
            t_sale_jkdDto model = new t_sale_jkdDto();
            model.sid = CommBusiness.GetSID();
            model.spid = CommBusiness.GetSPID();
            model.flowid = CommBusiness.GetVarcharPrimaryID();
            model.flowno = GetFLowNo();
            model.operid = CommBusiness.GetLoginUserId();
            model.opername = CommBusiness.systemParam.SysUserModel.name;
            // Login time comes from GetOperTime for this operator. Logout is set to one second
            // after the current time.
            model.logintime = GetOperTime(model.operid);
            model.logouttime = CommBusiness.GetNow();
            model.logouttime = model.logouttime.AddSeconds(1);
            model.machno = CommBusiness.GetMachNo();
            model.status = 1;
            model.upflag = 0;
            return model;
        }

        public t_sale_jkdDto InitBusinessSummary()
        {
            // Unlike InitJKD, this leaves flowid, flowno, status and upflag unset.
            t_sale_jkdDto model = new t_sale_jkdDto()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
                operid = CommBusiness.GetLoginUserId(),
                opername = CommBusiness.systemParam.SysUserModel.name,
            };
            DateTime nowTime = DateTime.Now;
            nowTime = nowTime.AddDays(0);
            // Today's date in the long date pattern ("D") gets a fixed time appended and is parsed
            // back, so the range runs from 00:00:00.001 to 23:59:59.000 today.
            model.logintime = DateTime.Parse(nowTime.ToString("D") + " 00:00:00.001");
            nowTime = DateTime.Now;
            nowTime = nowTime.AddDays(0);
            model.logouttime = DateTime.Parse(nowTime.ToString("D") + " 23:59:59.000");
            model.machno = CommBusiness.GetMachNo();
            return model;
        }




        /// <summary>
        /// 获取打印内容
        /// </summary>
        public List<string> GetJKDPrintInfo(t_sale_jkdDto info, List<Models.DtoModels.t_sale_jkd_detailDto> list, List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList, List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList, int itmplinewords = 42)
        {

            // The header is built with type 1, the handover title, and every section gets the same
            // line width.
            List<string> res = new List<string>();
            res.AddRange(GetHeaderPrintInfo(info, 1, itmplinewords));
            res.AddRange(GetMiddlePrintInfo(info, list, itmplinewords));
            res.AddRange(GetProductPrintInfo(prolist, proTypeList, returnProList, presentProList, itmplinewords));
            res.AddRange(GetEndPrintInfo(info, itmplinewords));
            return res;
        }
        public List<string> GetHeaderPrintInfo(t_sale_jkdDto info, int type = 1, int itmplinewords = 42)
        {
            // In two-column rows the left column is maxCount wide and the right one takes the
            // rest, so width 42 gives 22 + 20 and width 32 gives 16 + 16.
            int maxNameCount = itmplinewords;
            int maxCount = 16;
            if (itmplinewords > 32)
            {
                maxCount = 22;
            }
            List<string> orderpinfo = new List<string>();
            string storename = "";
            storename = CommBusiness.systemParam.StoreInfo.name;

            // Types 2 and 3 both print the restaurant-copy title, and any other type prints the
            // handover title, centred over the width minus two.
            if (type == 2)
            {
                orderpinfo.Add(("餐厅联").SubStringByCharCenter(maxNameCount - 2) + "\n");

            }
            else if (type == 3)
            {
                orderpinfo.Add(("餐厅联").SubStringByCharCenter(maxNameCount - 2) + "\n");

            }
            else
            {
                orderpinfo.Add(("交接单").SubStringByCharCenter(maxNameCount - 2) + "\n");

            }

            // Padding an empty string makes a spacer line of width minus two, and the same line
            // closes the block.
            orderpinfo.Add(string.Empty.SubStringByCharRight(maxNameCount - 2) + "\n");

            orderpinfo.Add("门店：" + storename + "\n");
            orderpinfo.Add("机器号：" + info.machno + "\n");
            // A missing login time leaves only the label, because concatenating null adds nothing.
            orderpinfo.Add("上班时间：" + (info.logintime.HasValue ? info.logintime.Value.ToString("yyyy-MM-dd HH:mm:ss") : null) + "\n");
            orderpinfo.Add("下班时间：" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            orderpinfo.Add("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            orderpinfo.Add("操作员：" + info.opername + "\n");
            orderpinfo.Add("\n");
            // Guests, bills and service charge fill the left column, and per-person spend,
            // turnover and rounding fill the right, with two decimals on every amount except
            // service charge.
            orderpinfo.Add(("消费人数："+ info.personnum).SubStringByCharRight(maxCount) + ("人均消费：" + info.perpersonprice.ToString("0.00")).SubStringByCharRight(maxNameCount - maxCount) + "\n");
            orderpinfo.Add(("账单数：" + info.billnum).SubStringByCharRight(maxCount) +  ("营业额：" + info.amt.ToString("0.00")).SubStringByCharRight(maxNameCount - maxCount) + "\n");
            orderpinfo.Add(("服务费：" + info.serviceamt).SubStringByCharRight(maxCount) + ("抹零：" + info.lowamt.ToString("0.00")).SubStringByCharRight(maxNameCount - maxCount) + "\n");
            orderpinfo.Add(string.Empty.SubStringByCharRight(maxNameCount - 2) + "\n");

            return orderpinfo;
        }
    }
}
