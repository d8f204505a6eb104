/*
 * Opens the dialog for adding a reason: the option number and the reason record go straight to the
 * view model, which is bound as the data context and given the window's close delegates.
 */
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.ParamSetManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using Models.DtoModels;

namespace DravaTro.View.ParamSetManage
{
    /// <summary>
    /// SetAddReasonView.xaml 的交互逻辑
    /// </summary>
    public partial class SetAddReasonView : BaseWindow
    {
        private SetAddReasonViewModel viewModel;
        /// <summary>
        /// 新增原因
        /// 1、 新增退款原因
        /// 2、 新增整单折扣原因
        /// 3、 新增赠送单品原因
        /// 4、 新增会员赠送原因
        /// </summary>
        public SetAddReasonView(int option,t_bi_reason_infoDto reasoninfo)
        {
            InitializeComponent();
            // option and reasoninfo are passed as given; no range check on option happens in this
            // window.
            DataContext = viewModel = new SetAddReasonViewModel(option,reasoninfo);
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }
    }
}
