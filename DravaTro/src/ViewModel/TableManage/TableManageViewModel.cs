/*
 * Sets up the table management screen of the point-of-sale and wires it to the rest of the
 * program. The constructor starts a one-second status timer and sets the paging sizes. It loads
 * the dining areas, selects the first one, and switches the clear, deposit and temporary-pay
 * buttons on from table settings. It also subscribes to table-change callbacks and messenger
 * messages. The tableMasterTmpDto message drives a scan order on a free table: look the table up
 * through hostBusiness, open it, add required set dishes, save the order, then print tickets and
 * labels. Background loading, host-only timers, the cash box task and button setup run last.
 */
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using YuTooJsonFormula;
using DravaTro.View.Pay;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Messaging;
using DravaTro.ViewModel.OrderManage;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Models.DtoModels.WabApi;
using ComBusinessLayer.HostBusiness;
using Models.ClientModels;
using Models.DtoModels.LogOrder;
using Models.PrintModels;
using SeviceLayer;
using ComBusinessLayer.IHostBusiness;

namespace DravaTro.ViewModel.TableManage
{
	public partial class TableManageViewModel : BaseViewModel
	{
		#region ContentDefine

		/// <summary>
		/// 餐桌管理页面的view
		/// </summary>
		public View.PosManage.TablePosManageView tablePosManageView;

		/// <summary>
		/// 时间
		/// </summary>
		private DateTime beiTimeInfo;

		/// <summary>
		/// 搜索的key
		/// </summary>
		private string searchKey;

		private int tableTypePageCount;

		private int tablePageCount;

		private t_table_areaDto currentTableType;

		private t_table_areaDto preTableArea;

		private double totalAmount;

		private int selectedIndex;

		/// <summary>
		/// 餐桌状态分类PageIndex
		/// </summary>
		private int pageIndex = 1;

		/// <summary>
		/// 餐桌状态分类页大小
		/// </summary>
		private int pageSize = 6;

		/// <summary>
		/// Filled by RefreshTableAreaList in the constructor; when it is empty no area is selected
		/// and ActionSelectedTableArea is not run.
		/// </summary>
		public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();

		/// <summary>
		/// 餐桌状态分类集合
		/// </summary>
		private ObservableCollection<t_table_areaDto> tableTypeSource = new ObservableCollection<t_table_areaDto>();

		/// <summary>
		/// 餐桌分页pageindex
		/// </summary>
		private int pageIndex2 = 1;

		/// <summary>
		/// 餐桌分页pagesize
		/// </summary>
		private int pageSize2 = 16;

		/// <summary>
		/// 当前餐桌集合
		/// </summary>
		private ObservableCollection<tableMasterTmpDto> currentPageTableSource = new ObservableCollection<tableMasterTmpDto>();

		/// <summary>
		/// 点餐页面 餐桌分页大小
		/// </summary>
		private int pageSize3 = 50;

		/// <summary>
		/// 购物列表
		/// </summary>
		private ObservableCollection<t_sale_detail_tmpDto> shopingCartSource = new ObservableCollection<t_sale_detail_tmpDto>();

		/// <summary>
		/// 所有桌的状态统计
		/// </summary>
		private System.Windows.Visibility tableMsgVisibility = System.Windows.Visibility.Collapsed;

		/// <summary>
		/// 点击餐桌之前的当前餐桌实体（用于比较）
		/// </summary>
		private tableMasterTmpDto preModel;

		/// <summary>
		/// 当前点击的餐台
		/// </summary>
		private tableMasterTmpDto model;

		/// <summary>
		/// 去点餐页-标识本页
		/// </summary>
		public bool goTablePosFlag;

		/// <summary>
		/// 账单号：关闭提示刷单钱使用
		/// </summary>
		private string billCode;

		private Task queryTableTask;

		private Task refreshTableTask;

		private int refreshCount;

		private bool isRefreshing;

		private SettleAmtDto settleAmt;

		private bool isSettling;

		private DateTime lastRefreshTime;

		private BackgroundWorker backgroundWorker;

		private int hostCheckCount;

		private bool hostOnline;

		private bool isLoaded;

		private ObservableCollection<t_bi_button_sortDto> tableButtonSource;

		private ObservableCollection<t_bi_button_sortDto> currentTableButtonSource;

		private bool isButtonInit;

		/// <summary>
		/// 餐桌状态定时器
		/// </summary>
		private DispatcherTimer tableStatusTimer = new DispatcherTimer();

		/// <summary>
		/// 关闭提示刷单钱定时器
		/// </summary>
		private DispatcherTimer closeTablePromptMoneyTimer = new DispatcherTimer();

