/*
 * Shows a confirmation prompt about a member card's status. The constructor stores the member and
 * chooses the prompt text from the operation type. After that, the view only binds Tips, TipsRed
 * and the two commands. Neither command changes anything: Cancel calls BaseClose and OK calls
 * BaseOKClose.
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
    /// 会员卡状态提示视图模型
    /// </summary>
    public class MemberCardStatusTipsViewModel : BaseViewModel
    {
        private t_vip_infoDto mMember;
        public t_vip_infoDto Member
        {
            get { return mMember; }
            set
            {
                mMember = value;
                RaisePropertyChanged(() => this.Member);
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
        /// Holds the status word that is shown separately from Tips. The constructor sets it for
        /// Stop, Void and Loss. It stays null for Open, and for any other enum value both texts
        /// stay null.
        /// </summary>
        private string mTipsRed;
        public string TipsRed
        {
            get { return mTipsRed; }
            set
            {
                mTipsRed = value;
                RaisePropertyChanged(nameof(TipsRed));
            }
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand around the same private handler, so
        /// the command object is not cached.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(BtnCancelClick); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(BtnOkClick); }
        }

        public MemberCardStatusTipsViewModel(t_vip_infoDto member, EnumMemberCardStatusTipsType operType)
        {
            this.Member = member;
            switch(operType)
            {
                case EnumMemberCardStatusTipsType.Open:
                    this.Tips = "您确定要开通该会员卡?";
                    break;
                case EnumMemberCardStatusTipsType.Stop:
                    // Stop, Void and Loss share one Tips text that ends with an open bracket. They
                    // differ only in the TipsRed word.
                    this.Tips = "该会员卡处于(";
                    this.TipsRed = "停用";
                    break;
                case EnumMemberCardStatusTipsType.Void:
                    this.Tips = "该会员卡处于(";
                    this.TipsRed = "作废";
                    break;
                case EnumMemberCardStatusTipsType.Loss:
                    this.Tips = "该会员卡处于(";
                    this.TipsRed = "挂失";
                    break;
            }
        }

        /// <summary>
        /// Cancel and OK do no work of their own. They differ only in which base close method they
        /// call.
        /// </summary>
        private void BtnCancelClick()
        {
            BaseClose();
        }
        private void BtnOkClick()
        {
            BaseOKClose();
        }

    }
}
