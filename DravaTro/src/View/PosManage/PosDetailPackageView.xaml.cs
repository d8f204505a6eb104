/*
 * Dialog for setting packaging on a sale line. The line seeds the view model, the on-screen number
 * keyboard is bound to txtInput, and on load the text box is focused and its contents selected.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosDetailPackageView.xaml 的交互逻辑
    /// </summary>
    public partial class PosDetailPackageView : BaseWindow
    {
        PosDetailPackageViewModel vm;
        public PosDetailPackageView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDetailPackageViewModel(detailDto);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += CreateCardView_Loaded;
        }

        /// <summary>
        /// SelectAll after Focus highlights the whole current value, so new input can overwrite it.
        /// </summary>
        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
            txtInput.SelectAll();
        }
    }
}
