/*
 * Runs an automatic weighing dialog for one product. The constructor builds the view model from
 * the product and weight data, keeps both objects, and hands the view model this window's
 * BaseOkClose and Close callbacks. Once the window loads, the view model's weight worker starts
 * with the same two objects.
 */
using DravaTro.ViewModel.PosManage;
using Models.DeviceModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// AutoGetWeightView.xaml 的交互逻辑
    /// </summary>
    public partial class AutoGetWeightView : BaseWindow
    {
        AutoGetWeightViewModel vm;
        /// <summary>
        /// This field and _TmpWeightData are kept only so the Loaded handler can pass the
        /// constructor's arguments to RunWeightWorker.
        /// </summary>
        t_bi_productDto _SelProduct;
        WeightData _TmpWeightData;
        public AutoGetWeightView(t_bi_productDto SelProduct, WeightData TmpWeightData)
        {
            InitializeComponent();
            this.DataContext = vm = new AutoGetWeightViewModel(SelProduct, TmpWeightData);
            _SelProduct = SelProduct;
            _TmpWeightData = TmpWeightData;
            this.Loaded += AutoGetWeightView_Loaded;
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        /// <summary>
        /// The worker starts here rather than in the constructor, so it begins only after the
        /// window has loaded and its DataContext is set.
        /// </summary>
        void AutoGetWeightView_Loaded(object sender, RoutedEventArgs e)
        {
            vm.RunWeightWorker(_SelProduct, _TmpWeightData);
        }
    }
}
