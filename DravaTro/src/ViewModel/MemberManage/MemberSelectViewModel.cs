/*
 * Backs the pick-one-member window: it shows the matches passed in, preselects the first one, and
 * closes with a positive result only when a member is selected; cancel closes without one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberSelectViewModel : BaseViewModel
    {
        /// <summary>
        /// 选择会员列表
        /// </summary>
        ObservableCollection<t_vip_infoDto> _memberList = new ObservableCollection<t_vip_infoDto>();
        public ObservableCollection<t_vip_infoDto> MemberList
        {
            get { return _memberList; }
            set { _memberList = value; RaisePropertyChanged(() => MemberList); }
        }

        /// <summary>
        /// 选中会员
        /// </summary>
        private t_vip_infoDto _selectMember;
        public t_vip_infoDto SelectMember
        {
            get { return _selectMember; }
            set { _selectMember = value; RaisePropertyChanged(() => SelectMember); }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        BaseClose();
                    });
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // SelectMember is null when the list was empty or the selection was
                        // cleared through the binding, so OK warns instead of closing.
                        if (this.SelectMember == null)
                        {
                            CMessageBox.Show("请选择会员", CMessageBoxIcon.Warning, "");
                            return;
                        }
                        BaseOKClose();
                    });
            }
        }

        public MemberSelectViewModel(ObservableCollection<t_vip_infoDto> list)
        {
            // The caller's collection instance itself is stored, not a copy.
            this.MemberList = list;

            // Preselecting index 0 lets the cashier confirm the first match right away; an empty
            // list leaves SelectMember null.
            if (MemberList.Count > 0)
            {
                SelectMember = MemberList[0];
            }
        }
    }
}
