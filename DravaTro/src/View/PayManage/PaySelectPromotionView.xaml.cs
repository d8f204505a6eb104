/*
 * Opens the promotion picker for a list of promotions, binds it to a view model and gives that
 * model close delegates. One checkbox sets or clears the selection of every promotion in the view
 * model's PromotionList.
 */
using System.Collections.ObjectModel;
using Models.DtoModels;
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.PayManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PaySelectPromotionView.xaml 的交互逻辑
    /// </summary>
    public partial class PaySelectPromotionView : BaseWindow
    {
        private PaySelectPromotionViewModel viewModel;
        /// <summary>
        /// 促销选择 
        /// </summary>
        public PaySelectPromotionView(ObservableCollection<promotionInfo> list)
        {
            InitializeComponent();
            DataContext = viewModel = new PaySelectPromotionViewModel(list);
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // A sender that isn't a CheckBox leaves the list untouched.
            if (chk != null)
            {
                foreach (promotionInfo item in viewModel.PromotionList)
                {
                    // Every item copies the checkbox's new state, so checking it selects all and
                    // unchecking it clears all. IsChecked.Value needs a checked or unchecked box,
                    // not an indeterminate one.
                    item.IsSelected = chk.IsChecked.Value;
                }
            }
        }
    }
}
