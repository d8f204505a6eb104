/*
 * Dialog for choosing products for a print record. It binds a PrinterSelectProductViewModel and
 * passes it the close delegates. On load it fills the product-type tree, and each change in that
 * tree copies the tree's result message into the view model's sQryTypeInfo and then reloads page 1
 * of the product list. A select-all button toggles IsSelected on every product in
 * CurrProdDishList, keeping its on or off state in the view model's selectALL flag.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using StyleCommon.CommControls.TreeViewCheckBox;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.PrintModels;
using DravaTro.ViewModel.PrintManage;
using Models.DtoModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSelectProductView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSelectProductView : BaseWindow
    {
        IProductBusiness _IProductBus;
        PrinterSelectProductViewModel _ViewModel;

        public PrinterSelectProductView(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            this._IProductBus = new ProductBusiness();
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrinterSelectProductViewModel(operstatu, CurrPrint_SignDto);

            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }


        /// <summary>
        /// 初始加页面
        /// </summary>
        private void PrinterSelectProductView_Loaded(object sender, RoutedEventArgs e)
        {
            tvwProductType.InitTree("");
        }

        #region 类型显示选择改变

        void tvwProductType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // itemchange can return null; sQryTypeInfo then keeps its previous value, but the list
            // below is still reloaded.
            BusinessResult result = tvwProductType.itemchange();
            if (result != null)
            {
                _ViewModel.sQryTypeInfo = result.Message;
            }
            
            tvwProdType_itemchange();
        }

        /// <summary>
        /// 类型发生改变时，重新加载数据
        /// </summary>
        private string tvwProdType_itemchange()
        {
            // Requests page 1, so every type change restarts the list from its first page.
            _ViewModel.ShowPagePrintTaskList(1);

            return "";
        }
        #endregion

        /// <summary>
        /// Sets every product in CurrProdDishList to the given state; a null list is left alone.
        /// </summary>
        private void SelectAllDish(bool bchecked)
        {
            if (_ViewModel.CurrProdDishList != null)
            {
                foreach (t_bi_productDto tenpStoreDish in _ViewModel.CurrProdDishList)
                {
                    tenpStoreDish.IsSelected = bchecked;
                }
            }
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // selectALL lives on the view model and records what the last click applied: false, as
            // on a first click, selects all products, and true clears them all.
            if (_ViewModel.selectALL == false)
            {
                _ViewModel.selectALL = true;
                foreach (t_bi_productDto tenpStoreDish in _ViewModel.CurrProdDishList)
                {
                    tenpStoreDish.IsSelected = true;
                }
            }
            else
            {
                _ViewModel.selectALL = false;
                foreach (t_bi_productDto tenpStoreDish in _ViewModel.CurrProdDishList)
                {
                    tenpStoreDish.IsSelected = false;
                }
            }
        }

        private void DataGridDetail_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
