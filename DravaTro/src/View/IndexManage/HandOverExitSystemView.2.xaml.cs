/*
 * Shift-handover exit window. ExitSystemViewModel is built from the given EnumExitSystemType and
 * handed BaseOkClose and Close, the same code-behind wiring as ExitSystemView.
 */
using StyleCommon.BaseControls;
using DravaTro.ViewModel.IndexManage;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// HandOverExitSystemView.xaml 的交互逻辑
    /// </summary>
    public partial class HandOverExitSystemView : BaseWindow
    {
        ExitSystemViewModel ViewModel;
        public HandOverExitSystemView(EnumExitSystemType type)
        {
            InitializeComponent();
            DataContext = ViewModel = new ExitSystemViewModel(type);
            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel._closeAction = Close;
        }
    }
}
