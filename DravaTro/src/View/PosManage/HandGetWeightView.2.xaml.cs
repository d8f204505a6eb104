/*
 * Window that builds its view model from a product, weight data, a bill amount and a sale detail
 * line. The view model closes the window through two delegates, and the view model's background
 * worker is disposed while the window closes.
 */
using DravaTro.ViewModel.PosManage;
using Models.DeviceModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// HandGetWeightView.xaml 的交互逻辑
    /// </summary>
    public partial class HandGetWeightView : BaseWindow
    {
        private HandGetWeightViewModel vm;

        public HandGetWeightView(t_bi_productDto SelProduct, WeightData TmpWeightData, decimal billamt, t_sale_detail_tmpDto TmpSelDetailMode)
        {
            InitializeComponent();
            this.DataContext = vm = new HandGetWeightViewModel(SelProduct, TmpWeightData, billamt, TmpSelDetailMode);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            try
            {
                // The worker may never have been created, so it is disposed only when present.
                if (vm.bwAsyn != null)
                {
                    vm.bwAsyn.Dispose(); //释放资源
                }
              
            }

            catch 
            {

            }
          
     
        }
     
    }
}
