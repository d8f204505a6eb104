/*
 * Backs the dialog for one order line, where staff pick a portion size and add-ons and may add
 * custom flavours. The constructor loads the sizes and two sets of add-on groups, the product's
 * own groups and every group. It marks recommended add-ons when adding, or restores the line's
 * saved add-ons when editing, then starts a background stock lookup. Taps on add-ons, custom
 * flavours and quantity buttons change the selection flags and quantities on the shared group
 * objects. The OK, apply-to-order and remove-from-order actions validate those flags, gather the
 * chosen add-ons into ReturnCookList, record CookApplyType and close the dialog.
 */
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModelHelper;
using DravaTro.Utility;
using SeviceLayer;
using System.Data;
using GalaSoft.MvvmLight.Command;
using Models.ReportModels;

namespace DravaTro.ViewModel.PosManage
{
    public class PosUnitCookViewModel : BaseViewModel
    {
        IProductBusiness productBusiness;
        IProductWarnBusiness productWarnBusiness;
        ISaleDetailTmpBusiness saleTmpBusiness;

        /// <summary>
        /// Portion sizes for the product; left empty for combo lines, and that hides the size
        /// choice.
        /// </summary>
        ObservableCollection<t_bi_product_specDto> productSpecList;
        t_bi_product_specDto selectProductSpec;
        Visibility productSpecVisibility;
        ObservableCollection<t_cook_groupDto> cookGroupList;
        /// <summary>
        /// The slice of CookGroupList shown on the current page, rebuilt by SetCookGroupPage.
        /// </summary>
        ObservableCollection<t_cook_groupDto> bindCookGroupList;
        t_cook_groupDto selectCookGroup;
        string groupInfo;
        ObservableCollection<t_product_cookDto> bindProductCookList;
        t_product_cookDto selectCookInfo;
        t_product_cookDto uDRCookInfo;
        ObservableCollection<t_product_cookDto> uDRCookInfoList;
        t_product_cookDto selectUDRCookInfo;
        /// <summary>
        /// Chooses the source for CookGroupList: 0 means the product's own groups, 1 means all
        /// groups, and 2 leaves the current list as it is.
        /// </summary>
        int cookSelectType;
        Visibility productCookVisibility;
        bool groupNaviFlag;
        PageFooterModel pageFootModel;

        public ObservableCollection<t_bi_product_specDto> ProductSpecList
        {
            get
            {
                return productSpecList;
            }
            set
            {
                productSpecList = value;
                RaisePropertyChanged(() => ProductSpecList);
            }
        }
        public t_bi_product_specDto SelectProductSpec
        {
            get
            {
                return selectProductSpec;
            }
            set
            {
                selectProductSpec = value;
                RaisePropertyChanged(() => SelectProductSpec);
            }
        }
        public Visibility ProductSpecVisibility
        {
            get
            {
                return productSpecVisibility;
            }
            set
            {
                productSpecVisibility = value;
                RaisePropertyChanged(() => ProductSpecVisibility);
            }
        }

        public ObservableCollection<t_cook_groupDto> CookGroupList
        {
            get
            {
                return cookGroupList;
            }
            set
            {
                cookGroupList = value;
                RaisePropertyChanged(() => CookGroupList);
            }
        }

        public ObservableCollection<t_cook_groupDto> BindCookGroupList
        {
            get
            {
                return bindCookGroupList;
            }
            set
            {
                bindCookGroupList = value;
                RaisePropertyChanged(() => BindCookGroupList);
            }
        }

        /// <summary>
        /// Besides storing the group, a non-null value pushes the group's info text and add-on list
        /// into GroupInfo and BindProductCookList, so the add-on pane follows the selected group;
        /// null leaves both unchanged.
        /// </summary>
        public t_cook_groupDto SelectCookGroup
        {
            get
            {
                return selectCookGroup;
            }
            set
            {
                selectCookGroup = value;
                if (value != null)
                {
                    GroupInfo = value.groupInfo;
                    BindProductCookList = value.ProductCookList?.ToObservableCollection();
                }
                RaisePropertyChanged(() => SelectCookGroup);
            }
        }
        public string GroupInfo
        {
            get
            {
                return groupInfo;
            }
            set
            {
                groupInfo = value;
                RaisePropertyChanged(() => GroupInfo);
            }
        }
        public ObservableCollection<t_product_cookDto> BindProductCookList
        {
            get
            {
                return bindProductCookList;
            }
            set
            {
                bindProductCookList = value;
                RaisePropertyChanged(() => BindProductCookList);
            }
        }

