/*
 * Dialog window for entering a price: the constructor builds the view model with the price format
 * check, its message, the product description and the optional check and query delegates, then
 * gives it two close actions and focuses the input box once shown.
 */
namespace DravaTro.View
{
    using DravaTro.ViewModel;
    using StyleCommon.CommControls;
    using StyleCommon.BaseControls;
    using System.Windows;
    using System.Windows.Controls;
    using System;
    using DravaTro.StringConst;

    public partial class InputDataValueView : BaseWindow
    {
        private const int PriceInputType = 1;

        private InputDataValueViewModel viewModel;

        public InputDataValueView(int InputType, DelegateInputDataValueCheck checkdata = null, string productDesc="", DelegateInputDataValuQuery querydata=null)
        {
            InitializeComponent();
            // Only PriceInputType (1) creates a view model.
            if (InputType == PriceInputType)
                this.DataContext = viewModel = new InputDataValueViewModel(
                    InputDataValueViewModel.PriceFormatCheck,
                    InputDataValueViewModel.PriceFormatCheckMsg,
                    productDesc,
                    checkdata,
                    querydata,
                    ""
                    );
           
            // The view model closes the window through these actions, the OK path going through
            // BaseWindow.BaseOkClose.
            viewModel._OkcloseAction = new System.Action(base.BaseOkClose);
            viewModel._closeAction = new System.Action(this.Close);

            keyboard.RegisterTextBox(txtInput);

            // Focus waits for Loaded because the text box cannot take focus before the window is
            // shown.
            Loaded += (a, c) => { txtInput.Focus(); };
        }
    }
}
