/*
 * Shows the user info window. A fresh UserInfoViewModel becomes the data context and gets
 * BaseOkClose and Close as its two close callbacks, so only the view model decides when the window
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// UserInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class UserInfoView : BaseWindow
    {
        UserInfoViewModel viewModel;
        public UserInfoView()
        {
            InitializeComponent();
            this.DataContext = viewModel = new UserInfoViewModel();
            viewModel._OkcloseAction = this.BaseOkClose;
            viewModel._closeAction = this.Close;
        }


    }
}
