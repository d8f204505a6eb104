/*
 * Backs the kitchen printer settings dialog. The constructor takes or creates a Print_SignDto and
 * rebuilds its area name text from the stored area IDs. SelectArea and SelectProdDish open picker
 * dialogs and write comma-joined IDs into that same DTO and into the selection collections. Ok
 * validates the input, turns complete selections into "0" and saves through ApiPrintBusiness,
 * while Del removes the setup through the same service. CurrPrintSign is the state every method
 * reads and changes, so Ok passes its checks either through picker results or through IDs already
 * loaded into the DTO.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;

using Models.DtoModels;
using Models.PrintModels;
using DravaTro.ViewModelHelper;
using DravaTro.View.PrintManage;

using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// View model for one printer setup; every command edits or sends CurrPrintSign, so replacing
    /// that object mid-dialog changes what is saved or deleted.
    /// </summary>
    public class DishSetViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound selected-tab indexes; each setter raises a change notification so the view stays
        /// in step.
        /// </summary>
        private int _tabPrinterTypeSelIndex;

        public int TabPrinterTypeSelIndex
        {
            get
            {
                return _tabPrinterTypeSelIndex;
            }
            set
            {
                _tabPrinterTypeSelIndex = value;
                RaisePropertyChanged(() => TabPrinterTypeSelIndex);
            }
        }

        private int _tabcporderSelIndex;

        public int TabcporderSelIndex 
        {
            get
            {
                return _tabcporderSelIndex;
            }
            set
            {
                _tabcporderSelIndex = value;
                RaisePropertyChanged(() => TabcporderSelIndex);
            }
        }

        /// <summary>
        /// The printer setup being edited; areaids and productids hold comma-joined IDs or "0", and
        /// printdish decides whether productids holds dishes or categories.
        /// </summary>
        private Print_SignDto _currPrintSign;

        public Print_SignDto CurrPrintSign
        {
            get
            {
                return _currPrintSign;
            }
            set
            {
                _currPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }

        private int _tabtcorderSelIndex;

        public int TabtcorderSelIndex
        {
            get
            {
                return _tabtcorderSelIndex;
            }
            set
            {
                _tabtcorderSelIndex = value;
                RaisePropertyChanged(() => TabtcorderSelIndex);
            }
        }

        private int _tabccorderSelIndex;

        public int TabccorderSelIndex
        {
            get
            {
                return _tabccorderSelIndex;
            }
            set
            {
                _tabccorderSelIndex = value;
                RaisePropertyChanged(() => TabccorderSelIndex);
            }
        }

        private int _tabqcorderSelIndex;

        public int TabqcorderSelIndex
        {
            get
            {
                return _tabqcorderSelIndex;
            }
            set
            {
                _tabqcorderSelIndex = value;
                RaisePropertyChanged(() => TabqcorderSelIndex);
            }
        }

        /// <summary>
        /// Each dialog instance builds its own business objects; Ok queries them again at save
        /// time, so the "select all" check compares against current data rather than what the
        /// pickers saw.
        /// </summary>
        private ProductBusiness _ProductBusiness = new ProductBusiness();
        private ApiPrintBusiness _ApiPrintBusiness = new ApiPrintBusiness();
        private TableBusiness _TableBusiness = new TableBusiness();

        private int _dishType = 1;

        public int DishType
        {
            get
            {
                return _dishType;
            }
            set
            {
                _dishType = value;
                RaisePropertyChanged(() => DishType);
            }
        }

        /// <summary>
        /// Filled only by SelectArea; it stays empty when the user never opens the area picker, and
        /// Ok then keeps the areaids already in CurrPrintSign.
        /// </summary>
        private ObservableCollection<t_table_areaDto> _selectTableAreaList = new ObservableCollection<t_table_areaDto>();

        public ObservableCollection<t_table_areaDto> SelectTableAreaList
        {
            get
            {
                return _selectTableAreaList;
            }
            set
            {
                _selectTableAreaList = value;
                RaisePropertyChanged(() => SelectTableAreaList);
            }
        }

        /// <summary>
        /// Filled from the dish picker when printdish is "a"; Ok compares its size with the total
        /// product count.
        /// </summary>
        private ObservableCollection<t_bi_productDto> _selProdDishList = new ObservableCollection<t_bi_productDto>();

        public ObservableCollection<t_bi_productDto> SelProdDishList
        {
            get
            {
                return _selProdDishList;
            }
            set
            {
                _selProdDishList = value;
                RaisePropertyChanged(() => SelProdDishList);
            }
        }

        /// <summary>
        /// Filled from the category picker when printdish is "0"; Ok compares its size with the
        /// total category count.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _selectTypeList = new ObservableCollection<t_bi_typeDto>();

        public ObservableCollection<t_bi_typeDto> SelectTypeList
        {
            get
            {
                return _selectTypeList;
            }
            set
            {
                _selectTypeList = value;
                RaisePropertyChanged(() => SelectTypeList);
            }
        }

        /// <summary>
        /// Each getter returns a new RelayCommand wrapping the method; none has a CanExecute, so
        /// the bound buttons are always enabled.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(Cancel);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(Ok);
            }
        }

        public ICommand SelectAreaCommand
        {
            get
            {
                return new RelayCommand(SelectArea);
            }
        }

        public ICommand SelectProdDishCommand 
        {
            get
            {
                return new RelayCommand(SelectProdDish);
            }
        }

        public ICommand DelCommand
        {
            get
            {
                return new RelayCommand(Del);
            }
        }

        public DishSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            // A passed setup is edited in place, so picker changes reach the caller's object even
            // if the dialog is later cancelled.
            if (tmpprintinfo != null)
            {
                CurrPrintSign = tmpprintinfo;
            }
            else
            {
                CurrPrintSign = new Print_SignDto();

                // New setups default to every area ("0") and category mode ("0") with all
                // categories ("0"); other statuses with no setup get an empty DTO.
                if (operstatu == EnumOperateStatus.Add)
                {
                    CurrPrintSign.areaids = "0";
                    // This areaname is replaced below, since areaids "0" is non-blank and the loop
                    // rebuilds the text.
                    CurrPrintSign.areaname = "全部";
                    CurrPrintSign.printdish = "0";
                    CurrPrintSign.productids = "0";
                }                
            }

            // Area names are rebuilt from the live area list each time the dialog opens, so they
            // reflect current area data rather than the saved text.
            List<t_table_areaDto> areaList = _TableBusiness.QueryTableAndFastFoodAreaList();
            List<t_table_areaDto> _areaList = areaList?.ToList();

            string areaids = CurrPrintSign.areaids;
            if (!string.IsNullOrWhiteSpace(areaids))
            {   
                CurrPrintSign.areaname = "";               
                // "0" lists every area, each followed by a comma, e.g. areas Hall and Patio give
                // "Hall,Patio,".
                if (areaids == "0")
                {
                    if (_areaList != null)
                    {
                        foreach (var item in _areaList)
                        {
                            CurrPrintSign.areaname += item.name + ",";
                        }
                    }
                }
                else if (areaids == "4")
                {
                    // The value "4" maps to a fixed label, set only when the area list query
                    // returned a list.
                    if (_areaList != null)
                    {
                        CurrPrintSign.areaname = "外卖、微信、自助、扫码";
                    }
                }
                else
                {
                    // Other values are treated as comma-joined IDs; an area is named when its
                    // areaid as a string is in the split array, e.g. "3,7," splits to "3", "7", ""
                    // and matches areas 3 and 7. Names in this branch are each followed by a
                    // comma.
                    string[] ad = areaids.Split(new char[] { ',' });
                    if (_areaList != null)
                    {
                        foreach (var item in _areaList)
                        {
                            if (ad?.ToList().IndexOf(Convert.ToString(item.areaid)) >= 0)
                            {
                                CurrPrintSign.areaname += item.name + ",";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the area picker on the current setup and, unless it returns false, replaces the
        /// area selection with the checked rows.
        /// </summary>
        private void SelectArea()
        {
            PrinterSelectAreaView mPrinterSelectAreaView = new PrinterSelectAreaView(EnumOperateStatus.Modi, CurrPrintSign);
            PrinterSelectAreaViewModel mPrinterSelectAreaViewModel = (PrinterSelectAreaViewModel)mPrinterSelectAreaView.DataContext;
            bool? flag = mPrinterSelectAreaView.ShowDialog(OwnerWindow);
            if (flag == false)
            {
                return;
            }

            // Only rows with IsSelected true are kept, in picker order.
            SelectTableAreaList = mPrinterSelectAreaViewModel.BindTableAreaList
            .Where(c => c.IsSelected == true).ToList().ToObservableCollection();

            if (CurrPrintSign != null)
            {
                // Both fields are cleared first, so confirming with nothing checked leaves them
                // blank, and Ok then asks for an area.
                CurrPrintSign.areaids = "";

                CurrPrintSign.areaname = "";

                string sareaids = "";
                string sareanames = "";

                if (SelectTableAreaList.Count() > 0)
                {
                    foreach (var item in SelectTableAreaList)
                    {
                        // IDs and names are joined with a trailing comma, e.g. areas 3 and 7 give
                        // "3,7,".
                        sareaids += item.areaid + ",";
                        sareanames += item.name + ",";
                    }

                    CurrPrintSign.areaids = sareaids;

                    CurrPrintSign.areaname = sareanames;
                }
            }
        }

        /// <summary>
        /// printdish picks the dialog: "a" opens the dish picker and "0" the category picker; any
        /// other value does nothing. Both write to productids, so the latest pick overwrites
        /// whatever IDs were stored before.
        /// </summary>
        private void SelectProdDish()
        {
            if (CurrPrintSign.printdish == "a")
            {
                PrinterSelectProductView mPrinterSelectProductView = new PrinterSelectProductView(EnumOperateStatus.Add, CurrPrintSign);
                PrinterSelectProductViewModel mPrinterSelectProductViewModel = (PrinterSelectProductViewModel)mPrinterSelectProductView.DataContext;
                bool? flag = mPrinterSelectProductView.ShowDialog(OwnerWindow);
                if (flag == false)
                {
                    return;
                }

                // Checked dishes replace the earlier selection; their productid values become
                // productids with a trailing comma.
                SelProdDishList = mPrinterSelectProductViewModel.CurrProdDishList.Where(c => c.IsSelected == true).ToList().ToObservableCollection();

                string sproductids = "";

                CurrPrintSign.productids = "";

                if (SelProdDishList?.Count() > 0)
                {
                    foreach (var item in SelProdDishList)
                    {
                        sproductids += item.productid + ",";
                    }
                }

                CurrPrintSign.productids = sproductids;
            }
            else if (CurrPrintSign.printdish == "0")
            {
                PrinterSelectTypeView mPrinterSelectTypeView = new PrinterSelectTypeView(EnumOperateStatus.Add, CurrPrintSign);
                PrinterSelectTypeViewModel mPrinterSelectTypeViewModel = (PrinterSelectTypeViewModel)mPrinterSelectTypeView.DataContext;
                bool? flag = mPrinterSelectTypeView.ShowDialog(OwnerWindow);
                if (flag == false)
                {
                    return;
                }

                // The category picker's own SelectTypeList is taken as-is, without filtering on
                // IsSelected, so the picker decides what counts as selected.
                SelectTypeList = mPrinterSelectTypeViewModel.SelectTypeList;

                string stypeids = "";

                CurrPrintSign.productids = "";

                if (SelectTypeList.Count() > 0)
                {
                    foreach (var item in SelectTypeList)
                    {
                        stypeids += item.typeid + ",";
                    }
                }

                CurrPrintSign.productids = stypeids;
            }
        }

        /// <summary>
        /// Sends the current setup to kitchendel; on success it confirms and closes with an OK
        /// result, otherwise it shows the service message and keeps the dialog open.
        /// </summary>
        private void Del()
        {
            var mbr = _ApiPrintBusiness.kitchendel(CurrPrintSign, false);
            if (mbr.Success)
            {
                
                CMessageBox.ShowOK("删除成功！");
                BaseOKClose();
            }
            else
            {
                CMessageBox.Show("操作失败," + mbr.Message, 3);
            }
        }

        /// <summary>
        /// Closes without saving; CurrPrintSign keeps whatever the pickers wrote.
        /// </summary>
        private void Cancel()
        {
            BaseClose();
        }

        /// <summary>
        /// Checks each selection against the full data, turns complete selections into "0",
        /// validates, writes IDs into CurrPrintSign, resets the order flags and saves through
        /// kitchenadd.
        /// </summary>
        private void Ok()
        {
            bool bsflag = false;
            bool bsflag2 = false;
            bool bsflag3 = false;

            // Counts are compared as int?, so two nulls also count as equal; e.g. 6 areas with 6
            // selected sets bsflag, while 6 with 5 leaves it false. Only sizes are compared, so
            // any selection of matching size is treated as "all".
            List<t_table_areaDto> _areaList = _TableBusiness.QueryTableAndFastFoodAreaList();
            int? _listcount = _areaList?.Count();

            int? _scount = SelectTableAreaList?.Count();

            if (_listcount == _scount)
            {
                bsflag = true;
            }

            List<t_bi_typeDto> _productTypeList = _ProductBusiness.QueryProductTypeList();
            int? _ptypelist = _productTypeList?.Count();

            int? _t3comcount = SelectTypeList?.Count();

            if (_ptypelist == _t3comcount)
            {
                bsflag2 = true;
            }

            // Total product rows from GetAllProductData with an empty argument; null when the call
            // returns no table.
            int? pcount = _ProductBusiness.GetAllProductData("")?.Rows.Count;

            int? _spdcount = SelProdDishList?.Count();
            if (pcount == _spdcount)
            {
                bsflag3 = true;
            }

            string areaids = "";
            string productids = "";
            string productids2 = "";

            // These loops build fresh trailing-comma lists from the collections, separate from
            // what the pickers already stored in CurrPrintSign.
            if (SelectTableAreaList.Count() > 0)
            {
                foreach (var item in SelectTableAreaList)
                {
                    areaids += item.areaid + ",";
                }
            }

            if (SelectTypeList.Count() > 0)
            {
                foreach (var item in SelectTypeList)
                {
                    productids2 += item.typeid + ",";
                }
            }

            if (SelProdDishList.Count() > 0)
            {
                foreach (var item in SelProdDishList)
                {
                    productids += item.productid + ",";
                }
            }

            // A full selection replaces the joined list with "0"; with zero areas in the data and
            // none selected the counts match, so areaids becomes "0" as well.
            if (bsflag == true)
            {
                areaids = "0";
            }
            if (bsflag3 == true)
            {
                productids = "0";
            }
            if (bsflag2 == true)
            {
                productids2 = "0";
            }

            // Validation passes if either the stored value or the newly built value is non-blank,
            // so an edited setup saves without reopening the pickers.
            if (string.IsNullOrWhiteSpace(CurrPrintSign.areaids) && string.IsNullOrWhiteSpace(areaids))
            {
                CMessageBox.Show("请选择打印区域。", 3);
                return;
            }

            // The check depends on printdish: "0" needs categories, any other value needs dishes.
            if (CurrPrintSign.printdish == "0")
            {
                if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(productids2))
                {
                    CMessageBox.Show("请选择打印菜品类别。", 3);
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(productids))
                {
                    CMessageBox.Show("请选择打印菜品。", 3);
                    return;
                }
            }

            // Blank new lists leave the stored IDs untouched, keeping values loaded from the
            // existing setup.
            if (!string.IsNullOrWhiteSpace(areaids))
            {
                CurrPrintSign.areaids = areaids;
            }

            if (CurrPrintSign.printdish == "0")
            {
                if (!string.IsNullOrWhiteSpace(productids2))
                {
                    CurrPrintSign.productids = productids2;
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(productids))
                {
                    CurrPrintSign.productids = productids;
                }
            }

            // Every order flag is forced to "0" on each save, whatever it held before.
            CurrPrintSign.opertype = "normal";

            CurrPrintSign.btorder = "0";
            CurrPrintSign.yjorder = "0";
            CurrPrintSign.jzorder = "0";
            CurrPrintSign.kdorder = "0";
            CurrPrintSign.ydaorder = "0";
            CurrPrintSign.czorder = "0";
            CurrPrintSign.jborder = "0";
            CurrPrintSign.ydorder = "0";
            CurrPrintSign.gzorder = "0";
            CurrPrintSign.qhorder = "0";
            CurrPrintSign.jcorder = "0";
            CurrPrintSign.yajorder = "0";

            // The name check comes after the fields above are written, so a blank name returns
            // with CurrPrintSign already changed.
            if (string.IsNullOrWhiteSpace(CurrPrintSign.name))
            {
                CMessageBox.Show("打印机名称不能为空", 3);
                return;
            }
            // The dialog closes with an OK result on success; on failure the service message is
            // shown and the dialog stays open.
            var mbr = _ApiPrintBusiness.kitchenadd(CurrPrintSign, false);
            if (mbr.Success)
            {
                
                CMessageBox.ShowOK("操作成功");
                BaseOKClose();
            }
            else
            {
                CMessageBox.Show("操作失败," + mbr.Message, 3);
            }
        }
    }
}
