/*
 * Dialog for extra operations, with no code-behind logic. Its view model closes it through
 * BaseOkClose to confirm or through Close to cancel.
 */
using StyleCommon.BaseControls;
using System.Windows.Controls;
using DravaTro.ViewModel.PosManage;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosOperateMoreView.xaml
    /// </summary>
    public partial class PosOperateMoreView : BaseWindow
    {
        private PosOperateMoreViewModel _vm;

        public PosOperateMoreView()
        {
            InitializeComponent();
            this.DataContext = this._vm = new PosOperateMoreViewModel();
            this._vm._OkcloseAction = this.BaseOkClose;
            this._vm._closeAction = this.Close;
        }
    }
}
