/*
 * Collects an ad-hoc dish in ProductInfo and validates it before closing with an OK result. The
 * constructor loads the type, unit and reason lists and fetches kitchen print routes from the
 * print API, putting a "no print" entry first. It also presets the type, the temporary product id
 * and the print flag. AddFunic checks name, type, both print routes, price, quantity and unit in
 * that order, stopping at the first failure with a message box. It then writes the price and
 * remark into ProductInfo, and leaves the parsed quantity in the public Qty field.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 临时菜品
    /// </summary>
    public class PosAddTempProductViewModel : BaseViewModel
    {
        IProductBusiness _productInstance = new ProductBusiness();
        IReasonBusiness _reasonInstance = new ReasonBusiness();
        IApiPrintBusiness _printInstance = new ApiPrintBusiness();
        /// <summary>
        /// The dish being built; AddFunic validates its name, type, print routes and unit directly
        /// on this object.
        /// </summary>
        private t_bi_productDto _modelInfo = new t_bi_productDto();

        /// <summary>
        /// 数据集合实体类
        /// </summary>
        public t_bi_productDto ProductInfo
        {
            get
            {
                return this._modelInfo;
            }
            set
            {
                this._modelInfo = value;
                this.RaisePropertyChanged(() => this.ProductInfo);
            }
        }
        private string _dishid = "";
        public string dishid
        {
            get
            {
                return _dishid;
            }
            set
            {
                _dishid = value;
                this.RaisePropertyChanged(() => this.dishid);

            }
        }

        /// <summary>
        /// Raw price text, parsed only when OK is pressed.
        /// </summary>
        private string _PriceText;
        /// <summary>
        /// 菜品价格
        /// </summary>
        public string PriceText
        {
            get
            {
                return this._PriceText;
            }
            set
            {
                this._PriceText = value;
                this.RaisePropertyChanged(() => this.PriceText);
            }
        }

        private string _QtyText;
        /// <summary>
        /// 菜品数量
        /// </summary>
        public string QtyText
        {
            get
            {
                return this._QtyText;
            }
            set
            {
                this._QtyText = value;
                this.RaisePropertyChanged(() => this.QtyText);
            }
        }

        List<t_bi_typeDto> _typeList;
        /// <summary>
        /// 菜品类型列表
        /// </summary>
        public List<t_bi_typeDto> TypeList
        {
            get
            {
                return _typeList;
            }
            set
            {
                this._typeList = value;
                this.RaisePropertyChanged(() => this.TypeList);
            }
        }


        /// <summary>
        /// Kitchen print routes; left null when the API call fails, otherwise headed by the "no
        /// print" entry.
        /// </summary>
        List<Print_SignDto> _printdishKitchenList;
        /// <summary>
        /// 菜品打印单列表
        /// </summary>
        public List<Print_SignDto> PrintSignList
        {
            get
            {
                return _printdishKitchenList;
            }
            set
            {
                this._printdishKitchenList = value;
                this.RaisePropertyChanged(() => this.PrintSignList);
            }
        }


        /// <summary>
        /// 菜品单位列表
        /// </summary>
        List<t_bi_unitDto> _unitList;
        public List<t_bi_unitDto> UnitList
        {
            get
            {
                return _unitList;
            }
            set
            {
                this._unitList = value;
                this.RaisePropertyChanged(() => this.UnitList);
            }
        }

        /// <summary>
        /// 原因列表
        /// </summary>
        ObservableCollection<t_bi_reason_infoDto> _reasonList;
        public ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get
            {
                return _reasonList;
            }
            set
            {
                this._reasonList = value;
                this.RaisePropertyChanged(() => this.ReasonList);
            }
        }

        /// <summary>
        /// 选择的退菜原因
        /// </summary>
        t_bi_reason_infoDto _selreason;
        public t_bi_reason_infoDto SelectReason
        {
            get
            {
                return _selreason;
            }
            set
            {
                this._selreason = value;
                this.RaisePropertyChanged(() => this.SelectReason);
            }
        }

        /// <summary>
        /// 特殊备注(除退单原因)
        /// </summary>
        string _Remark;
        public string Remark
        {
            get
            {
                return _Remark;
            }
            set
            {
                this._Remark = value;
                this.RaisePropertyChanged(() => this.Remark);
            }
        }
        /// <summary>
        /// Filled by AddFunic from QtyText; a failed parse leaves 0 here.
        /// </summary>
        public decimal Qty = 0;

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() => this.CloseFunic());
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() => this.AddFunic());
            }
        }


        public PosAddTempProductViewModel(t_bi_typeDto typeInfo)
        {

            TypeList = _productInstance.QueryProductTypeList();
            UnitList = _productInstance.QueryUnitList();
            // Requests the routes for the configured OperType; Data is cast to an
            // ObservableCollection of Print_SignDto and copied into a List.
            var TmpkitchengetList = new kitchengetListDto { opertype = ComBusinessLayer.BaseBusiness.CommBusiness.AppConfig.OperType };
            var LResult = _printInstance.kitchengetList(TmpkitchengetList);
            if (LResult.Success && LResult.Data != null)
            {
                PrintSignList = ((ObservableCollection<Print_SignDto>)LResult.Data).ToList();
                // A pseudo-route with NoPrintDishID at index 0 lets the user choose no kitchen
                // printing.
                var TmpSignAttr = new Print_SignDto();
                TmpSignAttr.dishid = Constants.NoPrintDishID;
                TmpSignAttr.name = "不打印";
                if (PrintSignList != null)
                {
                    PrintSignList.Insert(0, TmpSignAttr);
                }
            }
            // The caller's type is preselected only when its id is non-blank; otherwise typeid
            // stays as the new DTO has it.
            if (typeInfo != null && !string.IsNullOrWhiteSpace(typeInfo.typeid))
            {
                ProductInfo.typeid = typeInfo.typeid;
            }
            // Uses the fixed temporary product id, and printflag 1 makes printing the default.
            ProductInfo.productid = Constants.TempProductID; //临时新菜品ID
            ProductInfo.printflag = 1;//默认打印
            // The remark reasons come from the dish-remark category.
            ReasonList = BaseHelper.ToObservableCollection(_reasonInstance.QueryReasonList(Constants.ReasonDishRemark));
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        private void CloseFunic()
        {
            BaseClose();
        }

        /// <summary>
        /// 提交修改
        /// </summary>
        private void AddFunic()
        {
            //进行本地判断
            if (string.IsNullOrWhiteSpace(ProductInfo.name))
            {
                CMessageBox.Show("菜品名称不能为空.", 3, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.typeid))
            {
                CMessageBox.Show("菜品类型不能为空.", 3, "");
                return;
            }
            //判断类型是否正确
            if (!TypeList.Any(a => (a.typeid.Equals(ProductInfo.typeid))))
            {
                CMessageBox.Show("菜品类型不正确.", 3, "");
                return;
            }

            if (string.IsNullOrWhiteSpace(ProductInfo.dishid))
            {
                CMessageBox.Show("菜品厨打单不能为空.", 3, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.dishidzd))
            {
                CMessageBox.Show("菜品出单不能为空.", 3, "");
                return;
            }

            decimal LsellPrice = 0;
            // A failed parse leaves 0, so "abc" gets the same warning as "0", while "12.50"
            // passes; parsing follows the current culture's number format.
            decimal.TryParse((PriceText ?? "").Trim(), out LsellPrice);
            if (LsellPrice <= 0)
            {
                CMessageBox.Show("菜品售价" + PriceText + ConstantMessages.InvalidQtyWarning, 3, "");
                return;
            }
            else if (LsellPrice > Constants.MaxNumber)
            {
                CMessageBox.Show("菜品售价" + PriceText + ConstantMessages.MaxNumberWarning, 3, "");
                return;
            }

            // The price is stored before quantity and unit are checked, so a later failure leaves
            // the new price in ProductInfo.
            ProductInfo.sellprice = LsellPrice;
            // The trimmed text is written back, so both the shown text and the warning lose
            // surrounding spaces.
            QtyText = (QtyText ?? "").Trim();
            decimal.TryParse(QtyText, out Qty);
            if (Qty <= 0)
            {
                CMessageBox.Show("菜品数量" + QtyText + ConstantMessages.InvalidQtyWarning, 3, "");
                return;
            }
            else if (Qty > Constants.MaxNumber)
            {
                CMessageBox.Show("菜品数量" + QtyText + ConstantMessages.MaxNumberWarning, 3, "");
                return;
            }



            // The unit is checked last, after the price has already been stored.
            if (string.IsNullOrWhiteSpace(ProductInfo.unit))
            {
                CMessageBox.Show("菜品单位不能为空.", 3, "");
                return;
            }

            // Remark and reason value are joined with a space: "less salt" with the reason "no
            // onion" gives "less salt no onion"; with no reason, the remark is used alone.
            var reason = Remark;
            if (SelectReason != null)
            {
                reason = reason + " " + SelectReason.value;
            }
            // A blank result leaves ProductInfo.remark as it was.
            if (!string.IsNullOrWhiteSpace(reason))
            {
                ProductInfo.remark = reason;
            }

            // Reached only when every check has passed.
            BaseOKClose();
        }
    }
}
