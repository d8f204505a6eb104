/*
 * Exit dialog whose behaviour depends on the EnumExitSystemType passed to ExitSystemViewModel. The
 * view only supplies the two close callbacks, BaseOkClose and plain Close.
 */
using StyleCommon.BaseControls;
using DravaTro.ViewModel.IndexManage;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// ExitSystemView.xaml 的交互逻辑
    /// </summary>
    public partial class ExitSystemView : BaseWindow
    {
        ExitSystemViewModel ViewModel;
        public ExitSystemView(EnumExitSystemType type)
        {
            InitializeComponent();
            DataContext = ViewModel = new ExitSystemViewModel(type);
            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel._closeAction = Close;
        }
    }
}
