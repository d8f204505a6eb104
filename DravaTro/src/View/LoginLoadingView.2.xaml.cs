/*
 * Loading window shown during login; its view model is created with the given increment and
 * receives both close actions and this window as owner, so it can end the window itself.
 */
using StyleCommon.BaseControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View
{
    using DravaTro.ViewModel;

    /// <summary>
    /// LoginLoadingView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginLoadingView : BaseWindow
    {
        private LoginLoadingViewModel viewModel;

        public LoginLoadingView(int increment)
        {
            InitializeComponent();
            this.DataContext = viewModel = new LoginLoadingViewModel(true, increment);
            viewModel._closeAction = new System.Action(this.Close);
            viewModel._OkcloseAction = new System.Action(base.BaseOkClose);
            viewModel.OwnerWindow = this;
        }
    }
}
