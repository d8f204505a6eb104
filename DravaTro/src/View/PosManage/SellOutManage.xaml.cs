/*
 * Navigation page with a product list and an input box that filters it. Init must be called before
 * any key event, because it creates the view model that the input handlers use. Init passes GoBack
 * so the view model can leave the page, and it passes a callback that shows the last page of the
 * product list. Releasing any key other than Up or Down refreshes the product list, and Enter
 * refreshes it once more and is marked handled.
 */
using DravaTro.ViewModel.PosManage;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for SellOutManage.xaml
    /// </summary>
    public partial class SellOutManageView
    {
        private SellOutManageViewModel _viewModel;

        public SellOutManageView()
        {
            InitializeComponent();
        }

        #region 页面事件

        /// <summary>
        /// 明细列表显示最后一页
        /// </summary>
        private void UCOpenTable_LoadMoreLngProduct()
        {
            this.ucTableProducts.ShowLastPage();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ownerWindow"></param>
        public void Init(Window ownerWindow)
        {
            // GoBack is handed in as a method group, so the view model can trigger backward
            // navigation without a reference to the page.
            this.DataContext = _viewModel = new SellOutManageViewModel(GoBack, null);
            _viewModel.OwnerWindow = ownerWindow;

            _viewModel._actDetailShowLastPage = UCOpenTable_LoadMoreLngProduct;
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void GoBack()
        {
            // GetNavigationService looks up the navigation service of whichever navigation host
            // contains this page.
            NavigationService.GetNavigationService(this).GoBack();
        }
        #endregion

        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Up and Down do nothing here; every other released key re-runs the product query with
            // the current input.
            switch (e.Key)
            {
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    //默认 or 模糊查询
                    _viewModel.RefreshProductList();
                    break;
            }
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var code = _viewModel.InputCode.Trim();
                // Marking Enter handled stops it from being processed further after this handler.
                e.Handled = true;

                //刷新一次权限菜色
                _viewModel.RefreshProductList();
            }
        }
    }
}
