/*
 * Dialog for choosing a cancellation reason for a delivery order. The typeid passed in goes to the
 * view model, and the view model ends the dialog through one of two hooks: BaseOkClose for
 * confirming or Close for cancelling.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.DtoModels;
using DravaTro.ViewModel.TakeoutOrderManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.TakeoutOrderManage
{
    /// <summary>
    /// 退单原因界面
    /// </summary>
    public partial class TakeoutOrderReasonView : BaseWindow
    {
        TakeoutOrderReasonViewModel viewmodel;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="typeid"></param>
        public TakeoutOrderReasonView(string typeid)
        {
            InitializeComponent();
            this.DataContext = viewmodel = new TakeoutOrderReasonViewModel(typeid);
            viewmodel._OkcloseAction = this.BaseOkClose;
            viewmodel._closeAction = this.Close;
        }

    }
}
