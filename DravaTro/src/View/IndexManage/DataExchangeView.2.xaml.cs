/*
 * Window for the data-exchange screen. All behaviour is in DataExchangeViewModel, which gets the
 * window as owner and two ways to close it, BaseOkClose and the plain Close.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// DataExchangeView.xaml 的交互逻辑
    /// </summary>
    public partial class DataExchangeView : BaseWindow
    {
        DataExchangeViewModel ViewModel;

        public DataExchangeView()
        {
            InitializeComponent();
            DataContext = ViewModel = new DataExchangeViewModel();
            ViewModel._closeAction = Close;
            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel.OwnerWindow = this;
        }
    }
}
