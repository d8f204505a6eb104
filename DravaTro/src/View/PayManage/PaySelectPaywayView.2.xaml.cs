/*
 * Opens the payment method picker: the list of payment methods passed in goes to the view model,
 * and the model gets delegates to close the window through BaseOkClose or Close.
 */
using System.Collections.ObjectModel;
using Models.DtoModels;
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.PayManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PaySelectPaywayView.xaml 的交互逻辑
    /// </summary>
    public partial class PaySelectPaywayView : BaseWindow
    {
        private PaySelectPaywayViewModel viewModel;
        /// <summary>
        /// 选择支付方式
        /// </summary>
        public PaySelectPaywayView(ObservableCollection<t_bi_paywayDto> list)
        {
            InitializeComponent();
            DataContext = viewModel = new PaySelectPaywayViewModel(list);
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }
    }
}
