/*
 * Makes a random four-digit code for an online-payment refund and checks the cashier's typed copy
 * against it. The constructor creates the code and stores the payment name. The bound OK command
 * compares the input with the code and calls _OkcloseAction only when the two strings match
 * exactly.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;

namespace DravaTro.ViewModel.OrderManage
{
    public class OnlinePayRefundWarningModel : BaseViewModel
    {
        public string paywayName { get => _paywayName; set { _paywayName = value; RaisePropertyChanged("paywayName"); } }
        string _paywayName = "";

        public string radomText { get => _radomText; set { _radomText = value; RaisePropertyChanged("radomText"); } }
        string _radomText = "";

        public string inputRadomText { get => _inputRadomText; set { _inputRadomText = value; RaisePropertyChanged("inputRadomText"); } }
        string _inputRadomText = "";

        public bool ShowNumKeyboard { get => _showNumKeyboard; set { _showNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); } }
        bool _showNumKeyboard = false;
        

        public ICommand OKCommand { get { return new RelayCommand(OKHandle); } }

     
        public OnlinePayRefundWarningModel(string payname)
        {
            Random rand1 = new Random();
            // Next excludes its upper bound, so v1 runs from 1000 to 9999 and always has four
            // digits, for example 4827.
            int v1 = rand1.Next(1000, 10000);
            this.radomText = v1.ToString();
            this.paywayName = payname;
        }


        private void OKHandle()
        {
           
            // Empty or whitespace-only input stops here with a message, before any comparison is
            // made.
            if (string.IsNullOrWhiteSpace(this.inputRadomText))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("退订失败，请输入随机数", 3, "");
                return;
            }
            // The comparison is exact, so " 4827" fails against "4827". A mismatch clears the
            // input so the cashier retypes the whole code, while radomText keeps the same value.
            if (!this.inputRadomText.Equals(this.radomText))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("退订失败，随机数不匹配，请确认！", 3, "");
                this.inputRadomText = "";
                return;
            }
       
            _OkcloseAction.Invoke();


        }

    }
}
