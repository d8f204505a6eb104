/*
 * Builds one temporary dish as a t_bi_productDto and lets the dialog close only when its fields
 * pass checks. The constructor loads the category, unit, kitchen print department and reason lists
 * from the business layer and the print web API, then fills ProductInfo with defaults that the
 * view binds to. Price and quantity arrive as text in PriceText and QtyText and are parsed only
 * when the user confirms. OkClose runs its checks in a fixed order and stops at the first failure
 * with a message box. On success it writes the price, remark and discount flag into ProductInfo
 * before it calls BaseOKClose.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 添加临时品项窗体
    /// </summary>
    public class PosAddTempProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Each business object is created per instance, and the constructor calls them
        /// synchronously, so every list is loaded once, when the view model is built.
        /// </summary>
        private IProductBusiness iBuiness = new ProductBusiness();
        private IReasonBusiness iReasonBuiness = new ReasonBusiness();
        private IApiPrintBusiness iWebApi = new ApiPrintBusiness();

        /// <summary>
        /// 新临时菜品数量Text
        /// </summary>
        public decimal Qty;

        private t_bi_productDto _ProductInfo = new t_bi_productDto();

        /// <summary>
        /// 临时品项信息
        /// </summary>
        public t_bi_productDto ProductInfo
        {
            get { return _ProductInfo; }
            set { _ProductInfo = value; RaisePropertyChanged(() => ProductInfo); }
        }

        private string _dishid = "";

        /// <summary>
        /// 暂时允许卖的菜品编号
        /// </summary>
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; RaisePropertyChanged(() => dishid); }
        }

        /// <summary>
        /// Kept as raw text so that any input can be typed. OkClose trims and parses it, and text
        /// that fails to parse becomes zero, which then falls under the zero-price rule.
        /// </summary>
        private string _PriceText = "";

        /// <summary>
        /// 临时品项价格
        /// </summary>
        public string PriceText
        {
            get { return _PriceText; }
            set { _PriceText = value; RaisePropertyChanged(() => PriceText); }
        }

        /// <summary>
        /// Starts at "1", so confirming without editing orders one. OkClose parses it and rejects
        /// text that cannot be parsed or is not positive.
        /// </summary>
        private string _QtyText = "1";

        /// <summary>
        /// 临时品项数量
        /// </summary>
        public string QtyText
        {
            get { return _QtyText; }
            set { _QtyText = value; RaisePropertyChanged(() => QtyText); }
        }

        /// <summary>
        /// 品项类别
        /// </summary>
        private List<t_bi_typeDto> _TypeList;
        public List<t_bi_typeDto> TypeList
        {
            get
            {
                return _TypeList;
            }
            set
            {
                _TypeList = value;
                RaisePropertyChanged(() => TypeList);
            }
        }

        /// <summary>
        /// 出单部门
        /// </summary>
        private List<Print_SignDto> _PrintSignList;

        public List<Print_SignDto> PrintSignList
        {
            get
            {
                return _PrintSignList;
            }
            set
            {
                _PrintSignList = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }

        /// <summary>
        /// 品项单位列表
        /// </summary>
        private List<t_bi_unitDto> _UnitList;
        public List<t_bi_unitDto> UnitList
        {
            get
            {
                return _UnitList;
            }
            set
            {
                _UnitList = value;
                RaisePropertyChanged(() => UnitList);
            }
        }


        /// <summary>
        /// 退菜原因列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_bi_reason_infoDto> _ReasonList;
        public System.Collections.ObjectModel.ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get { return _ReasonList; }
            set
            {
                _ReasonList = value;
                RaisePropertyChanged(() => ReasonList);
            }
        }

        /// <summary>
        /// Optional. When it is set, OkClose appends its value to Remark.
        /// </summary>
        private t_bi_reason_infoDto _SelectReason;
        /// <summary>
        /// 选择的退菜原因
        /// </summary>
        public t_bi_reason_infoDto SelectReason
        {
            get { return _SelectReason; }
            set { _SelectReason = value; RaisePropertyChanged(() => SelectReason); }
        }

        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }

        /// <summary>
        /// Discount is allowed by default. OkClose maps this to 1 or 0 in ProductInfo.dscflag.
        /// </summary>
        private bool _DscFlag = true;

        /// <summary>
        /// 允许打折
        /// </summary>
        public bool DscFlag
        {
            get { return _DscFlag; }
            set
            {
                _DscFlag = value;
                RaisePropertyChanged(() => DscFlag);
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            // Each read builds a new RelayCommand with no CanExecute, so the buttons stay enabled
            // and all checking happens inside OkClose.
            get { return new RelayCommand(() => { BaseClose(); }); }
        }

        /// <summary>
        ///确认命令
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get { return new RelayCommand(() => { OkClose(); }); }
        }

        /// <summary>
        /// typeInfo may be null or have a blank typeid; in either case it is ignored.
        /// </summary>
        public PosAddTempProductViewModel(t_bi_typeDto typeInfo)
        {
            TypeList = iBuiness.QueryProductTypeList();
            UnitList = iBuiness.QueryUnitList();

            #region 查询菜品出单部门
            var reqSign = new Models.PrintModels.kitchengetListDto();
            reqSign.opertype = "0";
            var rtnSign = iWebApi.kitchengetList(reqSign);
            if (rtnSign.Success && rtnSign.Data != null)
            {
                // Data must be an ObservableCollection of Print_SignDto, or this cast throws.
                // Copying it to a List lets the no-print entry be inserted.
                PrintSignList = ((System.Collections.ObjectModel.ObservableCollection<Models.PrintModels.Print_SignDto>)rtnSign.Data).ToList<Models.PrintModels.Print_SignDto>();
                // A synthetic entry built from Constants.NoPrintDishID goes first, so the user can
                // choose to send the dish to no kitchen department. It is added only when the call
                // succeeds; if the call fails, PrintSignList stays null.
                Models.PrintModels.Print_SignDto sign = new Models.PrintModels.Print_SignDto();

                sign.dishid = Constants.NoPrintDishID;
                sign.name = "不出单";

                if (PrintSignList != null)
                {
                    PrintSignList.Insert(0, sign);
                }
            }
            #endregion

            if ((typeInfo != null) && (!string.IsNullOrWhiteSpace(typeInfo.typeid)))
            {
                ProductInfo.typeid = typeInfo.typeid;
            }
            // Every temporary dish shares Constants.TempProductID. The identifiers the user enters
            // go into dishid and dishidzd, which OkClose requires.
            ProductInfo.productid = Constants.TempProductID;
            ProductInfo.printflag = 1;//默认出单
            // When units are loaded, the first one is preselected, so the unit check in OkClose
            // passes unless the user clears it. When there are none, unit stays empty and
            // confirming is blocked.
            if (UnitList?.Count > 0)
            {
                ProductInfo.unit = UnitList[0].name;
            }
            // The caller's category is kept when TypeList holds it; a blank one or one outside the
            // list, such as a paging entry, falls back to the first category.
            if (TypeList?.Count > 0 && !TypeList.Any(a => a.typeid == ProductInfo.typeid))
            {
                ProductInfo.typeid = TypeList[0].typeid;
            }

            // Reasons are queried with Constants.ReasonDishRemark, the same key that OkClose
            // passes to CheckMustReason.
            ReasonList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection<Models.DtoModels.t_bi_reason_infoDto>(iReasonBuiness.QueryReasonList(Constants.ReasonDishRemark));
        }
        /// <summary>
        /// 确认
        /// </summary>
        private void OkClose()
        {
            // The checks run in this order: name, category, codes, price, quantity, unit, then
            // remark. Only the first failure is shown, and nothing after it is checked.
            if (string.IsNullOrWhiteSpace(ProductInfo.name))
            {
                CMessageBox.Show("品项名称不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.typeid))
            {
                CMessageBox.Show("类别不能为空");
                return;
            }
            // Besides being non-blank, typeid must equal the typeid of an entry in TypeList, so a
            // category outside the loaded list is refused.
            if (!TypeList.Any(a => a.typeid.Equals(ProductInfo.typeid)))
            {
                CMessageBox.Show("所在类别不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.dishid))
            {
                CMessageBox.Show("里水品项编号不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.dishidzd))
            {
                CMessageBox.Show("细水品项编号不能为空");
                return;
            }

            // For example, " 12.5 " trims to 12.5, while "abc" fails to parse and leaves price at
            // 0.
            var price = decimal.Zero;
            decimal.TryParse(this.PriceText.Trim(), out price);
            if (price < decimal.Zero)
            {
                CMessageBox.Show("金额 " + PriceText + " " + ConstantMessages.InvalidPriceWarning);
                return;
            }
            // A zero price depends on SellProByZeroType. With "1" a prompt is shown and confirming
            // continues, with "0" the sale is blocked, and with any other value zero is accepted
            // silently.
            if (price == decimal.Zero)
            {
                if (CommBusiness.orderDishesParam.SellProByZeroType == "1")
                {
                    CMessageBox.Show(ConstantMessages.ProductPromptMsg);
                }
                else if (CommBusiness.orderDishesParam.SellProByZeroType == "0")
                {
                    CMessageBox.Show(ConstantMessages.ProductBannedSaleMsg);
                    return;
                }
            }
            else if (price > Constants.MaxNumber)
            {
                // The upper limit on Constants.MaxNumber applies only to nonzero prices, because
                // the zero branch above handles zero.
                CMessageBox.Show("金额 " + PriceText + " " + ConstantMessages.MaxNumberWarning);
                return;
            }
            // The price is stored only after it passes. An earlier failure leaves sellprice as it
            // was.
            ProductInfo.sellprice = price;

            // The trimmed text is written back to QtyText, so the field shows the cleaned value
            // even if it is then rejected. A failed parse sets Qty to 0, which the next check
            // rejects. For example, "2.5" gives 2.5, while "-1" and "x" are both refused.
            QtyText = QtyText.Trim();
            decimal.TryParse(QtyText, out Qty);
            if (Qty <= decimal.Zero)
            {
                CMessageBox.Show("数量 " + QtyText + " 非法");
                return;
            }
            if (Qty > Constants.MaxNumber)
            {
                CMessageBox.Show("数量 " + QtyText + " " + ConstantMessages.MaxNumberWarning);
                return;
            }

            if (string.IsNullOrWhiteSpace(ProductInfo.unit))
            {
                CMessageBox.Show("单位不能为空");
                return;
            }

            // For example, Remark "less spicy" with reason value "guest request" gives "less
            // spicy,guest request". When Remark is blank, only the reason value is used, with no
            // leading comma.
            string remarkStr = Remark;
            if (SelectReason != null)
            {
                remarkStr += ((string.IsNullOrWhiteSpace(remarkStr) ? "" : ",") + SelectReason.value);
            }

            // CheckMustReason decides whether a remark is required. The test runs on the combined
            // text, so either a typed remark or a chosen reason satisfies it.
            if (iReasonBuiness.CheckMustReason(Constants.ReasonDishRemark) && string.IsNullOrWhiteSpace(remarkStr))
            {
                CMessageBox.Show("原因备注不能为空");
                return;
            }
            // A blank combined remark leaves ProductInfo.remark as it was.
            if (!string.IsNullOrWhiteSpace(remarkStr))
            {
                ProductInfo.remark = remarkStr;
            }

            ProductInfo.dscflag = DscFlag ? 1 : 0;
            // This is reached only when every check has passed, so ProductInfo and Qty hold
            // validated values at this point.
            BaseOKClose();
        }

    }
}
