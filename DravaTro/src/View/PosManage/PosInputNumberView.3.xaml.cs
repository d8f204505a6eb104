/*
 * Window whose view model takes a view type and an optional check delegate. The view model can
 * close the window through two delegates and refocus the input box through a third. The box is
 * linked to the keyboard control and focused once loaded.
 */
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosInputNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class PosInputNumberView : BaseWindow
    {
        public PosInputNumberViewModel vm;

        /// <summary>
        /// checkHandler may be null; it is passed to the view model unchanged.
        /// </summary>
        public PosInputNumberView(EnumPosInputNumberViewType type, DelegatePosInputNumberCheck checkHandler = null)
        {
            InitializeComponent();
            this.DataContext = vm = new PosInputNumberViewModel(type, checkHandler);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            vm._focusAction = FocusTxt;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += PosDiscountView_Loaded;
        }

        private void PosDiscountView_Loaded(object sender, RoutedEventArgs e)
        {
            FocusTxt();
        }

        void FocusTxt()
        {
            this.txtInput.Focus();
        }
    }
}
