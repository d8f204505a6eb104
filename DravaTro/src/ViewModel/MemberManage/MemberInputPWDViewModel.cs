/*
 * Checks a password typed by the user against the one passed to the constructor. Tips gives inline
 * feedback for an empty or wrong entry. OK closes the dialog through BaseOKClose only on a match,
 * and Cancel closes through BaseClose.
 */
using DravaTro.View.MemberManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using System;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;


namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 校验密码页面视图模型
    /// </summary>
    public class MemberInputPWDViewModel : BaseViewModel
    {

        private string mInputPWD;

        public string InputPWD
        {
            get { return mInputPWD; }
            set
            {
                mInputPWD = value;
                RaisePropertyChanged(nameof(InputPWD));
            }
        }


        private string mTips;

        public string Tips
        {
            get { return mTips; }
            set
            {
                mTips = value;
                RaisePropertyChanged(nameof(Tips));
            }
        }




        /// <summary>
        /// This is the expected password. It is compared with string.Equals, an exact,
        /// case-sensitive match.
        /// </summary>
        private string memberPWD = "";


        public ICommand CancelCommand
        {
            get { return new RelayCommand(BtnCancelClick); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(BtnOkClick); }
        }

        public MemberInputPWDViewModel( string memberPWD)
        { 
            this.memberPWD = memberPWD;
        
        }

        private void BtnCancelClick()
        {
            BaseClose();
        }
        private void BtnOkClick()
        {
            // Only null or empty input counts as missing here. Whitespace-only input goes on to
            // the comparison.
            if (string.IsNullOrEmpty(InputPWD))
            {
                Tips = "*请输入密码";
                return;
            }

            // A mismatch clears the typed text and shows the error. Tips is not cleared when a
            // later attempt succeeds.
            if (!InputPWD.Equals(memberPWD))
            {
                InputPWD = "";
                Tips = "*密码错误";
                return;
            }

            BaseOKClose();
        }

    }
}
