/*
 * Window for correcting a sale line that product recognition got wrong. The view model is built
 * from the temporary sale-detail record. An on-screen keyboard types into the search box. Each
 * keyboard press, and each released key in the box except Up and Down, makes the view model
 * refresh the product list. The keyboard's close button hides its popup.
 */
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.KeyBoard;
using DravaTro.ViewModel.PosManage;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// AIPosCorrectView.xaml 的交互逻辑
    /// </summary>
    public partial class AIPosCorrectView : BaseWindow
    {
        public AIPosCorrectViewModel vm;

        public AIPosCorrectView(t_sale_detail_tmpDto saleDetailTmpDto)
        {
            InitializeComponent();
            DataContext = vm = new AIPosCorrectViewModel(saleDetailTmpDto);
            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            // Ties the on-screen keyboard to the search box so that its keys type there.
            keyboardStudy.RegisterTextBox(txtStudyInput);
            keyboardStudy.ButtonClick += KeyboardButtonClick;
            keyboardStudy.CloseButtonClick += Keyboard_CloseButtonClick;
            Loaded += AIPosCorrectView_Loaded;
        }

        private void AIPosCorrectView_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set once the window has loaded, because the box cannot take keyboard focus
            // before it is shown.
            txtStudyInput.Focus();
        }

        private void Keyboard_CloseButtonClick()
        {
            vm.ShowAIStudyKbPopup = false;
        }

        public void KeyboardButtonClick()
        {
            vm.RefreshProductList();
        }

        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Up and Down leave the list as it is; any other released key, such as a letter or
                // Backspace, refreshes it.
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    vm.RefreshProductList();
                    break;
            }
        }
    }
}
