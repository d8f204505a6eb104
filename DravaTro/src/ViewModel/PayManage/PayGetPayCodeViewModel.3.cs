/*
 * Holds a payment amount given at construction and a code typed by the user, raising change
 * notifications on each set so bound views refresh; the OK command closes the dialog through the
 * base class's BaseOKClose.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace DravaTro.ViewModel.PayManage
{
    public class PayGetPayCodeViewModel : BaseViewModel
    {
        private decimal payAmt;

        private string inputCode;

        public string InputCode
        {
            get
            {
                return inputCode;
            }
            set
            {
                inputCode = value;
                // The name string must match the property exactly, or bindings will not see the
                // update.
                RaisePropertyChanged("InputCode");
            }
        }

        public decimal PayAmt
        {
            get
            {
                return payAmt;
            }
            set
            {
                payAmt = value;
                RaisePropertyChanged("PayAmt");
            }
        }

        public ICommand OkCommnad
        {
            get
            {
                // Each read builds a new RelayCommand with no can-execute check, so the command is
                // always enabled.
                return new RelayCommand(FrmClose);
            }
        }

        public PayGetPayCodeViewModel(decimal payamt)
        {
            this.PayAmt = payamt;
        }

        private void FrmClose()
        {
            BaseOKClose();
        }
    }
}