		/// <summary>
		/// 添加桌的控制器
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.ITableBusiness tableBusiness = new ComBusinessLayer.BaseBusiness.TableBusiness();

		/// <summary>
		/// 绑定餐桌使用的锁
		/// </summary>
		public object BindTableLocker = new object();

		/// <summary>
		/// 当前桌的状态统计
		/// </summary>
		tableStatusCountDto currentTableStatusCount = new tableStatusCountDto();

		private System.Windows.Visibility buttonMoreVisibility = System.Windows.Visibility.Collapsed;

		private int maxTableCount = 99;

		ComBusinessLayer.IWebApiBusiness.IApiTableBusiness api_TableBusiness =
		   new ComBusinessLayer.WebApiBusiness.ApiTableBusiness();

		/// <summary>
		/// 暂存单表的控制来
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.ISaleMasterTmpBusiness SaleMasterTmpBus
			= new ComBusinessLayer.BaseBusiness.SaleMasterTmpBusiness();

		/// <summary>
		/// 暂存单明细的控制来
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.ISaleDetailBusiness SaleDetailBus
			= new ComBusinessLayer.BaseBusiness.SaleDetailBusiness();

		private ComBusinessLayer.IWebApiBusiness.IApiSaleMasterTmpBusiness api_SaleMasterTmpBus
			= new ComBusinessLayer.WebApiBusiness.ApiSaleMasterTmpBusiness();

		/// <summary>
		/// 暂存明细的webapi控制来
		/// </summary>
		private ComBusinessLayer.IWebApiBusiness.IApiSaleDetailTmpBusiness api_SaleDetailTmpBus
			= new ComBusinessLayer.WebApiBusiness.ApiSaleDetailTmpBusiness();

		/// <summary>
		/// 打印模板业务层
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.IPrnModelBusiness PrintBus
			= new ComBusinessLayer.BaseBusiness.PrnModelBusiness();

		private ComBusinessLayer.IWebApiBusiness.IApiPrintBusiness api_apiPrintBus
	= new ComBusinessLayer.WebApiBusiness.ApiPrintBusiness();

		/// <summary>
		/// 订单日志（用于清台操作）
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.IOrderLogBusiness orderLogBus
			= new ComBusinessLayer.BaseBusiness.OrderLogBusiness();

		/// <summary>
		/// 钱箱
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.IDevBusiness.ICashBoxBusiness cashBoxBusiness
			= new ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();

		#endregion ContentDefine

		#region 动态表格的双向绑定属性

		/// <summary>
		/// Host-side table business shared by the scan-order handler for three steps: looking up
		/// the table, opening it, and saving the order with its detail lines.
		/// </summary>
		ComBusinessLayer.IHostBusiness.IHostTableMasterTmpBusiness hostBusiness
		   = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();

		ComBusinessLayer.IHostBusiness.IHostTableDetailTmpBusiness hostTableDetailTmpBusiness
		   = new ComBusinessLayer.HostBusiness.HostTableDetailTmpBusiness();

		ComBusinessLayer.IWebApiBusiness.IApiResevreBusiness api_Resevre = new ApiResevreBusiness();

		ComBusinessLayer.IBaseBusiness.IMemberBusinss memberBusiness = new ComBusinessLayer.BaseBusiness.MemberBusinss();

		ComBusinessLayer.IBaseBusiness.ISaleMasterBusiness SaleMasterBus = new ComBusinessLayer.BaseBusiness.SaleMasterBusiness();

		ComBusinessLayer.IBaseBusiness.IPayBusiness PayBus = new ComBusinessLayer.BaseBusiness.PayBusiness();

		/// <summary>
		/// 暂存业务层
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.ISaleDetailTmpBusiness saleDetailTmpBusiness = new ComBusinessLayer.BaseBusiness.SaleDetailTmpBusiness();

		/// <summary>
		/// 必选套菜
		/// </summary>
		private ComBusinessLayer.IBaseBusiness.IMealOrderBusiness MealOrderBusiness = new ComBusinessLayer.BaseBusiness.MealOrderBusiness();

		IHostTablePayTmpBusiness HTableBusiness = new HostTablePayTmpBusiness();

		ComBusinessLayer.IWebApiBusiness.IApiMemberBusiness IApiMemberBusiness = new ComBusinessLayer.WebApiBusiness.ApiMemberBusiness();

		#endregion 动态表格的双向绑定属性

		#region UI元素绑定属性

		/// <summary>
		/// 餐桌详情访问
		/// </summary>
		private Visibility detailPageVisibility = System.Windows.Visibility.Collapsed;

