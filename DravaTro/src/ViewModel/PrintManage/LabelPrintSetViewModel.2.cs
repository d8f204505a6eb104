/*
 * Backs the label-printer setting dialog: it loads or creates a Print_SignDto, fills in its area
 * name text, lets sub-dialogs pick areas and dishes or dish categories, and on OK validates the
 * setting and saves it through apiPrintBusiness. CurrPrintSign is shared state that every command
 * reads and writes. The selection commands write their results both into CurrPrintSign and into
 * the three selection collections, and OkCommandExecute later reads those collections. The string
 * "Single" is used as a marker: in areaids it stands for every area, in printdish it selects
 * category mode (as opposed to "Product"), and in productids it stands for every entry. productids
 * holds either dish ids or category ids, depending on printdish.
 */
using DravaTro.View.PrintManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using System.Collections.ObjectModel;
using ComBusinessLayer.WebApiBusiness;
using Models.ViewModels;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 打印标签设置
    /// </summary>
    public class LabelPrintSetViewModel : BaseViewModel
    {
        /// <summary>
        /// 设定页面选择Tab的指标
        /// </summary>
        private int tabPrinterTypeSelIndex = 0;
        /// <summary>
        /// 设定页面选择Tab的指标
        /// </summary>
        public int TabPrinterTypeSelIndex
        {
            get { return tabPrinterTypeSelIndex; }
            set
            {
                tabPrinterTypeSelIndex = value;
                RaisePropertyChanged(() => TabPrinterTypeSelIndex);
            }
        }

        private int tabcporderSelIndex = 0;
        /// <summary>
        /// 设定页面选择打印切菜单的指标
        /// </summary>
        public int TabcporderSelIndex
        {
            get { return tabcporderSelIndex; }
            set
            {
                tabcporderSelIndex = value;
                RaisePropertyChanged(() => TabcporderSelIndex);
            }
        }
        private Print_SignDto currPrintSign;
        /// <summary>
        /// 标签相关打印设定Model
        /// </summary>
        public Print_SignDto CurrPrintSign
        {
            get { return currPrintSign; }
            set
            {
                currPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }

        private int tabtcorderSelIndex = 0;
        /// <summary>
        /// 设定页面选择打印桌菜单的指标
        /// </summary>
        public int TabtcorderSelIndex
        {
            get { return tabtcorderSelIndex; }
            set
            {
                tabtcorderSelIndex = value;
                RaisePropertyChanged(() => TabtcorderSelIndex);
            }
        }

        private int tabccorderSelIndex = 0;
        /// <summary>
        /// 设定页面选择打印出成品菜单的指标
        /// </summary>
        public int TabccorderSelIndex
        {
            get { return tabccorderSelIndex; }
            set
            {
                tabccorderSelIndex = value;
                RaisePropertyChanged(() => TabccorderSelIndex);
            }
        }

        private int tabqcorderSelIndex = 0;
        /// <summary>
        /// 设定页面选择检查出成品菜单的指标
        /// </summary>
        public int TabqcorderSelIndex
        {
            get { return tabqcorderSelIndex; }
            set
            {
                tabqcorderSelIndex = value;
                RaisePropertyChanged(() => TabqcorderSelIndex);
            }
        }

        private int dishType = 1;
        /// <summary>
        /// 设置份牌菜点菜方式
        /// </summary>
        public int DishType
        {
            get { return dishType; }
            set
            {
                dishType = value;
                RaisePropertyChanged(() => DishType);
            }
        }

        #region 公共数据
        /// <summary>
        /// Each instance creates its own business objects: bllTable supplies the area list to the
        /// constructor and to OK, bll supplies the category and product totals to OK, and
        /// apiPrintBusiness saves and deletes the setting.
        /// </summary>
        IProductBusiness bll = new ProductBusiness();
        ITableBusiness bllTable = new TableBusiness();
        IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        /// <summary>
        /// 快餐区域列表
        /// </summary>
        private ObservableCollection<t_table_areaDto> selectTableAreaList = new ObservableCollection<t_table_areaDto>();
        /// <summary>
        /// 快餐区域列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> SelectTableAreaList
        {
            get { return selectTableAreaList; }
            set
            {
                selectTableAreaList = value;
                RaisePropertyChanged(() => SelectTableAreaList);
            }
        }

        /// <summary>
        /// 菜品列表
        /// </summary>
        private ObservableCollection<t_bi_productDto> selProdDishList = new ObservableCollection<t_bi_productDto>();
        /// <summary>
        /// 菜品列表
        /// </summary>
        public ObservableCollection<t_bi_productDto> SelProdDishList
        {
            get { return selProdDishList; }
            set
            {
                selProdDishList = value;
                RaisePropertyChanged(() => SelProdDishList);
            }
        }

        /// <summary>
        /// 类型列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> selectTypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 类型列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> SelectTypeList
        {
            get { return selectTypeList; }
            set
            {
                selectTypeList = value;
                RaisePropertyChanged(() => SelectTypeList);
            }
        }
        #endregion

        #region 公共命令
        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // A new RelayCommand is built on every get. No CanExecute is given, so the command
                // is always enabled.
                return new RelayCommand(CancelCommandExecute, false);
            }
        }

        /// <summary>
        /// OK按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute, false);

            }
        }

        /// <summary>
        /// 选择区域命令
        /// </summary>
        public ICommand SelectAreaCommand
        {
            get { return new RelayCommand(SelectAreaCommandExecute, false); }
        }

        /// <summary>
        /// 选择菜品命令
        /// </summary>
        public ICommand SelectProdDishCommand
        {
            get { return new RelayCommand(SelectProdDishCommandExecute, false); }
        }

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DelCommand
        {
            get { return new RelayCommand(DelCommandExecute, false); }
        }
        #endregion

        public LabelPrintSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            // When a setting is passed in (edit), the caller's object is used directly, not a
            // copy. Edits made in this dialog therefore change that instance even if the user
            // cancels.
            if (tmpprintinfo != null)
            {
                CurrPrintSign = tmpprintinfo;
            }
            else
            {
                CurrPrintSign = new Print_SignDto();
                // A new setting in Add mode defaults to all areas, category mode, and all
                // categories. The "All" area name set here is rebuilt just below because areaids
                // is "Single".
                if (operstatu == EnumOperateStatus.Add)
                {
                    CurrPrintSign.areaids = "Single";
                    CurrPrintSign.areaname = "All";
                    CurrPrintSign.printdish = "Single";
                    CurrPrintSign.productids = "Single";
                }
            }
            // If the query returns null, tableareaList is null and every branch below leaves
            // areaname empty, or blank for "All".
            var tableareaList = bllTable.QueryTableAndFastFoodAreaList()?.ToList();
            var tmpareaids = CurrPrintSign.areaids;
            if (string.IsNullOrWhiteSpace(tmpareaids) == false)
            {
                CurrPrintSign.areaname = "";
                // "Single" lists every area name, each followed by a comma. For example, areas
                // Hall and Patio give "Hall,Patio,".
                if (tmpareaids == "Single")
                {
                    if (tableareaList != null)
                        foreach (var tableitem in tableareaList)
                            CurrPrintSign.areaname += tableitem.name + ",";
                }
                else if (tmpareaids == "All")
                {
                    if (tableareaList != null)
                    {
                        CurrPrintSign.areaname = "All";
                    }
                }
                else
                {
                    // The ids are matched against each area's areaid as strings. A trailing comma
                    // in areaids only adds an empty entry that matches nothing. Each matching name
                    // is followed by a comma, so ids "3,5," for Hall and Patio give
                    // "Hall,Patio,".
                    var tmpareaidlist = tmpareaids.Split(',');
                    if (tableareaList != null)
                    {
                        foreach (var tableitem in tableareaList)
                        {
                            if (tmpareaidlist?.ToList().IndexOf(Convert.ToString(tableitem.areaid)) >= 0)
                                CurrPrintSign.areaname += tableitem.name + ",";
                        }
                    }
                }
            }
        }
        private void SelectAreaCommandExecute()
        {
            // The area picker works on the same CurrPrintSign. If its dialog returns false,
            // nothing here changes.
            var areaView = new PrinterSelectAreaView(EnumOperateStatus.Edit, CurrPrintSign);
            var areaViewModel = (PrinterSelectAreaViewModel)areaView.DataContext;
            if (areaView.ShowDialog(OwnerWindow) == false)
                return;
            // Only the rows the user checked are kept.
            SelectTableAreaList = BaseHelper.ToObservableCollection(areaViewModel.BindTableAreaList.Where(c => c.IsSelected));
            if (CurrPrintSign == null)
                return;
            // Ids and names are cleared before the empty check, so confirming with no area checked
            // leaves both empty. OK then normally refuses to save.
            CurrPrintSign.areaids = "";
            CurrPrintSign.areaname = "";
            var areaidstr = "";
            var areanamestr = "";
            if (SelectTableAreaList.Count() <= 0)
                return;
            foreach (var areaitem in SelectTableAreaList)
            {
                // Each id and name is followed by a comma. For example, areas 3 and 5 give areaids
                // "3,5,".
                areaidstr += areaitem.areaid + ",";
                areanamestr += areaitem.name + ",";
            }
            CurrPrintSign.areaids = areaidstr;
            CurrPrintSign.areaname = areanamestr;
        }
        private void SelectProdDishCommandExecute()
        {
            // The picker depends on printdish: "Product" opens the dish picker and "Single" opens
            // the category picker. Any other value does nothing. Both write into productids, so
            // its meaning follows printdish.
            if (CurrPrintSign.printdish == "Product")
            {
                var productView = new PrinterSelectProductView(EnumOperateStatus.Add, CurrPrintSign);
                var productViewModel = (PrinterSelectProductViewModel)productView.DataContext;
                if (productView.ShowDialog(OwnerWindow) == false)
                    return;
                SelProdDishList = BaseHelper.ToObservableCollection(productViewModel.CurrProdDishList.Where(c => c.IsSelected));
                var dishstr = "";
                // productids is cleared before rebuilding, so confirming with no dish checked
                // leaves it empty.
                CurrPrintSign.productids = "";
                if (SelProdDishList?.Count() > 0)
                {
                    foreach (var dishitem in SelProdDishList)
                        dishstr += dishitem.productid + ",";
                }
                CurrPrintSign.productids = dishstr;
                return;
            }
            if (CurrPrintSign.printdish != "Single")
                return;
            var typeView = new PrinterSelectTypeView(EnumOperateStatus.Add, CurrPrintSign);
            var typeViewModel = (PrinterSelectTypeViewModel)typeView.DataContext;
            if (typeView.ShowDialog(OwnerWindow) == false)
                return;
            // The picker's collection is taken as it is, without the IsSelected filter used for
            // dishes.
            SelectTypeList = typeViewModel.SelectTypeList;
            var typestr = "";
            CurrPrintSign.productids = "";
            if (SelectTypeList.Count() > 0)
            {
                foreach (var typeitem in SelectTypeList)
                {
                    typestr += typeitem.typeid + ",";
                }
            }
            CurrPrintSign.productids = typestr;
        }

        /// <summary>
        /// 删除小票打印设定的执行动作
        /// </summary>
        private void DelCommandExecute()
        {
            // Sends the current setting to the delete service. On success the dialog closes with
            // an OK result. On failure it stays open and shows the service message.
            var dishinfo = apiPrintBusiness.kitchendel(CurrPrintSign, false);
            if (dishinfo.Success)
            {
                CMessageBox.ShowOK("删除成功", "", 15);
                BaseOKClose();
                return;
            }
            CMessageBox.Show("删除失败！" + dishinfo.Message, 3);
        }

        /// <summary>
        /// 取消按钮执行动作
        /// </summary>
        private void CancelCommandExecute()
        {
            // Closes without saving. Changes the sub-dialogs already wrote into CurrPrintSign
            // remain on that object.
            BaseClose();
        }

        /// <summary>
        /// 确定执行动作
        /// </summary>
        private void OkCommandExecute()
        {
            var isAllArea = false;
            var isAllType = false;
            var isAllProduct = false;
            // Each "all" flag compares a total from the business layer with the number picked in
            // this session. A null total makes the comparison false. For example, 4 areas in total
            // and 4 picked sets isAllArea. A total of 0 with nothing picked also sets it.
            var areaCount = bllTable.QueryTableAndFastFoodAreaList()?.Count();
            var selAllAreaList = SelectTableAreaList;
            if (areaCount == selAllAreaList?.Count())
            {
                isAllArea = true;
            }
            var typeCount = bll.QueryProductTypeList()?.Count();
            var selAllTypeList = SelectTypeList;
            if (typeCount == selAllTypeList?.Count())
            {
                isAllType = true;
            }
            var productCount = bll.GetAllProductData("")?.Rows.Count;
            var selAllProdList = SelProdDishList;
            if (productCount == selAllProdList?.Count())
            {
                isAllProduct = true;
            }
            // These rebuild the comma-terminated id strings in the same format the selection
            // commands use, from the collections rather than from CurrPrintSign.
            var tmpareaids = "";
            var tmpproductids = "";
            var tmptypeids = "";
            if (SelectTableAreaList.Count() > 0)
            {
                foreach (var selitem in SelectTableAreaList)
                {
                    tmpareaids += selitem.areaid + ",";
                }
            }
            if (SelectTypeList.Count() > 0)
            {
                foreach (var seltypeitem in SelectTypeList)
                {
                    tmptypeids += seltypeitem.typeid + ",";
                }
            }
            if (SelProdDishList.Count() > 0)
            {
                foreach (var selitem in SelProdDishList)
                {
                    tmpproductids += selitem.productid + ",";
                }
            }
            // When everything is picked, "Single" replaces the explicit id list.
            if (isAllArea == true)
            {
                tmpareaids = "Single";
            }
            if (isAllProduct == true)
            {
                tmpproductids = "Single";
            }
            if (isAllType == true)
            {
                tmptypeids = "Single";
            }
            // Validation accepts either ids already on CurrPrintSign (loaded, or written by a
            // selection command) or a new list, so an edited setting can be saved without opening
            // the pickers again.
            if (string.IsNullOrWhiteSpace(CurrPrintSign.areaids) && string.IsNullOrWhiteSpace(tmpareaids))
            {
                CMessageBox.Show("适用区域不能空！", 3);
                return;
            }
            // printdish "Single" requires categories. Every other value requires dishes. Both
            // checks look at productids, because both kinds are stored there.
            if (CurrPrintSign.printdish == "Single")
            {
                if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(tmptypeids))
                {
                    CMessageBox.Show("打印类型不能空！", 3);
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(CurrPrintSign.productids) && string.IsNullOrWhiteSpace(tmpproductids))
                {
                    CMessageBox.Show("打印菜品不能空！", 3);
                    return;
                }
            }
            // A new list overrides the stored ids only when it is non-empty, so untouched
            // selections keep their loaded values.
            if (string.IsNullOrWhiteSpace(tmpareaids) == false)
                CurrPrintSign.areaids = tmpareaids;
            if (CurrPrintSign.printdish == "Single")
            {
                if (string.IsNullOrWhiteSpace(tmptypeids) == false)
                    CurrPrintSign.productids = tmptypeids;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(tmpproductids) == false)
                    CurrPrintSign.productids = tmpproductids;
            }
            // The operation type and every order field are fixed to these values on each save. The
            // Tab*SelIndex properties are not read here.
            CurrPrintSign.opertype = "Label";
            CurrPrintSign.cporder = "Single";
            CurrPrintSign.tcorder = "Single";
            CurrPrintSign.ccorder = "Single";
            CurrPrintSign.qcorder = "Single";
            CurrPrintSign.gqorder = "Single";
            CurrPrintSign.ztorder = "Single";
            CurrPrintSign.yjorder = "Single";
            CurrPrintSign.jzorder = "Single";
            CurrPrintSign.kdorder = "Single";
            CurrPrintSign.ydaorder = "Single";
            CurrPrintSign.czorder = "Single";
            CurrPrintSign.jborder = "Single";
            CurrPrintSign.ydorder = "Single";
            CurrPrintSign.jcorder = "Single";
            CurrPrintSign.yajorder = "Single";
            // The name is checked only after CurrPrintSign has been changed above. A missing name
            // therefore leaves those changes on the object and keeps the dialog open.
            if (string.IsNullOrWhiteSpace(CurrPrintSign.name))
            {
                CMessageBox.Show("标签打印机名称不能空！", 3);
                return;
            }

            // As with delete, the dialog closes with an OK result only when the save succeeds.
            // On failure it stays open and shows the service message.
            var dishinfo = apiPrintBusiness.kitchenadd(CurrPrintSign, false);
            if (dishinfo.Success)
            {
                CMessageBox.ShowOK("保存成功", "", 15);
            }
            else
            {
                CMessageBox.Show("保存失败！" + dishinfo.Message, 3);
                return;
            }
            BaseOKClose();
        }
    }
}
