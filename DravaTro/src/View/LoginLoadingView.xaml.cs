/*
 * Login progress window. It creates a LoginLoadingViewModel with true and the given increment,
 * then hands it the plain close, the success close and the window itself, so the view model can
 * end the window either way and refer to it as its owner.
 */
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using DravaTro.ViewModel;
using StyleCommon.BaseControls;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;

namespace DravaTro.View
{
    /// <summary>
    /// LoginLoadingView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginLoadingView : BaseWindow
    {
        LoginLoadingViewModel loadingViewModel;

        public LoginLoadingView(int increment)
        {
            InitializeComponent();
            this.DataContext = loadingViewModel = new LoginLoadingViewModel(true, increment);
            loadingViewModel._closeAction = this.Close;

            loadingViewModel._OkcloseAction = BaseOkClose;

            loadingViewModel.OwnerWindow = this;

        }
    }
}
