/*
 * Backs a dialog for choosing the spec and cooking options of one sale line. The constructor loads
 * the product's spec list and two cook-group lists: the product's own groups and all groups. For a
 * new line it preselects the default-recommended cooks; for an edited line it restores the line's
 * saved cooks. It then starts a background calculation of remaining stock per spec. The commands
 * toggle and count the cook items through their IsSelected, qty and ClickSeq values. The closing
 * commands set CookApplyType, and the Ok and apply-to-all commands first build ReturnCookList
 * through CheckData.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.DtoBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.RequestParam;
using Models.ResponseModel;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// POS单品菜谱视图模型
    /// </summary>
    public class PosUnitCookViewModel : BaseViewModel
    {
        /// <summary>
        /// Created in the constructor and used to query the spec list and both cook-group lists.
        /// </summary>
        private readonly IProductBusiness _productBusiness;
        /// <summary>
        /// Used only from the background task in DealCookInfoInfo to read warning and stock
        /// records.
        /// </summary>
        private readonly IProductWarnBusiness productWarnBusiness;

        /// <summary>
        /// 规格列表
        /// </summary>
        private ObservableCollection<t_bi_product_specDto> _ProductSpecList;

        /// <summary>
        /// 规格列表
        /// </summary>
        public ObservableCollection<t_bi_product_specDto> ProductSpecList
        {
            get
            {
                return _ProductSpecList;
            }
            set
            {
                // Assigned once in the constructor; DealCookInfoInfo later writes leftqty on the
                // items of this collection.
                _ProductSpecList = value;
                RaisePropertyChanged(() => ProductSpecList);
            }
        }

        /// <summary>
        /// 选择的规格
        /// </summary>
        private t_bi_product_specDto _SelectProductSpec;

        /// <summary>
        /// 选择的规格
        /// </summary>
        public t_bi_product_specDto SelectProductSpec
        {
            get
            {
                return _SelectProductSpec;
            }
            set
            {
                // ExOkCommand copies specid and specname from this value onto the cloned line;
                // CheckData refuses to confirm while specs exist and this is null.
                _SelectProductSpec = value;
                RaisePropertyChanged(() => SelectProductSpec);
            }
        }

        /// <summary>
        /// 规格可见度
        /// </summary>
        private Visibility _ProductSpecVisibility;

        /// <summary>
        /// 规格可见度
        /// </summary>
        public Visibility ProductSpecVisibility
        {
            get
            {
                return _ProductSpecVisibility;
            }
            set
            {
                // The constructor sets this to Collapsed only when there are no specs; otherwise
                // it keeps the enum default, Visibility.Visible.
                _ProductSpecVisibility = value;
                RaisePropertyChanged(() => ProductSpecVisibility);
            }
        }

        /// <summary>
        /// 菜谱集合
        /// </summary>
        private ObservableCollection<t_cook_groupDto> _CookGroupList;

        /// <summary>
        /// 菜谱集合
        /// </summary>
        public ObservableCollection<t_cook_groupDto> CookGroupList
        {
            get
            {
                return _CookGroupList;
            }
            set
            {
                // SetProductCookList replaces this collection each time CookSelectType changes.
                // The item commands look up groups here by groupid.
                _CookGroupList = value;
                RaisePropertyChanged(() => CookGroupList);
            }
        }

        /// <summary>
        /// 菜谱分组
        /// </summary>
        private t_cook_groupDto _SelectCookGroup;

        /// <summary>
        /// 菜谱分组
        /// </summary>
        public t_cook_groupDto SelectCookGroup
        {
            get
            {
                return _SelectCookGroup;
            }
            set
            {
                _SelectCookGroup = value;
                RaisePropertyChanged(() => SelectCookGroup);
            }
        }

        /// <summary>
        /// 选择的菜谱
        /// </summary>
        private t_product_cookDto _SelectCookInfo;

        /// <summary>
        /// 选择的菜谱
        /// </summary>
        public t_product_cookDto SelectCookInfo
        {
            get
            {
                return _SelectCookInfo;
            }
            set
            {
                // Set to the clicked item by ExSelectCookInfoCommand before any other check runs,
                // including for items that are then left untoggled.
                _SelectCookInfo = value;
                RaisePropertyChanged(() => SelectCookInfo);
            }
        }

        /// <summary>
        /// 手工录入的菜谱
        /// </summary>
        private t_product_cookDto _UDRCookInfo = new t_product_cookDto();

        /// <summary>
        /// 手工录入的菜谱
        /// </summary>
        public t_product_cookDto UDRCookInfo
        {
            get
            {
                return _UDRCookInfo;
            }
            set
            {
                // Holds the name, price and quantity of the manual entry. AddUDR replaces it with
                // a new instance whose qty is 1, and this setter raises the change notification
                // for that swap.
                _UDRCookInfo = value;
                RaisePropertyChanged(() => UDRCookInfo);
            }
        }

        /// <summary>
        /// 手工录入的菜谱集合
        /// </summary>
        private ObservableCollection<t_product_cookDto> _UDRCookInfoList = new ObservableCollection<t_product_cookDto>();

        /// <summary>
        /// 手工录入的菜谱集合
        /// </summary>
        public ObservableCollection<t_product_cookDto> UDRCookInfoList
        {
            get
            {
                return _UDRCookInfoList;
            }
            set
            {
                // Each entry added here has editqtyflag 1. AddUDR rejects a second entry with the
                // same name.
                _UDRCookInfoList = value;
                RaisePropertyChanged(() => UDRCookInfoList);
            }
        }

        /// <summary>
        /// 选择的录入菜谱
        /// </summary>
        private t_product_cookDto _SelectUDRCookInfo;

        /// <summary>
        /// 选择的录入菜谱
        /// </summary>
        public t_product_cookDto SelectUDRCookInfo
        {
            get
            {
                return _SelectUDRCookInfo;
            }
            set
            {
                // Set by ExSelectUDRCookInfoCommand to the item whose selection it toggles.
                _SelectUDRCookInfo = value;
                RaisePropertyChanged(() => SelectUDRCookInfo);
            }
        }

        /// <summary>
        /// 选菜类型
        /// </summary>
        private int _CookSelectType;

        /// <summary>
        /// 选菜类型
        /// </summary>
        public int CookSelectType
        {
            get
            {
                return _CookSelectType;
            }
            set
            {
                // SetProductCookList runs before the notification is raised, so CookGroupList
                // already holds the new groups when bindings see the new type.
                _CookSelectType = value;
                SetProductCookList();
                RaisePropertyChanged(() => CookSelectType);
            }
        }

        /// <summary>
        /// 菜谱可见度
        /// </summary>
        private Visibility _ProductCookVisibility = Visibility.Collapsed;

        /// <summary>
        /// 菜谱可见度
        /// </summary>
        public Visibility ProductCookVisibility
        {
            get
            {
                return _ProductCookVisibility;
            }
            set
            {
                // Starts Collapsed; the constructor makes it Visible only for products whose
                // cookflag is 1.
                _ProductCookVisibility = value;
                RaisePropertyChanged(() => ProductCookVisibility);
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read builds a new RelayCommand. No CanExecute delegate is passed, so every
            // command here can always run.
            get { return new RelayCommand(ExCancelCommand); }
        }

        /// <summary>
        /// 确认命令
        /// </summary>
        public ICommand OkCommand
        {
            // Runs CheckData and a stock-warning check before closing with CookApplyType ONLY.
            get { return new RelayCommand(ExOkCommand); }
        }

        /// <summary>
        /// 选择菜谱命令
        /// </summary>
        public ICommand SelectCookInfoCommand
        {
            // The parameter is the clicked t_product_cookDto; a null parameter is ignored.
            get { return new RelayCommand<Object>(ExSelectCookInfoCommand); }
        }

        /// <summary>
        /// 增加个性菜谱
        /// </summary>
        public ICommand AddUDRCookCommand
        {
            get { return new RelayCommand(ExAddUDRCookCommand); }
        }

        /// <summary>
        /// 选择录入的菜谱
        /// </summary>
        public ICommand SelectUDRCookInfoCommand
        {
            get { return new RelayCommand<Object>(ExSelectUDRCookInfoCommand); }
        }

        /// <summary>
        /// 应用到整桌
        /// </summary>
        public ICommand TableALLCookCommand
        {
            // Validates like OkCommand but skips the spec copy and the stock check.
            get { return new RelayCommand(ExTableALLCookCommand); }
        }

        /// <summary>
        /// 应用到整桌 正单 加单 取消
        /// </summary>
        public ICommand TableALLCancelCommand
        {
            // Closes with ALL_CANCEL after a spec check and an optional non-empty-selection check.
            get { return new RelayCommand(ExTableALLCancelCommand); }
        }

        /// <summary>
        /// 菜谱数量增加
        /// </summary>
        public ICommand CookNumAddCommand
        {
            // The quantity commands take the cook item as their parameter and change its qty and
            // IsSelected.
            get { return new RelayCommand<Object>(ExCookNumAdd); }
        }

        /// <summary>
        /// 菜谱数量减少命令
        /// </summary>
        public ICommand CookNumDecCommand
        {
            get { return new RelayCommand<Object>(ExCookNumDec); }
        }

        /// <summary>
        /// 记录操作的操作项
        /// </summary>
        public int CookApplyType = 1;

        /// <summary>
        /// 返回的菜谱集合
        /// </summary>
        public List<t_product_cookDto> ReturnCookList = new List<t_product_cookDto>();

        /// <summary>
        /// 菜品信息
        /// </summary>
        t_sale_detail_tmpDto saleDetailTmpDto = new t_sale_detail_tmpDto();

        /// <summary>
        /// 菜品菜谱分组集合
        /// </summary>
        private List<t_cook_groupDto> productCookGroupList;

        /// <summary>
        /// 全部菜谱分组集合
        /// </summary>
        private List<t_cook_groupDto> allCookGroupList;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="detailTmpDto">菜品信息</param>
        /// <param name="editFlag">编辑标志 0正常加菜 1修状态</param>
        public PosUnitCookViewModel(t_sale_detail_tmpDto detailTmpDto, int editFlag)
        {
            // Both business objects are created directly here; the rest of the constructor and the
            // background task depend on them.
            _productBusiness = new ProductBusiness();
            productWarnBusiness = new ProductWarnBusiness();
            // The manual-entry buffer starts at quantity 1, so adding a name without touching the
            // quantity passes the qty > 0 check in AddUDR.
            UDRCookInfo.qty = 1;
            ////规格集合
            var resultList = _productBusiness.QueryProductSpecList(detailTmpDto.productid);
            // The null-conditional leaves ProductSpecList null when the query returns null;
            // DealCookInfoInfo then does nothing.
            ProductSpecList = resultList?.ToObservableCollection();
            if (ProductSpecList == null || ProductSpecList.Count <= 0)
            {
                ProductSpecVisibility = Visibility.Collapsed;
            }
            else
            {
                // Preselects the spec that matches the line's current specid. If none matches,
                // SelectProductSpec stays null until the user picks one.
                var pdSpec = ProductSpecList.FirstOrDefault(c => c.specid == detailTmpDto.specid);
                if (pdSpec != null)
                {
                    SelectProductSpec = pdSpec;
                }
            }

            if (detailTmpDto != null)
            {
                // Later spec changes in ExOkCommand are written to this clone, so the line passed
                // in is not changed by them.
                this.saleDetailTmpDto = detailTmpDto.DeepClone();
            }

            ////菜谱集合
            productCookGroupList = _productBusiness.QueryProductCookGroupWithDtailList(saleDetailTmpDto.productid);
            // Both lists are loaded before CookSelectType is set, because its setter builds
            // CookGroupList from one of them.
            allCookGroupList = _productBusiness.QueryCookGroupWithDtailList();

            // For cookflag 1 the dialog starts on the product's own groups and shows the cook
            // panel. For any other value it starts on all groups and the panel stays collapsed.
            if (detailTmpDto.ProductInfo.cookflag == 1)
            {
                CookSelectType = 0;
                ProductCookVisibility = Visibility.Visible;

                //菜品主菜谱默认推荐
                if (editFlag == (int)EnumEditFlag.Normal)
                {
                    // For a new line, every default-recommended cook in the product's groups is
                    // selected with qty 1. Groups in the all-groups list get no defaults.
                    foreach (t_cook_groupDto cookGroup in productCookGroupList)
                    {
                        foreach (t_product_cookDto cookInfo in cookGroup.ProductCookList)
                        {
                            if (cookInfo.defrecommend == (int)EnumCookDefRecommend.Yes)
                            {
                                cookInfo.qty = 1;
                                cookInfo.IsSelected = true;
                            }
                        }
                    }
                }
            }
            else
            {
                CookSelectType = 1;
            }

            #region 加载传进来的菜谱

            // In modify mode each saved cook is matched by code: first against the product's
            // groups, then against all groups. The first match takes the saved quantity. For
            // example, saved code X with qty 2 found in a product group selects that item with qty
            // 2, and the all-groups search is skipped for it.
            if (detailTmpDto.cooklist != null && editFlag == (int)EnumEditFlag.Modify)
            {
                foreach (t_sale_cook_tmpDto cookTmpDto in detailTmpDto.cooklist)
                {
                    // Records a hit in the product's groups so that the all-groups search is
                    // skipped. The break only leaves the loop over groups.
                    bool isExit = false;

                    foreach (t_cook_groupDto cookGroup in productCookGroupList)
                    {
                        var tCook = cookGroup.ProductCookList.FirstOrDefault(c => c.cookcode == cookTmpDto.code);
                        if (tCook != null)
                        {
                            tCook.qty = cookTmpDto.qty;
                            tCook.IsSelected = true;
                            isExit = true;
                            break;
                        }
                    }

                    if (!isExit)
                    {
                        foreach (t_cook_groupDto cookGroup in allCookGroupList)
                        {
                            var tCook = cookGroup.ProductCookList.FirstOrDefault(c => c.cookcode == cookTmpDto.code);
                            if (tCook != null)
                            {
                                tCook.qty = cookTmpDto.qty;
                                tCook.IsSelected = true;
                                // Stops at the first group that contains the code, so one saved
                                // entry selects at most one item in all groups.
                                break;
                            }
                        }
                    }
                }

                // Saved entries whose code equals Constants.UDRCookCode are rebuilt as manual
                // entries. They get editqtyflag 1 so that ExSelectCookInfoCommand does not toggle
                // them.
                var cookUDRList = detailTmpDto.cooklist?.FindAll(c =>
                {
                    return c.code.Equals(Constants.UDRCookCode);
                });
                if (cookUDRList != null && cookUDRList.Count > 0)
                {
                    foreach (var cookInfo in cookUDRList)
                    {
                        UDRCookInfoList.Add(new t_product_cookDto
                        {
                            cookcode = cookInfo.code,
                            IsSelected = true,
                            name = cookInfo.name,
                            price = cookInfo.price,
                            qty = cookInfo.qty,
                            editqtyflag = 1,
                        });
                    }
                }
            }

            #endregion 加载传进来的菜谱

            // Starts the stock calculation last; it returns before that calculation finishes.
            DealCookInfoInfo();
        }

        /// <summary>
        /// Starts a task that reads all warning records, groups them by productid and specid, and
        /// sums warnqty and saleqty per group. For each spec with a matching group it sets leftqty
        /// to warnqty minus saleqty. Example: two records for one spec with warnqty 10 and 5 and
        /// saleqty 3 and 4 give leftqty 15 - 7 = 8. Specs with no records keep their existing
        /// leftqty. A failed result or null Data changes nothing.
        /// </summary>
        private void DealCookInfoInfo()
        {
            // With no spec list there are no items to set leftqty on.
            if (ProductSpecList == null)
            {
                return;
            }

            Task.Run(() =>
            {
                var resultData = productWarnBusiness.GetProductWarnALL(false);
                if (resultData.Success)
                {
                    if (resultData.Data != null)
                    {
                        // Data is cast to ObservableCollection<t_sale_detail_tmpDto>. The
                        // composite key keeps two specs of the same product apart.
                        var resultList = ((ObservableCollection<t_sale_detail_tmpDto>)resultData.Data).GroupBy(c => new { c.productid, c.specid })
                                                .Select(e => new
                                                {
                                                    e.Key.productid,
                                                    e.Key.specid,
                                                    warnqty = e.Sum(q => q.warnqty),
                                                    saleqty = e.Sum(q => q.saleqty)
                                                }).ToList();

                        foreach (var product in ProductSpecList)
                        {
                            var warnBin = resultList?.FirstOrDefault(c => c.productid == product.productid && c.specid == product.specid);
                            if (warnBin != null)
                            {
                                // The assignment goes through the dispatcher so the bound spec
                                // items are updated on the UI thread and not on the task's thread.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    product.leftqty = warnBin.warnqty - warnBin.saleqty;
                                }));
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 设置菜谱列表
        /// </summary>
        private void SetProductCookList()
        {
            // CookSelectType 0 shows the product's own groups; any other value shows all groups. A
            // null source list gives a null CookGroupList.
            if (CookSelectType == 0)
            {
                CookGroupList = productCookGroupList?.ToObservableCollection();
            }
            else
            {
                CookGroupList = allCookGroupList?.ToObservableCollection();
            }
        }

        #region 命令方法

        /// <summary>
        /// 选择菜谱
        /// </summary>
        private void ExSelectCookInfoCommand(object p)
        {
            // The parameter is the clicked cook item.
            if (p == null)
            {
                return;
            }
            SelectCookInfo = (t_product_cookDto)p;

            // Manual entries (editqtyflag 1) become SelectCookInfo but are not toggled. Their
            // quantity changes only through the quantity commands.
            if (SelectCookInfo.editqtyflag == 1)
            {
                return;
            }

            ////选择菜谱设置样式
            SelectCookInfo.IsSelected = !SelectCookInfo.IsSelected;

            // Clearing qty and ClickSeq takes the item out of the group's quantity sum and out of
            // the oldest-first eviction order.
            if (!SelectCookInfo.IsSelected)
            {
                SelectCookInfo.qty = 0;
                SelectCookInfo.ClickSeq = 0;
            }
            else
            {
                // The group is found in the current CookGroupList by groupid. If no group matches,
                // the item stays selected with its old qty and ClickSeq.
                var cookInfoGroup = CookGroupList.FirstOrDefault(a => a.groupid.Equals(SelectCookInfo.groupid));
                if (cookInfoGroup != null)
                {
                    ////计算已经选的菜谱
                    int selectQty = 0;
                    ////判断分组允许选择的菜谱数量
                    if (cookInfoGroup.maximumflag == (int)EnumYesOrNo.Yes)
                    {
                        // In a group with a maximum, the oldest selected items (lowest ClickSeq
                        // with qty > 0) are deselected until the summed qty falls below the
                        // maximum. This leaves room for the new pick. Example: maximum 2, with A
                        // (seq 1, qty 1) and B (seq 2, qty 1) selected. Clicking C gives a sum of
                        // 2, so A is cleared and the sum becomes 1.
                        selectQty = (int)cookInfoGroup.ProductCookList.Where(c => c.IsSelected == true)
                            .Sum(c => c.qty);
                        while (selectQty > 0 && selectQty >= cookInfoGroup.maximum)
                        {
                            ////存在超过回去序号最小的那个
                            var FirstOrDefault = cookInfoGroup.ProductCookList.Where(c => c.IsSelected && c.qty > 0).OrderBy(c => c.ClickSeq).First();
                            if (FirstOrDefault != null)
                            {
                                FirstOrDefault.IsSelected = false;
                                FirstOrDefault.ClickSeq = 0;
                                FirstOrDefault.qty = 0;
                            }
                            selectQty = (int)cookInfoGroup.ProductCookList.Where(c => c.IsSelected == true)
                            .Sum(c => c.qty);
                        }
                    }
                    // The new pick gets the group's highest ClickSeq plus one, so it is the last
                    // to be evicted. In the example above C gets seq 3 and qty 1, leaving B and C
                    // selected for a total of 2.
                    SelectCookInfo.ClickSeq = cookInfoGroup.ProductCookList.Max(c => c.ClickSeq) + 1;
                    SelectCookInfo.qty = 1;
                }
            }
        }

        /// <summary>
        /// 增加个性菜谱
        /// </summary>
        private void ExAddUDRCookCommand()
        {
            // The -1 or 1 result is ignored here; any failure has already been shown as a message.
            AddUDR();
        }
        
        /// <summary>
        /// Checks the entry buffer in order: name not blank, qty above 0, price not negative, name
        /// not already listed. On the first failure it shows a message and returns -1. On success
        /// it appends a selected entry with the manual cook code and editqtyflag 1, resets the
        /// buffer and returns 1. CheckData uses the -1 to stop a confirm.
        /// </summary>
        private int AddUDR()
        {
            if (string.IsNullOrWhiteSpace(UDRCookInfo.name))
            {
                CMessageBox.Show("个性菜谱名称不可为空", 3);
                return -1;
            }

            if (UDRCookInfo.qty <= 0)
            {
                CMessageBox.Show("个性菜谱数量不正确", 3);
                return -1;
            }

            if (UDRCookInfo.price < 0)
            {
                CMessageBox.Show("个性菜谱价格不正确", 3);
                return -1;
            }

            // The name comparison is exact and case-sensitive. A name already in the list must be
            // increased through its quantity, not added again.
            if (UDRCookInfoList.Any(c => c.name.Equals(UDRCookInfo.name)))
            {
                CMessageBox.Show("已经存在个性菜谱" + UDRCookInfo.name + "，请执行增加数量操作", 3);
                return -1;
            }

            UDRCookInfoList.Add(new t_product_cookDto
            {
                IsSelected = true,
                cookcode = Constants.UDRCookCode,
                name = UDRCookInfo.name,
                price = UDRCookInfo.price,
                qty = UDRCookInfo.qty,
                editqtyflag = 1,
            });

            // A new buffer with qty 1 clears the input fields for the next entry.
            UDRCookInfo = new t_product_cookDto { qty = 1 };
            return 1;
        }

        /// <summary>
        /// 选择录入的菜谱
        /// </summary>
        private void ExSelectUDRCookInfoCommand(object p)
        {
            if (p == null)
            {
                return;
            }
            SelectUDRCookInfo = (t_product_cookDto)p;

            // Deselecting saves qty into bakqty and sets qty to 0; reselecting restores qty from
            // bakqty. For example, an entry with qty 3 that is unselected and then reselected
            // comes back with qty 3.
            SelectUDRCookInfo.IsSelected = !SelectUDRCookInfo.IsSelected;

            if (SelectUDRCookInfo.IsSelected)
            {
                SelectUDRCookInfo.qty = SelectUDRCookInfo.bakqty;
            }
            else
            {
                SelectUDRCookInfo.bakqty = SelectUDRCookInfo.qty;
                SelectUDRCookInfo.qty = 0;
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        private void ExCancelCommand()
        {
            // Closes through the base class without setting CookApplyType or building
            // ReturnCookList.
            BaseClose();
        }

        /// <summary>
        /// 确定命令
        /// </summary>
        private void ExOkCommand()
        {
            // CheckData validates the groups and fills ReturnCookList. On failure it has already
            // shown a message, and the dialog stays open.
            if (CheckData() < 0)
            {
                return;
            }

            // The chosen spec is copied onto the clone before the stock check, so that check sees
            // the new spec.
            if (SelectProductSpec != null)
            {
                saleDetailTmpDto.specid = SelectProductSpec.specid;
                saleDetailTmpDto.specname = SelectProductSpec.specname;
            }

            // Checks the clone's own quantity against its stock warning. A failed check leaves the
            // dialog open with CookApplyType unchanged.
            if (!PosManageHelper.CheckProductWarn(saleDetailTmpDto, saleDetailTmpDto.qty, true).Success)
            {
                return;
            }

            // CookApplyType is set only after every check has passed, just before closing.
            CookApplyType = (int)CookApply.ONLY;
            BaseOKClose();
        }

        /// <summary>
        /// 应用到整组
        /// </summary>
        private void ExTableALLCookCommand()
        {
            // Uses the same validation and ReturnCookList as the Ok command. The spec choice is
            // not copied onto the clone, and no stock check runs.
            if (CheckData() < 0)
            {
                return;
            }

            CookApplyType = (int)CookApply.ALL;
            BaseOKClose();
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        private int CheckData()
        {
            // A spec is required only when the product has at least one spec.
            if (ProductSpecList?.Count > 0 && SelectProductSpec == null)
            {
                CMessageBox.Show("请选择品规", 3);
                return -1;
            }

            // The list is cleared on each call, so repeated confirm attempts do not add the same
            // items twice.
            ReturnCookList.Clear();

            // Only the product's own groups are checked against their limits. The mandatory rule
            // counts selected items, while the maximum counts summed qty. Example: mandatoryqty 2
            // with one item at qty 3 fails, and maximum 2 with that same item also fails.
            foreach (t_cook_groupDto cookGroup in productCookGroupList)
            {
                if (cookGroup.mandatoryflag == 1 && cookGroup.mandatoryqty > 0)
                {
                    if (cookGroup.ProductCookList.Where(c => c.IsSelected == true).Count() < cookGroup.mandatoryqty)
                    {
                        CMessageBox.Show(string.Format("{0}分类必选数量{1}不足", cookGroup.name, cookGroup.mandatoryqty), 3);
                        return -1;
                    }
                }

                if (cookGroup.maximumflag == (int)EnumYesOrNo.Yes)
                {
                    int selectQty = (int)cookGroup.ProductCookList.Where(c => c.IsSelected == true)
                        .Sum(c => c.qty);
                    if (selectQty > cookGroup.maximum)
                    {
                        CMessageBox.Show(string.Format("{0}分类最多允许选择{1}份菜谱", cookGroup.name, cookGroup.maximum), 3);
                        return -1;
                    }
                }

                // Each group's selected items are added once its checks pass, before the next
                // group is checked.
                ReturnCookList.AddRange(cookGroup.ProductCookList.FindAll(c => c.IsSelected == true));
            }

            ////添加全部菜谱中选择的菜谱
            foreach (t_cook_groupDto cookGroup in allCookGroupList)
            {
                // Selections from all groups are added unless an item with the same cookcode was
                // already collected. A cook selected both in a product group and in all groups is
                // returned once.
                ReturnCookList.AddRange(cookGroup.ProductCookList.FindAll(c => c.IsSelected && !ReturnCookList.Any(e => e.cookcode == c.cookcode)));
            }

            ////添加个性菜谱
            if (!string.IsNullOrWhiteSpace(UDRCookInfo.name))
            {
                // Text typed in the buffer but not yet added triggers a prompt. On OK, AddUDR
                // runs, and its failure stops the confirm. On Cancel, the confirm continues
                // without that entry.
                if (!UDRCookInfoList.Any(c => c.name == UDRCookInfo.name))
                {
                    if (CMessageBox.Show("是否增加个性菜谱" + UDRCookInfo.name, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                    {
                        int retVal = AddUDR();
                        if (retVal < 0)
                        {
                            return -1;
                        }
                    }
                }
            }

            // Only selected manual entries are returned; deselected ones keep qty 0 with their old
            // quantity in bakqty.
            ReturnCookList.AddRange(UDRCookInfoList.ToList<t_product_cookDto>().FindAll(c => c.IsSelected == true));

            return 1;
        }

        /// <summary>
        /// 应用到整桌取消
        /// </summary>
        private void ExTableALLCancelCommand()
        {
            // Applies the same spec rule as CheckData, but does not rebuild ReturnCookList.
            if (ProductSpecList.Count > 0 && SelectProductSpec == null)
            {
                CMessageBox.Show("请选择品规", 3);
                return;
            }

            //菜谱必须选一个
            if (CookGroupList?.Count > 0 && CommBusiness.orderDishesParam.SelectProPractice == "N")
            {
                // When the SelectProPractice parameter is "N", at least one item in the currently
                // shown groups must be selected. The loop keeps running after a hit, but the
                // result is the same.
                bool isExit = false;
                foreach (t_cook_groupDto pGroup in CookGroupList)
                {
                    if (pGroup.ProductCookList?.Any(c => c.IsSelected == true) == true)
                    {
                        isExit = true;
                    }
                }
                if (!isExit)
                {
                    CMessageBox.Show("当前菜谱不支持空菜谱，请修改系统参数或者更改菜谱组合", 3);
                    return;
                }
            }
            // ALL_CANCEL is set only after both checks pass, just before closing.
            CookApplyType = (int)CookApply.ALL_CANCEL;
            BaseOKClose();
        }

        /// <summary>
        /// 数量增加
        /// </summary>
        /// <param name="p"></param>
        private void ExCookNumAdd(object p)
        {
            if (p == null)
            {
                return;
            }

            // The group is found in the current CookGroupList by groupid. If none matches, no
            // maximum is applied.
            t_product_cookDto productCook = (t_product_cookDto)p;
            ////找到对应的分类，判断是否已经超过最大值
            t_cook_groupDto pGroup = CookGroupList.FirstOrDefault(a => a.groupid.Equals(productCook.groupid));
            if (pGroup != null)
            {
                if (pGroup.maximumflag == (int)EnumYesOrNo.Yes)
                {
                    int selectQty = (int)pGroup.ProductCookList.Where(c => c.IsSelected == true)
                        .Sum(c => c.qty);
                    // The summed qty of the group's selected items plus one must not exceed the
                    // maximum. Example: maximum 3 with selected quantities totalling 3 is refused.
                    if (selectQty + 1 > pGroup.maximum)
                    {
                        CMessageBox.Show("展开分类最多允许选择份数已经超出", 3);
                        return;
                    }
                }
            }

            // The increment always leaves qty above 0 when it started at 0 or more, so the item
            // becomes selected. ClickSeq is not changed here.
            productCook.qty = productCook.qty + 1;
            if (productCook.qty > 0)
            {
                productCook.IsSelected = true;
            }
        }

        /// <summary>
        /// 数量减少
        /// </summary>
        /// <param name="p"></param>
        private void ExCookNumDec(object p)
        {
            if (p == null)
            {
                return;
            }

            t_product_cookDto productCook = (t_product_cookDto)p;
            // Quantity stops at 0. Reaching 0 deselects the item but leaves its ClickSeq and
            // bakqty unchanged.
            if (productCook.qty > 0)
            {
                productCook.qty = productCook.qty - 1;
            }
            if (productCook.qty <= 0)
            {
                productCook.IsSelected = false;
            }
        }

        #endregion 命令方法
    }
}