		/// <summary>
		/// 主机离线UI访问
		/// </summary>
		public Visibility m_HostMachineStatusVisibility;

		/// <summary>
		/// 点击餐桌时定时器
		/// </summary>
		private DispatcherTimer queryCurrentTableTimer = new DispatcherTimer();

		#endregion UI元素绑定属性

		/// <summary>
		/// Runs once per screen instance; every subscription and timer below is attached here, so a
		/// second instance re-registers the same handlers.
		/// </summary>
		public TableManageViewModel()
		{
			// Ticks every second on the UI dispatcher, so TableStatusTimer_Tick runs on the UI
			// thread and can touch bound collections directly.
			tableStatusTimer.Tick += TableStatusTimer_Tick;
			tableStatusTimer.Interval = new TimeSpan(0, 0, 1);
			tableStatusTimer.Start();

			//初始化餐桌状态的分页大小
			InitTableTypePageSize();

			//初始化餐桌的分页大小
			InitTablePageSize();

			//查询餐桌状态的分类
			RefreshTableAreaList();
			//设默认值为第一个状态分类
			if (TableAreaList.Count > 0)
			{
				// The area must be assigned before ActionSelectedTableArea runs, because that
				// action works on the current area, here the first entry of TableAreaList.
				CurrentTableArea = TableAreaList[0];
				ActionSelectedTableArea();
			}

			//初始化按钮的可见性
			if (ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableWaitClearStatus == bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1157440856 ^ -1157442936))
				TableClearVisibility = System.Windows.Visibility.Visible;
			// Same pattern as the clear button above: the button stays collapsed unless the
			// setting equals the string returned by By5UxyoTLDc.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableDepositFlag == bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-(-1773503979)) ^ 1773505995))
				TableDepositVisibility = System.Windows.Visibility.Visible;

			//替换餐台或餐位
			ComBusinessLayer.BaseBusiness.MsgBusiness.UpdateTableAction = null;
			// Assigning null first drops any handler attached earlier, for example by a previous
			// instance of this screen, so only this instance's SanRefreshCurrentPage runs.
			ComBusinessLayer.BaseBusiness.MsgBusiness.UpdateTableAction += SanRefreshCurrentPage;

			//订阅当前暂存单的消息回调业务逻辑-用于判断是否执行了换台业务；并刷新页面
			ComBusinessLayer.BaseBusiness.MsgBusiness.ReplaceTableTmpAction = null;
			// Same reset-then-subscribe pattern, so a table replacement raised elsewhere refreshes
			// only this screen through SanReplaceTableTmp.
			ComBusinessLayer.BaseBusiness.MsgBusiness.ReplaceTableTmpAction += SanReplaceTableTmp;

			//订阅当前暂存单的消息回调业务逻辑-用于判断是否执行了清台业务；并刷新页面
			ComBusinessLayer.BaseBusiness.MsgBusiness.ClearTableTmpAction = null;
			// Same reset-then-subscribe pattern for clearing a table, handled by SanClearTableTmp.
			ComBusinessLayer.BaseBusiness.MsgBusiness.ClearTableTmpAction += SanClearTableTmp;

