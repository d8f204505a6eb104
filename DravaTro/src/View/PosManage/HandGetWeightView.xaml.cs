/*
 * Runs a manual weighing dialog. The view model receives the product, the weight data, the bill
 * amount and the selected sale line, and gets the base BaseOkClose and this window's Close as
 * callbacks so it can end the dialog itself.
 */
using DravaTro.ViewModel.PosManage;
using Models.DeviceModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// HandGetWeightView.xaml 的交互逻辑
    /// </summary>
    public partial class HandGetWeightView : BaseWindow
    {
        HandGetWeightViewModel vm;
        public HandGetWeightView(t_bi_productDto SelProduct, WeightData TmpWeightData, decimal billamt, t_sale_detail_tmpDto TmpSelDetailMode)
        {
            InitializeComponent();
            this.DataContext = vm = new HandGetWeightViewModel(SelProduct, TmpWeightData, billamt, TmpSelDetailMode);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        /// <summary>
        /// Disposes the view model's bwAsyn if there is one. The null check covers the case where
        /// it was never created, and the empty catch keeps any exception from disposal inside this
        /// handler.
        /// </summary>
        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (vm.bwAsyn != null)
                {
                    vm.bwAsyn.Dispose();
                }
            }
            catch { }
        }
    }
}
