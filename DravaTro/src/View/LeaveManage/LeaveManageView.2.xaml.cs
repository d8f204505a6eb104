/*
 * Hosts the leave-record screen. Init must be called with the owning window before the control
 * loads: it creates the view model, gives it the window and hooks Loaded, where the view model's
 * own Init then runs. The code-behind also numbers grid rows, toggles selection on every detail
 * row, and clears the two pairs of date pickers used as search filters.
 */
using DravaTro.ViewModel.LeaveManage;
using SeviceLayer;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.LeaveManage
{
    /// <summary>
    /// LeaveManageView.xaml 的交互逻辑
    /// </summary>
    public partial class LeaveManageView : BaseUserControl
    {
        private bool selectAll;

        public LeaveManageView()
        {
            InitializeComponent();
        }
        LeaveManageViewModel ViewModel;


        public void Init(Window window)
        {
            DataContext = ViewModel = new LeaveManageViewModel();
            ViewModel.OwnerWindow = window;

            Loaded += LeaveManageView_Loaded;

        }

        private void LeaveManageView_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Init();
        }

        private void dataGridProductList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so one is added and the first row's header reads 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void CheckBoxAll_Click(object sender, RoutedEventArgs e)
        {
            // The flag flips on every click and does not read the checkbox's IsChecked; the first
            // click selects every row, the second clears them all.
            selectAll = !selectAll;
            foreach (var item in ViewModel.LeaveDetailInfo.detailList.list)
            {
                item.IsSelected = selectAll;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region 搜索清除
        private void btnStartEnd_Click(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }

        private void btnGStartEnd_Click(object sender, RoutedEventArgs e)
        {
            gstarttime.Reset();
            gendtime.Reset();
        }


        #endregion

    }
}
