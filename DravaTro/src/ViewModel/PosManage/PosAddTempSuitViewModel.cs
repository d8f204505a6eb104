/*
 * Builds a temporary set meal through the same flow as the temporary dish dialog. The constructor
 * loads categories, units and kitchen print departments and fills in ProductInfo defaults. OkClose
 * parses PriceText and QtyText, checks the fields in order, stops at the first failure with a
 * message box and ends in BaseOKClose. It differs from the dish dialog in three ways: it marks
 * ProductInfo as a set meal through tpdishflag and combflag, it seeds a placeholder name and
 * prefers the unit 份, and it has no reason list or remark, so confirming never asks for a reason.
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
    /// 添加临时套菜窗体
    /// </summary>
    public class PosAddTempSuitViewModel : BaseViewModel
    {
        private IProductBusiness iBuiness = new ProductBusiness();
        private IReasonBusiness iReasonBuiness = new ReasonBusiness();
        private IApiPrintBusiness iWebApi = new ApiPrintBusiness();

        /// <summary>
        /// 临时菜项数量Text
        /// </summary>
        public decimal Qty;

        private t_bi_productDto _ProductInfo = new t_bi_productDto();

        /// <summary>
        /// 临时菜项信息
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
        /// Parsed only in OkClose. Text that fails to parse becomes zero and then follows the
        /// zero-price setting.
        /// </summary>
        private string _PriceText = "";

        /// <summary>
        /// 临时菜项价格
        /// </summary>
        public string PriceText
        {
            get { return _PriceText; }
            set { _PriceText = value; RaisePropertyChanged(() => PriceText); }
        }

        /// <summary>
        /// Defaults to "1", so a dialog confirmed without edits orders one set meal.
        /// </summary>
        private string _QtyText = "1";

        /// <summary>
        /// 临时菜项数量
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
        /// True by default. It is written to ProductInfo.dscflag as 1 or 0 only when confirming
        /// succeeds.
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
            get { return new RelayCommand(() => { BaseClose(); }); }
        }

        /// <summary>
        ///确认命令
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            // No CanExecute is given, so the button stays enabled and OkClose does all the
            // checking.
            get { return new RelayCommand(() => { OkClose(); }); }
        }

        public PosAddTempSuitViewModel(t_bi_typeDto typeInfo)
        {
            TypeList = iBuiness.QueryProductTypeList();
            UnitList = iBuiness.QueryUnitList();

            #region 查询菜品出单部门
            var reqSign = new Models.PrintModels.kitchengetListDto();
            reqSign.opertype = "0";
            var rtnSign = iWebApi.kitchengetList(reqSign);
            if (rtnSign.Success && rtnSign.Data != null)
            {
                // Data must be an ObservableCollection of Print_SignDto, or this cast throws. The
                // List copy then takes the no-print entry, built from Constants.NoPrintDishID, at
                // index 0. If the call fails, PrintSignList stays null.
                PrintSignList = ((System.Collections.ObjectModel.ObservableCollection<Models.PrintModels.Print_SignDto>)rtnSign.Data).ToList<Models.PrintModels.Print_SignDto>();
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
            // All temporary set meals share Constants.TempProductID. The dishid and dishidzd that
            // the user enters are what tell them apart.
            ProductInfo.productid = Constants.TempProductID;
            ProductInfo.printflag = 1;//默认出单
            ProductInfo.tpdishflag = 1;//套餐菜
            ProductInfo.combflag = 1;//是否套菜，1是，0不是，除了变价套菜外其它都是1
            // The placeholder name is not blank, so the name check in OkClose passes even if the
            // user never edits it.
            ProductInfo.name = "点击编辑套菜名称";
            if (UnitList?.Count > 0)
            {
                // 份 is chosen when the list contains it, otherwise the first unit is used. When no
                // units are loaded, unit stays empty and OkClose blocks confirming.
                if (UnitList.Any(n => n.name == "份"))
                {
                    ProductInfo.unit = "份";
                }
                else
                {
                    ProductInfo.unit = UnitList[0].name;
                }
            }
            // The caller's category is kept when TypeList holds it; a blank one or one outside the
            // list, such as a paging entry, falls back to the first category.
            if (TypeList?.Count > 0 && !TypeList.Any(a => a.typeid == ProductInfo.typeid))
            {
                ProductInfo.typeid = TypeList[0].typeid;
            }
        }
        /// <summary>
        /// 确认
        /// </summary>
        private void OkClose()
        {
            // The checks run in this order: name, category, codes, price, quantity, unit. The
            // first failure shows a message and ends the method.
            if (string.IsNullOrWhiteSpace(ProductInfo.name))
            {
                CMessageBox.Show("套菜名称不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(ProductInfo.typeid))
            {
                CMessageBox.Show("类别不能为空");
                return;
            }
            // typeid must match an entry in TypeList, not merely be non-blank.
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

            var price = decimal.Zero;
            decimal.TryParse(PriceText.Trim(), out price);
            if (price < decimal.Zero)
            {
                CMessageBox.Show("金额 " + PriceText + " " + ConstantMessages.InvalidPriceWarning);
                return;
            }
            // With SellProByZeroType "1" a zero price shows a prompt and continues, with "0" it is
            // blocked, and with any other value it is accepted silently.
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
                CMessageBox.Show("金额 " + PriceText + " " + ConstantMessages.MaxNumberWarning);
                return;
            }
            ProductInfo.sellprice = price;

            // The trimmed text is written back to QtyText. A failed parse leaves Qty at 0, which
            // is rejected, and values above Constants.MaxNumber are refused as well.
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

            // There is no remark or reason step here, so the discount flag is the last value
            // written before the dialog closes.
            ProductInfo.dscflag = DscFlag ? 1 : 0;
            BaseOKClose();
        }

    }
}
