/*
 * Loads and refreshes the till's order state. ReBindProductList fetches the dishes for the
 * selected category into BindProductList on the UI thread and then calls three follow-up routines.
 * The date check, required-sale warnings and scale-feature lookup each walk that same list and set
 * item fields through the dispatcher. GetSaveProductList merges a table's open lines with its
 * saved lines into DetailList and totals them. QueryMember and DoPrintAllTicket read
 * CurrentTable.tmp, so a table must be loaded before either is called.
 */
using AutoMapper;
using DravaTro.Update;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Microsoft.Win32;
using Models;
using Models.Common;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.PosManage
{
	public partial class PosManageViewModel : BaseViewModel
	{
		private void ReBindProductList()
		{
			t_bi_typeDto producttypedto = SelectProductType;
			// A second-level type with a positive id takes priority; if it is null or its id is 0,
			// the top-level type is used.
			if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
			{
				producttypedto = SelectProductTypeLevel2;
			}

			// An AIOperType of 2 maps to operation type 1, and any other value maps to 0.
			int opertype = AIOperType == 2 ? 1 : 0;
			var bindresult = productBusiness.GetBindProductList(producttypedto, InputCode, sAESgJWshJ, I0GSKpnEUY, opertype, 1);
			if (bindresult.Success == false)
			{
				return;
			}
			if (bindresult.ArrayData == null)
			{
				return;
			}
			// ArrayData is an object array. Slots 0 and 1 hold counts, read only when I0GSKpnEUY
			// is 1, and slot 2 holds the product list; a null count slot leaves that count at 0.
			if (I0GSKpnEUY == 1)
			{
				PMVS0OnItJ = 0;
				if (((object[])bindresult.ArrayData)[0] != null)
				{
					PMVS0OnItJ = Convert.ToInt32(((object[])bindresult.ArrayData)[0]);
				}

				qeQSEVEUnu = 0;
				if (((object[])bindresult.ArrayData)[1] != null)
				{
					qeQSEVEUnu = Convert.ToInt32(((object[])bindresult.ArrayData)[1]);
				}
			}

			var BindList = (List<t_bi_productDto>)((object[])bindresult.ArrayData)[2];
			// Invoke blocks until the UI thread has swapped the collection, so the lookup below
			// searches the new list.
			Application.Current.Dispatcher.Invoke(
				new Action(
					delegate
					{
						BindProductList.Clear();
						BindProductList = new ObservableCollection<t_bi_productDto>(BindList);
					}));

			// The list holds new objects, so the previous selection is found again by productid;
			// if that dish is no longer listed, SelectProduct keeps its old value.
			if (MX8SDM93F2 != null)
			{
				var selectproductdto = BindProductList.FirstOrDefault(a => a.productid == MX8SDM93F2.productid);
				if (selectproductdto != null)
				{
					SelectProduct = selectproductdto;
				}
			}

			WtXBddbS4S();

			iPcDqppCB2();

			QBBBYFsOpf();
		}

		private void CheckProductDate()
		{
			foreach (var item in BindProductList)
			{
				// A dish that passes the check gets flag 0 and one that fails gets 1; the
				// dispatcher is called only when the flag actually changes.
				bool checksuccess = productBusiness.CheckProductDate(item);
				if (checksuccess)
				{
					if (item.productnotdateflag != 0)
					{
						Application.Current.Dispatcher.Invoke(
							new Action(
								delegate
								{
									item.productnotdateflag = 0;
								}));
					}
				}
				else
				{
					if (item.productnotdateflag != 1)
					{
						Application.Current.Dispatcher.Invoke(
							new Action(
								delegate
								{
									item.productnotdateflag = 1;
								}));
					}
				}
			}
		}

		private void QueryMustProductWarn()
		{
			var bindresult = uS7DASnAw3.GetProductWarnALL(false);
			if (bindresult.Success && bindresult.Data != null)
			{
				// Warning rows are summed per productid, so two rows for one dish with warnqty 2
				// and 3 give mustcountqty 5; dishes with no rows keep their earlier values.
				var query = ((ObservableCollection<t_sale_detail_tmpDto>)(object)bindresult.Data).GroupBy(a => a.productid).Select(
					e => new { productid = e.Key, warnqty = e.Sum(q => q.warnqty), saleqty = e.Sum(q => q.saleqty) }).ToList();
				foreach (var item in BindProductList)
				{
					var q = query?.FirstOrDefault(a => a.productid == item.productid);
					if (q != null)
					{
						Application.Current.Dispatcher.Invoke(
							new Action(
								delegate
								{
									item.mustsaleqty = q.saleqty;
									item.mustcountqty = q.warnqty;
								}));
					}
				}
			}
		}

		private void GetSaveProductList()
		{
			// CurrentTable is replaced by the returned master before the saved lines are requested
			// for it.
			var result = hostTableDetailTmpBusiness.GetDetailList(CurrentTable, false);
			if (result.Success == false)
			{
				return;
			}
			if (result.Data == null)
			{
				return;
			}
			UpSaleMasterTmpParmDto upSaleMasterTmpParmDto = result.Data as UpSaleMasterTmpParmDto;
			CurrentTable = upSaleMasterTmpParmDto.tableMaster;
			var detailtmpList = upSaleMasterTmpParmDto.detailList;
			bool isdoupdate = false;
			// Saved lines are appended to the open ones, and isdoupdate records whether any came
			// back, which decides the detail row selected below.
			var resultSave = hostTableDetailTmpBusiness.GetSaveProductList(CurrentTable, UnionOrderFlag, isCheckLastUpdateTime: false);
			if (resultSave.Success && resultSave.Data != null)
			{
				UpSaleMasterTmpParmDto upPSaleMasterTmpParmDto = resultSave.Data as UpSaleMasterTmpParmDto;
				if (upPSaleMasterTmpParmDto.detailList != null && upPSaleMasterTmpParmDto.detailList.Count > 0)
				{
					isdoupdate = true;
					detailtmpList.AddRange(upPSaleMasterTmpParmDto.detailList);
				}
			}

			if (detailtmpList.Count > 0)
			{
				// When TableStopPay is 1 and the table is billing, only lines with a blank
				// fornowid are kept.
				if (CommBusiness.tableParam.TableStopPay == 1)
				{
					if (CurrentTable.tmp?.tablestatus == EnumTableStatus.Billing && detailtmpList?.Count > 0)
					{
						detailtmpList = detailtmpList.FindAll((t_sale_detail_tmpDto c) => string.IsNullOrWhiteSpace(c.fornowid)).ToList();
					}
				}

				detailtmpList.ForEach(delegate (t_sale_detail_tmpDto c)
				{
					// The loaded urge and call flags are kept in urgeflagorg and callflagorg
					// before the lines join DetailList.
					c.urgeflagorg = c.urgeflag;
					c.callflagorg = c.callflag;
				});
				DetailList.AddRange(detailtmpList);
				CalcMasterTotal();
				if (isdoupdate)
				{
					Application.Current.Dispatcher.Invoke(
						new Action(
							delegate
							{
								ActionDetailSwitchToNewChecked();
							}));
				}
				else
				{
					// With no saved lines, the first row is selected only when every line has a
					// nonzero id.
					if (!DetailList.Any((t_sale_detail_tmpDto c) => c.id == 0))
					{
						Application.Current.Dispatcher.Invoke(
							new Action(
								delegate
								{
									ActionDetailSwitchToFrist();
								}));
					}
				}
			}
		}

		private void QueryMember()
		{
			Member = nUkDXL2EbM.GetMemberInfo(CurrentTable.tmp.vipid);
		}

		private void DoPrintAllTicket()
		{

			// A print task is built from the bill number and sale id and handed to restPrint
			// before the ticket prints.
			var gettaskDto = new printTaskDto()
			{
				billno = CurrentTable.tmp.billno,
				jobcontent = CurrentTable.tmp.saleid,
				opertype = EnumPrnOperType.Ywd.DescriptionAttr()

			};
			I3KDvth0Ob.restPrint(gettaskDto, iswep: false);


			// ToList passes a separate copy of the detail lines alongside the order header.
			object[] orderobj = { CurrentTable.tmp, DetailList.ToList() };
			//打印小票
			var result = Am9DsGeZP1.PrintAllTicketInfo(null, 8, null, null, orderobj, 0);
			if (result.Success == false)
			{
				//打印失败	记录日志
				Log4NetService.NotesToFile(EnumPrnModelType.OnBilling + result.Message);
			}
		}

		private void QueryProductPluFeat()
		{
			var featresult = AIFoodBusiness.QueryPluFeat(BindProductList.ToList());
			if (featresult.Success == false)
			{
				return;
			}

			// Flags are matched by productid; dishes missing from the result keep their current
			// featflag.
			var featList = (List<t_bi_productDto>)(object)featresult.Data;
			foreach (var item in BindProductList)
			{
				var feat = featList?.FirstOrDefault(a => a.productid == item.productid);
				if (feat != null)
				{
					Application.Current.Dispatcher.Invoke(
						new Action(
							delegate
							{
								item.featflag = feat.featflag;
							}));
				}
			}
		}

		private void SetAppendEnabled()
		{
			// Blocks the calling thread for 1.5 seconds, then closes the append popup and enables
			// the append button.
			Thread.Sleep(1500);
			PopAppendIsOpen = false;
			AppendButtonIsEnabled = true;
		}
	}
}