			//临时支付（停止挂账）按钮可见性
			if (ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableStopPay == bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(205351483 ^ 205349403))
				TempPayVisibility = System.Windows.Visibility.Visible;
			// Handles a table pushed by a scan order; the token comes from By5UxyoTLDc, and the
			// handler runs on the sender's thread with the received DTO in a.
			Messenger.Default.Register<tableMasterTmpDto>(this, bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1328222875 ^ 1328257937),
				a => 
				{
					// A null message is ignored; only a.code and a.person are read from the
					// incoming DTO.
					if (a == null)
						return;
					// Re-reads the table from the host by its code, first page of up to 10 rows,
					// so the handler works on the host's current state rather than on the
					// message's copy.
					var tableBR = hostBusiness.GetTableInfoList("", a.code, 10, 1, bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(2065217485 << 1 ^ -164501794), 1);
					if (!tableBR.Success)
						return;
					if (tableBR.Data == null)
						return;
					// The as cast yields null for any other payload type, which, like an empty
					// list, ends the handler through the m == null check.
					MasterTableListDto rMaster = tableBR.Data as MasterTableListDto;
					tableMasterTmpDto m = null;
					if (rMaster != null && rMaster.tableMasterTmpList != null && rMaster.tableMasterTmpList.Count() > 0)
						m = rMaster.tableMasterTmpList[0];
					if (m == null)
						return;
					// The guest count from the scan order overrides the host's value, because
					// required dishes below are counted per person.
					m.person = a.person;
					// Only a free table is opened here; for a table already in use the message is
					// dropped without any action.
					if (SaleMasterTmpBus.isFreeTable(m))
					{
						// InitData receives the current meal waiter before that waiter is cleared
						// further down.
						SaleMasterTmpBus.InitData(m, ComBusinessLayer.BaseBusiness.CommBusiness.currentMealWaitor);

						// Required set menus for the table's area; an empty or null list means the
						// table is only opened, with no dishes added.
						List<t_must_masterDto> listMust = ViewModelHelper.MustHelper.GetMustList(m.areaid, 0);

						if (listMust == null || listMust.Count == 0)
						{
							//开台
							BusinessResult rfullTA = hostBusiness.TableOpeFull(m, true);
							// In the no-required-dish branch, a failed open is logged and ends the
							// handler, so nothing is saved or printed.
							if (!rfullTA.Success)
							{
								Log4NetService.NotesToFile(bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1856064154 ^ -1856095190) + rfullTA.Message);
								return;
							}
						}
						else
						{

							// Opens the table before dish lines are built, so upSaleMasterTmp
							// below saves them onto the opened table.
							BusinessResult rfullTA = hostBusiness.TableOpeFull(m, true);
							if (!rfullTA.Success)
							{
								Log4NetService.NotesToFile(bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(287905469 - 399140844) ^ -111269987) + rfullTA.Message);
								return;
							}

							List<t_sale_detail_tmpDto> listSaleProduct = new List<t_sale_detail_tmpDto>();
							// Builds the required dish lines for the area and guest count, for
							// example two guests may yield per-person quantities.
							listSaleProduct = MealOrderBusiness.GetMustProcut(m.areaid, m.person, listMust);
							if (listSaleProduct != null && listSaleProduct.Count() > 0)
							{
								if (listSaleProduct != null) 
								{
									// Every required line gets flag 4 before calcSaleDetail prices
									// it with a quantity factor of 1.
									listSaleProduct.ForEach(b => { b.flag = 4; });
									listSaleProduct.ForEach(b => { saleDetailTmpBusiness.calcSaleDetail(b, 1); });
									// Lines with labelflag 0 get consecutive sequence numbers
									// after the highest one in the list: if GetMaxSeqNo returns 12
									// and two lines qualify, they get 13 and 14. This uses
									// labelflag as returned by GetMustProcut, before the loop
									// below overwrites it.
									if (listSaleProduct.Any(b => b.labelflag == 0))
									{
										//计算最大序号值
										ulong orderseqno = saleDetailTmpBusiness.GetMaxSeqNo(listSaleProduct);

										listSaleProduct.Where(b => b.labelflag == 0).ToList().ForEach(saleDetail =>
										{
											orderseqno += 1;
											saleDetail.seqno = orderseqno;
										});
									}
									//追加套菜的子明细菜品打印状态
									foreach (var saleDetail in listSaleProduct)
									{
										// Copies print and label flags from each dish's product
										// record, so the ticket and label filters below follow
										// product settings; a line with no product info keeps its
										// own flags.
										var pro = saleDetailTmpBusiness.GetDetailProductInfo(saleDetail);
										if (pro != null)
										{
											saleDetail.printflag = pro.printflag;
											saleDetail.labelflag = pro.labelflag;
										}
									}
								}

								// The waiter is stamped on every line, then the shared waiter is
								// cleared so the next order does not inherit it; if no waiter is
								// set, lines keep whatever GetMustProcut gave them.
								if (ComBusinessLayer.BaseBusiness.CommBusiness.currentMealWaitor != null)
								{
									listSaleProduct.ForEach(b => { b.waiter = ComBusinessLayer.BaseBusiness.CommBusiness.currentMealWaitor.personid; });
									listSaleProduct.ForEach(b => { b.waitername = ComBusinessLayer.BaseBusiness.CommBusiness.currentMealWaitor.name; });

									//进行赋值完成之后  重置服务员（开台时 会立即 将 当前服务员赋值为null）
									ComBusinessLayer.BaseBusiness.CommBusiness.currentMealWaitor = null;
								}
								// Recalculates the order master totals from the new lines before
								// it is saved; its result is not checked.
								BusinessResult r = SaleMasterTmpBus.MasterCalc(m, listSaleProduct, false);
								// Marks the order as already printed, since the tickets and labels
								// for these lines are printed in this handler.
								m.tmp.printcpdflag = 1; //已经打印标记
								m.tmp.printkdflag = 1;
								// The operator is recorded only when a meal-order user is set;
								// otherwise the values from InitData remain.
								if (ComBusinessLayer.BaseBusiness.CommBusiness.currentMealOrderUser != null)
								{
									m.operid = ComBusinessLayer.BaseBusiness.CommBusiness.currentMealOrderUser.operid;
									m.opername = ComBusinessLayer.BaseBusiness.CommBusiness.currentMealOrderUser.name;
									m.opertime = DateTime.Now;
								}
								// Saves the master and its lines to the host; a failure is
								// logged and ends the handler, so nothing is printed.
								BusinessResult rs = hostBusiness.upSaleMasterTmp(m, listSaleProduct, true);
								if (!rs.Success)
								{
									Log4NetService.NotesToFile(bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1774263152 ^ -1774293520) + rs.Message);
									return;
								}

								//开台打印小票(开台-点套餐打印小票)

								#region big-little制小票合票打印
								if (m.tmp.billtype != 7 && m.tmp.billtype != 8)
								{
									//打印相关代码
									if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag == 2 && !string.IsNullOrWhiteSpace(m.tmp.tableid)
										 && m.tmp.tableid != bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-(1438322542)) ^ -1438340952) && m.tmp.tableid != bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1685391465 ^ -1685417403))
									{
										//扫码点餐-且有桌台-且小票合并打印（独立模式下不合并）
										if (listSaleProduct.Where(b => b.printflag == 0) != null)
										{
											// Prints one merged ticket holding the order master
											// and all lines with printflag 0, using the
											// PrintAllTicketInfo call with template argument 15.
											if (listSaleProduct.Where(b => b.printflag == 0).Count() > 0)
											{
												// Object array order matters to the print call:
												// order master first, then the filtered line list.
												object[] obj = new object[] { m.tmp, listSaleProduct.Where(b => b.printflag == 0).ToList() };
												PrintBus.PrintAllTicketInfo(null, 15, null, null,
													obj, 0);
											}
										}
									}

									#endregion

									// Label printing covers lines with labelflag 0 after the
									// product flags were copied; it runs for every bill type other
									// than 7 and 8, whether or not the merged ticket was printed.
									if (listSaleProduct.Where(b => b.labelflag == 0) != null)
									{
										if (listSaleProduct.Where(b => b.labelflag == 0).Count() > 0)
										{
											// Passes the order master and the filtered lines to
											// PrintLabelInfo.
											PrintBus.PrintLabelInfo(m.tmp, listSaleProduct.Where(b => b.labelflag == 0).ToList());
										}
									}
								}
							}
						}
					}
				});
			// A second message channel, for OrderMealTmpDto payloads, handled by
			// ActionOrderMealTmp.
			Messenger.Default.Register<OrderMealTmpDto>(this, bk2mBtUx0aBcy3ftfuMm.DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-2077579647 + 781346774) ^ -1296201871), ActionOrderMealTmp);

			//启动页面加载进程（主要做异步处理使用）
			backgroundWorker = new BackgroundWorker();
			// Handlers are attached before the worker starts, so completion is always routed to
			// backgroundWorker_RunWorkerCompleted; the IsBusy check keeps a running worker from
			// being started twice.
			backgroundWorker.DoWork += backgroundWorker_DoWork;
			backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
			if (!backgroundWorker.IsBusy)
			{
				backgroundWorker.RunWorkerAsync();
			}

			//主机运行正常检测
			if (ComBusinessLayer.HostBusiness.HostCommBusiness.MainMachFlag())
			{
				// Only on the main machine: current table state is re-queried every two minutes.
				queryCurrentTableTimer.Tick += queryCurrentTableTimer_Tick;
				queryCurrentTableTimer.Interval = new TimeSpan(0, 2, 0);
				queryCurrentTableTimer.Start();

				// Also main-machine only: the close prompt timer ticks once a minute.
				closeTablePromptMoneyTimer.Tick += closeTablePromptMoneyTimer_Tick;
				closeTablePromptMoneyTimer.Interval = new TimeSpan(0, 1, 0);
				closeTablePromptMoneyTimer.Start();
			}

			// The cash box action runs on a thread-pool task, so the constructor does not wait for
			// it.
			Task.Factory.StartNew(new Action(ActionCashBox));


			// Reservation scans arrive as plain strings under the QueryResevreMsg token and go to
			// ActionScanResevre.
			Messenger.Default.Register<string>(this, ComBusinessLayer.BaseBusiness.Constants.QueryResevreMsg, ActionScanResevre);

			// Table buttons are set up last, after the area list and the visibility flags above
			// are in place.
			InitTableButton();
		}
	}
}
