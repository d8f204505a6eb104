/*
 * Backs an SMS verification dialog. GetCodeCommand asks ClientSynBusiness to send a code to Mobile
 * using the smstype given at construction, and OkCommand checks the typed code with the server
 * before closing with an OK result. Any failure is shown in a message box and leaves the dialog
 * open with focus restored.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using StyleCommon;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    //短信提示框的ViewModel对象
    public class SMSWarningViewModel : BaseViewModel
    {
        private string _Mobile { get; set; }
        private string _InputCode { get; set; }
        private int _smstype { get; set; }
        public string Mobile { get { return _Mobile; } set { _Mobile = value; RaisePropertyChanged(() => Mobile); } }
        public string InputCode { get { return _InputCode; } set { _InputCode = value; RaisePropertyChanged(() => InputCode); } }

        //取消按钮
        public ICommand CancelCommand
        {
            // Each read of a command property builds a new RelayCommand; none has a CanExecute
            // predicate, so the buttons stay enabled.
            get { return new RelayCommand(() => _Cancel(), false); }
        }
        //确定按钮
        public ICommand OkCommand
        {
            get { return new RelayCommand(() => _OK(), false); }
        }
        public ICommand GetCodeCommand
        {
            get { return new RelayCommand(() => _GetSMSCode(), false); }
        }
        public SMSWarningViewModel(string winTitle, string mobile, int smstype)
        {
            this.WinTitle = winTitle;
            this.Mobile = mobile;
            _smstype = smstype;
        }
        private void _Cancel()
        {
            BaseClose();
        }
        private void _OK()
        {
            // Blank input is rejected locally without any server call.
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show("验证码无效!", 3, "");
                BaseFocus();
                return;
            }

            // Only Mobile and the code are sent for checking; _smstype is used only when sending.
            BusunessResult checkRes = ClientSynBusiness.CheckSMSCode(Mobile, InputCode);
            if (!checkRes.Success)
            {
                CMessageBox.Show(checkRes.Message, 3, "");
                // A rejected code clears the field so that the user has to type it again.
                InputCode = "";
                BaseFocus();
                return;
            }
            BaseOKClose();
        }

        /// <summary>
        /// 发送验证短信
        /// </summary>
        private void _GetSMSCode()
        {
            if (string.IsNullOrWhiteSpace(Mobile))
            {
                CMessageBox.Show("手机号码无效!", 3, "");
                return;
            }

            // Nothing here limits repeated sends, so each click calls the server again.
            BusunessResult result = ClientSynBusiness.GetSMSCode(Mobile, _smstype);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return;
            }
            CMessageBox.ShowOK("短信发送成功!", "", 3);
            BaseFocus();
        }
    }
}
