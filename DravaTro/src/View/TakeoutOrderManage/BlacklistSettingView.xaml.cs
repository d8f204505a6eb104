/*
 * Blacklist settings page that runs inside a navigation host. Init creates the view model and
 * passes it GoBack, so the view model can return to the previous page. The Loaded handler then
 * asks the view model to load its data, so Init must run before the control loads. Grid rows are
 * numbered from 1.
 */
using DravaTro.View;
using DravaTro.ViewModel;
using DravaTro.ViewModel.TakeoutOrderManage;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;

namespace DravaTro.View.TakeoutOrderManage
{
    /// <summary>
    /// 黑名单设置
    /// </summary>
    public partial class BlacklistSettingView : StyleCommon.BaseControls.BaseUserControl
    {
        BlacklistSettingViewModel viewModel;
        /// <summary>
        /// 构造函数
        /// </summary>
        public BlacklistSettingView()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// 初始化函数
        /// </summary>
        /// <param name="ownerWindow">拥有人Window</param>
        public void Init(System.Windows.Window ownerWindow)
        {
            this.DataContext = viewModel = new BlacklistSettingViewModel(new Action(this.GoBack));
            viewModel.OwnerWindow = ownerWindow;
        }
        public void GoBack()
        {
            // GetNavigationService returns null when the control is not inside a Frame or
            // NavigationWindow, so this works only when the page was navigated to.
            NavigationService nav = NavigationService.GetNavigationService(this);
           nav.GoBack();
        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
          
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // viewModel is assigned only in Init; if Loaded fires first, this line throws.
            viewModel.Init();
        }

        private void datagrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets header 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
