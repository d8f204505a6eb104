/*
 * Edits one label-print setting held in CurrPrintSign, whose fields come back from the area, dish
 * and category pickers as comma-terminated ID strings. The constructor rebuilds the display list
 * of area names from the stored area IDs. SelectArea and SelectProdDish open child dialogs, keep
 * the chosen items in the three selection collections and write their IDs into CurrPrintSign. Save
 * reads those same collections, swaps a list for "all" when its count equals the full list's,
 * checks the input, sets fixed flags and posts through kitchenadd. Delete posts through
 * kitchendel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using DravaTro.View.PrintManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PrintManage
{
	public class LabelPrintSetViewModel : BaseViewModel
	{
		/// <summary>
		/// Service objects are created per view model; Save calls all three to get the full list
		/// sizes that the selections are compared against.
		/// </summary>
		private IProductBusiness productBusiness = new ProductBusiness();

		private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();

		private ITableBusiness tableBusiness = new TableBusiness();

		private int tabPrinterTypeSelIndex;

		private int tabcporderSelIndex;

		private Print_SignDto currPrintSign;

		private int tabtcorderSelIndex;

		private int tabccorderSelIndex;

		private int tabqcorderSelIndex;

		public int TabPrinterTypeSelIndex
		{
			get
			{
				return tabPrinterTypeSelIndex;
			}
			set
			{
				tabPrinterTypeSelIndex = value;
				RaisePropertyChanged(() => TabPrinterTypeSelIndex);
			}
		}

		public int TabcporderSelIndex
		{
			get
			{
				return tabcporderSelIndex;
			}
			set
			{
				tabcporderSelIndex = value;
				RaisePropertyChanged(() => TabcporderSelIndex);
			}
		}

		public Print_SignDto CurrPrintSign
		{
			get
			{
				return currPrintSign;
			}
			set
			{
				currPrintSign = value;
				RaisePropertyChanged(() => CurrPrintSign);
			}
		}

		public int TabtcorderSelIndex
		{
			get
			{
				return tabtcorderSelIndex;
			}
			set
			{
				tabtcorderSelIndex = value;
				RaisePropertyChanged(() => TabtcorderSelIndex);
			}
		}

		public int TabccorderSelIndex
		{
			get
			{
				return tabccorderSelIndex;
			}
			set
			{
				tabccorderSelIndex = value;
				RaisePropertyChanged(() => TabccorderSelIndex);
			}
		}

		public int TabqcorderSelIndex
		{
			get
			{
				return tabqcorderSelIndex;
			}
			set
			{
				tabqcorderSelIndex = value;
				RaisePropertyChanged(() => TabqcorderSelIndex);
			}
		}

		public int DishType
		{
			get
			{
				return dishType;
			}
			set
			{
				dishType = value;
				RaisePropertyChanged(() => DishType);
			}
		}

		public ObservableCollection<t_table_areaDto> SelectTableAreaList
		{
			get
			{
				return selectTableAreaList;
			}
			set
			{
				selectTableAreaList = value;
				RaisePropertyChanged(() => SelectTableAreaList);
			}
		}

		public ObservableCollection<t_bi_productDto> SelProdDishList
		{
			get
			{
				return selProdDishList;
			}
			set
			{
				selProdDishList = value;
				RaisePropertyChanged(() => SelProdDishList);
			}
		}

		public ObservableCollection<t_bi_typeDto> SelectTypeList
		{
			get
			{
				return selectTypeList;
			}
			set
			{
				selectTypeList = value;
				RaisePropertyChanged(() => SelectTypeList);
			}
		}

		public ICommand CancelCommand => new RelayCommand(Cancel);

		public ICommand OkCommand => new RelayCommand(Save);

		public ICommand SelectAreaCommand => new RelayCommand(SelectArea);

		public ICommand SelectProdDishCommand => new RelayCommand(SelectProdDish);

		public ICommand DelCommand => new RelayCommand(Delete);

		private int dishType = 1;

		/// <summary>
		/// These start empty rather than null, so Save can count and loop over them even when the
		/// user never opened a picker.
		/// </summary>
		private ObservableCollection<t_table_areaDto> selectTableAreaList = new ObservableCollection<t_table_areaDto>();

		private ObservableCollection<t_bi_productDto> selProdDishList = new ObservableCollection<t_bi_productDto>();

		private ObservableCollection<t_bi_typeDto> selectTypeList = new ObservableCollection<t_bi_typeDto>();

		/// <summary>
		/// A null tmpprintinfo gives a fresh record; only the 新增 status seeds empty ID strings and
		/// the default printdish "pos".
		/// </summary>
		public LabelPrintSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
		{
			if (tmpprintinfo != null)
			{
				CurrPrintSign = tmpprintinfo;
			}
			else
			{
				CurrPrintSign = new Print_SignDto();
				if (operstatu == EnumOperateStatus.Add)
				{
					CurrPrintSign.areaids = "";
					CurrPrintSign.areaname = "";
					CurrPrintSign.printdish = "pos";
					CurrPrintSign.productids = "";
				}
			}
			// Fetched before the blank check so one query serves all three branches below; a null
			// result leaves areaname empty.
			List<t_table_areaDto> areaList = tableBusiness.QueryTableAndFastFoodAreaList()?.ToList();
			string areaids = CurrPrintSign.areaids;
			// Blank IDs (including the unseeded fields of a non-新增 new record) skip name
			// rebuilding and leave areaname untouched.
			if (string.IsNullOrWhiteSpace(areaids))
			{
				return;
			}
			CurrPrintSign.areaname = "";
			if (areaids == "all")
			{
				if (areaList != null)
				{
					foreach (t_table_areaDto item in areaList)
					{
						CurrPrintSign.areaname += item.name + ",";
					}
				}
			}
			else if (areaids == "none")
			{
				if (areaList != null)
				{
					CurrPrintSign.areaname = "不启用";
				}
			}
			else
			{
				// A stored value like "3,7," splits into "3", "7" and a trailing empty entry,
				// which matches no area, so only areas 3 and 7 are named.
				string[] areaIdArray = areaids.Split(',');
				if (areaList != null)
				{
					foreach (t_table_areaDto item2 in areaList)
					{
						// Matching compares the text form of each areaid, so the stored IDs must
						// be written exactly as Convert.ToString renders them.
						if (areaIdArray?.ToList().IndexOf(Convert.ToString(item2.areaid)) >= 0)
						{
							CurrPrintSign.areaname += item2.name + ",";
						}
					}
				}
			}
		}

		private void SelectArea()
		{
			PrinterSelectAreaView printerSelectAreaView = new PrinterSelectAreaView(EnumOperateStatus.Modi, CurrPrintSign);
			PrinterSelectAreaViewModel printerSelectAreaViewModel = (PrinterSelectAreaViewModel)printerSelectAreaView.DataContext;
			// Only an explicit false counts as cancel; a null dialog result is handled like OK.
			bool? dialogResult = printerSelectAreaView.ShowDialog(OwnerWindow);
			if (!(dialogResult == false))
			{
				// The picked areas are kept in SelectTableAreaList because Save later compares its
				// count with the full area list.
				SelectTableAreaList = printerSelectAreaViewModel.BindTableAreaList.Where((t_table_areaDto c) => c.IsSelected).ToObservableCollection();
				if (CurrPrintSign != null)
				{
					CurrPrintSign.areaids = "";
					CurrPrintSign.areaname = "";
					string areaIds = "";
					string areaNames = "";
					// With nothing picked, both fields stay cleared to empty strings, which makes
					// Save's area check fail unless every area counts as selected.
					if (SelectTableAreaList.Count() > 0)
					{
						foreach (t_table_areaDto item in SelectTableAreaList)
						{
							areaIds = areaIds + item.areaid + ",";
							areaNames = areaNames + item.name + ",";
						}
						CurrPrintSign.areaids = areaIds;
						CurrPrintSign.areaname = areaNames;
					}
				}
			}
		}

		private void SelectProdDish()
		{
			// The productids field holds product IDs when printdish is "pos" and category (type)
			// IDs when it is "kit"; any other printdish value makes this command do nothing.
			if (CurrPrintSign.printdish == "pos")
			{
				PrinterSelectProductView printerSelectProductView = new PrinterSelectProductView(EnumOperateStatus.Add, CurrPrintSign);
				PrinterSelectProductViewModel printerSelectProductViewModel = (PrinterSelectProductViewModel)printerSelectProductView.DataContext;
				bool? dialogResult = printerSelectProductView.ShowDialog(OwnerWindow);
				if (!(dialogResult == false))
				{
					SelProdDishList = printerSelectProductViewModel.CurrProdDishList.Where((t_bi_productDto c) => c.IsSelected).ToObservableCollection();
					string productIds = "";
					CurrPrintSign.productids = "";
					if (SelProdDishList?.Count() > 0)
					{
						foreach (t_bi_productDto item in SelProdDishList)
						{
							productIds = productIds + item.productid + ",";
						}
					}
					// Overwritten even when nothing was picked, so accepting an empty selection
					// clears the previous IDs.
					CurrPrintSign.productids = productIds;
				}
			}
			else
			{
				if (!(CurrPrintSign.printdish == "kit"))
				{
					return;
				}
				PrinterSelectTypeView printerSelectTypeView = new PrinterSelectTypeView(EnumOperateStatus.Add, CurrPrintSign);
				PrinterSelectTypeViewModel printerSelectTypeViewModel = (PrinterSelectTypeViewModel)printerSelectTypeView.DataContext;
				bool? dialogResult = printerSelectTypeView.ShowDialog(OwnerWindow);
				if (!(dialogResult == false))
				{
					// The whole SelectTypeList of the dialog is taken, not filtered by IsSelected
					// as the product list is.
					SelectTypeList = printerSelectTypeViewModel.SelectTypeList;
					string typeIds = "";
					CurrPrintSign.productids = "";
					if (SelectTypeList.Count() > 0)
					{
						foreach (t_bi_typeDto item2 in SelectTypeList)
						{
							typeIds = typeIds + item2.typeid + ",";
						}
					}
					CurrPrintSign.productids = typeIds;
				}
			}
		}

		private void Delete()
		{
			// On success the dialog closes through BaseOKClose; on failure it stays open and shows
			// the service message.
			BusinessResult businessResult = apiPrintBusiness.kitchendel(CurrPrintSign, false);
			if (businessResult.Success)
			{
				CMessageBox.ShowOK("删除成功");
				BaseOKClose();
			}
			else
			{
				CMessageBox.Show("删除数据失败," + businessResult.Message, 3);
			}
		}

		private void Cancel()
		{
			BaseClose();
		}

		private void Save()
		{
			bool allAreasSelected = false;
			bool allTypesSelected = false;
			bool allProductsSelected = false;
			// "All" is decided by count alone, for example 5 areas in total and 5 picked gives
			// true. Two null counts also compare equal, and so do two zero counts.
			int? fullCount = tableBusiness.QueryTableAndFastFoodAreaList()?.Count();
			int? selectedAreaCount = SelectTableAreaList?.Count();
			if (fullCount == selectedAreaCount)
			{
				allAreasSelected = true;
			}
			int? typeCount = productBusiness.QueryProductTypeList()?.Count();
			int? selectedTypeCount = SelectTypeList?.Count();
			if (typeCount == selectedTypeCount)
			{
				allTypesSelected = true;
			}
			// fullCount is reused here for the product row count; the area result is no longer needed.
			fullCount = productBusiness.GetAllProductData("")?.Rows.Count;
			int? selectedProductCount = SelProdDishList?.Count();
			if (fullCount == selectedProductCount)
			{
				allProductsSelected = true;
			}
			string areaIds = "";
			string productIds = "";
			string typeIds = "";
			// Each list becomes a comma-terminated string, such as "12,15," for two products.
			if (SelectTableAreaList.Count() > 0)
			{
				foreach (t_table_areaDto item in SelectTableAreaList)
				{
					areaIds = areaIds + item.areaid + ",";
				}
			}
			if (SelectTypeList.Count() > 0)
			{
				foreach (t_bi_typeDto item2 in SelectTypeList)
				{
					typeIds = typeIds + item2.typeid + ",";
				}
			}
			if (SelProdDishList.Count() > 0)
			{
				foreach (t_bi_productDto item3 in SelProdDishList)
				{
					productIds = productIds + item3.productid + ",";
				}
			}
			// The "all" markers replace the ID strings built above, so a full selection is stored
			// as "all" rather than as every ID.
			if (allAreasSelected)
			{
				areaIds = "all";
			}
			if (allProductsSelected)
			{
				productIds = "all";
			}
			if (allTypesSelected)
			{
				typeIds = "all";
			}
			// Passing needs either an area value already on the record (from the constructor or
			// SelectArea) or a fresh selection.
			if (string.IsNullOrWhiteSpace(CurrPrintSign.areaids) && string.IsNullOrWhiteSpace(areaIds))
			{
				CMessageBox.Show("请选择启用绑定的区域", 3);
				return;
			}
			// The check follows printdish. "pos" accepts a stored productids value or a product
			// string, and any other value accepts a stored productids value or a category string.
			if (CurrPrintSign.printdish == "pos")
			{
				if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(productIds))
				{
					CMessageBox.Show("请选择菜品或类别", 3);
					return;
				}
			}
			else if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(typeIds))
			{
				CMessageBox.Show("请选择菜品", 3);
				return;
			}
			// Empty strings never overwrite stored IDs. An edit that leaves a picker unopened
			// keeps the record's existing value, unless the counts happen to match and "all" is
			// written.
			if (!string.IsNullOrWhiteSpace(areaIds))
			{
				CurrPrintSign.areaids = areaIds;
			}
			if (CurrPrintSign.printdish == "pos")
			{
				if (!string.IsNullOrWhiteSpace(productIds))
				{
					CurrPrintSign.productids = productIds;
				}
			}
			else if (!string.IsNullOrWhiteSpace(typeIds))
			{
				CurrPrintSign.productids = typeIds;
			}
			// Every save writes the same fixed flag set, with only gqorder and qhorder set to
			// "true", whatever the record held before.
			CurrPrintSign.opertype = "kit";
			CurrPrintSign.cporder = "false";
			CurrPrintSign.tcorder = "false";
			CurrPrintSign.ccorder = "false";
			CurrPrintSign.qcorder = "false";
			CurrPrintSign.gqorder = "true";
			CurrPrintSign.ztorder = "false";
			CurrPrintSign.zcorder = "false";
			CurrPrintSign.yjorder = "false";
			CurrPrintSign.jzorder = "false";
			CurrPrintSign.kdorder = "false";
			CurrPrintSign.ydaorder = "false";
			CurrPrintSign.czorder = "false";
			CurrPrintSign.jborder = "false";
			CurrPrintSign.ydorder = "false";
			CurrPrintSign.gzorder = "false";
			CurrPrintSign.qhorder = "true";
			CurrPrintSign.jcorder = "false";
			CurrPrintSign.yajorder = "false";
			// The name is checked only after the IDs and flags have been written to CurrPrintSign,
			// so a failed check leaves those changes on the bound object.
			if (string.IsNullOrWhiteSpace(CurrPrintSign.name))
			{
				CMessageBox.Show("请输入标签名字", 3);
				return;
			}
			BusinessResult businessResult = apiPrintBusiness.kitchenadd(CurrPrintSign, false);
			if (businessResult.Success)
			{
				CMessageBox.ShowOK("保存成功");
				// The dialog closes through BaseOKClose only when kitchenadd succeeds.
				BaseOKClose();
			}
			else
			{
				CMessageBox.Show("保存数据失败," + businessResult.Message, 3);
			}
		}
	}
}
