/*
 * Turns a shift-handover sheet and its detail rows into the middle lines of a printed receipt.
 * Sections are appended in a fixed order: deposits, then income grouped by type code, room-opening
 * counts, room fees with deposit deductions, income grouped by type name, and finally the sheet
 * totals. The counted-cash figure is also computed here. Almost every line is fitted to the
 * template width with SubStringByCharRight and ends with a single space. The result is returned in
 * print order.
 */
using AutoMapper;
using Models.DtoModels;
using Models.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using SeviceLayer;

using System.Windows.Input;
using System.Windows;
using System.Windows.Documents;
using Models.ResulModels;
using System.Windows.Controls;
using Models;
using ComBusinessLayer.UtilsBusiness;
using ComBusinessLayer.DbBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Speech.Synthesis;

namespace ComBusinessLayer.BaseBusiness
{
	/// <summary>
	/// 交班
	/// </summary>
	public partial class HandOverBusiness : IHandOverBusiness
	{

		#region  交班小票相关

		/// <summary>
		/// 生成交班小票中间部分的打印行
		/// </summary>
		/// <param name="info">交款单</param>
		/// <param name="list">交款单明细</param>
		/// <param name="itmplinewords">模版每行所容纳的字符(英文1个,中文2个)</param>
		/// <returns>打印行</returns>
		public List<string> GetMiddlePrintInfo(t_sale_jkdDto info, List<t_sale_jkd_detailDto> list, int itmplinewords = 42)
		{
			List<string> returnStringList = new List<string>();
			// An empty detail list gives an empty result. No totals from info are printed, even if
			// they are non-zero.
			if (list.Count <= 0)
			{
				return returnStringList;
			}

			// Amount lines use two columns. The left column is subt wide and the right is totalcnt
			// - subt wide. At the default 42 that is 22 + 20. At a width of 32 or less it is 16 +
			// 16. Full-width lines use totalcnt - 2 plus a trailing space, so 40 + 1 at the
			// default.
			int totalcnt = itmplinewords;
			int subt = 16;
			if (itmplinewords > 32)
			{
				subt = 22;
			}

			List<t_sale_jkd_detailDto> list000 = list.FindAll(t => t.typeid == 0);
			if (list000.Count > 0)
			{
				#region 押金
				foreach (var sub in list000)
				{
					// A payment method with no bills and no refund bills is skipped. The bill line
					// and the refund-bill line are each printed only when their own count is above
					// zero.
					if (sub.billnum + sub.rebillnum > 0)
					{
						returnStringList.Add(sub.payway + "开房单数");
						if (sub.billnum > 0)
						{
							returnStringList.Add(("    " + sub.billnum).SubStringByCharRight(subt, " ") + ("¥" + sub.saleamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
						}
						if (sub.rebillnum > 0)
						{
							returnStringList.Add(("    " + sub.rebillnum).SubStringByCharRight(subt, " ") + ("¥" + sub.resaleamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
						}
					}
				}
				returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
				// The subtotal adds normal and refund amounts over all deposit rows. This includes
				// rows skipped above because their bill counts were zero.
				returnStringList.Add("小计".SubStringByCharRight(subt, " ") + ("¥" + list000.Sum(t => t.saleamt + t.resaleamt).ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
				returnStringList.Add(("其中,在退单    " + list000.Sum(t => t.rebillnum)).SubStringByCharRight(subt, " ") + ("¥" + list000.Sum(t => t.resaleamt).ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
				// The left figure is the sum of paycashamt, printed without formatting. The right
				// figure is the sum of cashinamt.
				returnStringList.Add(("其中,现金     " + list000.Sum(t => t.paycashamt)).SubStringByCharRight(subt, " ") + ("¥" + list000.Sum(t => t.cashinamt).ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
				returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
				#endregion
			}

			// These type codes are listed in print order. Types 3 and 6 can print again in the
			// sections below.
			int[] typeidarr = new int[] { 2, 3, 4, 5, 6, 7, 8 };
			for (int i = 0; i < typeidarr.Length; i++)
			{
				List<t_sale_jkd_detailDto> listtype = list.FindAll(t => t.typeid == typeidarr[i]);
				if (listtype.Count > 0)
				{
					// A type's section is printed only if at least one of its rows has hasgetamt
					// or hangeamt above zero. The heading text comes from that type's first row.
					if (listtype.Any(t => t.hasgetamt > 0 || t.hangeamt > 0))
					{
						string typeText = listtype[0].itypeText;
						returnStringList.Add(typeText + "：");
						foreach (var sub in listtype)
						{
							// Rows whose saleamt, givemoney and resaleamt are all zero print
							// nothing.
							if (sub.saleamt == 0 && sub.givemoney == 0 && sub.resaleamt == 0) { continue; }

							if (sub.givemoney > 0)
							{
								// The format puts five spaces before the amount. For example,
								// saleamt 100 and resaleamt -20 print as payway followed by "
								// 80.00". A positive givemoney goes in the right column. Otherwise
								// the line spans the full width.
								returnStringList.Add((sub.payway + (sub.saleamt + sub.resaleamt).ToString("     0.00")).SubStringByCharRight(subt, " ") + ("¥" + sub.givemoney.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
							}
							else
							{
								returnStringList.Add((sub.payway + (sub.saleamt + sub.resaleamt).ToString("     0.00")).SubStringByCharRight(totalcnt - 2, " ") + " ");
							}
						}
						returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
						returnStringList.Add(string.Format("{0}金额共计：{1}", typeText, listtype.Sum(t => t.saleamt + t.resaleamt)));
						// The refund line is printed only when the refund sum is non-zero.
						if (listtype.Sum(t => t.resaleamt) != 0)
						{
							returnStringList.Add(string.Format("{0}其中退款：{1}", typeText, listtype.Sum(t => t.resaleamt)));
						}
						returnStringList.Add(string.Format("{0}人数共计：{1}", typeText, listtype.Sum(t => t.guestnum)));
						returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
					}
				}
			}
			#region 开房次数统计
			// The total line for this section comes from info.reservecnt and info.reserveamt, not
			// from the listed rows.
			List<t_sale_jkd_detailDto> list06 = list.FindAll(t => t.typeid == 6 && t.isroomtype == false);//描述性开房,直接放上面就行,可以放这里,也可以放最前面
			if (list06.Count > 0)
			{
				returnStringList.Add("开房次数统计");
				foreach (var mr in list06)
				{
					if (mr.billnum + mr.rebillnum > 0)
					{
						returnStringList.Add(mr.payway + "开房单数");
						if (mr.billnum > 0)
						{
							returnStringList.Add(("    " + mr.billnum).SubStringByCharRight(subt, " ") + ("¥" + mr.saleamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
						}
						if (mr.rebillnum > 0)
						{
							returnStringList.Add(("    " + mr.rebillnum).SubStringByCharRight(subt, " ") + ("¥" + mr.resaleamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
						}
					}
				}
				returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
				returnStringList.Add(("开房共计" + info.reservecnt).SubStringByCharRight(subt, " ") + ("¥" + info.reserveamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
				returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
			}
			#endregion
			#region 房费   合并
			List<t_sale_jkd_detailDto> list033 = list.FindAll(t => t.typeid == 3 || t.typeid == 99);//房费中包含抵扣金额
			// The section still appears with no type 3 or 99 rows if info has a non-zero deposit
			// deduction or remaining deposit balance. In that case it prints only the header and
			// the deduction line.
			if (list033.Count > 0 || info.depositdedamt != 0 || info.lastdepositremamt != 0)//则是房费中包含抵扣金额,或是舍弃金额中包含抵扣,或是共享上次余额
			{
				returnStringList.Add("房费");
				if (list033.Count > 0)
				{
					foreach (var mr in list033)
					{
						if (mr.billnum + mr.rebillnum > 0)
						{
							returnStringList.Add(mr.payway + "开房单数");
							if (mr.billnum > 0)
							{
								returnStringList.Add(("    " + mr.billnum).SubStringByCharRight(subt, " ") + ("¥" + mr.saleamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
							}
							if (mr.rebillnum > 0)
							{
								returnStringList.Add(("    " + mr.rebillnum).SubStringByCharRight(subt, " ") + ("¥" + mr.resaleamt.ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
							}
						}
					}
					returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
					returnStringList.Add("合计:");
					// The first total line shows bill counts and amounts. The second shows guest
					// count against the sum of churukusaleamt.
					returnStringList.Add(("    " + list033.Sum(t => t.billnum + t.rebillnum)).SubStringByCharRight(subt, " ") + ("¥" + list033.Sum(t => t.saleamt + t.resaleamt).ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
					returnStringList.Add(("    " + list033.Sum(t => t.guestnum)).SubStringByCharRight(subt, " ") + ("¥" + list033.Sum(t => t.churukusaleamt).ToString("0.00")).SubStringByCharRight(totalcnt - subt, " ") + " ");
				}
				returnStringList.Add("抵扣押金金额 " + info.depositdedamt.ToString("0.00") + "    " + "存押金余额 " + info.lastdepositremamt.ToString("0.00") + " ");
				returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
			}
			#endregion
			#region 其他非房收入
			// The groups come from every row in the list, which is known to be non-empty here. So
			// this section always prints, and each group has at least one row. Each line shows the
			// first row's payway and the group's summed sale and refund amounts.
			var groups = list.GroupBy(t => t.typename).ToList();
			if (groups.Count > 0)
			{
				returnStringList.Add("其他非房收入");
				foreach (var group in groups)
				{
					List<t_sale_jkd_detailDto> qtrs = list.FindAll(t => t.typename == group.Key);
					if (qtrs.Count > 0)
					{
						returnStringList.Add(qtrs[0].payway + "   " + qtrs.Sum(t => t.saleamt + t.resaleamt).ToString("0.00") + " ");
					}
				}
			}
			#endregion
			returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
			// payableamt is printed with default decimal formatting, while the amounts below use
			// two decimals.
			returnStringList.Add(("应交款项" + info.payableamt.ToString()).SubStringByCharRight(totalcnt - 2, " ") + " ");
			returnStringList.Add(("充值提交金额" + info.rechargesubmitamt.ToString("0.00")).SubStringByCharRight(totalcnt - 2, " ") + " ");
			// Agreement and deposit-conversion lines are printed only when their amounts are
			// non-zero.
			if (info.reservepayamt != 0)
			{
				returnStringList.Add("协议金额(现金)" + info.reservepayamt.ToString("0.00") + " ");
			}
			if (info.depositpayableamt != 0)
			{
				returnStringList.Add("押金状态变更转收入金额" + info.depositpayableamt.ToString("0.00") + " ");
			}
			// Counted cash is all cash payments minus the deposit deduction. For example,
			// paycashamt of 500 and 300 with depositdedamt 200 prints 600.00.
			decimal totalmoneygetsal = list.Sum(t => t.paycashamt) - info.depositdedamt;
			returnStringList.Add("点钞汇总 " + totalmoneygetsal.ToString("0.00") + " ");
			returnStringList.Add("".SubStringByCharRight(totalcnt - 2, GlobalCons.LineString) + " ");
			returnStringList.Add("交班结束");
			return returnStringList;
		}
		#endregion
	}
}
