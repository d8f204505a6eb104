/*
 * Asks for a member's password and checks it against the one passed in, closing with an OK result
 * on a match. Errors appear in the bound Tips text rather than a message box. The dialog stays
 * open until the password matches or Cancel is pressed.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows;
using System.Windows.Input;
using StyleCommon;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberInputPWDViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// Expected password, set once by the constructor.
        /// </summary>
        private string _memberPWD = "";

        string inputPWD;
        public string InputPWD
        {
            get { return inputPWD; }
            set
            {
                inputPWD = value;
                RaisePropertyChanged();
            }
        }
        string tips;
        public string Tips
        {
            get { return tips; }
            set { tips = value; RaisePropertyChanged(); }
        }
        #endregion
        #region 命令
        public ICommand CancelCommand => new RelayCommand(CancelCommandExecute);
        public ICommand OkCommand => new RelayCommand(Ok);
        #endregion
        #region 构造函数

        public MemberInputPWDViewModel(string memberPWD)
        {
            _memberPWD = memberPWD;
        }
        #endregion
        #region 方法
        private void CancelCommandExecute()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 校验输入的会员密码
        /// </summary>
        private void Ok()
        {
            // Null and empty input are both refused before any comparison.
            if (string.IsNullOrEmpty(InputPWD))
            {
                Tips = "密码不能为空！";
                return;
            }
            // Equals is an exact, case-sensitive comparison. A wrong entry is cleared so the user
            // types it afresh.
            if (!InputPWD.Equals(_memberPWD))
            {
                InputPWD = "";
                Tips = "密码不正确！";
                return;
            }

            this.BaseOKClose();
        }
        #endregion
    }
}
