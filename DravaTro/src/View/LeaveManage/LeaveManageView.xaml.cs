/*
 * Drives the page that lists stored items and takes them out again. Init binds a new view model
 * with the owner window and a take-out print switch that starts off. Loading the data is deferred
 * until the page is loaded. The code-behind also numbers grid rows, toggles selection of every
 * detail item from the header checkbox, and clears the two pairs of date filters.
 */
using DravaTro.ViewModel.IndexManage;
using DravaTro.ViewModel.LeaveManage;
using Models.DtoModels;
using Models.DtoModels.Leave;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace DravaTro.View.LeaveManage
{
    /// <summary>
    /// LeavManageView.xaml 的交互逻辑
    /// </summary>
    public partial class LeaveManageView : BaseUserControl
    {
        public LeaveManageView()
        {
            InitializeComponent();
        }
        LeaveManageViewModel leaveManageViewModel;
        /// <summary>
        /// Must be called before the page is shown, because the Loaded handler and the header
        /// checkbox both use leaveManageViewModel.
        /// </summary>
        public void Init(Window window)
        {
            this.DataContext = leaveManageViewModel = new LeaveManageViewModel();
            leaveManageViewModel.OwnerWindow = window;
            leaveManageViewModel.TakeOutPrintFlag=ucSwitchBoxTakeOutPrintFlag.Init(false);
            this.Loaded += LeaveManageView_Loaded;
        }
        private void LeaveManageView_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model's own Init runs only once the page is in the visual tree, after
            // DataContext and OwnerWindow are set.
            leaveManageViewModel.Init();
        }
        /// <summary>
        /// 设置选择茶台列表行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1 and the tenth shows 10.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        /// <summary>
        /// This field holds the page's own select-all state and does not read the checkbox. The
        /// first click selects every item, the second clears them all, and so on.
        /// </summary>
        bool selectAll = false;
       
       
        /// <summary>
        /// 单机标题栏行全选行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            selectAll = !selectAll;
            // Only the items currently in detailList.list change. Items loaded after the click
            // keep their own IsSelected value.
            foreach (LeaveProduct product in leaveManageViewModel.LeaveDetailInfo.detailList.list)
            {
                product.IsSelected = selectAll;
            }
        }
       
        private void LeaveManageView_Loaded1(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Empties the starttime and endtime filter pickers so that the next query is not limited
        /// by them.
        /// </summary>
        private void clearFlow(object sender, RoutedEventArgs e)
        {
           starttime.Reset();
           endtime.Reset();
        }

        /// <summary>
        /// Does the same for the gstarttime and gendtime picker pair.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            gstarttime.Reset();
            gendtime.Reset();
        }

     
    }
}
