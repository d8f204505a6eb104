/*
 * Holds the amount due and the payment code entered for it, and raises change notifications so a
 * bound view stays current. Its command closes the dialog as confirmed.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows.Input;

namespace DravaTro.ViewModel.PayManage
{
    public class PayGetPayCodeViewModel : BaseViewModel
    {
        string _inputcode;
        public string InputCode
        {
            get { return _inputcode; }
            set
            {
                _inputcode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        Decimal _payamt;
        public Decimal PayAmt
        {
            get { return _payamt; }
            set
            {
                _payamt = value;
                RaisePropertyChanged("PayAmt");
            }
        }
        public ICommand OkCommnad
        {
            // Each read of the property builds a new RelayCommand around NextExetute.
            get { return new RelayCommand(NextExetute); }
        }

        public PayGetPayCodeViewModel(Decimal payamt)
        {
            // Set through the property so that the notification fires.
            PayAmt = payamt;
        }

        private void NextExetute()
        {
            BaseOKClose();
        }
    }
}
