/*
 * Builds, prints and stores shift handover records for a till. InitJKD and InitBusinessSummary set
 * up the header dto and its time window. The GetJKD…DataList queries read payment, card-sale and
 * product rows for that operator and window, and the Get…PrintInfo methods turn the results into
 * text lines for a 42-character receipt. Every query takes its parameters from GetJKDParam, so the
 * dto's spid, sid, operid and formatted login and logout times decide what each section covers.
 * SaveHandOver writes the header and its details in one SQLite transaction; GetUpLoadHandOver and
 * UpdateHandOverUpflag then find and mark records whose upflag is still 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using Models.ClientModels;
using System.Data.SQLite;
using System.Data;
using SeviceLayer.DbService;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using System.Diagnostics;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields, so every call reads its current state from CommBusiness and the database.
    /// </summary>
    public class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// Creates the header for a new handover. The window starts where this operator's latest
        /// active handover ended (see GetLogouttime) and ends one second after now. The flow number
        /// comes from the count of handovers saved today.
        /// </summary>
        public t_sale_jkdDto InitJKD()
        {
            t_sale_jkdDto jkdDto = new t_sale_jkdDto();
            jkdDto.sid = CommBusiness.GetSID();
            jkdDto.spid = CommBusiness.GetSPID();
            jkdDto.flowid = CommBusiness.GetVarcharPrimaryID();
            jkdDto.flowno = GetFLowNo();
            jkdDto.operid = CommBusiness.GetLoginUserId();
            jkdDto.opername = CommBusiness.systemParam.SysUserModel.name;
            jkdDto.logintime = GetLogouttime(jkdDto.operid);
            jkdDto.logouttime = CommBusiness.GetNow().AddSeconds(1);
            jkdDto.machno = CommBusiness.GetMachNo();
            // status 1 is the value that GetLogouttime and GetSaleJKDList filter on, and upflag 0
            // makes the record show up in GetUpLoadHandOver until UpdateHandOverUpflag sets it to
            // 1.
            jkdDto.status = 1;
            jkdDto.upflag = 0;
            return jkdDto;
        }

        /// <summary>
        /// Builds a header covering the whole current day, from 00:00:00 to 23:59:59 local time;
        /// unlike InitJKD it leaves flowid, flowno, status and upflag at their defaults.
        /// </summary>
        public t_sale_jkdDto InitBusinessSummary()
        {
            t_sale_jkdDto jkdDto = new t_sale_jkdDto()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),

                operid = CommBusiness.GetLoginUserId(),
                opername = CommBusiness.systemParam.SysUserModel.name,
            };
            DateTime dt = DateTime.Now;
            dt = dt.AddDays(0);

            // Formatting to a date string and parsing it back drops the time of day, e.g. a call
            // at 15:42 yields 00:00:00 of the same day.
            jkdDto.logintime = DateTime.Parse(dt.ToString("yyyy-MM-dd") + " 00:00:00");

            dt = DateTime.Now;
            dt = dt.AddDays(0);
            jkdDto.logouttime = DateTime.Parse(dt.ToString("yyyy-MM-dd") + " 23:59:59");
            jkdDto.machno = CommBusiness.GetMachNo();
            return jkdDto;
        }

        /// <summary>
        /// Assembles the full handover printout in a fixed order: header with title type 1, payment
        /// sections, product sections, then the trailer.
        /// </summary>
        public List<string> GetJKDPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList,
            List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList)
        {
            List<string> printList = new List<string>();
            printList.AddRange(GetHeaderPrintInfo(info, 1));
            printList.AddRange(GetMiddlePrintInfo(info, list));
            printList.AddRange(GetProductPrintInfo(prolist,
                proTypeList,
                returnProList,
                presentProList));
            printList.AddRange(GetEndPrintInfo(info));
            return printList;
        }


        /// <summary>
        /// type only selects the title line: 2 gives the handover reprint title, 3 the business
        /// summary reprint title, and any other value, including the default 1, the plain handover
        /// title; the rest of the header is the same for every type.
        /// </summary>
        public List<string> GetHeaderPrintInfo(t_sale_jkdDto info, int type = 1)
        {
            // Title and separator lines are built with printWidth - 2, i.e. 40.
            int printWidth = 42;
            List<string> printList = new List<string>();
            string storename = "";
            storename = CommBusiness.systemParam.StoreInfo.name;
            if (type == 2)
            {
                printList.Add("交款单(重打印)".SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
            }
            else if (type == 3)
            {
                printList.Add("营业小结(重打印)".SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
            }
            else
            {
                printList.Add("交款单".SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
            }

            // An empty string passed to the padding helper forms a separator line; the same call
            // marks section breaks throughout this class.
            printList.Add(string.Empty.SubStringByCharRight(printWidth - 2, " ") + "\n");



            printList.Add("收银机：" + storename + "\n");
            printList.Add("单机号：" + info.machno + "\n");
            // logintime is nullable, so a missing value prints the label with nothing after it,
            // while logouttime is a plain DateTime and always prints.
            printList.Add("上班时间：" + info.logintime?.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            printList.Add("下班时间：" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            printList.Add("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
            printList.Add("记录收银员：" + info.opername + "\n");
            printList.Add("\n");
            // personnum, perpersonprice, billnum and amt are read straight from the dto, so they
            // must be filled before printing or they print their default values.
            printList.Add("当班人数：" + info.personnum.ToString() + "*人均价：" + info.perpersonprice.ToString("N2") + "\n");
            printList.Add("当班票数：" + info.billnum.ToString() + "    合计金额：" + info.amt.ToString("N2") + "\n");
            printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
            return printList;
        }

        /// <summary>
        /// Prints payment sections from the detail rows: itype 1 sales per payment way, each of
        /// itypes 2 to 8 under its own heading, itype 10 card sales, then a total per paywayid and
        /// the closing amounts from info. An empty list returns no lines at all, not even the
        /// closing totals.
        /// </summary>
        public List<string> GetMiddlePrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list)
        {
            List<string> printList = new List<string>();
            if (list.Count <= 0)
            {
                return printList;
            }
            int printWidth = 42;

            List<t_sale_jkd_detailDto> blist = list.FindAll(c => c.itype == 1);


            if (blist.Count > 0)
            {
                foreach (var item in blist)
                {
                    // Rows with no bills and no returned bills are skipped, heading included;
                    // billnum and rebillnum each print their own count and amount line only when
                    // positive.
                    if (item.billnum + item.rebillnum > 0)
                    {
                        printList.Add(item.payway + "\n");
                        if (item.billnum > 0)
                        {
                            printList.Add(string.Format("{0,-10} 票 合计：{1,-10:N2}", item.billnum,
                            item.saleamt.ToString("N2")));
                        }
                        if (item.rebillnum > 0)
                        {
                            printList.Add(string.Format("{0,-10} 票 合计：{1,-10:N2}", item.rebillnum,
                         item.resaleamt.ToString("N2")));
                        }
                    }
                }

                printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
                // The section total comes from info.saleamt, while the two lines below sum the
                // itype 1 rows themselves.
                printList.Add("合计：         " + info.saleamt.ToString("N2") + "\n");

                printList.Add(string.Format("票数：{0}      金额：{1}",
                    blist.Sum(c => c.billnum),
                    blist.Sum(c => c.saleamt).ToString("N2")));
                printList.Add(string.Format("退票数：{0}    退货金额：{1}",
                    blist.Sum(c => c.rebillnum),
                    blist.Sum(c => c.resaleamt).ToString("N2")));
                printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
            }

            // Each itype from 2 to 8 gets its own block in this fixed order, printed only when at
            // least one of its rows has a nonzero saleamt + givemoney.
            int[] itypeArr = new int[] { 2, 3, 4, 5, 6, 7, 8 };
            for (int i = 0; i < itypeArr.Length; i++)
            {
                int itype = itypeArr[i];
                List<t_sale_jkd_detailDto> itypeList = list.FindAll(c => c.itype == itype);
                if (itypeList.Count > 0)
                {
                    if (itypeList.Any(c => c.saleamt + c.givemoney != 0))
                    {
                        // The heading text comes from the first row of the group, so all rows of
                        // one itype are expected to share the same itypeText.
                        string typeName = itypeList[0].itypeText;
                        printList.Add(typeName + "\n");
                        foreach (var item in itypeList)
                        {
                            if (item.saleamt == 0 && item.givemoney == 0)
                            {
                                continue;
                            }
                            // A positive givemoney adds the change as a negative figure. For
                            // example, saleamt 100 and givemoney 20 prints 实付：100.00 实找： -20.00.
                            // Rows with givemoney of zero or below print only the amount paid.
                            if (item.givemoney > 0)
                            {

                                printList.Add(item.payway + " 实付：" + item.saleamt.ToString("N2") + " 实找： -" + item.givemoney.ToString("N2") + "\n");
                            }
                            else
                            {
                                printList.Add(item.payway + " 实付：" + item.saleamt.ToString("N2") + "\n");
                            }

                        }
                        printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
                        // These totals print without N2 formatting; the last line adds saleamt and
                        // givemoney, so the example row above contributes 120 to it.
                        printList.Add(string.Format("{0}：合计：    {1}", typeName, itypeList.Sum(c => c.saleamt)));
                        if (itypeList.Sum(c => c.givemoney) != 0)
                        {
                            printList.Add(string.Format("{0}：找零合计：    {1}", typeName, itypeList.Sum(c => c.givemoney)));
                        }

                        printList.Add(string.Format("{0}：合计：    {1}", typeName, itypeList.Sum(c => c.saleamt + c.givemoney)));

                        printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
                    }

                }
            }

            // Rows from GetJKDVipDataList carry the fixed itype 10 and land in this section.
            List<t_sale_jkd_detailDto> clist = list.FindAll(c => c.itype == 10);
            if (clist.Count > 0)
            {
                printList.Add("冲值开卡:\n");
                foreach (var item in clist)
                {
                    if (item.billnum + item.rebillnum > 0)
                    {
                        printList.Add(item.payway + "\n");
                        if (item.billnum > 0)
                        {
                            printList.Add(string.Format("{0,-10}张 合计：{1,-10:N2}", item.billnum,
                            item.saleamt.ToString("N2")));
                        }
                        if (item.rebillnum > 0)
                        {
                            printList.Add(string.Format("{0,-10}张 合计：{1,-10:N2}", item.rebillnum,
                         item.resaleamt.ToString("N2")));
                        }
                    }
                }

                printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
                // The closing line uses info.reservecnt and info.reserveamt, which
                // GetJKDMasterDataList fills, not the sums of these rows.
                printList.Add(string.Format("冲值开卡：{0}张 合计：    {1}", info.reservecnt,
                    info.reserveamt.ToString("N2")));

                printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
            }

            // Groups every row, whatever its itype, by paywayid and prints one total of saleamt +
            // resaleamt per payment way, labelled with the payway of the group's first row. Card
            // rows from GetJKDVipDataList all have an empty paywayid, so they fall into one group.
            var plist = list.GroupBy(c => c.paywayid).ToList();
            if (plist.Count > 0)
            {
                printList.Add("[支付统计]\n");
                foreach (var item in plist)
                {
                    // Refiltering the full list by the key yields the same rows as the group
                    // itself.
                    List<t_sale_jkd_detailDto> typeList = list.FindAll(c => c.paywayid.Equals(item.Key));
                    if (typeList.Count > 0)
                    {
                        printList.Add(typeList[0].payway + " 合计：    " + typeList.Sum(c => c.saleamt + c.resaleamt).ToString("N2") + "\n");
                    }
                }
            }

            printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
            // payableamt prints unformatted; rechargesubmitamt is the itype 2 to 8 saleamt total
            // computed in GetJKDMasterDataList and prints with N2.
            printList.Add(string.Format("交款金额： {0}  溢余金额： {1}", info.payableamt, info.rechargesubmitamt.ToString("N2")));
            // The deposit line appears only when reservepayamt is nonzero.
            if (info.reservepayamt != 0)
            {
                printList.Add("定金返回： " + info.reservepayamt.ToString("N2") + "\n");
            }
            // The grand total sums payableamt over all detail rows, not info.payableamt.
            printList.Add("营业合计：     " + list.Sum(c => c.payableamt).ToString("N2") + "\n");
            printList.Add(string.Empty.SubStringByCharRight(printWidth - 2) + "\n");
            printList.Add("\n");
            return printList;
        }

        /// <summary>
        /// Prints up to four blocks, each skipped when its list is null or empty: products,
        /// categories, returned products and gifted products. Each block skips rows with qty 0 and
        /// ends with the sum of rramt over the rows it printed.
        /// </summary>
        public List<string> GetProductPrintInfo(List<HandOverProTypeDto> prolist,
            List<HandOverProTypeDto> proTypeList,
            List<HandOverProTypeDto> returnProList,
            List<HandOverProTypeDto> presentProList)
        {
            int pwitdh = 42;
            int pcpwitdh = 16;
            int pcntwitdh = 8;
            int pamtwitdh = 8;

            // The name column is recomputed as the width left by the quantity and amount columns:
            // 42 - 8 - 8 = 26.
            pcpwitdh = pwitdh - pcntwitdh - pamtwitdh;
            List<string> printList = new List<string>();
            if (prolist != null && prolist.Count > 0)
            {
                printList.Add("[商品统计]");
                printList.Add((string.Empty.SubStringByCharRight(pcpwitdh)
                    + "数量".SubStringByCharLeft(pcntwitdh)
                    + "金额".SubStringByCharLeft(pamtwitdh)
                    + "\n"));
                printList.Add(string.Empty.SubStringByCharRight(pwitdh - 2) + "\n");
                decimal sumrramt = 0;
                // When the SaleTotalTypePrint parameter is "1", products print under their
                // category names; otherwise they print as one flat list in query order, which
                // GetJKDProductDataList sorts by typeid and productname.
                if (CommBusiness.mSystemParam.SaleTotalTypePrint == "1")
                {
                    foreach (var item in prolist.GroupBy(c => new { c.typeid, c.typename }).Select(g => new { g.Key.typeid, g.Key.typename }))
                    {
                        // A category whose quantities sum to zero is left out along with its
                        // heading, e.g. rows with qty 2 and -2.
                        var plist = prolist.FindAll(c => c.typeid.Equals(item.typeid));

                        if (plist.Sum(c => c.qty) == 0)
                        {
                            continue;
                        }

                        printList.Add(item.typename.SubStringByCharRight(pcpwitdh) + "\n");
                        foreach (var p in plist)
                        {
                            if (p.qty == 0)
                            {
                                continue;
                            }
                            printList.Add(p.productname.SubStringByCharRight(pcpwitdh)
                                + p.qty.ToString().SubStringByCharLeft(pcntwitdh)
                                    + p.rramt.ToString().SubStringByCharLeft(pamtwitdh)
                                    + "\n");
                            // sumrramt totals only printed rows, so zero-quantity rows never add
                            // to the closing amount.
                            sumrramt += p.rramt;
                        }
                    }
                }
                else
                {
                    foreach (var item in prolist)
                    {
                        if (item.qty == 0)
                        {
                            continue;
                        }
                        printList.Add(item.productname.SubStringByCharRight(pcpwitdh)
                            + item.qty.ToString().SubStringByCharLeft(pcntwitdh)
                                + item.rramt.ToString().SubStringByCharLeft(pamtwitdh)
                                + "\n");
                        sumrramt += item.rramt;
                    }
                }
                printList.Add("\n");
                printList.Add("合计:" + sumrramt.ToString("N2") + "\n");
                printList.Add(string.Empty.SubStringByCharRight(pwitdh - 2) + "\n");
            }

            // The category block has a column header but no bracketed title, unlike the other
            // three blocks.
            if (proTypeList != null && proTypeList.Count > 0)
            {
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2)) + "\n");
                printList.Add((("类别").SubStringByCharRight(pcpwitdh)
                    + "数量".SubStringByCharLeft(pcntwitdh)
                    + "金额".SubStringByCharLeft(pamtwitdh)
                    + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2) + "\n"));
                decimal sumrramt = 0;
                foreach (var item in proTypeList)
                {
                    if (item.qty == 0)
                    {
                        continue;
                    }
                    printList.Add((item.typename.SubStringByCharRight(pcpwitdh)
                        + item.qty.ToString().SubStringByCharLeft(pcntwitdh)
                            + item.rramt.ToString().SubStringByCharLeft(pamtwitdh)
                            + "\n"));
                    sumrramt += item.rramt;
                }
                printList.Add("\n");
                printList.Add(("合计:" + sumrramt.ToString("N2") + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2) + "\n"));
            }


            // The returned and gifted blocks use the same column layout as the flat product list,
            // with productname in the first column.
            if (returnProList != null && returnProList.Count > 0)
            {
                printList.Add(("[退货商品统计]" + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pcpwitdh)
                    + "数量".SubStringByCharLeft(pcntwitdh)
                    + "金额".SubStringByCharLeft(pamtwitdh)
                    + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2) + "\n"));
                decimal sumrramt = 0;
                foreach (var item in returnProList)
                {
                    if (item.qty == 0)
                    {
                        continue;
                    }
                    printList.Add((item.productname.SubStringByCharRight(pcpwitdh)
                        + item.qty.ToString().SubStringByCharLeft(pcntwitdh)
                            +item.rramt.ToString().SubStringByCharLeft(pamtwitdh)
                            + "\n"));
                    sumrramt += item.rramt;
                }
                printList.Add("\n");
                printList.Add(("合计：" + sumrramt.ToString("N2") + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2) + "\n"));
            }

            if (presentProList != null && presentProList.Count > 0)
            {
                printList.Add(("[赠送商品统计]" + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pcpwitdh)
                    + "数量".SubStringByCharLeft(pcntwitdh)
                    + "金额".SubStringByCharLeft(pamtwitdh)
                    + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2) + "\n"));
                decimal sumrramt = 0;
                foreach (var item in presentProList)
                {
                    if (item.qty == 0)
                    {
                        continue;
                    }
                    printList.Add((item.productname.SubStringByCharRight(pcpwitdh)
                        + item.qty.ToString().SubStringByCharLeft(pcntwitdh)
                        + item.rramt.ToString().SubStringByCharLeft(pamtwitdh)
                            + "\n"));
                    sumrramt += item.rramt;
                }
                printList.Add("\n");
                printList.Add(("合计：" + sumrramt.ToString("N2") + "\n"));
                printList.Add((string.Empty.SubStringByCharRight(pwitdh - 2) + "\n"));
            }
            return printList;
        }


        /// <summary>
        /// Returns the blank padded lines that close the printout.
        /// </summary>
        public List<string> GetEndPrintInfo(t_sale_jkdDto info)
        {
            int printWidth = 42;
            List<string> printList = new List<string>();
            printList.Add(string.Empty.SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
            if (printWidth <= 36)
            {
                printList.Add(string.Empty.SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
                printList.Add(string.Empty.SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
                printList.Add(string.Empty.SubStringByCharCenter(printWidth - 2, " ", 1) + "\n");
            }
            return printList;
        }

        /// <summary>
        /// Reprints a saved handover with title type 2: payment sections and trailer, with no
        /// product sections since only the header and detail rows are passed in.
        /// </summary>
        public List<string> GetJKDHistoryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list)
        {
            List<string> printList = new List<string>();
            printList.AddRange(GetHeaderPrintInfo(info, 2));
            printList.AddRange(GetMiddlePrintInfo(info, list));
            printList.AddRange(GetEndPrintInfo(info));
            return printList;
        }

        /// <summary>
        /// Same layout as GetJKDPrintInfo, but with title type 3 for the business summary.
        /// </summary>
        public List<string> GetBusinessSummaryPrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list,
            List<HandOverProTypeDto> prolist, List<HandOverProTypeDto> proTypeList,
            List<HandOverProTypeDto> returnProList, List<HandOverProTypeDto> presentProList)
        {
            List<string> printList = new List<string>();
            printList.AddRange(GetHeaderPrintInfo(info, 3));
            printList.AddRange(GetMiddlePrintInfo(info, list));
            printList.AddRange(GetProductPrintInfo(prolist,
                proTypeList,
                returnProList,
                presentProList));
            printList.AddRange(GetEndPrintInfo(info));
            return printList;
        }



        /// <summary>
        /// 找到带周期的上班时间
        /// </summary>
        /// <returns></returns>
        private DateTime GetLogouttime(string operid)
        {
            // Takes this operator's latest active handover by createtime and returns its
            // logouttime, so a new shift starts where that one ended; InitJKD uses the result as
            // logintime.
            var jkd = DbHelper.DbContext.From<t_sale_jkd>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID
                          && c.status == 1
                          && c.operid == operid, true)?.OrderByDescending(c => c.createtime)?.Single();

            // When there is no earlier handover, the window starts at a fixed early date, so the
            // first handover covers every sale recorded after it.
            if (jkd == null)
            {
                return new DateTime(2023, 1, 1);
            }
            return jkd.logouttime;

        }


        /// <summary>
        /// The handover number is the trimmed store code + machine number + yyMMdd + a four-digit
        /// sequence. The sequence is this sid's count of handovers created today plus one, e.g. 3
        /// saved today gives 0004.
        /// </summary>
        public string GetFLowNo()
        {
            int sFlow = 0;
            object scnt = DbHelper.ExecuteScalar(string.Format(@"SELECT count(1) cnt FROM t_sale_jkd where sid='{0}' and date(createtime)='{1}'", CommBusiness.GetSID(), DateTime.Now.ToString("yyyy-MM-dd")));
            // A null scalar leaves the count at 0, so the first number of the day ends in 0001.
            if (scnt != null)
            {
                sFlow = Convert.ToInt32(scnt);
            }
            sFlow++;
            return CommBusiness.systemParam.StoreInfo.code.Trim()
                + CommBusiness.GetMachNo()
                + DateTime.Now.ToString("yyMMdd") + sFlow.ToString().PadLeft(4, '0');
        }

        private object GetJKDParam(t_sale_jkdDto jkdDto)
        {
            return new
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                operid = jkdDto.operid,
                logintime = jkdDto.logintimeFormat,
                logouttime = jkdDto.logouttimeFormat
            };
        }


        /// <summary>
        /// 获取交班或营业小结销售数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetJKDSaleDataList(t_sale_jkdDto jkdDto)
        {

            // Returns one row per payment way. billnum counts distinct sales, and rebillnum counts
            // payment rows beyond one per sale, e.g. 3 payment rows over 2 sales give billnum 2
            // and rebillnum 1. Only the operator's sales with salestate 1, 3 or 5 paid inside the
            // window are counted.
            string sqlStr = @"select sum(opamount) amt,COUNT(distinct saleno) billnum,
                            sum(1)-COUNT(distinct saleno) rebillnum ,
                            sum(opamount) saleamt, 0 givemoney, sum(payableamt) payableamt, 
                            itype , ptype paywayid,pname as payway ,a.spid as spid from t_sale_pay a inner join t_sale b  on a.saleno=b.saleno 
                            where b.spid=@spid and  b.sid=@sid and b.upflag<>-1 and b.salestate in(1,3,5)
                            and b.operid=@operid and b.payflag<>3 and b.legalflag<>3 
                            and b.paystattime>=@logintime and b.paystattime<=@logouttime 
                            group by paywayid ,payway order by itype ";

            // Only the SQL text is logged; the parameter values are not part of it.
            Log4NetService.NotesToFile(sqlStr);

            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sqlStr, GetJKDParam(jkdDto)).ToList();
        }

        public List<t_sale_jkd_detailDto> GetJKDVipDataList(t_sale_jkdDto jkdDto)
        {

            // Reads card sales in the window for cards whose operid is this operator. Amounts add
            // salemoney and payLeftAmt, and givemoney carries payLeftAmt alone. The fixed itype 10
            // and empty paywayid route these rows into the card section of GetMiddlePrintInfo.
            string sqlStr = @"select sum(salemoney)+sum(payLeftAmt) amt,count(1) billnum,0 rebillnum , 
                                            sum(salemoney)+sum(payLeftAmt) saleamt,sum(payLeftAmt) givemoney, sum(salemoney)+sum(payLeftAmt) payableamt ,
                                            10 itype, '' paywayid , '会员卡' payway,s.spid as spid from t_vip_card_sale s inner join t_vip_card v on s.cardid=v.cardid 
                                            where s.spid=@spid and s.sid=@sid and v.operid=@operid  and s.status=1 and v.status=1 
                                            and s.createtime>=@logintime and s.createtime<=@logouttime ";

            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sqlStr, GetJKDParam(jkdDto)).ToList();
        }


        /// <summary>
        /// Returns active print settings for the given typeflag across the whole spid, without a
        /// sid filter; typeflag 1 feeds the product query and 2 the category query. A null query
        /// result gives null, not an empty list.
        /// </summary>
        public List<t_type_handover_prnDto> GetTypeHandOverPrnSetList(int type)
        {
            var list = DbHelper.DbContext.From<t_type_handover_prn>().Where(c => c.spid == CommBusiness.SPID
            && c.typeflag == type && c.status == 1, true)
                .Select()?.ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_type_handover_prn>, List<t_type_handover_prnDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 获取商品数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDProductDataList(t_sale_jkdDto jkdDto)
        {
            List<t_type_handover_prnDto> list = GetTypeHandOverPrnSetList(1);

            // Sums quantity and realamt per product for ptype 6 lines and joins each product's
            // class1 category for typeid and typename; the left joins keep products without a
            // category, with null type fields.
            string sqlStr = @"select c.classid typeid,c.classname typename,
                                            a.productid,a.productname,
                                            sum(a.opnum * a.isflag) qty,
                                            sum(a.realamt) rramt from t_sale_pos a
                                            left join t_product_class b   on a.spid = b.spid and a.productid = b.productid
                                            left join t_class  c on b.spid = c.spid and c.classid=b.class1
                                            where a.spid=@spid and a.sid=@sid and a.upflag<>-1  and a.salestate in(1,3,5) 
                                            and a.operid=@operid and a.ptype=6 and a.sflag<>3 and a.legalflag<>3 and a.paystattime>=@logintime and a.paystattime<=@logouttime ";


            // DynamicParameters copies the shared shift parameters so the class placeholders can
            // be added to the same set.
            var param = new DynamicParameters(GetJKDParam(jkdDto));
            // With configured settings, only products whose class1 is in the setting list are
            // kept; with none, every product is included.
            if (list != null && list.Count > 0)
            {
                string classIds = BuildClassIdParams(list, param);
                if (!string.IsNullOrWhiteSpace(classIds))
                {
                    sqlStr += " and a.productid in(select ao.productid from t_product_class ao  " +
                        "left join t_class bo on  bo.spid = ao.spid and  ao.class1=bo.classid where  ao.spid=@spid"
                        + " and ao.class1 in(" + classIds + ")) ";
                }
            }

            sqlStr += " group by a.productid,a.productname";

            sqlStr += " order by typeid,productname ";

            return DbHelper.DbContext.Query<HandOverProTypeDto>(sqlStr, param).ToList();
        }

        private string BuildClassIdParams(List<t_type_handover_prnDto> list, DynamicParameters param)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                string name = "classid" + i;
                names.Add("@" + name);
                param.Add(name, list[i].typeid);
            }
            return string.Join(",", names);
        }
        /// <summary>
        /// 获取按类别数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDTypeDataList(t_sale_jkdDto jkdDto)
        {
            List<t_type_handover_prnDto> list = GetTypeHandOverPrnSetList(2);

            // Uses the same filters as the product query but groups by category, giving each
            // category's total quantity and realamt; sales without a category fall into one row
            // with a null typeid.
            string sqlStr = @"select c.classid typeid,c.classname typename,
                                            sum(opnum*isflag) qty,sum(realamt) rramt from t_sale_pos a 
                                            left join t_product_class b   on a.spid = b.spid  and a.productid = b.productid 
                                            left join t_class  c on b.spid = c.spid and c.classid=b.class1
                                            where a.spid=@spid and a.sid=@sid
                                            and a.operid=@operid and a.ptype=6 and a.sflag<>3 and a.upflag<>-1 and a.salestate in(1,3,5) and a.legalflag<>3 and a.paystattime>=@logintime and a.paystattime<=@logouttime ";


            var param = new DynamicParameters(GetJKDParam(jkdDto));
            if (list != null && list.Count > 0)
            {
                string classIds = BuildClassIdParams(list, param);
                if (!string.IsNullOrWhiteSpace(classIds))
                {
                    // Here the filter applies to b.class1 directly, since the category join is
                    // already part of the query.
                    sqlStr += " and b.class1 in(" + classIds + ") ";
                }
            }
            sqlStr += " group by typeid,typename";
            sqlStr += " order by typeid ";

            return DbHelper.DbContext.Query<HandOverProTypeDto>(sqlStr, param).ToList();
        }
        /// <summary>
        /// 获取退货
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDRefundProductDataList(t_sale_jkdDto jkdDto)
        {
            // Returned lines are those with ptype 9 and phaseoutflag 0, summed per product and
            // ordered by name.
            string sqlStr = @"select pos.productname,pos.productid, 
                                            sum(pos.opnum*pos.isflag) qty,
                                            sum(pos.realamt) rramt from t_sale_pos pos 
                                            where pos.spid=@spid and pos.sid=@sid and  pos.upflag<>-1 and pos.salestate in(1,3,5) 
                                            and pos.operid=@operid and pos.ptype=9 and pos.sflag<>3 and pos.legalflag<>3 and pos.phaseoutflag=0 and pos.paystattime>=@logintime and pos.paystattime<=@logouttime  ";
            sqlStr += " group by pos.productid,pos.productname";
            sqlStr += " order by pos.productname ";
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sqlStr, GetJKDParam(jkdDto)).ToList();
        }
        /// <summary>
        /// 获取基础数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public t_sale_jkdDto GetJKDMasterDataList(t_sale_jkdDto jkdDto)
        {
            // Folds three UNION ALL parts into one aggregate row whose column names match
            // t_sale_jkdDto properties: shift sales marked itype 1, card sales marked itype 10,
            // and a further sale-count row marked itype 1. An aggregate without GROUP BY yields
            // exactly one row, so Single() returns it even for a shift with no sales.
            string sqlStr = @"select
                                            ifnull(sum(payableamt),0) payableamt,
                                            SUM(reservepayamt) as reservepayamt,
                                            max(staffnum) AS personnum,
                                            SUM((SELECT count(distinct  staffid) FROM (SELECT operid ,clerkno as staffid FROM t_sale_clerk WHERE spid = @spid and sid=@sid and salestate in(1,3,5) union all  SELECT operid ,shiftuser as staffid FROM t_sale_product WHERE  spid = @spid and sid=@sid and sflag<>3 and salestate in(1,3,5) ) sale WHERE sale.operid  = a.operid)) as staffnum,
                                            ifnull(sum(CASE WHEN itype = 1 and payflag=0 THEN payableamt END),0) - ifnull(sum(CASE WHEN itype = 1 and payflag=1 THEN payableamt END),0) as saleamt,
                                            ifnull(sum(CASE WHEN itype = 1 THEN billnum END),0) - ifnull(sum(CASE WHEN itype = 1 THEN rebillnum END),0) as billnum,
                                            ifnull(sum(CASE WHEN itype = 10 THEN billnum END),0) - ifnull(sum(CASE WHEN itype = 10 THEN rebillnum END),0) as reservecnt,
                                            ifnull(sum(CASE WHEN itype = 10 THEN saleamt END),0)  as reserveamt,
                                            ifnull(sum(CASE WHEN itype in(2,3,4,5,6,7,8) THEN saleamt END),0)  as rechargesubmitamt,
                                            ifnull(sum(CASE WHEN itype = 1 and payflag=1 THEN payableamt END),0) as returnproamt
                                            from (
                                            select payableamt,reservepayamt,'0' as staffnum,b.operid,1 as itype,
                                            sum(CASE WHEN salestate=3 THEN 0 ELSE 1  END) as billnum,
                                            sum(CASE WHEN salestate=3 THEN 1 ELSE 0  END) as rebillnum
                                            from t_sale b where  b.spid=@spid and b.sid=@sid and b.upflag<>-1 and b.salestate in(1,3,5)
                                            and b.operid=@operid and b.payflag<>3 and b.legalflag<>3   and b.paystattime>=@logintime and b.paystattime<=@logouttime 
                                            union all
                                            select sum(payleftamt) as payableamt,0 as reservepayamt,'0' as staffnum,
                                            t_vip_card_sale.operid,10 as itype,
                                            count(1) as billnum, 0 as rebillnum
                                            from t_vip_card_sale inner join t_vip_card on t_vip_card_sale.cardid=t_vip_card.cardid 
                                            where t_vip_card_sale.spid=@spid and t_vip_card_sale.sid=@sid and t_vip_card_sale.status=1 and t_vip_card.status=1 
                                            and t_vip_card_sale.operid=@operid  and t_vip_card_sale.createtime>=@logintime 
                                            and t_vip_card_sale.createtime<=@logouttime group by itype having itype=10 
                                            union all 
                                            select 0 as payableamt,0 as reservepayamt,'0' as staffnum,
                                            b.operid,1 as itype,
                                            0 as billnum,
                                            sum(CASE WHEN salestate=3 THEN 0  ELSE 1  END) as rebillnum
                                            from t_sale b where  b.spid=@spid and b.sid=@sid and b.upflag<>-1 and b.salestate in(1,3,5)
                                            and b.operid=@operid and  paystate<>1 and b.legalflag<>3  and b.paystattime>=@logintime and b.paystattime<=@logouttime 
                                            group by operid having operid=@operid
                                            ) a  ";

            return DbHelper.DbContext.Query<t_sale_jkdDto>(sqlStr, GetJKDParam(jkdDto)).Single();

        }

        /// <summary>
        /// 保存交班单
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <param name="jkdDetails"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        public BusinessResult SaveHandOver(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails, bool reAutoFlag = false)
        {
            string error = "";
            t_sale_jkd sjkd;
            List<t_sale_jkd_detail> sjkdDetails;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();//  开始监视代码运行时间 
            // Both dtos are mapped to entities before the connection opens. The method uses its
            // own SQLite connection rather than the shared DbHelper.DbContext, so the transaction
            // covers only this save.
            sjkd = DtoMapper.Convert<t_sale_jkdDto, t_sale_jkd>(jkdDto);
            sjkdDetails = DtoMapper.Convert<List<t_sale_jkd_detailDto>, List<t_sale_jkd_detail>>(jkdDetails);
            using (DbContext context = new DbContext(new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            }))
            {
                try
                {
                    context.Open();
                    context.BeginTransaction();
                    // Any header with the same spid, sid and flowid is deleted before the insert,
                    // so saving the same handover again replaces it instead of duplicating it; a
                    // failed delete rolls back and returns failure.
                    if (context.From<t_sale_jkd>().Exists(c => c.spid == sjkd.spid
                      && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                      ))
                    {
                        if (context.From<t_sale_jkd>().Where(c => c.spid == sjkd.spid
                        && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                        , true).Delete() <= 0)
                        {
                            context.RollbackTransaction();
                            error = "交班主表删除委流水号" + jkdDto.flowid + "原数据失败,保存交班单数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }
                    if (context.From<t_sale_jkd>().Insert(sjkd) <= 0)
                    {
                        context.RollbackTransaction();
                        error = "交班主表新增流水号" + jkdDto.flowid + "新数据失败,保存交班单数据失败";
                        Log4NetService.NotesToFile(error);
                        return new BusinessResult(false, error);
                    }
                    // Detail rows for the flowid are replaced the same way; an empty jkdDetails
                    // list leaves the header saved with no details.
                    if (context.From<t_sale_jkd_detail>().Exists(c => c.spid == sjkd.spid
                         && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                         ))
                    {
                        if (context.From<t_sale_jkd_detail>().Where(c => c.spid == sjkd.spid
                        && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                        , true).Delete() <= 0)
                        {
                            context.RollbackTransaction();
                            error = "交班明细表删除委流水号" + jkdDto.flowid + "原数据失败,保存交班单数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }
                    if (sjkdDetails.Count > 0)
                    {
                        // The insert must report exactly one row per detail; otherwise the whole
                        // save rolls back.
                        if (context.From<t_sale_jkd_detail>().Insert(sjkdDetails) != sjkdDetails.Count)
                        {
                            context.RollbackTransaction();
                            error = "交班单明细新增流水号" + jkdDto.flowid + "新数据失败,保存交班单数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }

                    context.CommitTransaction();
                    stopwatch.Stop();
                    error = $@"成功:交班流水号{jkdDto.flowno},{jkdDto.flowid},记录,执行时间:{stopwatch.ElapsedMilliseconds}ms";
                    Log4NetService.NotesToFile(error);
                    return new BusinessResult(true, error);
                }
                catch (Exception ex)
                {
                    // Rolling back first ensures nothing from the failed attempt stays written
                    // before any retry.
                    context.RollbackTransaction();
                    // SQLite errors, or a message containing "database is locked", trigger retries
                    // only on the outer call. It waits one second, calls itself with reAutoFlag
                    // true up to 5 times, and stops at the first success. Nested calls pass true,
                    // so they never retry on their own.
                    if (ex is SQLiteException || ex.Message.Contains("database is locked"))
                    {
                        if (!reAutoFlag)
                        {
                            int i = 1;
                            for (; i <= 5; i++)
                            {
                                Thread.Sleep(1000);
                                Log4NetService.NotesToFile($@"保存交班数据已重试{jkdDto.flowid}第{i}次,");
                                if (SaveHandOver(jkdDto, jkdDetails, true).Success)
                                {
                                    break;
                                }
                            }
                            // i reaches 6 only when all five attempts failed; a break leaves it
                            // between 1 and 5.
                            if (i > 5)
                            {
                                error = "交班单数据写入失败:流水号" + jkdDto.flowid + ex.Message;
                                Log4NetService.NotesToFile("交班单数据,相同单据重试写入失败流水号:" + jkdDto.flowid + ex.ToString());
                                return new BusinessResult(false, error);
                            }
                            // A successful retry returns success here; the nested call has already
                            // written its own success log entry.
                            return new BusinessResult(true, error);
                        }
                    }
                    // Other exceptions, and any error inside a retry call, return failure with the
                    // exception message.
                    error = "交班单数据写入失败:流水号" + jkdDto.flowid + ex.Message;
                    Log4NetService.NotesToFile("交班单数据写入失败:流水号" + jkdDto.flowid + ex.ToString());
                    return new BusinessResult(false, error);
                }

            }

        }
        /// <summary>
        /// 查询上报数据(交班单数据)
        /// </summary>
        /// <returns></returns>
        public List<t_sale_jkdDto> GetUpLoadHandOver()
        {
            // Selects active handovers with upflag 0, i.e. saved but not yet marked by
            // UpdateHandOverUpflag.
            var list = DbHelper.DbContext.From<t_sale_jkd>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID
                       && c.status == 1
                        && c.upflag == 0, true).Select()?.ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd>, List<t_sale_jkdDto>>(list);
            }
            return null;
        }
        /// <summary>
        /// 查询上报数据(交班单数据详细)
        /// </summary>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetUpLoadHandOverDetails(string fowids)
        {
            // flowids are split on commas without trimming, so "a,b" matches a and b, while "a, b"
            // looks for " b".
            string[] loptions = fowids.Split(',');
            var list = DbHelper.DbContext.From<t_sale_jkd_detail>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID
             && loptions.Contains(c.flowid), true).Select()?.ToList();
            if (list != null)
            {

                return DtoMapper.Convert<List<t_sale_jkd_detail>, List<t_sale_jkd_detailDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 更新交班单上报标志
        /// </summary>
        /// <param name="list"></param>
        public void UpdateHandOverUpflag(string list)
        {
            // Accepts ids with or without surrounding spaces and single quotes, e.g. "'a', 'b',"
            // becomes a and b. Empty entries are dropped, and a null argument gives an empty list.
            List<string> flowids = (list ?? "").Split(',')
                .Select(c => c.Trim().Trim('\''))
                .Where(c => c.Length > 0)
                .ToList();
            using (SQLiteConnection conn = new SQLiteConnection(DbHelper.getconStr()))
            {
                // Dapper expands the IN @flowids list into one parameter per id.
                conn.Execute("update t_sale_jkd set upflag=1 where flowid in @flowids", new { flowids = flowids });
            }
        }

        /// <summary>
        /// 查询交班单
        /// </summary>
        /// <returns></returns>
        public List<t_sale_jkdDto> GetSaleJKDList()
        {
            // Lists every active handover for this spid and sid, whether uploaded or not.
            var list = DbHelper.DbContext.From<t_sale_jkd>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID
                       && c.status == 1, true).Select()?.ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd>, List<t_sale_jkdDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询交班单明细
        /// </summary>
        /// <param name="flowid"></param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetSaleJKDDetailList(string flowid)
        {
            // Returns null, not an empty list, when the query yields null.
            var list = DbHelper.DbContext.From<t_sale_jkd_detail>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID
             && c.flowid == flowid, true).Select()?.ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd_detail>, List<t_sale_jkd_detailDto>>(list);
            }
            return null;
        }



        /// <summary>
        /// 功能：写入后台发送过来的调整类别
        /// </summary>
        /// <param name="typeflag"></param>
        /// <param name="setList"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        public BusinessResult SetHandOverTypeSet(int typeflag, List<t_type_handover_prnDto> setList, bool reAutoFlag = false)
        {
            string error = "";
            List<t_type_handover_prn> setempList;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();//  开始监视代码运行时间 
            setempList = DtoMapper.Convert<List<t_type_handover_prnDto>, List<t_type_handover_prn>>(setList);
            // Replaces all print settings for this spid, sid and typeflag in one transaction:
            // existing rows are deleted, then setList is inserted, so an empty setList just clears
            // them. Rollback and the five one-second retries follow the same pattern as
            // SaveHandOver.
            using (DbContext context = new DbContext(new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            }))
            {
                try
                {
                    context.Open();
                    context.BeginTransaction();
                    if (context.From<t_type_handover_prn>().Exists(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.typeflag == typeflag
                    ))
                    {
                        if (context.From<t_type_handover_prn>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.typeflag == typeflag
                        , true).Delete() <= 0)
                        {
                            context.RollbackTransaction();
                            error = "交班类型打印控制删除" + typeflag + "原数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }

                    if (setempList.Count > 0)
                    {
                        if (context.From<t_type_handover_prn>().Insert(setempList) != setempList.Count)
                        {
                            context.RollbackTransaction();
                            error = "交班类型打印控制新增" + typeflag + "新数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }

                    context.CommitTransaction();
                    stopwatch.Stop();
                    error = $@"成功:交班类型打印控制{typeflag},记录,执行时间:{stopwatch.ElapsedMilliseconds}ms";
                    Log4NetService.NotesToFile(error);
                    return new BusinessResult(true, error);
                }
                catch (Exception ex)
                {
                    context.RollbackTransaction();
                    if (ex is SQLiteException || ex.Message.Contains("database is locked"))
                    {
                        if (!reAutoFlag)
                        {
                            int i = 1;
                            for (; i <= 5; i++)
                            {
                                Thread.Sleep(1000);
                                Log4NetService.NotesToFile($@"交班类型打印控制已重试{typeflag}第{i}次,");
                                if (SetHandOverTypeSet(typeflag, setList, true).Success)
                                {
                                    break;
                                }
                            }
                            if (i > 5)
                            {
                                error = "交班类型打印控制:类型" + typeflag + ex.Message;
                                Log4NetService.NotesToFile("交班类型打印控制:类型" + typeflag + ex.ToString());
                                return new BusinessResult(false, error);
                            }
                            return new BusinessResult(true, error);
                        }
                    }
                    error = "类别" + typeflag + "写入失败:" + ex.Message;
                    Log4NetService.NotesToFile("交班类型打印控制:类型" + typeflag + ex.ToString());
                    return new BusinessResult(false, error);
                }

            }

        }
        /// <summary>
        /// 获取赠送商品数据
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDPresentProductDataList(t_sale_jkdDto jkdDto)
        {

            // Gifted lines are those with phaseoutflag 1 and a positive phaseoutqty, of any ptype,
            // summed per product and ordered by name.
            string sqlStr = @"select pos.productname,pos.productid, 
                                            sum(pos.opnum*pos.isflag) qty,
                                            sum(pos.realamt) rramt from t_sale_pos pos 
                                            where pos.spid=@spid and pos.sid=@sid and  pos.upflag<>-1 and pos.salestate in(1,3,5) and pos.operid=@operid 
                                            and pos.sflag<>3 and pos.legalflag<>3 and pos.paystattime>=@logintime and pos.paystattime<=@logouttime ";
            sqlStr += " and pos.phaseoutflag=1 and pos.phaseoutqty>0";
            sqlStr += " group by pos.productid,pos.productname";
            sqlStr += " order by pos.productname ";

            return DbHelper.DbContext.Query<HandOverProTypeDto>(sqlStr, GetJKDParam(jkdDto)).ToList();
        }
    }
}
