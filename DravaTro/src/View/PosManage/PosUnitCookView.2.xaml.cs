/*
 * Code-behind for picking cooking options for a sale detail, with an edit flag passed through to
 * the view model. The two buttons page the cook group list by scrolling its inner ScrollViewer one
 * viewport height up or down.
 */
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosUnitCookView.xaml 的交互逻辑
    /// </summary>
    public partial class PosUnitCookView : BaseWindow
    {
        private PosUnitCookViewModel viewModel;

        public PosUnitCookView(t_sale_detail_tmpDto saleDetailDto,int editFlag)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new PosUnitCookViewModel(saleDetailDto, editFlag);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The ScrollViewer is found inside the list box's visual tree. With offset 450 and
            // viewport 300, the new offset is 150; a negative result is clamped to the top by
            // ScrollViewer.
            ScrollViewer scroll = VisualUIHelper.FindVisualChild<ScrollViewer>(this.listboxCookGroup);
            double offSet = scroll.VerticalOffset;
            double viewPort = scroll.ViewportHeight;
            scroll.ScrollToVerticalOffset(offSet -= viewPort); 
      
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // A forward step past the end is clamped to the scrollable extent, so repeated clicks
            // stop at the bottom.
            ScrollViewer scroll = VisualUIHelper.FindVisualChild<ScrollViewer>(this.listboxCookGroup);
            double offSet = scroll.VerticalOffset;
            double viewPort = scroll.ViewportHeight;
            scroll.ScrollToVerticalOffset(offSet += viewPort);
      
        }
    }
}
