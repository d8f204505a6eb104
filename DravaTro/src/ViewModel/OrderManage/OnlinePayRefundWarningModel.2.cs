/*
 * Backs a confirmation prompt shown before an online payment refund. The constructor draws a
 * random four-digit code and stores the payment method name. The view binds the user's typed code
 * to inputRadomText, and OKCommand compares it with the generated code before invoking
 * _OkcloseAction. Each property setter raises change notification so bound controls refresh.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.DtoModels.Query;
using PreScripting;
using Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.OrderManage
{
    public class OnlinePayRefundWarningModel:BaseViewModel
    {
        public OnlinePayRefundWarningModel(string payname)
        {
            // Random.Next excludes its upper bound, so the code always falls in 1000 to 9999 and
            // is exactly four digits; for example 4821 becomes the text "4821".
            int keyNum = new Random().Next(1000,10000);
            radomText=keyNum.ToString();
            paywayName = payname;
        }
        private string _paywayName="";
        public string paywayName
        {
            get
            {
                return this._paywayName;
            }
            set
            {
                this._paywayName = value;
                RaisePropertyChanged("paywayName");
            }

        }

        private string _radomText="";
        public string radomText
        {
            get
            {
                return this._radomText;
            }
            set
            {
                this._radomText = value;
                RaisePropertyChanged("radomText");
            }
        }

        private string _inputRadomText="";
        public string inputRadomText
        {
            get
            {
                return this._inputRadomText;
            }
            set
            {
                this._inputRadomText = value;
                RaisePropertyChanged("inputRadomText");
            }
        }

        private bool _showNumKeyboard;
        public bool ShowNumKeyboard
        {
            get { return _showNumKeyboard; }
            set { _showNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); }
        }

        public ICommand OKCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }

        }

        private void OkCommandExecute()
        {
            // Empty or whitespace-only input shows an information message and leaves the prompt
            // open without any comparison.
            if(string.IsNullOrWhiteSpace(inputRadomText))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请输入安全检验码", MessageWindow.Type.Information);
                return;
            }
             // The comparison is exact ordinal string equality, so spaces around an otherwise
             // correct number count as a mismatch. A wrong entry is cleared so the user retypes it
             // from scratch.
             if(!inputRadomText.Equals(radomText))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("安全检验码有误", MessageWindow.Type.Information);
                inputRadomText = "";
                return;
            }
            // Reached only when the typed text equals the generated code.
            _OkcloseAction();
        }
    }
}
