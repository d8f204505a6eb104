/*
 * Opens a networking notice whose view model closes it either through the base window's
 * confirm-close or a plain Close.
 */
using StyleCommon.BaseControls;

namespace DravaTro.View
{
    public partial class NetworkingTipsView : BaseWindow
    {
        private ViewModel.NetworkingTipsViewModel _vm;

        public NetworkingTipsView()
        {
            InitializeComponent();

            DataContext = _vm = new ViewModel.NetworkingTipsViewModel();
            
            _vm._OkcloseAction = base.BaseOkClose;
            _vm._closeAction = Close;

        }
    }
}
