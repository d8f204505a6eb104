/*
 * Turns unprinted sale lines into kitchen print-log rows, then drives background threads that poll
 * those rows per physical printer, build tickets and send them. SavePrintLog matches each flagged
 * detail line to active printer setups by area and by dish type or product id, and inserts the
 * matching rows in one batch. InitThreadByPrinter groups the setups by printer code and starts one
 * endless PrintByCPrinter loop per code. Each loop reads pending rows, marks overdue ones as timed
 * out, and splits the rest into tickets through GetSendList and MakeCDDTicket. It then prints them
 * through PrintHandle and records each success both in memory and in storage.
 */
using ComBusinessLayer.HostBusiness;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
	/// <summary>
	/// Holds per-printer state that the print threads share, so the public lists are read and
	/// written from several threads.
	/// </summary>
	public class PrintService : IPrintService
	{
		/// <summary>
		/// Declared for print threads; InitThreadByPrinter starts its threads without storing them
		/// here.
		/// </summary>
		public List<Thread> PrintThreadList;
		/// <summary>
		/// Active setups with a non-blank code, rebuilt by each InitThreadByPrinter call.
		/// </summary>
		public List<t_printer_kitchen_setDto> PrinterList;
		/// <summary>
		/// Every setup row as loaded, including stopped ones.
		/// </summary>
		public List<t_printer_kitchen_setDto> PrinterALLList;
		/// <summary>
		/// Pending send batches, read and drained under lockprint by GetPrintSendByPrinterID.
		/// </summary>
		public List<print_send_infoDto> SendList;
		/// <summary>
		/// Logs already printed, appended by SaveSuccessLogList and searched by Check, both under
		/// successLogLock.
		/// </summary>
		public List<t_print_logDto> SuccessLogList;
		/// <summary>
		/// Guards SendList between the thread that fills it and the thread that drains it.
		/// </summary>
		private object lockprint = new object();
		/// <summary>
		/// Separate lock for SuccessLogList, so success bookkeeping does not wait on SendList
		/// access.
		/// </summary>
		private object successLogLock = new object();
		private IPrnModelBusiness PrnModelBusiness = new PrnModelBusiness();

		private ITableBusiness tableBusiness = new TableBusiness();

		/// <summary>
		/// Validates inputs, computes the order's area key, and builds one log row per (printer
		/// group, detail) match across three printer families. Those are by-dish printers, style-1
		/// printers that print single dishes, and style-1 printers that print by type. Returns
		/// silently, after writing a log note, whenever a required input is missing or no detail
		/// has printflag 1.
		/// </summary>
		public void SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool bhascloudprn = false)
		{
			var printerkitchenlist = new List<t_printer_kitchen_setDto>();
			// The full setup list is read fresh on every call, so changes to printer setup apply
			// to the next order without a restart.
			printerkitchenlist = PrnModelBusiness.GetPrinterKitchenList();
			var index = 0;
			if (printerkitchenlist == null || printerkitchenlist.Count <= 0)
			{
				Log4NetService.NotesToFile("后台打印机设置没有数据");
				return;
			}

			if (master == null)
			{
				Log4NetService.NotesToFile("没有主表数据");
				return;
			}

			if (master.tmp == null)
			{
				Log4NetService.NotesToFile("tmp表没有数据");
				return;
			}

			if (detaillist == null)
			{
				Log4NetService.NotesToFile("从表数据为空");
				return;
			}

			if (detaillist.Count() <= 0)
			{
				Log4NetService.NotesToFile("从表数据为空");
				return;
			}

			// A detail list whose lines are all already printed (printflag not 1) produces no rows
			// at all.
			if (detaillist.Where(c => c.printflag == 1).Count() <= 0)
			{
				Log4NetService.NotesToFile("没有可以打印的数据");
				return;
			}

			// The area key is compared as a string against each setup's areatype, and "-1" on a
			// setup matches any area. A blank table id and table id "0" each map to a fixed key.
			// Any other table uses master.areaid, or a fixed fallback when that is empty.
			var areaid = "9527";
			if (string.IsNullOrWhiteSpace(master.tableid))
			{
				areaid = "0";
			}
			else if (master.tableid == "0")
			{
				areaid = "999999999";
			}
			else
			{
				if (master.tableid == "910000197" || master.tableid == "210000197")
				{
					areaid = "1111111";
				}

				if (string.IsNullOrEmpty(master.areaid))
					areaid = "3333";
				else
					areaid = master.areaid;
			}

			// Writes every detail, printable or not, to the file log so a missing ticket can be
			// traced back to its flag.
			foreach (var b in detaillist)
			{
				var sPrintFlag = b.printflag == 1 ? "是" : "否";
				Log4NetService.NotesToFile("菜品名称：" + b.productname + "  打印标志：" + sPrintFlag + "  销售ID： " +
				                           b.saleid + "  数创建时间： " + b.createtime.ToString("yyyy-MM-dd hh:mm:ss.fff"));
			}

			var InsertListLog = new List<t_print_logDto>();
			List<t_printer_kitchen_setDto> byDishPrinters = null;
			// Only setups whose stopflag is 1 take part; InitThreadByPrinter likewise skips
			// stopflag 0.
			byDishPrinters = printerkitchenlist.Where(c => c.printstyle == (int) EnumPrintModel.按菜打印 && c.stopflag == 1)?.ToList();
			if (byDishPrinters != null && byDishPrinters != null && byDishPrinters.Count() > 0)
			{
				var newprinterlist = new List<t_printer_kitchen_setDto>();
				var dishareadefininfolist = new List<t_area_typeunionDto>();
				// Several setup rows can share a code and areatype, one row per dish type.
				// Grouping keeps the first row of each pair as the representative printer.
				var grppinfor =
					byDishPrinters.GroupBy(c => new {c.code, c.areatype}).Select(c => new {c.Key.code, c.Key.areatype});
				foreach (var pdefin in grppinfor)
					newprinterlist.Add(byDishPrinters.Where(c => c.areatype == pdefin.areatype && c.code == pdefin.code)
						.FirstOrDefault());

				// Joins the typeids of every row in a group into a comma-terminated list on the
				// representative. For example, typeids 12 and 15 give "12,15,", so a detail typeid
				// of 15 matches the ",15," test further down.
				foreach (var printerdef in newprinterlist)
				{
					var strValue = "";
					foreach (var info in byDishPrinters.Where(
						c => c.areatype == printerdef.areatype && c.code == printerdef.code)) strValue = strValue + info.typeid + ",";

					printerdef.alltypeid = strValue;
				}

				foreach (var printerdef in newprinterlist)
				{
					Log4NetService.NotesToFile("获取按单打印机匹配" + printerdef.areatype + "  +areaid:" + areaid + "  " +
					                           printerdef.dishid + " " + printerdef.code);
					if (printerdef.areatype == "-1" || areaid == printerdef.areatype)
					{
						// One timestamp and one id are shared by every row this printer gets from
						// this order. GetSendList groups on saleid plus masteronlyid, so those
						// rows come out as one ticket.
						DateTime currdetaillist = CommBusiness.GetNowWithMillisecond();
						var guid = Guid.NewGuid().ToString().Replace("-", "");
						foreach (var detail in detaillist)
						{
							Log4NetService.NotesToFile("菜品:" + detail.productname + "  -areaid:" + areaid + "   " + printerdef.areatype +
							                           "  typeid:" + printerdef.typeid + "   打印area" + printerdef.alltypeid +
							                           " 菜品TYPEID：" + detail.typeid);
							// Lines with tpdishflag 1 carry their own printer id in tpdishid and
							// skip the type/product match. Their prodchgflag is copied from the
							// master rather than derived from the line flags.
							if (detail.tpdishflag == 1)
							{
								if (printerdef.id.ToString() != detail.tpdishid && printerdef.printstyle != (int) EnumPrintModel.按菜打印) continue;
								if (detail.printflag != 1) continue;

								{
									var loginfo = new t_print_logDto(areaid, CommBusiness.GetMachNo(), master.tmp, detail,
										printerdef);
									if (master.tmp.togoflag == 1) loginfo.togoinfo = master.tmp.togoinfo;

									if (!string.IsNullOrWhiteSpace(master.tmp.printremark))
										loginfo.remark = master.tmp.printremark;

									loginfo.prodchgflag = master.tmp.prodchgflag;
									loginfo.createtime = currdetaillist;
									loginfo.masteronlyid = guid;
									loginfo.realbillno = master.tmp.realbillno;
									loginfo.billno = master.tmp.billno;
									// Datatype 3 lines copy the order number unchanged; other
									// lines turn a blank order number into an empty string.
									if (detail.datatype == 3)
										loginfo.ordernumber = master.tmp.ordernumber;
									else if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
										loginfo.ordernumber = "";
									else
										loginfo.ordernumber = master.tmp.ordernumber;
									loginfo.takeout = master.tmp.takeout;
									loginfo.takeoutsort = master.tmp.takeoutsort;
									loginfo.personnum = master.tmp.personnum;
									InsertListLog.Add(loginfo);
								}
							}
							else
							{
								if (detail.printflag != 1) continue;

								// printdish 0 matches the detail's typeid against the group list,
								// and printdish 1 matches its productid instead. A setup with
								// typeid "*" takes every line.
								if (printerdef.printdish == 0)
									if (printerdef.typeid == "*" || printerdef.alltypeid.Contains("," + detail.typeid + ","))
									{
										var loginfo = new t_print_logDto(areaid, CommBusiness.GetMachNo(), master.tmp,
											detail, printerdef);
										if (master.tmp.togoflag == 1) loginfo.togoinfo = master.tmp.togoinfo;

										if (!string.IsNullOrWhiteSpace(master.tmp.printremark))
											loginfo.remark = master.tmp.printremark;

										// The change flag starts at 1, and each later test
										// overwrites it. Precedence is negative quantity (2), then
										// urge (3), call (4), hang (5). A line with urgeflag 1 and
										// qty -1 ends with 2.
										loginfo.prodchgflag = 1;

										if (detail.hangflag == 1) loginfo.prodchgflag = 5;

										if (detail.callflag == 1) loginfo.prodchgflag = 4;

										if (detail.urgeflag == 1) loginfo.prodchgflag = 3;

										if (detail.qty < 0) loginfo.prodchgflag = 2;
										loginfo.createtime = currdetaillist;
										loginfo.masteronlyid = guid;
										loginfo.realbillno = master.tmp.realbillno;
										loginfo.billno = master.tmp.billno;
										if (detail.datatype == 3)
											loginfo.ordernumber = master.tmp.ordernumber;
										else if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
											loginfo.ordernumber = "";
										else
											loginfo.ordernumber = master.tmp.ordernumber;
										loginfo.takeout = master.tmp.takeout;
										loginfo.takeoutsort = master.tmp.takeoutsort;
										loginfo.personnum = master.tmp.personnum;
										InsertListLog.Add(loginfo);
									}

								// Same row construction as the type-matched branch, except the key
								// is the product id.
								if (printerdef.printdish == 1)
									if (printerdef.typeid == "*" || printerdef.alltypeid.Contains("," + detail.productid + ","))
									{
										var loginfo = new t_print_logDto(areaid, CommBusiness.GetMachNo(), master.tmp,
											detail, printerdef);
										if (master.tmp.togoflag == 1) loginfo.togoinfo = master.tmp.togoinfo;

										if (!string.IsNullOrWhiteSpace(master.tmp.printremark))
											loginfo.remark = master.tmp.printremark;

										loginfo.prodchgflag = 1;

										if (detail.hangflag == 1) loginfo.prodchgflag = 5;

										if (detail.callflag == 1) loginfo.prodchgflag = 4;

										if (detail.urgeflag == 1) loginfo.prodchgflag = 3;

										if (detail.qty < 0) loginfo.prodchgflag = 2;
										loginfo.createtime = currdetaillist;
										loginfo.masteronlyid = guid;
										loginfo.realbillno = master.tmp.realbillno;
										loginfo.billno = master.tmp.billno;
										if (detail.datatype == 3)
											loginfo.ordernumber = master.tmp.ordernumber;
										else if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
											loginfo.ordernumber = "";
										else
											loginfo.ordernumber = master.tmp.ordernumber;
										loginfo.takeout = master.tmp.takeout;
										loginfo.takeoutsort = master.tmp.takeoutsort;
										loginfo.personnum = master.tmp.personnum;
										InsertListLog.Add(loginfo);
									}
							}
							index++;
						}
					}
				}
			}

			List<t_printer_kitchen_setDto> printerlist = null;

			// Printers with printstyle 1 go through two more passes: dish-level setups (printdish
			// 1) and type-level setups (printdish 0).
			printerlist = printerkitchenlist.Where(c => c.printstyle == 1 && c.stopflag == 1)?.ToList();
			var dishareadefininfolist1 = new List<t_area_typeunionDto>();
			if (printerlist != null && printerlist != null && printerlist.Count() > 0)
			{
				var printerdeflist = printerlist.Where(c => c.printdish == 1)?.ToList();
				if (printerdeflist != null && printerdeflist.Count() > 0)
				{
					var newprinterdeflist = new List<t_printer_kitchen_setDto>();
					var dishareadefininfolist = new List<t_area_typeunionDto>();
					var grppinfor = printerdeflist.GroupBy(c => new {c.code, c.areatype})
						.Select(c => new {c.Key.code, c.Key.areatype});
					foreach (var pdefin in grppinfor)
						newprinterdeflist.Add(printerdeflist.Where(c => c.areatype == pdefin.areatype && c.code == pdefin.code)
							.FirstOrDefault());

					foreach (var printerdef in newprinterdeflist)
					{
						var strValue = "";
						foreach (var info in printerdeflist.Where(
							c => c.areatype == printerdef.areatype && c.code == printerdef.code)) strValue = strValue + info.typeid + ",";

						printerdef.alltypeid = strValue;
					}

					foreach (var printerdef in newprinterdeflist)
					{
						Log4NetService.NotesToFile("获取独立菜品打印机匹配" + printerdef.areatype + "  +areaid:" + areaid);
						if (printerdef.areatype != "-1" && areaid != printerdef.areatype) continue;

						foreach (var detail in detaillist)
						{
							Log4NetService.NotesToFile("菜品:" + detail.productname + "  -areaid:" + areaid + "   " + printerdef.areatype +
							                           "  typeid:" + printerdef.typeid + "   打印area" + printerdef.alltypeid +
							                           " 菜品TYPEID：" + detail.typeid);

							// Here the timestamp and id are made per matched line, not per
							// printer. Each single dish therefore lands in its own masteronlyid
							// group and prints as a separate ticket. These rows leave ordernumber
							// unset.
							if (printerdef.typeid == "*" || printerdef.alltypeid.Contains("," + detail.productid + ","))
							{
								var currdetaillist = CommBusiness.GetNowWithMillisecond();
								var guid = Guid.NewGuid().ToString().Replace("-", "");
								var loginfo = new t_print_logDto(areaid, CommBusiness.GetMachNo(), master.tmp, detail, printerdef);
								if (master.tmp.togoflag == 1) loginfo.togoinfo = master.tmp.togoinfo;

								if (!string.IsNullOrWhiteSpace(master.tmp.printremark))
									loginfo.remark = master.tmp.printremark;

								loginfo.prodchgflag = 1;

								if (detail.hangflag == 1) loginfo.prodchgflag = 5;

								if (detail.callflag == 1) loginfo.prodchgflag = 4;

								if (detail.urgeflag == 1) loginfo.prodchgflag = 3;

								if (detail.qty < 0) loginfo.prodchgflag = 2;
								loginfo.createtime = currdetaillist;
								loginfo.masteronlyid = guid;
								loginfo.realbillno = master.tmp.realbillno;
								loginfo.billno = master.tmp.billno;

								loginfo.takeout = master.tmp.takeout;
								loginfo.takeoutsort = master.tmp.takeoutsort;
								loginfo.personnum = master.tmp.personnum;
								InsertListLog.Add(loginfo);
							}
						}
					}
				}

				// Type-level setups reuse the grouping and comma-list scheme. The timestamp and id
				// are shared per printer, so all matched lines for one printer form one ticket.
				var chinesedefininfolist = from o in printerlist where o.printdish == 0 && o.stopflag == 1 select o;
				var chinesedefininfo = chinesedefininfolist?.ToList();

				if (chinesedefininfo != null && chinesedefininfo != null && chinesedefininfo.Count() > 0)
				{
					var newchinesedefininfo = new List<t_printer_kitchen_setDto>();
					var dishareadefininfolist = new List<t_area_typeunionDto>();
					var grppinfor = chinesedefininfo.GroupBy(c => new {c.code, c.areatype})
						.Select(c => new {c.Key.code, c.Key.areatype});
					foreach (var pdefin in grppinfor)
						newchinesedefininfo.Add(chinesedefininfo.Where(c => c.areatype == pdefin.areatype && c.code == pdefin.code)
							.FirstOrDefault());

					foreach (var printerdef in newchinesedefininfo)
					{
						var strValue = "";
						foreach (var info in chinesedefininfo.Where(
							c => c.areatype == printerdef.areatype && c.code == printerdef.code)) strValue = strValue + info.typeid + ",";

						printerdef.alltypeid = strValue;
					}

					foreach (var printerdef in newchinesedefininfo)
					{
						Log4NetService.NotesToFile("获取按单打印机匹配 areatype  : " + printerdef.areatype + "  +areaid:" + areaid);
						if (printerdef.areatype != "-1" && areaid != printerdef.areatype) continue;

						var currdetaillist = CommBusiness.GetNowWithMillisecond();
						var guid = Guid.NewGuid().ToString().Replace("-", "");
						foreach (var detail in detaillist)
						{
							Log4NetService.NotesToFile("菜品name：" + detail.productname + "areaid:" + areaid + "   " +
							                           printerdef.areatype + "  typeid:" + printerdef.typeid + "   判断 typeid:" +
							                           printerdef.alltypeid + " 菜品TYPEID：" + detail.typeid);
							if (printerdef.typeid == "*" || printerdef.alltypeid.Contains("," + detail.typeid + ","))
							{
								var loginfo = new t_print_logDto(areaid, CommBusiness.GetMachNo(), master.tmp, detail, printerdef);
								if (master.tmp.togoflag == 1) loginfo.togoinfo = master.tmp.togoinfo;

								if (!string.IsNullOrWhiteSpace(master.tmp.printremark))
									loginfo.remark = master.tmp.printremark;

								loginfo.prodchgflag = 1;

								if (detail.hangflag == 1) loginfo.prodchgflag = 5;

								if (detail.callflag == 1) loginfo.prodchgflag = 4;

								if (detail.urgeflag == 1) loginfo.prodchgflag = 3;

								if (detail.qty < 0) loginfo.prodchgflag = 2;
								loginfo.createtime = currdetaillist;
								loginfo.masteronlyid = guid;
								loginfo.realbillno = master.tmp.realbillno;
								loginfo.billno = master.tmp.billno;

								loginfo.takeout = master.tmp.takeout;
								loginfo.takeoutsort = master.tmp.takeoutsort;
								loginfo.personnum = master.tmp.personnum;
								InsertListLog.Add(loginfo);
							}
						}
					}
				}
			}

			if (InsertListLog.Count > 0)
			{
				// Sorting by printerid and then onlyid inserts the batch in printer order and
				// keeps each printer's lines in a stable sequence.
				InsertListLog = InsertListLog.OrderBy(i => i.printerid).ThenBy(i => i.onlyid).ToList();
				PrnModelBusiness.InsertPrintLog(InsertListLog);
			}
		}

		/// <summary>
		/// Seeding from a fresh Guid hash keeps calls in quick succession from sharing a
		/// clock-based seed. The result lies between 10000 and 99998, since Next's upper bound is
		/// exclusive.
		/// </summary>
		public int GenRandomID()
		{
			return new Random(Guid.NewGuid().GetHashCode()).Next(10000, 99999);
		}

		private void StatusChangePrinterList(EnumPrinterStatus status, t_printer_kitchen_setDto printer)
		{
		}

		/// <summary>
		/// Builds one worker per distinct printer code and starts it. Each call resets PrinterList
		/// and SuccessLogList and starts new threads, and nothing shown stops the ones already
		/// running.
		/// </summary>
		public void InitThreadByPrinter()
		{
			PrinterList = new List<t_printer_kitchen_setDto>();

			SuccessLogList = new List<t_print_logDto>();
			PrinterALLList = new List<t_printer_kitchen_setDto>();
			PrinterALLList = PrnModelBusiness.GetPrinterKitchenList();

			// Returns before any thread starts when no setup exists.
			if (PrinterALLList.Count <= 0) return;

			var SB = new StringBuilder();
			var cPrinterInfoList = new List<cprinterinfoDto>();
			foreach (var printerInfo in PrinterALLList)
			{
				if (printerInfo.stopflag == 0) continue;
				if (string.IsNullOrWhiteSpace(printerInfo.code)) continue;

				// Network printers are probed at start-up, and any exception from the probe is
				// swallowed so one unreachable address cannot stop the other printers from
				// initialising.
				if (printerInfo.printflag == (int) EnumPrinterPort.Net)
				{
					try
					{
						if (!NetService.TestNetConnectity(printerInfo.ip))
						{
							SB.Append(printerInfo.ip + "打印机连接失败");
							StatusChangePrinterList(EnumPrinterStatus.NetError, printerInfo);
						}
					}
					catch
					{
					}
				}
				else
				{
					StatusChangePrinterList(EnumPrinterStatus.Normal, printerInfo);
				}

				cprinterinfoDto cPrinterInfo = null;
				// Setups sharing a code are one physical printer. The first becomes its
				// cprinterinfoDto, and later setups join its printSolutionsList only when their
				// dishid is not already present.
				cPrinterInfo = cPrinterInfoList.FirstOrDefault(c => c.code == printerInfo.code);
				if (cPrinterInfo == null)
				{
					cPrinterInfo = new cprinterinfoDto();
					cPrinterInfo.PrinterPortType = Convert.ToInt32(printerInfo.printflag);
					cPrinterInfo.IP = printerInfo.ip;
					cPrinterInfo.Port = printerInfo.comno;
					cPrinterInfo.sPrinterName = printerInfo.divername;
					cPrinterInfo.code = printerInfo.code;
					cPrinterInfo.dishid = printerInfo.dishid;
					cPrinterInfo.printSolutionsList = new List<t_printer_kitchen_setDto>();
					cPrinterInfo.printSolutionsList.Add(printerInfo);
					cPrinterInfoList.Add(cPrinterInfo);
				}
				else
				{
					var t = cPrinterInfo.printSolutionsList.Where(c => c.dishid == printerInfo.dishid).Count();
					if (t <= 0) cPrinterInfo.printSolutionsList.Add(printerInfo);
				}

				PrinterList.Add(printerInfo);
			}

			foreach (var printer in cPrinterInfoList)
			{
				if (string.IsNullOrWhiteSpace(printer.code)) continue;

				// Each lambda captures its own foreach variable, so every thread receives its own
				// printer. Background threads do not keep the process alive, and STA is set on
				// each thread before Start, as the apartment state must be.
				var th = new Thread(() => PrintByCPrinter(printer));
				th.SetApartmentState(ApartmentState.STA);
				th.IsBackground = true;
				th.Start();

				Log4NetService.NotesToFile("初始化打印线程：" + printer.code);
			}
		}

		/// <summary>
		/// Joins the ids into one comma list, for example ids 7, 9 and 12 become "7,9,12", and
		/// flags them as timed out in a single update. An empty list returns early.
		/// </summary>
		private void UpdatePrintLogByTimeOut(List<t_print_logDto> PrintLogList)
		{
			if (PrintLogList.Count <= 0) return;

			var strID = "";
			foreach (var log in PrintLogList) strID = strID + log.id + ",";

			if (strID.Length > 0)
			{
				strID = strID.TrimEnd(',');
				//获取所有在超时中的日志集合做为最终需要重打的打印集合
				PrnModelBusiness.UpdatePrintLogTimeOut(strID);
			}
		}

		/// <summary>
		/// Drains every pending batch for one printer id inside lockprint. It returns deep copies
		/// and removes the originals, so the caller owns data the filling side no longer touches.
		/// </summary>
		private List<print_send_infoDto> GetPrintSendByPrinterID(int printerID)
		{
			lock (lockprint)
			{
				var allsendinfo = SendList.FindAll(c => c.Printer.id == printerID);

				var cSendist = new List<print_send_infoDto>();
				foreach (var send in allsendinfo) cSendist.Add(send.DeepClone());

				SendList.RemoveAll(c => c.Printer.id == printerID);
				return cSendist;
			}
		}

		/// <summary>
		/// Maps one setup to PrinterParam and hands the tickets to PrnModelBusiness.AllPrnContent.
		/// Every path that does not throw returns Normal, so callers treat any completed call as a
		/// successful print.
		/// </summary>
		public EnumPrinterStatus PrintHandle(List<PrnTicketInfo> prninfolist, t_printer_kitchen_setDto printerinfo,
			int prnrepflag, int printnums = 1, int prndishflag = 0, int prnretdishflag = 1, bool prnaddflag = false, bool reprintflag = false)
		{
			if (prninfolist == null || prninfolist.Count <= 0) return EnumPrinterStatus.Normal;

			if (printerinfo == null) return EnumPrinterStatus.Normal;

			// An unset return-dish setting is stored as "1" here, which also changes the shared
			// CommBusiness value for later callers.
			if (string.IsNullOrWhiteSpace(CommBusiness.ReturnDishPrintFlag))
				CommBusiness.ReturnDishPrintFlag = "1";

			// prnrepflag 2 is the negative-quantity change flag from SavePrintLog, so refund
			// tickets are dropped quietly unless the setting is "1".
			if (CommBusiness.ReturnDishPrintFlag != "1" && prnrepflag == 2) return EnumPrinterStatus.Normal;

			var printer = new PrinterParam();
			var sendModel = new PrnSendModel();
			// COM, USB and LPT share port type "1" and differ by the USB driver flag or the port
			// number. Serial and network use type "2", and network printers always get port 9100
			// at the setup's ip.
			switch (printerinfo.printflag)
			{
				case (int) EnumPrinterPort.COM:
					printer.PrnPortType = "1";
					printer.PrnDrvByUSB = "0";
					break;
				case (int) EnumPrinterPort.USB:
					printer.PrnPortType = "1";
					printer.PrnDrvByUSB = "1";
					break;
				case (int) EnumPrinterPort.LPT:
					printer.PrnPortType = "1";
					printer.PrnPort = printerinfo.comno;
					break;
				case (int) EnumPrinterPort.Serial:
					printer.PrnPortType = "2";
					printer.PrnPort = printerinfo.comno;
					break;
				case (int) EnumPrinterPort.Net:
					printer.PrnPortType = "2";
					printer.PrnIPAddress = printerinfo.ip;
					printer.PrnPort = "9100";
					break;
			}

			printer.PrnName = printerinfo.divername;
			// Paper width in millimetres becomes characters per line: 76 gives 40, 80 gives 42,
			// and any other value gives 32.
			printer.PrnWordWidth = (printerinfo.width == 76 ? 40 : printerinfo.width == 80 ? 42 : 32).ToString();
			printer.PrnBaud = printerinfo.baudname;
			sendModel.PrnTicketNums = 1;

			PrnModelBusiness.AllPrnContent(prninfolist, printer, sendModel);

			return EnumPrinterStatus.Normal;
		}

		/// <summary>
		///     判断是否已经打印成功
		/// </summary>
		/// <param name="PrintLogList"></param>
		/// <returns></returns>
		private bool Check(List<t_print_logDto> PrintLogList)
		{
			lock (successLogLock)
			{
				// Returns false at the first id absent from SuccessLogList. An empty list returns
				// true.
				foreach (var p in PrintLogList)
				{
					var reslut = SuccessLogList.FirstOrDefault(c => c.id == p.id);
					if (reslut == null)
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Builds only a header: the table and bill number of the first log, followed by a padded
		/// name column and a quantity column. Returns an empty string for an empty list, and reads
		/// nothing else from the printer or the remaining logs.
		/// </summary>
		public string GetPrintText(t_printer_kitchen_setDto printer, List<t_print_logDto> detaillist)
		{
			if (detaillist.Count <= 0) return "";

			var strText = new StringBuilder();

			var ipqtylength = 10;
			var iprnamelength = 20;
			strText.Append(detaillist[0].tablecode + "号桌");

			strText.Append("   账单号：" + detaillist[0].billno);
			strText.Append("\r\n" + "品名".SubStringByCharRight(iprnamelength, ""));
			strText.Append(("数量").SubStringByCharLeft(ipqtylength, "") + "\r\n");

			return strText.ToString();
		}

		/// <summary>
		/// Turns a batch of logs into ticket content. The first log's change flag selects the
		/// template, the width code selects column sizes, and
		/// PrnModelBusiness.GetPrintModelDetailList lays out the result. Null or empty input
		/// returns an empty list after a log note.
		/// </summary>
		public List<PrnTicketInfo> MakeCDDTicket(List<t_print_logDto> printloglist, int ipagewidth, t_printer_kitchen_setDto printer = null, PrinterParam tmpPrinterParam = null, bool reprintflag = false)
		{
			var prnSendnfoList = new List<PrnTicketInfo>();

			var newmasterinfo = new t_print_valueoneDto();
			var detailinfoList = new List<t_print_valuetwoDto>();
			var conditioninfo = new t_print_valuethreeDto();
			var restuarantinfo = new t_print_valuefourDto();

			var detailinfo = new t_print_valuetwoDto();

			var ibillno = 3;

			var nprodchgflag = 0;
			if (printloglist == null)
			{
				Log4NetService.NotesToFile("传输的出品单对象为空！");
				return prnSendnfoList;
			}

			if (printloglist.Count() <= 0)
			{
				Log4NetService.NotesToFile("传输出品单明细表对象没有数据！");
				return prnSendnfoList;
			}

			if (printloglist != null && printloglist.Count() > 0) nprodchgflag = printloglist[0].prodchgflag;

			// The change flag chooses the template bill type: 1→3, 2→4, 3→5, 4→7, 5→6, and any
			// other value keeps 3.
			switch (nprodchgflag)
			{
				case 1:
					ibillno = 3;
					break;
				case 2:
					ibillno = 4;
					break;
				case 3:
					ibillno = 5;
					break;
				case 4:
					ibillno = 7;
					break;
				case 5:
					ibillno = 6;
					break;
			}

			var pageWidth = 42;

			var iqtylength = 14;
			var ifoodid = 6;
			var icount = 6;
			var ijine = 6;
			var nwidth = ipagewidth;
			// Column widths always add up to the page width. Code 1 gives 22+6 name, 6 quantity
			// and 6 amount, making 40. Code 0 gives 14+6+6+6=32, and code 2 gives 24+6+6+6=42. Any
			// other code, including a millimetre width such as 80, falls back to the 32-column
			// layout.
			switch (nwidth)
			{
				case 0:
					iqtylength = 14;
					ifoodid = 6;
					icount = 6;
					ijine = 6;
					pageWidth = 32;
					break;
				case 1:
					iqtylength = 22;
					ifoodid = 6;
					icount = 6;
					ijine = 6;
					pageWidth = 40;
					break;
				case 2:
					iqtylength = 24;
					ifoodid = 6;
					icount = 6;
					ijine = 6;
					pageWidth = 42;
					break;
				default:
					iqtylength = 14;
					ifoodid = 6;
					icount = 6;
					ijine = 6;
					pageWidth = 32;
					break;
			}

			var huamingzi = "";
			var title = "";
			// The first template marked useflag 1 provides the template code and the title.
			// Without one, both stay empty strings.
			var prnmodel = PrnModelBusiness.GetAllPrintModel(ibillno).FirstOrDefault(c => c.useflag == 1);
			if (prnmodel != null)
			{
				huamingzi = prnmodel.code;
				title = prnmodel.name;
			}

			var orderdetail = new OrderDetailDto();
			newmasterinfo.storename = CommBusiness.systemParam.StoreInfo.name;
			newmasterinfo.machno = CommBusiness.GetMachNo();
			newmasterinfo.salename = CommBusiness.systemParam.SysUserModel.name;

			newmasterinfo.createtime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
			newmasterinfo.person = printloglist[0].personnum.ToString();

			if (printloglist != null)
			{
				newmasterinfo.billno = printloglist[0].billno;
				// Single quotes in the table code are doubled before it is embedded in the query
				// condition. Table code and name are filled only when a row is found.
				var tablelist = tableBusiness.QueryTableListByCondition("code='" + (printloglist[0].tablecode ?? "").Replace("'", "''") + "'");
				if (tablelist != null && tablelist.Count() > 0)
				{
					newmasterinfo.tablecode = tablelist[0].code;
					newmasterinfo.tablename = tablelist[0].name;
				}
			}

			if (printloglist != null)
				foreach (var detai in printloglist)
				{
					detailinfo = new t_print_valuetwoDto();
					detailinfo.productname = detai.productname;
					// Each line builds three layouts of its name, quantity and amount columns, so
					// the template can use whichever it expects. The rrprice variant gives the
					// price column the ifoodid width and narrows the name to iqtylength.
					detailinfo.productname_qty_amt = detai.productname.SubStringByCharRight(iqtylength + ifoodid, "") +
					                                 detai.qty.ToString().SubStringByCharLeft(icount, "") +
					                                 detai.rramt.ToString().SubStringByCharLeft(ijine, "");
					detailinfo.productname_qty_rramt = detai.productname.SubStringByCharRight(iqtylength + ifoodid, "") +
					                                   detai.qty.ToString().SubStringByCharLeft(icount, "") +
					                                   detai.rramt.ToString().SubStringByCharLeft(ijine, "");
					detailinfo.productname_rrprice_qty_rramt = detai.productname.SubStringByCharRight(iqtylength, "") +
					                                           detai.rrprice.ToString("N2").SubStringByCharLeft(ifoodid, "") +
					                                           detai.qty.ToString().SubStringByCharLeft(icount, "") +
					                                           detai.rramt.ToString()
						                                           .SubStringByCharLeft(ijine, "");
					detailinfo.qty = detai.qty.ToString();

					detailinfoList.Add(detailinfo);
				}

			if (printloglist != null)
			{
				conditioninfo.remark = printloglist[0].remark;
				// The total is the sum of rramt across every log in the batch, formatted with two
				// decimals.
				conditioninfo.sumamt = printloglist.Sum(c => c.rramt).ToString("N2");
			}

			prnSendnfoList =
				PrnModelBusiness.GetPrintModelDetailList(null, ibillno, huamingzi, title, pageWidth, newmasterinfo,
					detailinfoList,
					conditioninfo, restuarantinfo, "", false);

			return prnSendnfoList;
		}

		/// <summary>
		/// Splits one printer's logs into send batches, each with ready-made tickets. By-dish
		/// printers get one batch per log. Other printers get one batch per saleid and masteronlyid
		/// pair, so rows created together by SavePrintLog share a ticket. Any exception is logged,
		/// and whatever batches were already built are returned.
		/// </summary>
		public List<print_send_infoDto> GetSendList(t_printer_kitchen_setDto printer,
			List<t_print_logDto> printLogList)
		{
			var sendlist = new List<print_send_infoDto>();

			try
			{
				if (printer.printstyle == (int) EnumPrintModel.按菜打印)
				{
					foreach (var detail in printLogList)
					{
						var send = new print_send_infoDto();
						send.PrintLogList = new List<t_print_logDto>();
						send.PrintLogList.Add(detail);
						send.Printer = printer;

						var prnloglist = new List<t_print_logDto>();
						prnloglist.Add(detail);

						send.PrnTicketInfoList = new List<PrnTicketInfo>();
						// printer.width is passed as MakeCDDTicket's width code, so only the
						// values 0, 1 and 2 choose a wider layout.
						send.PrnTicketInfoList = MakeCDDTicket(prnloglist, printer.width);

						sendlist.Add(send.DeepClone());
					}
				}
				else
				{
					var groupsaleinfo = (from p in printLogList
						group p by new {p.saleid, p.masteronlyid}
						into g
						select g.First()).ToList();
					if (groupsaleinfo != null)
						foreach (var s in groupsaleinfo)
						{
							var saleid = s.saleid;
							var sprintloglist = printLogList.FindAll(c => c.saleid == s.saleid && c.masteronlyid == s.masteronlyid);

							if (sprintloglist != null && sprintloglist.Count > 0)
							{
								var send = new print_send_infoDto();
								send.PrintLogList = new List<t_print_logDto>();
								send.PrintLogList = sprintloglist.FindAll(c => c.saleid == saleid);
								send.Printer = printer;

								send.PrnTicketInfoList = new List<PrnTicketInfo>();
								send.PrnTicketInfoList = MakeCDDTicket(sprintloglist, printer.width);
								sendlist.Add(send);
							}
						}
				}
			}
			catch (Exception ex)
			{
				Log4NetService.NotesToFile("拆分打印数据异常:" + ex.Message);
			}

			return sendlist;
		}

		/// <summary>
		/// Endless polling loop for one physical printer. Each pass walks every setup (dishid)
		/// under the code and reads its pending logs. Logs waiting longer than 120 are flagged
		/// timed out, and the rest are printed batch by batch. The loop then sleeps 500 ms.
		/// </summary>
		public void PrintByCPrinter(cprinterinfoDto CPrinter)
		{
			var overtime = 120;

			float i = 0.5f;

			if (i <= 0) i = 0.5f;

			var interval = (int) (i * 1000);
			while (true)
			{
				foreach (var printSolution in CPrinter.printSolutionsList)
				{
					List<t_print_logDto> printLogList =
						PrnModelBusiness.GetPrintLogListByID(CommBusiness.GetSID(), printSolution.dishid);

					if (printLogList.Count > 0)
					{
						var timeoutPrintLogList =
							printLogList.FindAll(c => c.timeout > overtime && c.printercode == CPrinter.code);
						if (timeoutPrintLogList != null && timeoutPrintLogList.Count > 0)
							UpdatePrintLogByTimeOut(timeoutPrintLogList);
						var ndateloglist = printLogList.FindAll(c => c.timeout <= overtime && c.printercode == CPrinter.code);
						if (ndateloglist != null && ndateloglist.Count > 0)
						{
							Log4NetService.NotesToFile("查询到打印机--" + printSolution.name + "--前任务加入集合，打印队列打印机ID--" +
							                           printSolution.id + ",任务数量：" + ndateloglist.Count());

							foreach (var t in ndateloglist)
								Log4NetService.NotesToFile("查询打印机ID打印队列--" + printSolution.name + "---打印机编码--" +
								                           printSolution.code + "--billno:" + t.billno +
								                           "--队列任务ID:" + t.saleid + "--onlyid:" + t.onlyid +
								                           "--prodname--" + t.productname + "----数量--" + t.qty +
								                           "--桌台--" + t.tablecode + "--状态-" + t.status +
								                           "--列表ID" + t.id);

							// printway is set to 2 on the shared setup object before it becomes
							// the Printer of every batch.
							printSolution.printway = 2;
							var sendlist = GetSendList(printSolution, ndateloglist);

							var bytesHex = "";
							if (sendlist != null)
								foreach (var s in sendlist)
								{
									var bytess = s.PrintBytes;
									if (bytess != null)
										foreach (var v in bytess)
											bytesHex = bytesHex + v.ToString("X") + " ";
								}

							// The whole send list, tickets included, is serialised to the file log
							// before printing.
							var json = JsonConvert.SerializeObject(sendlist);
							Log4NetService.NotesToFile("去掉超时任务打印的队列-------------" + json);


							if (sendlist.Count <= 0)
							{
								Log4NetService.NotesToFile("查询到打印机ID--" + printSolution.name + "--GetSendList--" +
								                           printSolution.id + "---查询到的打印任务集合集合");
								// An empty split moves on to the next setup of the same printer
								// instead of ending the pass.
								continue;
							}

							var count = 0;

							foreach (var printsend in sendlist)
							{
								// Starts as Exception, so a batch without logs, or one whose
								// PrintHandle throws, is not marked printed and stays pending for
								// the next poll.
								var errorflag = EnumPrinterStatus.Exception;

								count++;

								try
								{
									if (printsend.PrintLogList != null && printsend.PrintLogList.Count() > 0)
										errorflag = PrintHandle(printsend.PrnTicketInfoList, printsend.Printer,
											printsend.PrintLogList[0].prodchgflag);
								}
								catch (Exception ex)
								{
									Log4NetService.NotesToFile("打印出错：" + ex.Message);
								}

								if (errorflag == EnumPrinterStatus.Normal)
								{
									var tablename = "";
									tablename = printsend.PrintLogList[0].id + "--账单号:" +
									            printsend.PrintLogList[0].billno + "--菜品名:" +
									            printsend.PrintLogList[0].productname;
									Log4NetService.NotesToFile(printsend.Printer.name + ":打印成功" + tablename);
									//更新打印日志表成打印已经成功
									SaveSuccessLogList(printsend.PrintLogList);
									PrnModelBusiness.UpdatePrintLogStatus(printsend.PrintLogList);
								}

								StatusChangePrinterList(errorflag, printSolution);
								// Waits one second between batches, but not after the last one, so
								// consecutive tickets are not pushed to the printer back to back.
								if (count != sendlist.Count)
									System.Threading.Thread.Sleep(1000);
							}
						}
					}
				}

				Thread.Sleep(interval);
			}
		}


		/// <summary>
		/// Appends under successLogLock, the same lock Check reads under, so readers never see the
		/// list mid-append.
		/// </summary>
		private void SaveSuccessLogList(List<t_print_logDto> PrintLogList)
		{
			lock (successLogLock)
			{
				SuccessLogList.AddRange(PrintLogList);
			}
		}
	}
}
