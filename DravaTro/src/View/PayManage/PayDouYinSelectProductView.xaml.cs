/*
 * Shows the products of a DouYinFavourableModel in a dialog whose view model, built from that
 * model, handles choosing and ending the dialog through the confirm and close actions set in the
 * constructor. The code-behind only pages the product list up and down.
 */
using DravaTro.ViewModel.PayManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PayDouYinSelectProductView.xaml 的交互逻辑
    /// </summary>
    public partial class PayDouYinSelectProductView : BaseWindow
    {
        private PayDouYinSelectProductViewModel _vm;
        public PayDouYinSelectProductView(DouYinFavourableModel model)
        {
            InitializeComponent();
            this.DataContext = _vm = new PayDouYinSelectProductViewModel(model);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);

        }
        //上
        void Top_Click(object sender, RoutedEventArgs e)
        {
            // Pages up by one viewport height, found through the ScrollViewer inside lbProduct:
            // with an offset of 300 and a viewport height of 200 the list moves to 100.
            ScrollViewer sv = DravaTro.ViewModelHelper.VisualUIHelper.FindVisualChild<ScrollViewer>(lbProduct);
            double verticalOffset = sv.VerticalOffset;
            double viewportHeight = sv.ViewportHeight;
            sv.ScrollToVerticalOffset(verticalOffset - viewportHeight);
        }
        //下
        void Bottom_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer sv = DravaTro.ViewModelHelper.VisualUIHelper.FindVisualChild<ScrollViewer>(lbProduct);
            double verticalOffset = sv.VerticalOffset;
            double viewportHeight = sv.ViewportHeight;
            // Pages down by one viewport height, the mirror of Top_Click: from 100 with a viewport
            // of 200 it moves to 300.
            sv.ScrollToVerticalOffset(verticalOffset + viewportHeight);
        }
    }
}
