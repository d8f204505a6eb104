/*
 * Collects a temporary product in a dialog and validates it before closing with OK. The
 * constructor loads type, unit and reason lists from local business objects and kitchen print
 * signs from the print web API. It then presets the type and sets productid to
 * Constants.TempProductID. OkCommandExecute checks name, type, dishid, price, quantity and unit in
 * that order and stops at the first failure with a message box. On success the price is in
 * ProductInfo.sellprice, the quantity in the public Qty field and any remark in
 * ProductInfo.remark.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.WebApiBusiness.WebApiHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    //新增临时菜品
    public class PosAddTempProductViewModel : BaseViewModel
    {
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelCommandExecute);
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }
        }

        private IProductBusiness productBusiness = new ProductBusiness();

        private IReasonBusiness reasonBusiness = new ReasonBusiness();

        private IApiPrintBusiness PrintWebApiBus = new ApiPrintBusiness();

        private t_bi_productDto productInfo = new t_bi_productDto();

        private string priceText;
        private string qtyText;
        private List<t_bi_typeDto> typeList;
        private List<Print_SignDto> printSignList;
        private List<t_bi_unitDto> unitList;
        private ObservableCollection<t_bi_reason_infoDto> reasonList;
        private t_bi_reason_infoDto selectReason;
        private string remark;
        private string currDishid = "";
        public t_bi_productDto ProductInfo
        {
            get { return productInfo; }
            set
            {
                productInfo = value;
                RaisePropertyChanged(() => ProductInfo);
            }
        }

        /// <summary>
        /// This stores currDishid only. The dishid checked on submit is ProductInfo.dishid.
        /// </summary>
        public string dishid
        {
            get { return currDishid; }
            set
            {
                currDishid = value;
                RaisePropertyChanged(() => dishid);
            }
        }

        public string PriceText
        {
            get { return priceText; }
            set
            {
                priceText = value;
                RaisePropertyChanged(() => PriceText);
            }
        }
        public string QtyText
        {
            get { return qtyText; }
            set
            {
                qtyText = value;
                RaisePropertyChanged(() => QtyText);
            }
        }
        public List<t_bi_typeDto> TypeList
        {
            get { return typeList; }
            set
            {
                typeList = value;
                RaisePropertyChanged(() => TypeList);
            }
        }

        public List<Print_SignDto> PrintSignList
        {
            get { return printSignList; }
            set
            {
                printSignList = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }
        public List<t_bi_unitDto> UnitList
        {
            get { return unitList; }
            set
            {
                unitList = value;
                RaisePropertyChanged(() => UnitList);
            }
        }

        public ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get { return reasonList; }
            set
            {
                reasonList = value;
                RaisePropertyChanged(() => ReasonList);
            }
        }
        public t_bi_reason_infoDto SelectReason
        {
            get { return selectReason; }
            set
            {
                selectReason = value;
                RaisePropertyChanged(() => SelectReason);
            }
        }
        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }

        /// <summary>
        /// Public field filled by OkCommandExecute's parse. It keeps whatever was parsed, including
        /// 0 after a failed parse, even when validation then stops.
        /// </summary>
        public decimal Qty;

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="typeInfo"></param>
        public PosAddTempProductViewModel(t_bi_typeDto typeInfo)
        {
            TypeList = productBusiness.QueryProductTypeList();
            UnitList = productBusiness.QueryUnitList();
            kitchengetListDto TmpKitchen = new kitchengetListDto();
            //加载厨打标签
            TmpKitchen.opertype = CommConstant.GetKitchenSign;
            // PrintSignList is set only when the call succeeds and returns data; otherwise it
            // stays null. The data is cast to ObservableCollection<Print_SignDto> before it is
            // copied into a List.
            var data = PrintWebApiBus.kitchengetList(TmpKitchen);
            if (data.Success && data.Data != null)
                PrintSignList = ((ObservableCollection<Print_SignDto>)data.Data).ToList();

            //初始化
            if (typeInfo != null && !string.IsNullOrWhiteSpace(typeInfo.typeid))
            {
                // The type is preset only for a non-null typeInfo with a non-blank typeid.
                // Otherwise the user must pick one, or submit fails on the type check.
                ProductInfo.typeid = typeInfo.typeid;
            }
            ProductInfo.productid = Constants.TempProductID;

            //退菜原因
            ReasonList = BaseHelper.ToObservableCollection(reasonBusiness.QueryReasonList(Constants.ReasonDishRemark));
        }

        /// <summary>
        /// 取消执行命令
        /// </summary>
        private void CancelCommandExecute()
        {
            BaseClose();
        }


        /// <summary>
        /// 提交命令
        /// </summary>
        private void OkCommandExecute()
        {
            // Validation stops at the first failure, so each submit shows at most one warning.
            if (string.IsNullOrWhiteSpace(ProductInfo.name))
            {
                CMessageBox.Show(ConstantMessages.TempProductNameEmptyWarning, 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.typeid))
            {
                CMessageBox.Show(ConstantMessages.TempProductTypeEmptyWarning, 3);
                return;
            }

            // The typeid must also match an entry of TypeList exactly, using case-sensitive string
            // Equals.
            if (!TypeList.Any(a => a.typeid.Equals(ProductInfo.typeid)))
            {
                CMessageBox.Show(ConstantMessages.TempProductTypeNotExistWarning, 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.dishid))
            {
                CMessageBox.Show(ConstantMessages.TempProductKFSignEmptyWarning, 3);
                return;
            }
            // TryParse leaves price at 0 on failure, so blank or non-numeric text falls into the
            // price <= 0 warning. For example, " 12.5 " trims to 12.5 and passes if it does not
            // exceed Constants.MaxNumber. Parsing uses the current culture.
            decimal price = 0;
            decimal.TryParse((PriceText ?? "").Trim(), out price);
            if (price <= 0)
            {
                // The message quotes PriceText as typed, before trimming.
                CMessageBox.Show(ConstantMessages.TempProductPriceWarning + PriceText + ConstantMessages.InvalidQtyWarning, 3);
                return;
            }
            if (price > Constants.MaxNumber)
            {
                CMessageBox.Show(ConstantMessages.TempProductPriceWarning + PriceText + ConstantMessages.MaxNumberWarning, 3);
                return;
            }
            // The price is assigned as soon as it passes, so a later quantity or unit failure
            // still leaves the new sellprice on ProductInfo.
            ProductInfo.sellprice = price;

            // Writing the trimmed text back through the property also updates the bound input.
            QtyText = (QtyText ?? "").Trim();

            decimal.TryParse(QtyText, out Qty);
            if (Qty <= 0)
            {
                CMessageBox.Show(ConstantMessages.TempProductQtyWarning + QtyText + ConstantMessages.InvalidQtyWarning, 3);
                return;
            }
            // Qty has already been written at this point, so an out-of-range value such as
            // MaxNumber + 1 stays in Qty after the warning.
            if (Qty > Constants.MaxNumber)
            {
                CMessageBox.Show(ConstantMessages.TempProductQtyWarning + QtyText + ConstantMessages.MaxNumberWarning, 3);
                return;
            }

            // Unit is checked last, after price and quantity have been stored.
            if (string.IsNullOrWhiteSpace(ProductInfo.unit))
            {
                CMessageBox.Show(ConstantMessages.TempProductUnitEmptyWarning, 3);
                return;
            }

            // A typed Remark takes priority; the selected reason's value is used only when Remark
            // is blank. If both are blank, ProductInfo.remark keeps its previous value.
            var remark = Remark;
            if (string.IsNullOrWhiteSpace(remark) && SelectReason != null)
            {
                remark = SelectReason.value;
            }
            if (!string.IsNullOrWhiteSpace(remark))
            {
                ProductInfo.remark = remark;
            }

            BaseOKClose();
        }
    }
}
