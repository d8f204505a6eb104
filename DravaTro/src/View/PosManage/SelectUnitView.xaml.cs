/*
 * Code-behind for a window that picks the serving unit of an ordered dish. It passes the dish to
 * the view model and hands over the window's OK-close and plain-close actions, which the view
 * model uses to end the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// SelectUnitView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectUnitView : BaseWindow
    {
        private SelectUnitViewModel _viewModel;
        public SelectUnitView(t_sale_detail_tmpDto saleDetailDto)
        {
            InitializeComponent();

            this.DataContext = _viewModel = new SelectUnitViewModel(saleDetailDto);

            // Both delegates close this window, so the view model needs no reference to it.
            _viewModel._OkcloseAction = new Action(this.BaseOkClose);
            _viewModel._closeAction = new Action(this.Close);
        }

        /// <summary>
        /// 向上滚动按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 向下滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {

        }

    }
}
