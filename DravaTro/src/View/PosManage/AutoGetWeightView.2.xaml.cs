/*
 * Window that hands a chosen product and its weight data to a view model. Once the window has
 * loaded, it starts that view model's weight worker with the same two objects.
 */
using DravaTro.ViewModel.PosManage;
using Models.DeviceModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// AutoGetWeightView.xaml 的交互逻辑
    /// </summary>
    public partial class AutoGetWeightView : BaseWindow
    {
        private AutoGetWeightViewModel vm;
        t_bi_productDto dto;
        WeightData weightData;

        public AutoGetWeightView(t_bi_productDto SelProduct, WeightData TmpWeightData)
        {
            InitializeComponent();
            this.DataContext = vm = new AutoGetWeightViewModel(SelProduct, TmpWeightData);
            this.dto = SelProduct;
            this.weightData = TmpWeightData;
            this.Loaded += AutoGetWeightView_Loaded;

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
    
        }

        private void AutoGetWeightView_Loaded(object sender, RoutedEventArgs e)
        {
            // The worker is started on Loaded rather than in the constructor, so it runs only
            // after the window is built and shown.
            vm.RunWeightWorker(this.dto, this.weightData);
        }
    }
}
