/*
 * Drives the member lookup window: the cashier types a card number or uses the card reader, the
 * member is queried, the remaining credit is shown, and a top-up dialog can be opened, after which
 * the member is reloaded. Typing and reading both funnel into ActionQueryMethod, guarded by the
 * shared isReadCard flag. The constructor picks 集港查询 or 会员查询 mode, which sets the title, the
 * watermark and which MemberManageHelper query runs. OK closes with a result only once a member
 * has been found.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DravaTro.View.MemberManage;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberReadViewModel : BaseViewModel
    {
        /// <summary>
        /// 会员输入框输入的内容
        /// </summary>
        private string _inputCode;
        public string InputCode
        {
            get { return _inputCode; }
            set { _inputCode = value; RaisePropertyChanged(() => InputCode); }
        }

        /// <summary>
        /// 文本框水印
        /// </summary>
        private string _waterMarkText = "输入会员卡号后按回车键";
        public string WaterMarkText
        {
            get { return _waterMarkText; }
            set { _waterMarkText = value; RaisePropertyChanged(() => WaterMarkText); }
        }

        /// <summary>
        /// 会员详细信息
        /// </summary>
        private t_vip_infoDto _member;
        public t_vip_infoDto Member
        {
            get { return _member; }
            set { _member = value; RaisePropertyChanged(() => Member); }
        }

        /// <summary>
        /// 是否显示读卡界面
        /// </summary>
        private Visibility _icCardVisibility = Visibility.Collapsed;
        public Visibility ICCardVisibility
        {
            get { return _icCardVisibility; }
            set { _icCardVisibility = value; RaisePropertyChanged(() => ICCardVisibility); }
        }

        /// <summary>
        /// 免挂金额
        /// </summary>
        private decimal _surplusOverAmt;
        public decimal SurplusOverAmt
        {
            get { return _surplusOverAmt; }
            set { _surplusOverAmt = value; RaisePropertyChanged(() => SurplusOverAmt); }
        }

        /// <summary>
        /// 输入框宽度
        /// </summary>
        private int _txtInputWidth = 315;
        public int txtInputWidth
        {
            get { return _txtInputWidth; }
            set { _txtInputWidth = value; RaisePropertyChanged(() => txtInputWidth); }
        }

        /// <summary>
        /// Busy flag shared by ActionReadCard and ActionQuery; while it is true both return at
        /// once, so a repeated Enter or reader click can't start an overlapping lookup.
        /// </summary>
        private bool isReadCard;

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
                return new RelayCommand(ActionOk);
            }
        }

        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand(ActionQuery);
            }
        }

        public ICommand ReadCardCommand
        {
            get
            {
                return new RelayCommand(ActionReadCard);
            }
        }

        public ICommand AddMoneyCommand
        {
            get { return new RelayCommand(ActionAddMoneyCommand); }
        }

        private IApiMemberBusiness WebMemberBusiness = new ApiMemberBusiness();
        IICCardBusiness ICCBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.ICCardBusiness();

        /// <summary>
        /// 区分是快捷方式还是菜单项进来
        /// </summary>
        EnumMemberReadType _type = EnumMemberReadType.Default;
        /// <summary>
        /// 会员查询
        /// </summary>
        /// <param name="type"></param>
        public MemberReadViewModel(EnumMemberReadType type = EnumMemberReadType.Default)
        {
            this._type = type;

            // In JKOneCard mode the watermark changes and ActionQueryMethod calls QueryMemberJKOneCard
            // instead of QueryMember.
            if (_type == EnumMemberReadType.JKOneCard)
            {
                WinTitle = "集港查询";
                WaterMarkText = "输入集港卡号后按回车键";
            }
            else
            {
                WinTitle = "会员查询";
            }

            // Any configured reader port other than "无" shows the read-card control and narrows
            // the input box from 315 to 235.
            if (CommBusiness.displayCashboxParam.CardReaderPort != "无")
            {
                this.ICCardVisibility = Visibility.Visible;
                this.txtInputWidth = 235;
            }
        }

        public void ActionReadCard()
        {
            if (isReadCard == true)
            {
                return;
            }
            isReadCard = true;
            // The number from the reader goes into InputCode, the same field a typed number uses,
            // so ActionQueryMethod handles both alike.
            this.InputCode = ICCBusiness.ReadCard();
            if (string.IsNullOrWhiteSpace(this.InputCode))
            {
                CMessageBox.Show(ConstantMessages.NoFindMemberCard, CMessageBoxIcon.Warning, "");
                // The flag must be cleared on this early return too, or every later read and query
                // would be ignored.
                isReadCard = false;
                return;
            }
            ActionQueryMethod();

            isReadCard = false;
        }

        /// <summary>
        /// 查询会员信息
        /// </summary>
        public void ActionQuery()
        {
            if (isReadCard == true)
            {
                return;
            }

            isReadCard = true;
            ActionQueryMethod();
            isReadCard = false;
        }
        /// <summary>
        /// Shared lookup: it trims the code, queries the way the mode requires, clears the input
        /// and recomputes SurplusOverAmt. A blank code only shows a warning and leaves Member
        /// unchanged.
        /// </summary>
        void ActionQueryMethod()
        {
            if (string.IsNullOrWhiteSpace(this.InputCode))
            {
                CMessageBox.Show(ConstantMessages.InputMemberCardFrist, CMessageBoxIcon.Warning, "");
                return;
            }
            this.InputCode = this.InputCode.Trim();
            if (_type == EnumMemberReadType.JKOneCard)
            {
                this.Member = MemberManageHelper.QueryMemberJKOneCard(this.InputCode, this.OwnerWindow);
            }
            else
            {
                this.Member = MemberManageHelper.QueryMember(this.InputCode, this.OwnerWindow);
            }
            // The input is cleared and SurplusOverAmt is reset to 0 before the credit check, so a
            // failed lookup or a member without overflag 1 shows 0.
            InputCode = "";
            SurplusOverAmt = 0m;
            if (this.Member != null && this.Member.overflag == 1)
            {
                // With the store's arrearsflag at 1, credit is left only when the balance is zero
                // or negative: overmoney 500 and nowmoney -120 give 380, while a positive nowmoney
                // leaves 0.
                if (CommBusiness.systemParam.StoreInfo.arrearsflag == 1)
                {
                    //欠费后 重置信用额度
                    if (this.Member.nowmoney <= 0)
                    {
                        SurplusOverAmt = this.Member.overmoney - Math.Abs(this.Member.nowmoney);
                        return;
                    }
                }
                else
                {
                    // Otherwise the recorded arrearages are subtracted: overmoney 500 and
                    // arrearages 200 give 300, and the result goes negative if arrearages exceed
                    // overmoney.
                    SurplusOverAmt = this.Member.overmoney - this.Member.arrearages;
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void ActionOk()
        {
            // OK is refused until a lookup has set Member; only then does BaseOKClose close the
            // window.
            if (this.Member == null)
            {
                CMessageBox.Show("请先查询会员,然后保存", CMessageBoxIcon.Warning, "");
                return;
            }
            BaseOKClose();
        }

        /// <summary>
        /// 加会员钱
        /// </summary>
        public void ActionAddMoneyCommand()
        {
            if (this.Member == null)
            {
                CMessageBox.Show("请先查询会员,然后加钱", CMessageBoxIcon.Warning, "");
                return;
            }
            // Only an explicit false from the top-up dialog skips the reload; true or null both
            // fall through and fetch the member again.
            bool? b = new MemberAddMoneyView(this.Member).ShowDialog(OwnerWindow);

            if (b == false)
            {
                return;
            }
            // Reloading by vipid replaces Member with the server's copy so the shown balance
            // includes the top-up; SurplusOverAmt is not recomputed here.
            this.Member = WebMemberBusiness.GetMemberInfo(Member.vipid);
        }
    }
}
