/*
 * Opens the data exchange message dialog, optionally for a given update version, and wires its
 * close actions. It also passes the window itself in as owner so the view model can parent its own
 * dialogs.
 */
using DravaTro.ViewModel.IndexManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// DataExchangeMessageView.xaml 的交互逻辑
    /// </summary>
    public partial class DataExchangeMessageView : BaseWindow
    {
        DataExchangeMessageViewModel DataExchangeMessageVM;
        public DataExchangeMessageView(versioninfo updateVersion = null)
        {
            InitializeComponent();
            // Set right after InitializeComponent and before the view model is created.
            IFWinFull = false;
            this.DataContext = DataExchangeMessageVM = new DataExchangeMessageViewModel(updateVersion);
            DataExchangeMessageVM._closeAction = new Action(Close);
            DataExchangeMessageVM._OkcloseAction = new Action(BaseOkClose);
            DataExchangeMessageVM.OwnerWindow = this;
        }
    }
}
