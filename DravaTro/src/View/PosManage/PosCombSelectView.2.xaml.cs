/*
 * Window that builds its view model from a sale detail line, optionally preset with detail lines
 * already selected, and lets the view model close it through two delegates. Two buttons page the
 * group list by finding the ScrollViewer inside the list box and moving its offset by one viewport
 * height.
 */
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosCombSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class PosCombSelectView : BaseWindow
    {
        private PosCombSelectViewModel vm;

        public PosCombSelectView(t_sale_detail_tmpDto detailDto, List<t_sale_detail_tmpDto> selectedCombDetilDtos = null)
        {
            InitializeComponent();
            this.DataContext = vm = new PosCombSelectViewModel(detailDto, selectedCombDetilDtos);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
        }
        /// <summary>
        /// Pages up one screenful: an offset of 500 with a viewport of 200 becomes 300.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var view = VisualUIHelper.FindVisualChild<ScrollViewer>(listboxGroup);
            var position = view.VerticalOffset;
            var height = view.ViewportHeight;
            view.ScrollToVerticalOffset(position - height);
        }

        /// <summary>
        /// Pages down the same way: an offset of 300 with a viewport of 200 becomes 500.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var view = VisualUIHelper.FindVisualChild<ScrollViewer>(listboxGroup);
            var position = view.VerticalOffset;
            var height = view.ViewportHeight;
            view.ScrollToVerticalOffset(position + height);
        }
    }
}
