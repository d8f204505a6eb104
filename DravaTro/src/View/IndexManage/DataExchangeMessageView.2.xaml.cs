/*
 * Non-fullscreen window for sync or update progress. The optional versioninfo goes straight to the
 * view model, which also gets the window as owner and two close callbacks: BaseOkClose and the
 * plain Close.
 */
using DravaTro.ViewModel.IndexManage;
using SeviceLayer;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// DataExchangeMessageView.xaml 的交互逻辑
    /// </summary>
    public partial class DataExchangeMessageView : BaseWindow
    {
        DataExchangeMessageViewModel ViewModel;

        public DataExchangeMessageView(Models.DtoModels.versioninfo updateVersion = null)
        {
            InitializeComponent();
            IFWinFull = false;
            DataContext = ViewModel = new DataExchangeMessageViewModel(updateVersion);
            ViewModel._closeAction = Close;
            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel.OwnerWindow = this;
        }
    }
}
