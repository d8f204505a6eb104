/*
 * Opens the data exchange dialog. It binds a new view model, hands over the confirm-close and
 * plain-close actions, and passes this window as OwnerWindow for the view model's own dialogs.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using System;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// DataExchangeView.xaml 的交互逻辑
    /// </summary>
    public partial class DataExchangeView : BaseWindow
    {
        DataExchangeViewModel DataExchangeVM;
        public DataExchangeView()
        {
            InitializeComponent();
            this.DataContext = DataExchangeVM = new DataExchangeViewModel();
            DataExchangeVM._closeAction = new Action(Close);
            DataExchangeVM._OkcloseAction = new Action(BaseOkClose);
            DataExchangeVM.OwnerWindow = this;
        }
    }
}
