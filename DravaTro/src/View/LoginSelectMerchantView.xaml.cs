/*
 * Merchant picker. The view model wraps the given merchant list and receives the window and both
 * close actions.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DravaTro.ViewModel;
using StyleCommon.BaseControls;

namespace DravaTro.View
{
    /// <summary>
    /// LoginSelectMerchantView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginSelectMerchantView : BaseWindow
    {
        LoginSelectMerchantViewModel selectMerchantViewModel;

        public LoginSelectMerchantView(List<Models.DtoModels.MerchantDto> merchantDtos)
        {
            InitializeComponent();
            this.DataContext = selectMerchantViewModel = new LoginSelectMerchantViewModel(merchantDtos);

            selectMerchantViewModel.OwnerWindow = this;

            selectMerchantViewModel._closeAction = this.Close;

            selectMerchantViewModel._OkcloseAction = BaseOkClose;
        }

        /// <summary>
        /// Any selection change, by tap or by code, at once sets DialogResult true and closes the
        /// window. The first pick is therefore final, and the view model must hold the chosen
        /// merchant by then.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
