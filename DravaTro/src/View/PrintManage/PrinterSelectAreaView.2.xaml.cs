/*
 * Dialog for choosing table areas for a print record. It binds a PrinterSelectAreaViewModel, gives
 * it the close delegates, and its select-all button toggles every area in the view model's
 * BindTableAreaList.
 */
using System.Windows.Controls;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PrintManage;
using Models.PrintModels;
using System.Windows;
using Models.DtoModels;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrinterSelectAreaView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSelectAreaView : BaseWindow
    {
        PrinterSelectAreaViewModel _ViewModel;

        public PrinterSelectAreaView(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrinterSelectAreaViewModel(operstatu, CurrPrint_SignDto);

            _ViewModel._OkcloseAction = this.BaseOkClose;//要传递指针方式 ，不能传递 this.BaseOkClose()方式
            _ViewModel._closeAction = this.Close;
        }

        /// <summary>
        /// Holds the state the select-all button last applied; starting false means the first click
        /// selects all areas.
        /// </summary>
        private bool selectAll = false;

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Flipped before the loop, so a second click clears IsSelected on every area.
            selectAll = !selectAll;
            foreach(t_table_areaDto areaDto in _ViewModel.BindTableAreaList)
            {
                areaDto.IsSelected = selectAll;
            }
        }
    }
}
