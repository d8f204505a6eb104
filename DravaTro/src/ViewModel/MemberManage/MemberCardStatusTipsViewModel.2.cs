/*
 * Holds the text for a confirmation dialog about changing a member card's status. The constructor
 * picks a prompt line and, for three of the four operation types, a red warning line. The two
 * commands only close the dialog. Cancel calls BaseClose and OK calls BaseOKClose, so the result
 * is carried by which of the two was used, not by any change to Member.
 */
namespace DravaTro.ViewModel.MemberManage
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight;
    using Models.DtoModels;
    using System.Windows.Input;
    using System;
    
    
    /// <summary>
    /// 会员挂失，作废，解除挂失，启用 提示窗体数据
    /// </summary>
    public class MemberCardStatusTipsViewModel : BaseViewModel
    {        
        /// <summary>
        /// 编辑会员实例
        /// </summary>
        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                RaisePropertyChanged(() => Member);
            }
        }
        private string _Tips;
        public string Tips
        {
            get { return _Tips; }
            set
            {
                _Tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        private string _TipsRed;
        public string TipsRed
        {
            get { return _TipsRed; }
            set
            {
                _TipsRed = value;
                RaisePropertyChanged("TipsRed");
            }
        }

        /// <summary>
        /// Both texts are fixed once here. An operType outside the four cases leaves Tips and
        /// TipsRed null. Each Tips value ends with an opening 【 and has no closing bracket, so the
        /// text is not complete on its own.
        /// </summary>
        public MemberCardStatusTipsViewModel(t_vip_infoDto member,EnumMemberCardStatusTipsType operType)
        {
            Member = member;
            switch(operType)
            {
                // Open sets no TipsRed, so the red line stays null when enabling a card.
                case EnumMemberCardStatusTipsType.Open://启用
                    Tips = "确认启用会员卡【";
                    break;
                case EnumMemberCardStatusTipsType.Stop://挂失
                    Tips = "确进挂失会员卡【";
                    TipsRed = "请先收回会员卡，挂失后该会员卡会停止使用！";
                    break;
                case EnumMemberCardStatusTipsType.Void://作废
                    Tips = "确认作废会员卡【";
                    TipsRed = "会员卡一旦作废将无法启用，作废的号码也不能再次使用！";
                    break;
                case EnumMemberCardStatusTipsType.Loss://解除挂失
                    Tips = "确认解除会员卡【";
                    TipsRed = "会员卡已解除挂失状态，即会恢复使用。";
                    break;
            }
        }

        #region 点击取消按钮

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            // The getter builds a new RelayCommand on each read. The command is given no
            // CanExecute, so it is always enabled.
            get { return new RelayCommand(CancelCommandAction); }
        }

        /// <summary>
        /// 取消方法
        /// </summary>
        private void CancelCommandAction()
        {
            BaseClose();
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
            BaseOKClose();
        }

        #endregion
    }
}
