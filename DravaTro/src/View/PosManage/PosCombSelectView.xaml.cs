/*
 * Lets the user pick combo items for a sale line. The view model gets the line and, optionally,
 * the items already chosen, plus both close callbacks. Two buttons page the group list up or down
 * by one viewport height through the ScrollViewer inside the list box.
 */
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;
using Models.DeviceModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosCombSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class PosCombSelectView : BaseWindow
    {
        PosCombSelectViewModel vm;
        /// <summary>
        /// When no earlier choice exists, selectedCombDetilDtos defaults to null and is passed to
        /// the view model as it is.
        /// </summary>
        public PosCombSelectView(t_sale_detail_tmpDto detailDto, List<t_sale_detail_tmpDto> selectedCombDetilDtos = null)
        {
            InitializeComponent();

            this.DataContext = vm = new PosCombSelectViewModel(detailDto, selectedCombDetilDtos);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        // 滚动上翻一页
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Walks the visual tree to find the ScrollViewer in listboxGroup's template, then
            // reads the offsets fresh on each click. For example, offset 300 with viewport 200
            // scrolls to 100, and a target below zero stops at the top.
            var scrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(listboxGroup);
            double tmpVerticalOffset = scrollViewer.VerticalOffset;
            double ViewportHeight = scrollViewer.ViewportHeight;
            // 调用ScrollViewer控件的ScrollToVerticalOffset方法进行滚动
            scrollViewer.ScrollToVerticalOffset(tmpVerticalOffset - ViewportHeight);
        }
        // 下滚动一页
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // Pages forward the same way: offset 100 with viewport 200 scrolls to 300, and a
            // target past the end stops at the scrollable height.
            var scrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(listboxGroup);
            double tmpVerticalOffset = scrollViewer.VerticalOffset;
            double ViewportHeight = scrollViewer.ViewportHeight;
            // 调用ScrollViewer控件的ScrollToVerticalOffset方法进行滚动
            scrollViewer.ScrollToVerticalOffset(tmpVerticalOffset + ViewportHeight);
        }
    }
}