        public t_product_cookDto SelectCookInfo
        {
            get
            {
                return selectCookInfo;
            }
            set
            {
                selectCookInfo = value;
                RaisePropertyChanged(() => SelectCookInfo);
            }
        }

        /// <summary>
        /// Holds the custom flavour being typed in; its text fields are parsed only when the
        /// flavour is added.
        /// </summary>
        public t_product_cookDto UDRCookInfo
        {
            get
            {
                return uDRCookInfo;
            }
            set
            {
                uDRCookInfo = value;
                RaisePropertyChanged(() => UDRCookInfo);
            }
        }
        /// <summary>
        /// Custom flavours added in this dialog or restored from the edited line; all share
        /// Constants.UDRCookCode and differ by name.
        /// </summary>
        public ObservableCollection<t_product_cookDto> UDRCookInfoList
        {
            get
            {
                return uDRCookInfoList;
            }
            set
            {
                uDRCookInfoList = value;
                RaisePropertyChanged(() => UDRCookInfoList);
            }
        }
        public t_product_cookDto SelectUDRCookInfo
        {
            get
            {
                return selectUDRCookInfo;
            }
            set
            {
                selectUDRCookInfo = value;
                RaisePropertyChanged(() => SelectUDRCookInfo);
            }
        }

        /// <summary>
        /// Setting this rebinds the group list and resets paging to page 1 right away, so the value
        /// must be set after both group sources are loaded.
        /// </summary>
        public int CookSelectType
        {
            get
            {
                return cookSelectType;
            }
            set
            {
                cookSelectType = value;
                BindCookGroup();
                RaisePropertyChanged(() => CookSelectType);
            }
        }

        public Visibility ProductCookVisibility
        {
            get
            {
                return productCookVisibility;
            }
            set
            {
                productCookVisibility = value;
                RaisePropertyChanged(() => ProductCookVisibility);
            }
        }

        public bool GroupNaviFlag
        {
            get
            {
                return groupNaviFlag;
            }
            set
            {
                groupNaviFlag = value;
                RaisePropertyChanged(() => GroupNaviFlag);
            }
        }

