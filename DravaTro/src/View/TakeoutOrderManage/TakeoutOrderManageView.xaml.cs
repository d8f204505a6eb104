/*
 * Takeout order management page. Init resets three switch controls, creates the view model and
 * copies each switch's starting state into a view model flag. The Loaded handler sizes the page
 * from the grid's height and then asks the view model to load its data. Init must therefore run
 * before the control is loaded.
 */
using DravaTro.ViewModel.TakeoutOrderManage;
using Models.DtoModels;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.TakeoutOrderManage
{
    /// <summary>
    /// 外卖订单管理.xaml 的交互逻辑
    /// </summary>
    public partial class TakeoutOrderManageView : UserControl
    {
        TakeoutOrderManageViewModel viewModel;

        /// <summary>
        /// 选择全部标记
        /// </summary>
        private bool selectAll = false;

        /// <summary>
        /// 构造方法
        /// </summary>
        public TakeoutOrderManageView()
        {
            InitializeComponent();
        
        }
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="ownerWindow">拥有者Window</param>
        public void Init(System.Windows.Window ownerWindow)
        {
            this.ucSwitchBoxAutoGetFlag.Reset();
            this.ucSwitchScanBusinessAutoGetFlag.Reset();
            this.ucSwitchScanOrderAutoGetFlag.Reset();
            this.DataContext = viewModel = new TakeoutOrderManageViewModel();
            // init is true only while the three switch defaults are copied in, and it is cleared
            // straight after.
            viewModel.init = true;
            viewModel.OwnerWindow = ownerWindow;
            // Each switch is started with the given default, and its Init return value becomes the
            // matching flag: order taking starts from false and both scan flags start from true.
            viewModel.OrderTakingFlag = this.ucSwitchBoxAutoGetFlag.Init(false);
            viewModel.OrderScanFlag = this.ucSwitchScanBusinessAutoGetFlag.Init(true);
            viewModel.ScanOrderAutoGetFlag = this.ucSwitchScanOrderAutoGetFlag.Init(true);
            viewModel.init = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            selectAll = !selectAll;
        }

        private void datagrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Before layout the height is 0; in that case pagesize keeps whatever value the view
            // model already holds.
            if (datagrid.ActualHeight != 0)
            {
                // The cast applies to the height before the division, so rows are taken as 60 px:
                // a height of 615.7 becomes 615, and 615 / 60 gives 10 rows.
                viewModel.pagesize = (int) datagrid.ActualHeight / 60;
            }
            viewModel.Init();

        }
    }
}
