/*
 * A selection dialog's view model that shows a member list supplied by the caller, preselects its
 * first entry and closes through the base class on cancel or on confirm. Confirming with nothing
 * selected shows a prompt and leaves the dialog open.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberSelectViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as an empty collection, but the constructor replaces it with the caller's list.
        /// </summary>
        private ObservableCollection<t_vip_infoDto> _MemberList = new ObservableCollection<t_vip_infoDto>();
        public ObservableCollection<t_vip_infoDto> MemberList
        {
            get { return _MemberList; }
            set { _MemberList = value; RaisePropertyChanged(() => MemberList); }
        }

        private t_vip_infoDto _SelectMember;
        public t_vip_infoDto SelectMember
        {
            get { return _SelectMember; }
            set { _SelectMember = value; RaisePropertyChanged(() => SelectMember); }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of the property creates a new RelayCommand that wraps the same handler.
            get { return new RelayCommand(ActionCancel); }
        }

        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(ActionOk); }
        }

        /// <summary>
        /// The list is stored as given, not copied, and must not be null, because its Count is read
        /// at once.
        /// </summary>
        public MemberSelectViewModel(ObservableCollection<t_vip_infoDto> list)
        {
            MemberList = list;

            // An empty list leaves SelectMember null, so OK shows the prompt until the user picks
            // a member.
            if (MemberList.Count > 0)
            {
                SelectMember = MemberList[0];
            }
        }

        /// <summary>
        /// 取消窗体
        /// </summary>
        private void ActionCancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void ActionOk()
        {
            // This check stops an OK close unless a member is selected.
            if (SelectMember == null)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请先选择会员", StyleCommon.CommControls.CMessageBox.CMessageBoxIconType.提示,"");
                return;
            }
            BaseOKClose();
        }
    }
}
