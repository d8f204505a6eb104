/*
 * Edits one kitchen print task (a Print_SignDto): which table areas it covers and which dishes or
 * dish types it prints. The constructor adopts the given task or makes a new one, and rebuilds its
 * area-name text from the stored area ids. SelectArea and SelectProdDish open picker dialogs, keep
 * the picks in the bound lists and write comma-joined ids back into CurrPrintSign. Save rebuilds
 * those id strings from the lists, turns a full selection into "*", validates, and sends the task
 * through kitchenadd. Delete sends kitchendel, and both close the window on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using Models.PrintModels;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 功能描述    ：打印机设置视图模型
    /// </summary>
    public class DishSetViewModel : BaseViewModel
    {
        /// <summary>
        /// Business objects are made per instance; _tableBusiness and _productBusiness supply the
        /// totals that Save compares against, and _bhPrinter carries the add and delete calls.
        /// </summary>
        private readonly IProductBusiness _productBusiness = new ProductBusiness();
        private IApiPrintBusiness _bhPrinter = new ApiPrintBusiness();
        private ITableBusiness _tableBusiness = new TableBusiness();

        #region 成员变量
        private int _dishType = 1;            //菜式类型（1：堂食；2：外卖）
        private int _tabPrinterTypeSelIndex;
        private Print_SignDto _currPrintSign;

        #region 全部(--1--)
        private int _tabcporderSelIndex;
        #endregion

        #region 外卖(--2--)
        private int _tabtcorderSelIndex;
        #endregion

        #region 传菜(--3--)
        private int _tabccorderSelIndex;
        #endregion


        #region 退菜(--4--)
        private int _tabqcorderSelIndex;
        #endregion

        /// <summary>
        /// Areas picked in the last area dialog; starts empty, so Save builds no area ids until
        /// SelectArea has run.
        /// </summary>
        private ObservableCollection<Models.DtoModels.t_table_areaDto> _selectTableAreaList = new ObservableCollection<Models.DtoModels.t_table_areaDto>();

        /// <summary>
        /// Backs SelProdDishList: products picked in product mode (printdish "0").
        /// </summary>
        private ObservableCollection<Models.DtoModels.t_bi_productDto> _productDataList = new ObservableCollection<Models.DtoModels.t_bi_productDto>();

        /// <summary>
        /// Backs SelectTypeList: dish types picked in type mode (printdish "1").
        /// </summary>
        private ObservableCollection<Models.DtoModels.t_bi_typeDto> _BaseProdTypeList = new ObservableCollection<Models.DtoModels.t_bi_typeDto>();
        #endregion

        #region 属性
        public int TabPrinterTypeSelIndex
        {
            get { return _tabPrinterTypeSelIndex; }
            set
            {
                _tabPrinterTypeSelIndex = value;
                RaisePropertyChanged(() => TabPrinterTypeSelIndex);
            }
        }


        #region 全部(--1--)
        public int TabcporderSelIndex
        {
            get { return _tabcporderSelIndex; }
            set
            {
                _tabcporderSelIndex = value;
                RaisePropertyChanged(() => TabcporderSelIndex);
            }
        }
        #endregion
        public Print_SignDto CurrPrintSign
        {
            get { return _currPrintSign; }
            set
            {
                _currPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }


        #region 外卖(--2--)
        public int TabtcorderSelIndex
        {
            get { return _tabtcorderSelIndex; }
            set
            {
                _tabtcorderSelIndex = value;
                RaisePropertyChanged(() => TabtcorderSelIndex);
            }
        }
        #endregion

        #region 传菜(--3--)
        public int TabccorderSelIndex
        {
            get { return _tabccorderSelIndex; }
            set
            {
                _tabccorderSelIndex = value;
                RaisePropertyChanged(() => TabccorderSelIndex);
            }
        }
        #endregion

        #region 退菜(--4--)
        public int TabqcorderSelIndex
        {
            get { return _tabqcorderSelIndex; }
            set
            {
                _tabqcorderSelIndex = value;
                RaisePropertyChanged(() => TabqcorderSelIndex);
            }
        }
        #endregion
        /// <summary>
        /// 菜式类型（1：堂食；2：外卖）
        /// </summary>
        public int DishType
        {
            get { return _dishType; }
            set
            {
                _dishType = value;
                RaisePropertyChanged(() => DishType);
            }
        }


        /// <summary>
        /// 添加的区域列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> SelectTableAreaList
        {
            get { return _selectTableAreaList; }
            set
            {
                _selectTableAreaList = value;
                RaisePropertyChanged(() => SelectTableAreaList);
            }
        }
        /// <summary>
        /// 添加的指定打印菜品列表
        /// </summary>
        public ObservableCollection<Models.DtoModels.t_bi_productDto> SelProdDishList
        {
            get { return _productDataList; }
            set
            {
                _productDataList = value;
                RaisePropertyChanged(() => SelProdDishList);
            }
        }
        /// <summary>
        /// 添加的菜品类别列表
        /// </summary>
        public ObservableCollection<Models.DtoModels.t_bi_typeDto> SelectTypeList
        {
            get { return _BaseProdTypeList; }
            set
            {
                _BaseProdTypeList = value;
                RaisePropertyChanged(() => SelectTypeList);
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Each getter builds a new RelayCommand on every read.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(BaseClose); }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(Save); }
        }

        /// <summary>
        /// 选择区域
        /// </summary>
        public ICommand SelectAreaCommand
        {
            get { return new RelayCommand(SelectArea); }
        }
        /// <summary>
        /// 所添加的菜式
        /// </summary>
        public ICommand SelectProdDishCommand
        {
            get { return new RelayCommand(SelectProdDish); }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DelCommand
        {
            get { return new RelayCommand(Delete); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// With no task given, a blank one is made, and only in Add mode it gets defaults: "*"
        /// areas, product mode "0" and productids "0".
        /// </summary>
        public DishSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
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
                    CurrPrintSign.areaids = "*";
                    CurrPrintSign.areaname = "全部";
                    CurrPrintSign.printdish = "0";
                    CurrPrintSign.productids = "0";
                }
            }
            // The full area list is read once here and used only to turn stored area ids into
            // display names.
            List<t_table_areaDto> qTblAreas = _tableBusiness.QueryTableAndFastFoodAreaList();
            List<t_table_areaDto> curqTblAreas = (qTblAreas == null) ? null : qTblAreas.ToList();
            //所添加的区域
            string curProdTabAreas = CurrPrintSign.areaids;
            // Rebuilds areaname from areaids. With areas A and B, "*" gives "A,B,", and "0" gives
            // the front-desk label. Any other value is split on commas and matched by id; for
            // example "3,7," finds the areas with ids 3 and 7, and its trailing empty entry
            // matches nothing.
            if (!string.IsNullOrWhiteSpace(curProdTabAreas))
            {
                // Cleared first so the names appended below start fresh; if the area query returns
                // null, areaname stays empty.
                CurrPrintSign.areaname = "";
                if (curProdTabAreas == "*")  //所选全部
                {
                    if (curqTblAreas != null)
                    {
                        foreach (var t in curqTblAreas)
                        {
                            CurrPrintSign.areaname += t.name + ",";
                        }
                    }
                }
                else if (curProdTabAreas == "0")  //只选前台
                {
                    if (curqTblAreas != null) CurrPrintSign.areaname = "前台";
                }
                else  //选择了其他区域
                {
                    string[] curProdTabAr = curProdTabAreas.Split(',');
                    if (curqTblAreas != null)
                    {
                        foreach (var t in curqTblAreas)
                        {
                            // Matches the exact text of the id, so "3" does not match an area
                            // whose id is 13.
                            if (curProdTabAr != null && curProdTabAr.ToList().IndexOf(Convert.ToString(t.areaid)) >= 0)
                            {
                                CurrPrintSign.areaname += t.name + ",";
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region  方法
        /// <summary>
        /// 功能描述    ：选择区域
        /// </summary>
        void SelectArea()
        {
            // The dialog gets the current task in Edit mode; its view model is read from
            // DataContext after it closes.
            View.PrintManage.PrinterSelectAreaView dlgPrinterSelArea = new View.PrintManage.PrinterSelectAreaView(EnumOperateStatus.Edit, CurrPrintSign);
            var vmPD = (PrinterSelectAreaViewModel)dlgPrinterSelArea.DataContext;


            bool? result = dlgPrinterSelArea.ShowDialog(OwnerWindow);
            // Only an explicit false cancels; a null dialog result still takes the selection.
            if (result == false) return;
            // Replaces the list with just the rows ticked in the dialog.
            SelectTableAreaList = vmPD.BindTableAreaList.Where(c => c.IsSelected == true).ToObservableCollection();

            if (CurrPrintSign != null)
            {
                // Both fields are cleared before rebuilding, so picking no area leaves them empty,
                // and Save then asks for an area.
                CurrPrintSign.areaids = "";
                CurrPrintSign.areaname = "";
                var tblarids = "";
                var tblarnames = "";
                if (SelectTableAreaList.Count() > 0)
                {
                    foreach (var taa in SelectTableAreaList)
                    {
                        // Ids are joined with a trailing comma, e.g. "3,7,", the form the
                        // constructor splits.
                        tblarids += taa.areaid + ",";
                        tblarnames += taa.name + ",";
                    }
                    CurrPrintSign.areaids = tblarids;
                    CurrPrintSign.areaname = tblarnames;
                }
            }
        }

        /// <summary>
        /// 所添加的菜式
        /// </summary>
        private void SelectProdDish()
        {
            // printdish picks the mode: "0" opens the product picker, "1" the type picker, and any
            // other value does nothing. Both modes store their ids in productids.
            if (CurrPrintSign.printdish == "0")
            {
                View.PrintManage.PrinterSelectProductView dlgPSP = new View.PrintManage.PrinterSelectProductView(EnumOperateStatus.Add, CurrPrintSign);
                var vmPDS = (PrinterSelectProductViewModel)dlgPSP.DataContext;
                bool? result = dlgPSP.ShowDialog(OwnerWindow);
                if (result == false) return;
                // Keeps only the ticked products.
                SelProdDishList = vmPDS.CurrProdDishList.Where(c => c.IsSelected == true).ToObservableCollection();
                string tProrids = "";
                CurrPrintSign.productids = "";
                if (SelProdDishList != null && SelProdDishList.Count() > 0)
                {
                    foreach (var s in SelProdDishList)
                    {
                        tProrids += s.productid + ",";
                    }
                }
                // With nothing picked, productids ends as an empty string.
                CurrPrintSign.productids = tProrids;
            }
            else if (CurrPrintSign.printdish == "1")
            {
                View.PrintManage.PrinterSelectTypeView dlgPST = new View.PrintManage.PrinterSelectTypeView(EnumOperateStatus.Add, CurrPrintSign);
                var vmPT = (PrinterSelectTypeViewModel)dlgPST.DataContext;
                bool? result = dlgPST.ShowDialog(OwnerWindow);
                if (result == false) return;
                // Takes the dialog's type list as it is, without filtering on IsSelected.
                SelectTypeList = vmPT.SelectTypeList;
                string tTyperids = "";
                CurrPrintSign.productids = "";
                // Type ids use the same trailing-comma form, e.g. "2,5,".
                if (SelectTypeList.Count() > 0)
                {
                    foreach (var s in SelectTypeList)
                    {
                        tTyperids += s.typeid + ",";
                    }
                }
                CurrPrintSign.productids = tTyperids;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void Delete()
        {
            // On success the window closes with an OK result; on failure it stays open and shows
            // the returned message.
            var result = _bhPrinter.kitchendel(CurrPrintSign, false);
            if (result.Success)
            {
                CMessageBox.ShowOK("打印任务删除成功", "", 15);
                BaseOKClose();
            }
            else
            {
                CMessageBox.Show("打印任务删除失败：" + result.Message, 3);
            }
        }
        /// <summary>
        /// 设置打印机操作
        /// </summary>
        void Save()
        {
            // Each flag marks a selection that covers every item, which Save then stores as "*".
            bool areasList = false;
            bool protList = false;
            bool typeList = false;
            List<t_table_areaDto> qTblAreas = _tableBusiness.QueryTableAndFastFoodAreaList();
            // Compares counts only. With 5 areas and 5 picked, the ids become "*". Two nulls also
            // compare equal, and so does an empty pick when there are no areas at all.
            if (qTblAreas?.Count() == SelectTableAreaList?.Count())//所选区域全部
            {
                areasList = true;
            }
            List<t_bi_typeDto> typetable = _productBusiness.QueryProductTypeList();
            if (typetable?.Count() == SelectTypeList?.Count())
            {
                typeList = true;
            }
            // The product total is the row count of GetAllProductData("").
            if (_productBusiness.GetAllProductData("")?.Rows.Count == SelProdDishList?.Count)
            {
                protList = true;
            }
            //所添加的区域 
            var tblAreaIds = "";
            var tblProdIds = "";
            var tblTypeids = "";
            // The lists start empty, so a list whose dialog was never opened yields an empty id
            // string here.
            if (SelectTableAreaList.Count() > 0)
            {
                foreach (var t in SelectTableAreaList)
                {
                    tblAreaIds += t.areaid + ",";
                }
            }
            if (SelectTypeList.Count() > 0)
            {
                foreach (var s in SelectTypeList)
                {
                    tblTypeids += s.typeid + ",";
                }
            }
            if (SelProdDishList.Count() > 0)
            {
                foreach (var t in SelProdDishList)
                {
                    tblProdIds += t.productid + ",";
                }
            }

            // "*" replaces the joined ids for every full match, whatever the print mode.
            if (areasList) tblAreaIds = "*";
            if (protList) tblProdIds = "*";
            if (typeList) tblTypeids = "*";
            // An id string already stored on the task also counts. For example, editing a task
            // with areaids "3," without reopening the area dialog passes this check.
            if (string.IsNullOrWhiteSpace(CurrPrintSign.areaids) && string.IsNullOrWhiteSpace(tblAreaIds))
            {
                CMessageBox.Show("请选择区域", 3);
                return;
            }
            // Here any printdish other than "1" counts as product mode, while SelectProdDish opens
            // a dialog only for "0".
            if (CurrPrintSign.printdish == "1")
            {
                if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(tblTypeids))
                {
                    CMessageBox.Show("请添加菜式", 3);
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(tblProdIds))
                {
                    CMessageBox.Show("请添加菜式", 3);
                    return;
                }
            }

            // The stored ids are overwritten only by a non-empty new string, so values from the
            // constructor or earlier dialogs survive when no list was filled.
            if (!string.IsNullOrWhiteSpace(tblAreaIds)) CurrPrintSign.areaids = tblAreaIds;
            if (CurrPrintSign.printdish == "1")
            {
                if (!string.IsNullOrWhiteSpace(tblTypeids)) CurrPrintSign.productids = tblTypeids;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(tblProdIds)) CurrPrintSign.productids = tblProdIds;
            }

            // The task fields, opertype included, are already changed when the name check below
            // may still return, and they stay changed.
            CurrPrintSign.opertype = "1";
            if (string.IsNullOrWhiteSpace(CurrPrintSign.name))
            {
                CMessageBox.Show("任务名称不能为空。", 3);
                return;
            }
            // Saving always goes through kitchenadd, whatever mode the constructor was given.
            var result = _bhPrinter.kitchenadd(CurrPrintSign, false);
            if (result.Success)
            {
                //打印机设置操作
                CMessageBox.ShowOK("打印任务创建成功", "", 15);
                // Closes with an OK result only after the service reports success; on failure the
                // dialog stays open for another try.
                BaseOKClose();
            }
            else
            {
                CMessageBox.Show("打印任务创建失败：" + result.Message, 3);
            }
        }
        #endregion
    }
}