        /// <summary>
		/// 取消 2015-05-03
		/// </summary>
		public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelAction, false);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkAction, false);
            }
        }

        public ICommand SelectCookInfoCommand
        {
            get
            {
                return new RelayCommand<object>(SelectCookInfoAction);
            }
        }

        public ICommand AddUDRCookCommand
        {
            get
            {
                return new RelayCommand(AddUDRCookAction, false);
            }
        }

        public ICommand SelectUDRCookInfoCommand
        {
            get
            {
                return new RelayCommand<object>(SelectUDRCookInfoAction);
            }
        }

        public ICommand TableALLCookCommand
        {
            get
            {
                return new RelayCommand(TableALLCookAction, false);
            }
        }

        public ICommand TableALLCancelCommand
        {
            get
            {
                return new RelayCommand(TableALLCancelAction, false);
            }
        }

        public ICommand CookNumAddCommand
        {
            get
            {
                return new RelayCommand<object>(CookNumAddAction, false);
            }
        }

        public ICommand CookNumDecCommand
        {
            get
            {
                return new RelayCommand<object>(CookNumDecAction, false);
            }
        }

        public ICommand CookGroupPageDownCommand
        {
            get
            {
                return new RelayCommand(CookGroupDownAction, false);
            }
        }

        public ICommand CookGroupPageUpCommand
        {
            get
            {
                return new RelayCommand(CookGroupUpAction, false);
            }
        }

        /// <summary>
        /// Records which action closed the dialog: 1 for OK on this line, 2 for applying the
        /// add-ons to the whole order, 3 for removing them from the whole order.
        /// </summary>
        public int CookApplyType;
        /// <summary>
        /// Filled by CheckCook with every selected add-on and custom flavour, and kept after the
        /// dialog closes.
        /// </summary>
        public List<t_product_cookDto> ReturnCookList;

        /// <summary>
        /// A deep copy of the incoming line, so setting the size here leaves the caller's object
        /// unchanged until the caller uses the result.
        /// </summary>
        private t_sale_detail_tmpDto saleDetailTmpDto;
        /// <summary>
        /// Add-on groups set up for this product; mandatory and maximum rules are enforced only on
        /// these.
        /// </summary>
        List<t_cook_groupDto> cookGroupListSource;
        /// <summary>
        /// Every add-on group; it covers add-ons that do not belong to the product's own groups.
        /// </summary>
        List<t_cook_groupDto> cookGroupListSourceAll;

        /// <summary>
        /// editFlag 0 means a new line and 1 means editing an existing one; the flag decides
        /// whether defaults or the saved values are preselected.
        /// </summary>
        public PosUnitCookViewModel(t_sale_detail_tmpDto detailTmpDto, int editFlag)
        {
            productBusiness = new ComBusinessLayer.BaseBusiness.ProductBusiness();
            productWarnBusiness = new ComBusinessLayer.BaseBusiness.ProductWarnBusiness();
            saleTmpBusiness = new SaleDetailTmpBusiness();
            UDRCookInfo = new t_product_cookDto();
            UDRCookInfoList = new ObservableCollection<t_product_cookDto>();
            ProductCookVisibility = Visibility.Collapsed;
            CookApplyType = 1;
            ReturnCookList = new List<t_product_cookDto>();

            saleDetailTmpDto = new t_sale_detail_tmpDto();
            pageFootModel = new PageFooterModel();

            WinTitle = detailTmpDto.productname + Translate.炸;
            //默认数量是1
            UDRCookInfo.qty = 1;
            UDRCookInfo.qtyText = UDRCookInfo.qty.ToString();
            // Combo lines (non-blank combid) get no size list, so size selection and the size
            // check in CheckCook are skipped for them.
            if (string.IsNullOrWhiteSpace(detailTmpDto?.combid))
            {
                ProductSpecList = productBusiness.QueryProductSpecList(detailTmpDto.productid)?.ToObservableCollection();
            }
            else
            {
                ProductSpecList = new ObservableCollection<t_bi_product_specDto>();
            }
            //已点菜大小
            if (ProductSpecList != null && ProductSpecList.Count > 0)
            {
                // A new line starts on the size flagged as default (defsizeflag 1); when editing,
                // the saved specid is matched instead. If nothing matches, no size is selected and
                // CheckCook will ask for one.
                if (editFlag == 0)  //0:添加   1:编辑
                {
                    //未选中时默认选中默认份量
                    var baseSpec = ProductSpecList.FirstOrDefault(c => c.defsizeflag == 1);
                    if (baseSpec != null)
                    { SelectProductSpec = baseSpec; }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(detailTmpDto?.specid))
                    {
                        var curSpec = ProductSpecList.FirstOrDefault(c => c.specid == detailTmpDto.specid);
                        if (curSpec != null)
                        { SelectProductSpec = curSpec; }
                    }
                }
            }
            else
            {
                ProductSpecVisibility = Visibility.Collapsed;
            }

            if (detailTmpDto != null)
            {
                // Cloning must come before the group queries because they read productid from the
                // clone.
                saleDetailTmpDto = detailTmpDto.DeepClone();
            }
            cookGroupListSource = productBusiness.QueryProductCookGroupWithDtailList(saleDetailTmpDto.productid);
            cookGroupListSourceAll = productBusiness.QueryCookGroupWithDtailList();
            //是否设置加料
            if (detailTmpDto.ProductInfo.cookflag == 1)
            {
                //设置加料
                CookSelectType = 0;
                ProductCookVisibility = Visibility.Visible;

                // Only a new line gets recommended add-ons (defrecommend 1) preselected with
                // quantity 1; an edited line keeps exactly what was saved.
                if (editFlag == 0)  //0:添加   1:编辑
                {
                    //如果是添加则选中推荐下的加料
                    foreach (var item in cookGroupListSource)
                    {
                        foreach (var cook in item.ProductCookList)
                        {
                            if (cook.defrecommend == 1)
                            {
                                cook.qty = 1;
                                cook.IsSelected = true;
                            }
                        }
                    }
                }
            }
            else
            {
                //显示加料详情
                CookSelectType = 1;
            }

            //设置加料
            if (detailTmpDto.cooklist != null && editFlag == 1)
            {
                foreach (var item in detailTmpDto.cooklist)
                {
                    bool isFinded = false;
                    for (int i = 0; i < cookGroupListSource.Count; i++)
                    {
                        var cookInfo = cookGroupListSource[i].ProductCookList.FirstOrDefault(c => c.cookcode == item.code);
                        if (cookInfo != null)
                        {
                            cookInfo.qty = item.qty;
                            cookInfo.IsSelected = true;
                            isFinded = true;
                            break;
                        }
                    }
                    if (!isFinded)
                    {
                        for (int i = 0; i < cookGroupListSourceAll.Count; i++)
                        {
                            var cookInfo = cookGroupListSourceAll[i].ProductCookList.FirstOrDefault(c => c.cookcode == item.code);
                            if (cookInfo != null)
                            {
                                cookInfo.qty = item.qty;
                                cookInfo.IsSelected = true;
                                break;
                            }
                        }
                    }
                }

                //自定义口味
                var cookInfos = detailTmpDto.cooklist?.FindAll(a => a.code.Equals(Constants.UDRCookCode));

                if (cookInfos != null && cookInfos.Count > 0)
                {
                    foreach (var item in cookInfos)
                    {
                        UDRCookInfoList.Add(new t_product_cookDto()
                        {
                            cookcode = item.code,
                            IsSelected = true,
                            name = item.name,
                            price = item.price,
                            qty = item.qty,
                            editqtyflag = 1,
                            priceText = item.price.ToString(),
                            qtyText = item.qty.ToString()
                        });
                    }
                }
            }

            //异步查询库存量信息
            WarnCheckData();
        }


        //异步查询库存量信息
        private void WarnCheckData()
        {
            if (ProductSpecList == null)
            {
                return;
            }
            Task.Run(() => LoadWarnData());
        }

        /// <summary>
        /// Rebuilds CookGroupList from the source chosen by CookSelectType, resets paging for the
        /// new count (7 is passed as the first paging argument) and shows page 1.
        /// </summary>
        private void BindCookGroup()
        {
            if (CookSelectType == 2)
            {
                return;
            }
            if (CookSelectType == 0)
            {
                CookGroupList = cookGroupListSource?.ToObservableCollection();
            }
            else
            {
                CookGroupList = cookGroupListSourceAll?.ToObservableCollection();
            }

            pageFootModel.Init(7, CookGroupList.Count);
            SetCookGroupPage(1);
        }

        /// <summary>
        /// Tapping an add-on toggles it. Items with editqtyflag 1 are not toggled here and change
        /// only through the plus and minus buttons. Deselecting clears the quantity and the click
        /// order.
        /// </summary>
        private void SelectCookInfoAction(object para)
        {
            if (para == null)
            { return; }
            SelectCookInfo = (t_product_cookDto)para;
            if (SelectCookInfo.editqtyflag != 1)
            {
                SelectCookInfo.IsSelected = !SelectCookInfo.IsSelected;
                if (!SelectCookInfo.IsSelected)
                {
                    SelectCookInfo.qty = 0m;
                    SelectCookInfo.ClickSeq = 0;
                }
                else
                {
                    var curGroup = CookGroupList.FirstOrDefault(c => c.groupid.Equals(SelectCookInfo.groupid));
                    if (curGroup != null)
                    {
                        // With a group maximum, older picks are dropped until there is room. The
                        // loop removes the selected add-on with the lowest ClickSeq each time.
                        // Example: maximum 2, A (seq 1) and B (seq 2) selected with quantity 1
                        // each; tapping C gives a count of 2, which is not below 2, so A is
                        // dropped, the count becomes 1 and the loop stops. C then gets seq 3.
                        // Preselected items have ClickSeq 0, so they are dropped first.
                        if (curGroup.maximumflag == 1)
                        {
                            //最多份数大于0
                            int selectCount = (int)(curGroup.ProductCookList.Where(a => a.IsSelected).Sum(a => a.qty));
                            while (selectCount > 0 && selectCount >= curGroup.maximum)
                            {
                                var keepClick = curGroup.ProductCookList.Where(a => a.IsSelected && a.qty > 0).OrderBy(a => a.ClickSeq).First();
                                keepClick.IsSelected = false;
                                keepClick.ClickSeq = 0;
                                keepClick.qty = 0m;
                                selectCount = (int)(curGroup.ProductCookList.Where(a => a.IsSelected).Sum(a => a.qty));
                            }
                        }
                        // The new pick gets the next click number in its group, so it is the last
                        // one dropped later.
                        SelectCookInfo.ClickSeq = curGroup.ProductCookList.Max(a => a.ClickSeq) + 1;
                        SelectCookInfo.qty = 1;
                    }
                }
            }
        }
        /// <summary>
        /// 添加自定义口味
        /// </summary>
        private void AddUDRCookAction()
        {
            AddUDRCookInfo();
        }
        /// <summary>
        /// Returns 1 when the custom flavour is added and -1 after showing a message when it is
        /// rejected; CheckCook uses the result to stop the OK flow.
        /// </summary>
        private int AddUDRCookInfo()
        {
            decimal tempqty;
            decimal tempprice;
            // Text that fails to parse becomes 0, so an empty or invalid quantity is rejected by
            // the check below, while an empty price is accepted as free.
            decimal.TryParse(UDRCookInfo.qtyText, out tempqty);
            decimal.TryParse(UDRCookInfo.priceText, out tempprice);
            UDRCookInfo.qty = tempqty;
            UDRCookInfo.price = tempprice;
            //填写
            if (string.IsNullOrWhiteSpace(UDRCookInfo.name))
            {
                CMessageBox.Show(Translate.请输入口味, 3);
                return -1;
            }
            if (UDRCookInfo.qty <= 0)
            {
                CMessageBox.Show(Translate.数量大于0, 3);
                return -1;
            }
            if (UDRCookInfo.price < 0)
            {
                CMessageBox.Show(Translate.价钱不能小于0, 3);
                return -1;
            }
            // Names must be unique within the custom list; the comparison is exact and
            // case-sensitive.
            if (UDRCookInfoList.Any(a => a.name.Equals(UDRCookInfo.name)))
            {
                CMessageBox.Show(Translate.已存在口味 + UDRCookInfo.name, 3);
                return -1;
            }
            UDRCookInfoList.Add(new t_product_cookDto()
            {
                IsSelected = true,
                cookcode = Constants.UDRCookCode,
                name = UDRCookInfo.name,
                price = UDRCookInfo.price,
                qty = UDRCookInfo.qty,
                editqtyflag = 1,
                priceText = UDRCookInfo.price.ToString(),
                qtyText = UDRCookInfo.qty.ToString()
            });
            // A fresh entry clears the input fields for the next flavour.
            UDRCookInfo = new t_product_cookDto() { qty = 1, qtyText = "1" };
            return 1;
        }
        /// <summary>
        /// 选择自定义口味
        /// </summary>
        /// <param name="para"></param>
        private void SelectUDRCookInfoAction(object para)
        {
            if (para == null)
            { return; }
            SelectUDRCookInfo = (t_product_cookDto)para;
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
        /// 取消
        /// </summary>
        void CancelAction()
        {
            BaseClose();
        }
        /// <summary>
        /// 确定
        /// </summary>
        void OkAction()
        {
            var res = CheckCook();
            if (res < 0)
            { return; }
            if (SelectProductSpec != null)
            {
                saleDetailTmpDto.specid = SelectProductSpec.specid;
                saleDetailTmpDto.specname = SelectProductSpec.specname;
            }
            var warnInfo = PosManageHelper.CheckProductWarn(saleDetailTmpDto, saleDetailTmpDto.qty, true);
            if (warnInfo.Success == false)
            {
                return;
            }
            CookApplyType = 1;
            BaseOKClose();
        }
        /// <summary>
        /// 整单加料
        /// </summary>
        void TableALLCookAction()
        {
            var res = CheckCook();
            if (res < 0)
            { return; }
            CookApplyType = 2;
            BaseOKClose();
        }
        /// <summary>
        /// Validates the selection and rebuilds ReturnCookList, returning -1 at the first rule
        /// broken. Rules apply only to the product's own groups. The minimum counts selected items,
        /// while the maximum adds up their quantities. Example: mandatory 2 with one item at
        /// quantity 3 fails the minimum, while maximum 2 with that item fails the maximum.
        /// </summary>
        private int CheckCook()
        {
            if (ProductSpecList?.Count > 0 && SelectProductSpec == null)
            {
                CMessageBox.Show(Translate.请选择分量, 3);
                return -1;
            }
            // The list is cleared first, so a failed check leaves it partly filled, and only a
            // passing check leaves it complete.
            ReturnCookList.Clear();
            foreach (var item in cookGroupListSource)
            {
                if (item.mandatoryflag == 1 && item.mandatoryqty > 0)
                {
                    if (item.ProductCookList.Where(a => a.IsSelected).Count() < item.mandatoryqty)
                    {
                        CMessageBox.Show(string.Format(Translate.至少点几份, item.name, item.mandatoryqty), 3);
                        return -1;
                    }
                }
                if (item.maximumflag == 1)
                {
                    if ((int)item.ProductCookList.Where(a => a.IsSelected).Sum(a => a.qty) > item.maximum)
                    {
                        CMessageBox.Show(string.Format(Translate.最多点几份, item.name, item.maximum), 3);
                        return -1;
                    }
                }
                ReturnCookList.AddRange(item.ProductCookList.FindAll(a => a.IsSelected));
            }

            //其他加料
            foreach (var item in cookGroupListSourceAll)
            {
                ReturnCookList.AddRange(item.ProductCookList.FindAll(a => a.IsSelected && !ReturnCookList.Any(e => e.cookcode == a.cookcode)));
            }
            // If a custom flavour was typed but not added, the user is asked whether to add it;
            // declining drops it silently, and a failed add stops the whole check.
            if (!string.IsNullOrWhiteSpace(UDRCookInfo.name)
                && !UDRCookInfoList.Any(a => a.name == UDRCookInfo.name)
                && CMessageBox.Show(Translate.未添加自定义口味 + UDRCookInfo.name + Translate.逗号是否添加, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
            {
                //未添加的自定义口味
                if (AddUDRCookInfo() < 0)
                    return -1;
            }
            //自定义口味
            ReturnCookList.AddRange(UDRCookInfoList.ToList().FindAll(a => a.IsSelected));

            return 1;
        }
        /// <summary>
        /// 取消整单加料
        /// </summary>
        void TableALLCancelAction()
        {
            if (ProductSpecList?.Count > 0 && SelectProductSpec == null)
            {
                CMessageBox.Show(Translate.请选择分量, 3);
                return;
            }

            if (CookGroupList?.Count > 0 && CommBusiness.orderDishesParam.SelectProPractice == Constants.PosSelectProPractice_only)
            {
                bool isHaveCook = false;
                foreach (var item in CookGroupList)
                {
                    if (item.ProductCookList?.Any(a => a.IsSelected) == true)
                    {
                        isHaveCook = true;
                    }
                }
                if (!isHaveCook)
                {
                    CMessageBox.Show(Translate.非整单做法不允许设置不要做法, 3);
                    return;
                }
            }
            CookApplyType = 3;
            BaseOKClose();
        }
        /// <summary>
        /// 数量增加
        /// </summary>
        /// <param name="para"></param>
        private void CookNumAddAction(object para)
        {
            if (para == null)
            { return; }
            var item = (t_product_cookDto)para;
            var group = CookGroupList.FirstOrDefault(c => c.groupid.Equals(item.groupid));
            if (group != null && group.maximumflag == 1)
            {
                //最多份数大于0
                int selectCount = (int)(group.ProductCookList.Where(a => a.IsSelected).Sum(a => a.qty));
                if (selectCount + 1 > group.maximum)
                {
                    CMessageBox.Show(Translate.超过最大点菜份数, 3);
                    return;
                }
            }
            // Any positive quantity counts as selected, so the plus button also selects an add-on
            // that was not picked.
            item.qty++;
            if (item.qty > 0)
            {
                item.IsSelected = true;
            }
        }
        /// <summary>
        /// 数量减少
        /// </summary>
        /// <param name="para"></param>
        private void CookNumDecAction(object para)
        {
            if (para == null)
            { return; }
            var item = (t_product_cookDto)para;
            if (item.qty > 0)
            {
                item.qty--;
            }
            if (item.qty <= 0)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Remembers the group last selected so that paging or switching sources can select the
        /// same groupid again.
        /// </summary>
        public t_cook_groupDto LastSelectCookGroup;
        /// <summary>
        /// 加料组 按菜品设置/按加料组设置
        /// </summary>
        /// <param name="page"></param>
        private void SetCookGroupPage(int page)
        {
            if (SelectCookGroup != null)
            {
                LastSelectCookGroup = SelectCookGroup;
            }
            BindCookGroupList = CookGroupList.Skip((page - 1) * pageFootModel.PageSize).Take(pageFootModel.PageSize).ToObservableCollection();
            pageFootModel.CurrentPage = page;
            if (LastSelectCookGroup != null)
            {
                var lastGroup = CookGroupList.FirstOrDefault(c => c.groupid == LastSelectCookGroup.groupid);
                if (lastGroup != null)
                {
                    SelectCookGroup = lastGroup;
                }
            }
            // The first group on the page is selected by default only on page 1 and only when
            // nothing is selected yet.
            if (pageFootModel.CurrentPage == 1 && SelectCookGroup == null)
            {
                SelectCookGroup = BindCookGroupList.FirstOrDefault();
            }
        }
        /// <summary>
        /// Paging runs on the calling thread, and the page limits are checked in the page methods.
        /// </summary>
        private void CookGroupDownAction()
        {
            //下页
            CookGroupNextPage();
        }
        private void CookGroupUpAction()
        {
            //上页
            CookGroupPrevPage();
        }
        void CookGroupNextPage()
        {
            // Moves forward only from a valid page that is not the last one, so extra taps on the
            // last page do nothing.
            if (pageFootModel.CurrentPage > 0 && pageFootModel.CurrentPage < pageFootModel.PageCount)
            {
                int page = pageFootModel.CurrentPage + 1;
                SetCookGroupPage(page);
            }
        }
        void CookGroupPrevPage()
        {
            // Page 1 is the lower limit, so going back from the first page does nothing.
            if (pageFootModel.CurrentPage > 1)
            {
                int page = pageFootModel.CurrentPage - 1;
                SetCookGroupPage(page);
            }
        }
        /// <summary>
        /// Fills each size's remaining stock from all warning rows. Rows are grouped by product and
        /// size, and their warning and sold quantities are summed. Example: rows (10, 3) and (5, 2)
        /// give leftqty 15 - 5 = 10.
        /// </summary>
        void LoadWarnData()
        {
            Models.DtoModels.BusinessResult result = productWarnBusiness.GetProductWarnALL(false);
            if (result.Success && result.Data != null)
            {
                var orderWarn = ((ObservableCollection<t_sale_detail_tmpDto>)result.Data).GroupBy(a => new { a.productid, a.specid })
                   .Select(e => new { productid = e.Key.productid, specid = e.Key.specid, warnqty = e.Sum(q => q.warnqty), saleqty = e.Sum(q => q.saleqty) });
                foreach (var item in ProductSpecList)
                {
                    var detail = orderWarn != null ? orderWarn.FirstOrDefault(q => q.productid == item.productid && q.specid == item.specid) : null;
                    if (detail != null)
                    {
                        // leftqty is set on the UI thread through the dispatcher because this
                        // method runs on a worker thread and the sizes are bound to the view.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            item.leftqty = detail.warnqty - detail.saleqty;
                        });
                    }
                }
            }
        }
    }
}
