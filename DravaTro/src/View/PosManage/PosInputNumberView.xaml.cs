/*
 * General number-entry dialog. The view model takes the input type, an optional check delegate, a
 * title and a starting value, and receives OK-close, Close and refocus callbacks. The number
 * keyboard is bound to txtInput, which is focused on load.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosInputNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class PosInputNumberView : BaseWindow
    {
        public PosInputNumberViewModel vm;
        /// <summary>
        /// The optional arguments default to null and empty strings, which are passed to the view
        /// model as given.
        /// </summary>
        public PosInputNumberView(EnumPosInputNumberViewType type, DelegatePosInputNumberCheck checkHandler = null, string winTitle = "", string defaultValue = "")
        {
            InitializeComponent();
            this.DataContext = vm = new PosInputNumberViewModel(type, checkHandler, winTitle, defaultValue);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            // The view model can call X_Loaded through this callback to move focus back to
            // txtInput at any time.
            vm._focusAction = X_Loaded;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += CreateCardView_Loaded;
        }

        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            X_Loaded();
        }

        void X_Loaded()
        {
            txtInput.Focus();
        }
    }
}
