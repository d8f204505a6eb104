/*
 * Dialog for editing a bill note. The current remark text seeds the view model, which gets the
 * base OK-close and plain Close callbacks. The view model is held in a public field, so the opener
 * can reach it after the dialog ends.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosBillRemarkView.xaml 的交互逻辑
    /// </summary>
    public partial class PosBillRemarkView : BaseWindow
    {
        public PosBillRemarkViewModel vm;
        public PosBillRemarkView(string remark)
        {
            InitializeComponent();
            this.DataContext = vm = new PosBillRemarkViewModel(remark);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }
    }
}
