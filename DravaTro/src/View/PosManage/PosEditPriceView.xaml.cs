/*
 * Dialog for changing a sale line's price. The line seeds the view model, which gets the OK-close
 * and Close callbacks, and the number keyboard writes into txtInput.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosEditPriceView.xaml 的交互逻辑
    /// </summary>
    public partial class PosEditPriceView : BaseWindow
    {
        PosEditPriceViewModel vm;
        public PosEditPriceView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosEditPriceViewModel(detailDto);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += CreateCardView_Loaded;
        }

        /// <summary>
        /// Focus waits for Loaded so keypad and physical input go to txtInput at once; unlike the
        /// quantity dialog, the value is not preselected.
        /// </summary>
        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
    }
}
