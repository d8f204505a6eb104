/*
 * Window code-behind where staff pick the products a print rule applies to. The constructor builds
 * the view model from the operate status and the current print rule, and hands it the window's
 * closing methods. Choosing a category in the tree clears the typed code, stores the tree's result
 * message as the query info and reloads the product list from page 1. The select-all box flips a
 * flag on the view model and copies the new value onto every product in the current list.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSelectProductView.xaml 的交互逻辑
    /// </summary> 
    public partial class PrinterSelectProductView : BaseWindow
    {
        IProductBusiness _ProductBusiness = new ProductBusiness();

        private PrinterSelectProductViewModel ucViewModel;
        public PrinterSelectProductView(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            InitializeComponent();
            // One instance serves both as the binding source and as the object the event handlers
            // below change.
            DataContext = ucViewModel = new PrinterSelectProductViewModel(operstatu, CurrPrint_SignDto);
            // Lets view-model commands end the dialog: BaseOkClose on the OK path, Close on the
            // cancel path.
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }

        private void tvwProductType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The typed code is cleared on every category change, before the tree result is read
            // and the list reloaded.
            ucViewModel.InputCode = "";
            BusinessResult result = tvwProductType.itemchange();
            // itemchange can return null; the earlier query text then stays as it was.
            if (result != null)
            {
                ucViewModel.sQryTypeInfo = result.Message;
            }
            // A category change always reloads from the first page, whatever page was showing.
            ShowPagePrintTaskList(1);
        }
        private void ShowPagePrintTaskList(int page)
        {
            ucViewModel.ShowPagePrintTaskList(1);
        }

        private void Selectchk(bool isselect)
        {
            if (ucViewModel.CurrProdDishList != null)
            {
                foreach (t_bi_productDto item in ucViewModel.CurrProdDishList)
                {
                    item.IsSelected = isselect;
                }
            }
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes an empty string, where the category window passes the rule's stored ids.
            tvwProductType.InitTree("");
        }

        private void chkAll_Click(object sender, RoutedEventArgs e)
        {
            // Goes by the view model's flag, not the checkbox state: with the flag false, every
            // item becomes selected and the flag becomes true; the next click clears them all.
            if (ucViewModel.selectALL == false)
            {

                ucViewModel.selectALL = true;

                foreach (var item in ucViewModel.CurrProdDishList)
                {
                    item.IsSelected = true;
                }
            }
            else
            {
                ucViewModel.selectALL = false;
                foreach (var item in ucViewModel.CurrProdDishList)
                {
                    item.IsSelected = false;
                }
            }
        }

        private void DataGridDetail_MouseWheel(object sender, MouseWheelEventArgs e)
        {

        }
    }
}
