/*
 * Lets the user pick a merchant from the given list: the view model receives the list, this window
 * as owner and two close actions, and choosing an item closes the window.
 */
using DravaTro.ViewModel;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DravaTro.View
{
    /// <summary>
    /// LoginSelectMerchantView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginSelectMerchantView : BaseWindow
    {
        public LoginSelectMerchantView(List<MerchantDto> merchantDtos)
        {
            InitializeComponent();
            this.DataContext = new LoginSelectMerchantViewModel(merchantDtos);
            (this.DataContext as LoginSelectMerchantViewModel).OwnerWindow = this;
            (this.DataContext as LoginSelectMerchantViewModel)._closeAction = new System.Action(this.Close);
            (this.DataContext as LoginSelectMerchantViewModel)._OkcloseAction = new System.Action(base.BaseOkClose);
        }

        /// <summary>
        /// Any selection change ends the dialog with DialogResult true, which only works when the
        /// window was opened with ShowDialog.
        /// </summary>
        private void lstBxMerchant_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
