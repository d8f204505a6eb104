/*
 * Window code-behind where staff pick product categories for a print rule. The tree starts from
 * the ids stored on the rule. Each tree change, and the window's closing, copies the tree's
 * current message and selected categories into the view model, so its selection matches the tree's
 * last state.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSelectTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSelectTypeView : BaseWindow
    {
        //ViewModel
        private PrinterSelectTypeViewModel ucViewModel;

        public PrinterSelectTypeView(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            InitializeComponent();
            DataContext = ucViewModel = new PrinterSelectTypeViewModel(operstatu, CurrPrint_SignDto);
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }

        private void tvwProductType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessResult result = tvwProductType.itemchange();
            if (result != null)
            {
                ucViewModel.sQryTypeInfo = result.Message;
                // result.Data has to be an ObservableCollection<t_bi_typeDto>, or this cast
                // throws.
                ucViewModel.SelectTypeList = (ObservableCollection<t_bi_typeDto>)result.Data;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A null CurrPrintSign casts to null, and ?. then passes null to InitTree. A non-null
            // rule of any type other than t_print_infoDto throws here.
            tvwProductType.InitTree(((t_print_infoDto)ucViewModel.CurrPrintSign)?.productids);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Reads the tree once more on close, so the final selection reaches the view model
            // even without a last change event.
            BusinessResult result = tvwProductType.itemchange();
            if (result != null)
            {
                ucViewModel.sQryTypeInfo = result.Message;
                ucViewModel.SelectTypeList = (ObservableCollection<t_bi_typeDto>)result.Data;
            }
        }
    }
}
