/*
 * Hosts the product category discount window; besides binding its view model, it lets a single
 * checkbox toggle the selection of every category in the view model's TypeList.
 */
using Models.DtoModels;
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.ParamSetManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.ParamSetManage
{
    /// <summary>
    /// ProductTypeDiscountView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductTypeDiscountView : BaseWindow
    {
        private ProductTypeDiscountViewModel viewModel;
        /// <summary>
        /// Holds the last select-all state this window applied; it starts false and flips on each
        /// checkbox click.
        /// </summary>
        private bool selectAll = false;
        /// <summary>
        /// 商品类别折扣
        /// </summary>
        public ProductTypeDiscountView()
        {
            InitializeComponent();
            DataContext = viewModel = new ProductTypeDiscountViewModel();
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The flag is flipped rather than read from the checkbox, so the first click selects
            // every item, the second clears them all, and so on.
            selectAll = !selectAll;
            foreach (t_bi_typeDto item in viewModel.TypeList)
            {
                item.IsSelected = selectAll;
            }
        }
    }
}
