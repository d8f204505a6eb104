/*
 * Sets the amount due once at construction, fills InputCode through binding, and ends the dialog
 * through the OK command.
 */
using dgMGfSjYInIBf1KmNbrC;

namespace DravaTro.ViewModel.PayManage
{
    public class PayGetPayCodeViewModel : BaseViewModel
    {
        private string _inputcode;

        private decimal _payamt;

        /// <summary>
        /// Every assignment notifies bindings, even when the value is unchanged.
        /// </summary>
        public string InputCode { get { return _inputcode; } set { _inputcode = value; RaisePropertyChanged(agLD2ujYUlB9w4celrF8.YTPjYNjJvem(1323819832 ^ 1323785208)); } }

        public decimal PayAmt { get { return _payamt; } set { _payamt = value; RaisePropertyChanged(agLD2ujYUlB9w4celrF8.YTPjYNjJvem(326011159 ^ 325988801)); } }

        /// <summary>
        /// Each read builds a fresh command whose only action is BaseOKClose.
        /// </summary>
        public System.Windows.Input.ICommand OkCommnad => new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                                                           {
                                                               BaseOKClose();
                                                           }, false);
        public PayGetPayCodeViewModel(decimal payamt)
        {
            PayAmt = payamt;
        }
    }
}
