/*
 * Opens a dialog for a single sale line. The line seeds the view model, which receives the base
 * OK-close and plain Close callbacks so it can end the dialog; this window registers no keypad and
 * sets no focus.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosDetailPersentView.xaml 的交互逻辑
    /// </summary>
    public partial class PosDetailPersentView : BaseWindow
    {
        PosDetailPersentViewModel vm;
        public PosDetailPersentView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDetailPersentViewModel(detailDto);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }
    }
}
