/*
 * Members the built sections of PosManageViewModel call and that stand only in another version of
 * the class: InitButtonValues is ReBindProductList and RefreshProductData is CheckProductDate of
 * section 10.2, with their field names mended to the built set's; CheckFastFoodStart opens the new
 * fast-food bill as the constructor of section 14 does for no table and ActionCommonAfterPay does
 * after a sale.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Models.DtoModels;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 加载菜式：loads page productPageNum of the selected category's dishes into BindProductList
        /// </summary>
        private void InitButtonValues()
        {
            t_bi_typeDto producttypedto = SelectProductType;
            // A second-level type with a positive id takes priority; if it is null or its id is 0,
            // the top-level type is used.
            if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
            {
                producttypedto = SelectProductTypeLevel2;
            }

            // An AIOperType of 2 maps to operation type 1, and any other value maps to 0.
            int opertype = AIOperType == 2 ? 1 : 0;
            var bindresult = productBusiness.GetBindProductList(producttypedto, InputCode, productPageSize, productPageNum, opertype, 1);
            if (bindresult.Success == false)
            {
                return;
            }
            if (bindresult.ArrayData == null)
            {
                return;
            }
            // ArrayData is an object array. Slots 0 and 1 hold counts, read only on page 1, and
            // slot 2 holds the product list; a null count slot leaves that count at 0.
            if (productPageNum == 1)
            {
                productTotalCount = 0;
                if (bindresult.ArrayData[0] != null)
                {
                    productTotalCount = Convert.ToInt32(bindresult.ArrayData[0]);
                }

                productPageCount = 0;
                if (bindresult.ArrayData[1] != null)
                {
                    productPageCount = Convert.ToInt32(bindresult.ArrayData[1]);
                }
            }

            var BindList = (List<t_bi_productDto>)bindresult.ArrayData[2];
            Application.Current.Dispatcher.Invoke(
                new Action(
                    delegate
                    {
                        BindProductList.Clear();
                        BindProductList = new ObservableCollection<t_bi_productDto>(BindList);
                    }));

            // The list holds new objects, so the previous selection is found again by productid.
            if (lastSelectProduct != null)
            {
                var selectproductdto = BindProductList.FirstOrDefault(a => a.productid == lastSelectProduct.productid);
                if (selectproductdto != null)
                {
                    SelectProduct = selectproductdto;
                }
            }
        }

        /// <summary>
        /// 快餐开单：a new counter-sale bill master (NewMaster(false) takes the current bill number)
        /// </summary>
        private void CheckFastFoodStart(bool registerFlag)
        {
            CurrentTable = new tableMasterTmpDto();
            CurrentTable.tmp = saleMasterTmpBusiness.NewMaster(registerFlag);
        }

        /// <summary>
        /// 刷新商品：marks each shown dish as outside (1) or inside (0) its sale dates
        /// </summary>
        private void RefreshProductData()
        {
            foreach (var item in BindProductList)
            {
                bool checksuccess = productBusiness.CheckProductDate(item);
                if (checksuccess)
                {
                    if (item.productnotdateflag != 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate { item.productnotdateflag = 0; }));
                    }
                }
                else
                {
                    if (item.productnotdateflag != 1)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate { item.productnotdateflag = 1; }));
                    }
                }
            }
        }
    }
}
