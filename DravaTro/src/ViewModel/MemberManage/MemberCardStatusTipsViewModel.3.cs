/*
 * Backs a confirmation dialog for changing a member card's status: opening, stopping, voiding or
 * reporting it lost. The constructor stores the member and picks the question text, plus a red
 * warning line for every type except opening, from the requested operation type. The bound view
 * shows Tips and TipsRed and triggers OkCommand or CancelCommand, which close the dialog through
 * the inherited BaseOKClose or BaseClose so the caller can tell confirm from cancel.
 */
using Models.DtoModels;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{

    /// <summary>
    /// 会员卡挂失 提示框
    /// </summary>
    public class MemberCardStatusTipsViewModel : BaseViewModel
    {
        t_vip_infoDto member;
        string tips;
        string tipsRed;

        /// <summary>
        /// 会员
        /// </summary>
        public t_vip_infoDto Member
        {
            get { return member; }
            set
            {
                member = value;
                // The lambda form supplies the property name from the expression; the setter
                // raises the notification even when the value is unchanged.
                this.RaisePropertyChanged(() => Member);
            }
        }

        /// <summary>
        /// 提示内容
        /// </summary>
        public string Tips
        {
            get { return tips; }
            set
            {
                tips = value;
                this.RaisePropertyChanged(() => Tips);
            }
        }
        /// <summary>
        /// 提示内容
        /// </summary>
        public string TipsRed
        {
            get { return tipsRed; }
            set
            {
                tipsRed = value;
                this.RaisePropertyChanged(() => TipsRed);
            }
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand, so a view that reads it
                // twice gets two different command instances.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => Cancel());
            }
        }

        /// <summary>
        /// 确定事件
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => Ok());
            }
        }

        public MemberCardStatusTipsViewModel(t_vip_infoDto member, EnumMemberCardStatusTipsType operType)
        {
            this.Member = member;
            switch (operType)
            {
                // Opening sets only Tips, so TipsRed stays null and no warning line is shown.
                case EnumMemberCardStatusTipsType.Open:
                    Tips = "确定要启用此会员卡吗？";
                    break;
                case EnumMemberCardStatusTipsType.Stop:
                    Tips = "确定要停用此会员卡吗？";
                    TipsRed = "停用后此会员卡将无法使用";
                    break;
                case EnumMemberCardStatusTipsType.Void:
                    Tips = "确定要作废此会员卡吗？";
                    TipsRed = "作废后此会员卡将无法恢复";
                    break;
                case EnumMemberCardStatusTipsType.Loss:
                    Tips = "确定要挂失此会员卡吗？";
                    TipsRed = "挂失后此会员卡将无法使用";
                    break;
                // An unlisted type leaves both texts null and the dialog shows no message.
                default:
                    break;
            }
        }

        private void Cancel()
        {
            this.BaseClose();
        }

        private void Ok()
        {
            this.BaseOKClose();
        }
    }
}
