/*
 * Extends a member's card validity. In mode 1, a number of days is added to the current valid
 * date. In any other mode, a specific date is used. BtnOkClick checks the chosen input and builds
 * the target date as a yyyy-MM-dd string. It then asks the user to confirm and sends the parsed
 * date to memberBus.MemberRenewDate. The dialog closes only after the service reports success.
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
    /// 会员延期服务视图模型
    /// </summary>
    public class MemberDelayViewModel : BaseViewModel
    {
        IApiMemberBusiness memberBus = new ApiMemberBusiness();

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
        /// <summary>
        /// 延期类型:1延期天数,2指定日期
        /// </summary>
        private int mdelayType = 1;
        /// <summary>
        /// Any value other than 1 takes the specified-date path in BtnOkClick.
        /// </summary>
        public int delayType
        {
            get { return mdelayType; }
            set
            {
                mdelayType = value;
                RaisePropertyChanged(() => this.delayType);
            }
        }
        /// <summary>
        /// 延期天数
        /// </summary>
        private int mdelayDays;
        public int delayDays
        {
            get { return mdelayDays; }
            set
            {
                mdelayDays = value;
                RaisePropertyChanged(() => this.delayDays);
            }
        }

        /// <summary>
        /// 日期
        /// </summary>
        private DateTime mdelayDate = DateTime.Now;
        /// <summary>
        /// The default is the current time when the view model is built. So the default(DateTime)
        /// check below fails only if a binding sets that value.
        /// </summary>
        public DateTime delayDate
        {
            get { return mdelayDate; }
            set
            {
                mdelayDate = value;
                RaisePropertyChanged(nameof(delayDate));
            }
        }


        public ICommand CancelCommand
        {
            get { return new RelayCommand(BtnCancelClick); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(BtnOkClick); }
        }

        public MemberDelayViewModel(t_vip_infoDto member)
        {
            this.Member = member;
        }

        private void BtnCancelClick()
        {
            BaseClose();
        }
        /// <summary>
        /// Input is checked first, then the target date is computed, confirmed and sent. Each
        /// failure returns early and keeps the dialog open.
        /// </summary>
        private void BtnOkClick()
        {

            string strOverDate;

            if (this.delayType == 1)
            {
                // Days must be from 1 to Constants.MaxNumber. Going over the limit resets
                // delayDays to 0, while zero or a negative value is left as entered.
                if (delayDays <= 0)
                {
                    CMessageBox.Show("天数错误", 3, "");
                    return;
                }
                if (Constants.MaxNumber < delayDays)
                {
                    CMessageBox.Show(string.Format("天数不能超过{0}天", Constants.MaxNumber), 3, "");
                    delayDays = 0;
                    return;
                }
            }
            else
            {
                if (delayDate == default(DateTime))
                {
                    CMessageBox.Show("日期未选择", 3, "");
                    return;
                }
                // Only the dates are compared, so today is accepted.
                if (delayDate.Date < DateTime.Now.Date)
                {
                    CMessageBox.Show("指定日期不能小于当前日期", 3, "");
                    return;
                }
            }
            
            if (this.delayType == 1)
            {
                // The days are added to the stored valid date even when that date has passed. For
                // example, a date that ended 10 days ago plus 30 days gives a new end 20 days from
                // today. Only when there is no stored date does counting start from now.
                var date = !Member.validdate.HasValue ? DateTime.Now : Member.validdate.Value;
                // Formatting drops the time of day. The same string appears in the confirmation
                // text and is parsed back for the service call.
                strOverDate = date.AddDays(delayDays).ToString("yyyy-MM-dd");
            }
            else
            {
                strOverDate = delayDate.ToString("yyyy-MM-dd");
            }

            if (CMessageBox.Show("确认要延长到" + strOverDate + "有效么?", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }


            // On failure, the service message is shown. Member itself is not updated by this
            // class.
            var res = memberBus.MemberRenewDate(Member, Convert.ToDateTime(strOverDate));
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3, "");
                return;
            }

            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }
    }
}
