/*
 * Code-behind for the cooking-method picker of one ordered dish: it builds the view model from the
 * dish and an edit flag, and pages the lists by hand. The switch box's starting state picks the
 * mode. When GroupNaviFlag is true the buttons page the single list lbCookDetailNew by one
 * viewport height. Otherwise they page the outer group list, first paging inside the top group's
 * own list when that group has more than one page. scrollCount tracks how far down that inner list
 * is and is reset when paging moves on to the outer list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosUnitCookView.xaml 的交互逻辑
    /// </summary>
    public partial class PosUnitCookView : BaseWindow
    {
        
        private PosUnitCookViewModel _viewModel;

        /// <summary>
        /// Pages scrolled within the current group's inner list by the down button; only
        /// btnDown_Click changes it.
        /// </summary>
        int scrollCount = 0;

        public PosUnitCookView(t_sale_detail_tmpDto saleDetailDto,int editFlag)
        {
            InitializeComponent();

            this.DataContext = _viewModel = new PosUnitCookViewModel(saleDetailDto, editFlag);

            _viewModel._OkcloseAction = new Action(this.BaseOkClose);
            _viewModel._closeAction = new Action(this.Close);

            // The value returned by the switch box decides which list the scroll buttons move.
            _viewModel.GroupNaviFlag = ucSwitchBox.Init(false);
        }

        /// <summary>
        /// 向上滚动按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {

            if (_viewModel.GroupNaviFlag)
            {
                ScrollViewer detailScrollViewer = null;
                detailScrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(lbCookDetailNew);
                // The int cast drops any fraction before a full viewport height is subtracted; a
                // negative target leaves the list at its top.
                var detailOffset = (int)detailScrollViewer.VerticalOffset;
                var detailViewportHeight = detailScrollViewer.ViewportHeight;//由自定义控件来决定的
                detailScrollViewer.ScrollToVerticalOffset(detailOffset - detailViewportHeight);
                return;
            }
            ScrollViewer scrollViewer = null;
            scrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(listboxCookGroup);//通过view层的List可视化树找到ScrollViewer
            // The outer offset is taken as the index of the top group, as with item-based
            // scrolling: offset 3 picks the fourth group's container.
            int indey = (int)scrollViewer.VerticalOffset;
            bool innerListScrolled = false;
            ListBox listBoxs = VisualUIHelper.FindVisualChild<ListBox>((ListBoxItem)listboxCookGroup.ItemContainerGenerator.ContainerFromIndex(indey));//通过view层的List可视化树找到ListBox

            t_cook_groupDto cookGroup = (t_cook_groupDto)listBoxs.DataContext;
            if (cookGroup.ListBoxPageCount > 1)//判断当前list是否存在滚动
            {
                ScrollViewer innerScrollViewer = null;

                innerScrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(listBoxs);

                var innerOffset = innerScrollViewer.VerticalOffset;
                // At offset 0 the inner list is already at its top, so the press falls through to
                // the outer list.
                if (innerOffset != 0)
                {
                    var innerViewportHeight = innerScrollViewer.ViewportHeight;//由自定义控件来决定的
                    innerScrollViewer.ScrollToVerticalOffset(innerOffset - innerViewportHeight);
                    innerListScrolled = true;
                }
            }


            if (!innerListScrolled)
            {
                var viewPortHeight = scrollViewer.ViewportHeight;//由自定义控件来决定的
                // Moves the outer list up one viewport, e.g. offset 5 with viewport height 3 goes
                // to 2.
                scrollViewer.ScrollToVerticalOffset(indey - viewPortHeight);
            }

        }
        /// <summary>
        /// 向下滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.GroupNaviFlag)
            {
                ScrollViewer detailScrollViewer = null;
                detailScrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(lbCookDetailNew);
                var detailOffset = (int)detailScrollViewer.VerticalOffset;
                var detailViewportHeight = detailScrollViewer.ViewportHeight;//由自定义控件来决定的
                detailScrollViewer.ScrollToVerticalOffset(detailOffset + detailViewportHeight);
                return;
            }

            ScrollViewer scrollViewer = null;
            scrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(listboxCookGroup);//通过view层的List可视化树找到ScrollViewer
            int indey = (int)scrollViewer.VerticalOffset;
            bool innerListScrolled = false;
            ListBox listBoxs = VisualUIHelper.FindVisualChild<ListBox>((ListBoxItem)listboxCookGroup.ItemContainerGenerator.ContainerFromIndex(indey));//通过view层的List可视化树找到ListBox

            t_cook_groupDto cookGroup = (t_cook_groupDto)listBoxs.DataContext;
            if (cookGroup.ListBoxPageCount > 1)//判断当前list是否存在滚动
            {
                ScrollViewer innerScrollViewer = null;

                innerScrollViewer = VisualUIHelper.FindVisualChild<ScrollViewer>(listBoxs);

                scrollCount = (int)Math.Ceiling(innerScrollViewer.VerticalOffset / innerScrollViewer.ViewportHeight) + 1;

                // With ListBoxPageCount 3, the first two presses scroll to 1× and 2× the viewport
                // height. The third makes scrollCount 3, which is not below 3, so the outer list
                // moves instead.
                if (scrollCount < cookGroup.ListBoxPageCount)
                {
                    innerScrollViewer.ScrollToVerticalOffset(scrollCount * innerScrollViewer.ViewportHeight);
                    innerListScrolled = true;
                }
            }


            if (!innerListScrolled)
            {
                // Reset so the next group's inner list starts paging from its first page.
                scrollCount = 0;
                var viewPortHeight = (int)scrollViewer.ViewportHeight;//由自定义控件来决定的
                // E.g. top index 2 plus viewport height 3 scrolls to 5.
                scrollViewer.ScrollToVerticalOffset(indey + viewPortHeight);
            }

        }
    }
}
