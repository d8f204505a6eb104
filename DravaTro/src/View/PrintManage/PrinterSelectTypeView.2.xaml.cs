/*
 * Dialog for choosing product types for a print record. On load it seeds the type tree from the
 * current print record's productids. Each tree change, and the window closing, copy the tree's
 * result into the view model: the Message goes to sQryTypeInfo and the Data to SelectTypeList.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using StyleCommon.CommControls.TreeViewCheckBox;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using Models.DtoModels;
using DravaTro.ViewModel.PrintManage;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSelectTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSelectTypeView : BaseWindow
    {
        PrinterSelectTypeViewModel _ViewModel;

        public PrinterSelectTypeView(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrinterSelectTypeViewModel(operstatu, CurrPrint_SignDto);

            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }


        #region 类型显示选择改变

        void tvwProductType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessResult result = tvwProductType.itemchange();
            if (result != null)
            {
                _ViewModel.sQryTypeInfo = result.Message;
                // Data is cast to an ObservableCollection of t_bi_typeDto; any other type throws
                // InvalidCastException, and a null Data sets the list to null.
                _ViewModel.SelectTypeList = (System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.t_bi_typeDto>)result.Data;
            }
        }

        #endregion

        private void PrinterSelectTypeView_Loaded(object sender, RoutedEventArgs e)
        {
            // A null CurrPrintSign yields null productids through ?., while a non-null object that
            // is not a t_print_infoDto makes the cast throw.
            tvwProductType.InitTree(((t_print_infoDto)_ViewModel.CurrPrintSign)?.productids);

        }

        private void PrinterSelectTypeView_Closed(object sender, EventArgs e)
        {
            // Same copy as the change handler, run once more when the window closes.
            BusinessResult result = tvwProductType.itemchange();
            if (result != null)
            {
                _ViewModel.sQryTypeInfo = result.Message;
                _ViewModel.SelectTypeList = (System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.t_bi_typeDto>)result.Data;
            }
        }
    }
}
