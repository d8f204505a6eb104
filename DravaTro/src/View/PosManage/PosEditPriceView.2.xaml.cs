/*
 * Window that builds its view model from a sale detail line and gives it two delegates for closing
 * the window. It links the keyboard control to the input box and focuses that box once loaded.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosEditPriceView.xaml 的交互逻辑
    /// </summary>
    public partial class PosEditPriceView : BaseWindow
    {
        private PosEditPriceViewModel vm;

        public PosEditPriceView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosEditPriceViewModel(detailDto);
            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += PosEditPriceView_Loaded;
        }

        private void PosEditPriceView_Loaded(object sender, RoutedEventArgs e)
        {
            // The box can only take focus after the window has loaded.
            this.txtInput.Focus();
        }
    }
}
