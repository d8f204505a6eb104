/*
 * Lets the user pick promotions at payment time from a list passed in by the caller. Selecting a
 * promotion fills either a present list or a full-order detail list, depending on its bill type.
 * When the user confirms, CheckPresentIsSave marks promotions selected if any of their presents
 * are selected. It then checks gift quantities against totalGiveQty and picks a default present
 * before BaseOKClose runs. Any negative result from that check keeps the dialog open.
 */
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;

namespace DravaTro.ViewModel.PayManage
{
    public class PaySelectPromotionViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only to look up product names that are missing on present items.
        /// </summary>
        private IProductBusiness ProductImp = new ProductBusiness();
        private ObservableCollection<promotionInfo> promotionList = new ObservableCollection<promotionInfo>();
        /// <summary>
        /// 促销活动列表信息
        /// </summary>
        public ObservableCollection<promotionInfo> PromotionList
        {
            get
            {
                return promotionList;
            }
            set
            {
                promotionList = value;
                this.RaisePropertyChanged(() => PromotionList);
            }
        }

        private promotionInfo selectMasterItem;
        /// <summary>
        /// 选择的头单
        /// </summary>
        public promotionInfo SelectMasterItem
        {
            get
            {
                return selectMasterItem;
            }
            set
            {
                selectMasterItem = value;
                // ChangeSelectMasterItem runs before the change notification, so the detail lists
                // are rebuilt by the time the view reacts; the value must be non-null because its
                // promMaster is read.
                ChangeSelectMasterItem(value);
                this.RaisePropertyChanged(() => SelectMasterItem);
            }
        }

        /// <summary>
        /// Holds the presents shown for the selected promotion; CheckPresentIsSave reads each
        /// promotion's own PresentList, not this collection.
        /// </summary>
        private ObservableCollection<t_mp_pt_product_or_typeDto> presentList = new ObservableCollection<t_mp_pt_product_or_typeDto>();
        /// <summary>
        /// 赠送商品列表
        /// </summary>
        public ObservableCollection<t_mp_pt_product_or_typeDto> PresentList
        {
            get
            {
                return presentList;
            }
            set
            {
                presentList = value;
                this.RaisePropertyChanged(() => PresentList);
            }
        }

        private ObservableCollection<t_sale_detail_tmpDto> saleDetailList= new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 销售明细临时表数据
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> SaleDetailList
        {
            get
            {
                return saleDetailList;
            }
            set
            {
                saleDetailList = value;
                this.RaisePropertyChanged(() => SaleDetailList);
            }
        }

        private t_mp_pt_product_or_typeDto selectDetailItem;
        /// <summary>
        /// 选择的明细
        /// </summary>
        public t_mp_pt_product_or_typeDto SelectDetailItem
        {
            get
            {
                return selectDetailItem;
            }
            set
            {
                selectDetailItem = value;
                this.RaisePropertyChanged(() => SelectDetailItem);
            }
        }

        private int showPresentType;
        /// <summary>
        /// 展示数据类型 1：赠送商品；2：整单优惠明细
        /// </summary>
        public int ShowPresentType
        {
            get
            {
                return showPresentType;
            }
            set
            {
                showPresentType = value;
                this.RaisePropertyChanged(() => ShowPresentType);
                // The label is derived from this value, so both notifications are raised to keep
                // the label in step with it.
                this.RaisePropertyChanged(() => ShowPresentText);
            }
        }

        private string showPresentText;
        /// <summary>
        /// 展示内容的标签说明名称，菜品或整单优惠明细
        /// </summary>
        public string ShowPresentText
        {
            get
            {
                // Only 1 maps to FOOD_DISH; any other value, including the initial 0, gives
                // ALLORDER_DETAIL.
                if (showPresentType == 1)
                {
                    return "FOOD_DISH";
                }
                return "ALLORDER_DETAIL";
            }
            set
            {
                showPresentText = value;
                this.RaisePropertyChanged("ShowPresentText");
            }
        }

        /// <summary>
        /// 选择促销活动的构造函数
        /// </summary>
        /// <param name="list"></param>
        public PaySelectPromotionViewModel(ObservableCollection<promotionInfo> list)
        {
            // list must be non-null because Count is read right away; when it has items, the first
            // one is selected, and the SelectMasterItem setter then fills the detail lists.
            PromotionList = list;
            if (PromotionList.Count > 0)
            {
                SelectMasterItem = PromotionList[0];
            }
        }

