/*
 * Member top-up dialog: it wraps the member in MemberAddMoneyViewModel and wires the close
 * callbacks and a print switch that starts off. On load it focuses txtInput unless a default
 * top-up set is already selected.
 */
using DravaTro.ViewModel.MemberManage;

using Models.DtoModels;


using StyleCommon.BaseControls;

using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberAddMoneyView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberAddMoneyView : BaseWindow
    {
        private MemberAddMoneyViewModel viewModel;

        public MemberAddMoneyView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = viewModel = new MemberAddMoneyViewModel(member);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
            viewModel.PrintFlag = ucSwitchBox.Init(false);

            this.Loaded += MemberAddMoneyView_Loaded;
        }

        private void MemberAddMoneyView_Loaded(object sender, RoutedEventArgs e)
        {
            // When SelectVipDefaultAddMoneySet is non-null, txtInput is not given focus.
            if (viewModel.SelectVipDefaultAddMoneySet == null)
            {
                txtInput.Focus();
            }
        }
    }
}
