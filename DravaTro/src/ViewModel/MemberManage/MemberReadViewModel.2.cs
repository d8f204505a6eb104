/*
 * Dialog view model that finds a member by a typed code or by a code read from an IC card. The
 * read-card button is shown and the input box narrowed only when a card reader port is configured.
 * Both the read and query actions share the IsReadCard flag, so a second trigger is ignored while
 * one lookup is running. Each lookup stores its result in Member and clears the input. OK only
 * closes the dialog once a member has been found.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberReadViewModel : BaseViewModel
    {
        private IApiMemberBusiness BLLMemberApi = new ApiMemberBusiness();
        private IICCardBusiness BLLCard = new ICCardBusiness();

        private string _InputCode;
        public string InputCode
        {
            get
            {
                return _InputCode;
            }
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set { _Member = value; RaisePropertyChanged(() => Member); }
        }

        private Visibility _ICCardVisibility = Visibility.Collapsed;
        public Visibility ICCardVisibility
        {
            get { return _ICCardVisibility; }
            set { _ICCardVisibility = value; RaisePropertyChanged(() => ICCardVisibility); }
        }

        /// <summary>
        /// The default width is used when the card button is hidden; the constructor shrinks it to
        /// 235 to make room for the button.
        /// </summary>
        private int _txtInputWidth = 315;
        public int txtInputWidth
        {
            get { return _txtInputWidth; }
            set { _txtInputWidth = value; RaisePropertyChanged(() => txtInputWidth); }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandAction); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(ActionOk); }
        }

        public ICommand QueryCommand
        {
            get { return new RelayCommand(ActionQuery); }
        }

        public ICommand ReadCardCommand
        {
            get { return new RelayCommand(ActionReadCard); }
        }

        public MemberReadViewModel()
        {
            // Any port value other than the disabled marker counts as a configured card reader.
            if (CommBusiness.displayCashboxParam.CardReaderPort != "不启用")
            {
                ICCardVisibility = Visibility.Visible;
                txtInputWidth = 235;
            }
        }

        private void CancelCommandAction()
        {
            BaseClose();
        }

        /// <summary>
        /// Reentrancy guard shared by ActionReadCard and ActionQuery. Each normal exit path resets
        /// it to false.
        /// </summary>
        bool IsReadCard = false;
        public void ActionReadCard()
        {
            if (IsReadCard) return;
            IsReadCard = true;
            // The card's code goes into InputCode, so a card read goes through the same query path
            // as typed input.
            this.InputCode = BLLCard.ReadCard();
            if (string.IsNullOrWhiteSpace(this.InputCode))
            {
                CMessageBox.Show(ConstantMessages.NoFindMemberCard, 3);
                IsReadCard = false;
                return;
            }
            InputQueryActoin();
            IsReadCard = false;
        }

        public void ActionQuery()
        {
            if (IsReadCard) return;
            IsReadCard = true;
            InputQueryActoin();
            IsReadCard = false;
        }

        /// <summary>
        /// Whitespace is trimmed before the lookup, and the input is cleared afterward whatever the
        /// result, ready for the next code.
        /// </summary>
        private void InputQueryActoin()
        {
            if (string.IsNullOrWhiteSpace(this.InputCode))
            {
                CMessageBox.Show(ConstantMessages.InputMemberCardFrist, 3);
                return;
            }
            this.InputCode = this.InputCode.Trim();

            // Member is replaced by whatever the helper returns, which is the value ActionOk
            // checks.
            this.Member = MemberManageHelper.QueryMember(this.InputCode, this.OwnerWindow);
            this.InputCode = "";
        }

        /// <summary>
        /// The caller reads the chosen member from Member after the dialog closes with OK.
        /// </summary>
        public void ActionOk()
        {
            if (Member == null)
            {
                CMessageBox.Show("请输入会员卡号，并查询会员！", 3);
                return;
            }
            BaseOKClose();
        }

    }
}
