/*
 * Asks for a member's password and closes the dialog with BaseOKClose only when the typed text
 * matches the password passed to the constructor. The comparison happens locally and nothing is
 * sent anywhere. A wrong or empty entry keeps the dialog open and shows the reason in Tips.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using System.Windows;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 会员管理 输入密码 ViewModel
    /// </summary>
    public class MemberInputPWDViewModel : BaseViewModel
    {
        #region 属性

        private string _inputPWD;
        /// <summary>
        /// 输入的密码
        /// </summary>
        public string InputPWD
        {
            get { return _inputPWD; }
            set
            {
                _inputPWD = value;
                RaisePropertyChanged("InputPWD");
            }
        }

        private string _tips;
        /// <summary>
        /// 输入的提示信息
        /// </summary>
        public string Tips
        {
            get { return _tips; }
            set
            {
                _tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// The expected password, fixed at construction. If the caller passes null, no input can
        /// match it.
        /// </summary>
        private string _memberPWD = "";
        #endregion

        public MemberInputPWDViewModel(string memberPWD)
        {
            _memberPWD = memberPWD;
        }

        #region 点击取消按钮

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandAction); }
        }

        /// <summary>
        /// 取消方法
        /// </summary>
        private void CancelCommandAction()
        {
            this.BaseClose();
        }

        #endregion

        #region 点击确定按钮

        /// <summary>
        /// 点击确定按钮命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommandAction); }
        }

        /// <summary>
        /// 确定命令方法
        /// </summary>
        private void OkCommandAction()
        {
            // Null and empty input are rejected here, but whitespace passes on to the comparison.
            if(string.IsNullOrEmpty(InputPWD))
            {
                this.Tips = "请输入原密码!";
                return;
            }
            // string.Equals is ordinal and case-sensitive, with no trimming, so a trailing space
            // makes the entry wrong. The box is cleared for a fresh try.
            if(!InputPWD.Equals(_memberPWD))
            {
                InputPWD = "";
                this.Tips = "密码不正确，请重新输入原密码!";
                return;
            }
            this.BaseOKClose();
        }

        #endregion
        
    }
}