        /// <summary>
        /// 取消按钮命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelCommandProcess);
            }
        }

        /// <summary>
        /// 确定按钮命令
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ReturnProcess);
            }
        }

        /// <summary>
        /// 取消按钮命令处理
        /// </summary>
        private void CancelCommandProcess()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定按钮命令后触发
        /// </summary>
        private void ReturnProcess()
        {
            // CheckPresentIsSave returns -1 to abort and 1 to proceed; only 1 reaches BaseOKClose.
            if (CheckPresentIsSave() < 0)
            {
                return;
            }
            BaseOKClose();
        }

        /// <summary>
        /// 判断赠送的商品菜品信息是否已全部保存
        /// </summary>
        /// <returns></returns>
        private int CheckPresentIsSave()
        {
            // A promotion is marked selected when any of its presents is selected; this loop only
            // ever sets IsSelected to true and never clears it.
            foreach (var item in PromotionList)
            {
                if (item.PresentList != null)
                {
                    if (item.PresentList.FindAll(c=>c.IsSelected).Count() > 0)
                    {
                        item.IsSelected = true;
                    }
                }
            }
            // Selection is read after the marking above, so promotions chosen only through a
            // present are included.
            List<promotionInfo> list = PromotionList.ToList().FindAll(c => c.IsSelected);
            if (list == null || list.Count <= 0)
            {
                // With nothing selected the user is asked to confirm; on OK the loop below runs
                // over an empty list and the method returns 1.
                if (CMessageBox.Show("LEAVEWITHOUTSELECT", "LAYMENT_PROMOTION", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return -1;
                }
            }
            foreach (var item in list)
            {
                //单品优惠时保存商品会员赠送商品活动需要检查赠送的商品数量是否一致
                if (item.promMaster.billtype == (int)billTypeEnum.SingleItemDiscount || item.promMaster.billtype == (int)billTypeEnum.MemberGiveProduct)
                {
                    // Quantities are checked only when at least one present is selected; if none
                    // is, this check is skipped and the default below applies.
                    if (item.PresentList != null && item.PresentList.Any(c => c.IsSelected))
                    {
                        // Example: with totalGiveQty 3, selected giveqty values 2 and 2 sum to 4,
                        // which exceeds the limit and aborts; 1 and 1 sum to 2, which only asks
                        // for confirmation.
                        decimal selCount = item.PresentList.Where(c => c.IsSelected).Sum(p => p.giveqty);
                        if (selCount > item.totalGiveQty)
                        {
                            CMessageBox.Show(string.Format("GIFTPRODUCT_EXCEED", item.promMaster.name, item.totalGiveQty));
                            return -1;
                        }
                        if (selCount != item.totalGiveQty)
                        {
                            if (CMessageBox.Show(string.Format("GIF_PRODUCT_NOTMATCH_PROMNUM", item.promMaster.name, item.totalGiveQty, selCount), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                            {
                                return -1;
                            }
                        }
                    }
                }
                //单品优惠的选择赠送商品，没有选择默认第一项
                if (item.PresentList != null && item.PresentList.Count() > 0)
                {
                    // Runs for every selected promotion, whatever its bill type, and only after
                    // its quantity check has passed; if none of its presents is chosen, the first
                    // is marked selected.
                    if (item.PresentList.FirstOrDefault(p => p.IsSelected) == null)
                    {
                        t_mp_pt_product_or_typeDto obj = item.PresentList.FirstOrDefault();
                        if (obj != null)
                        {
                            obj.IsSelected = true;
                        }
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 更改头列表信息处理
        /// </summary>
        /// <param name="pm"></param>
        private void ChangeSelectMasterItem(promotionInfo pm)
        {
            // Selection and both lists are reset first, so a promotion whose list is null leaves
            // the view empty instead of showing the previous promotion's data.
            SelectDetailItem = null;
            ShowPresentType = 1;
            PresentList.Clear();
            SaleDetailList.Clear();
            if (pm.promMaster.billtype == (int)billTypeEnum.SingleItemDiscount || pm.promMaster.billtype == (int)billTypeEnum.MemberGiveProduct)
            {
                ShowPresentType = 1;
                if (pm.PresentList != null)
                {
                    PresentList = pm.PresentList.ToObservableCollection();
                    if (PresentList.Count() > 0)
                    {
                        foreach (var item in PresentList)
                        {
                            // Each item with a blank name gets its own QueryProduct call, and the
                            // name is written onto the item; if the product is not found, the name
                            // stays blank.
                            if (string.IsNullOrWhiteSpace(item.productname))
                            {
                                t_bi_productDto prod = ProductImp.QueryProduct(item.productid);
                                if (prod != null)
                                {
                                    item.productname = prod.name;
                                }
                            }
                        }
                        // The first present is preselected whenever the list has at least one
                        // item.
                        SelectDetailItem = PresentList[0];
                    }
                }
            }
            else
            {
                // Every other bill type shows the full-order detail lines from FullDetailList
                // instead of presents.
                ShowPresentType = 2;
                if (pm.FullDetailList != null)
                {
                    SaleDetailList = pm.FullDetailList.ToObservableCollection();
                }
            }
        }
    }
}
