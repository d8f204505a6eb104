/*
 * Extends a member's validity period in a dialog, either by adding a number of days to the current
 * expiry or by setting a chosen date. Ok validates the input for the selected mode and builds the
 * target date as a yyyy-MM-dd string. It then asks for confirmation showing that string and sends
 * it to the web API member business. Success closes with an OK result; failure shows the API
 * message and keeps the dialog open.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberDelayViewModel : BaseViewModel
    {
        /// <summary>
        /// Web API business that applies the new validity date.
        /// </summary>
        IApiMemberBusiness _IWebApiMemberBusiness = new ApiMemberBusiness();
        #region 属性

        t_vip_infoDto member;
        public t_vip_infoDto Member
        {
            get { return member; }
            set
            {
                member = value;
                RaisePropertyChanged(() => Member);
            }
        }
        /// <summary>
        /// Defaults to mode 1, adding days; any other value selects the explicit date.
        /// </summary>
        int _delayType = 1;
        /// <summary>
        /// 1: delayDays , 2: delayDate
        /// </summary>
        public int delayType
        {
            get { return _delayType; }
            set
            {
                _delayType = value;
                RaisePropertyChanged(() => delayType);
            }
        }
        int _delayDays;
        public int delayDays
        {
            get { return _delayDays; }
            set
            {
                _delayDays = value;
                RaisePropertyChanged(() => delayDays);
            }
        }
        /// <summary>
        /// Starts at the current moment, so the date mode has a value before the user picks one.
        /// </summary>
        DateTime _delayDate = DateTime.Now;
        public DateTime delayDate
        {
            get { return _delayDate; }
            set
            {
                _delayDate = value;
                RaisePropertyChanged(() => delayDate);
            }
        }

        #endregion
        public ICommand CancelCommand => new RelayCommand(CancelCommandExecute);
        public ICommand OkCommand => new RelayCommand(Ok);

        #region 构造函数

        public MemberDelayViewModel(t_vip_infoDto member)
        {
            this.Member = member;
        }
        #endregion
        #region 方法
        private void CancelCommandExecute()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Ok()
        {
            string strDate;
            if (delayType == 1)
            {
                if (delayDays <= 0)
                {
                    CMessageBox.Show("请输入要顺延天数！", CMessageBoxIcon.Information);
                    return;
                }
                // Constants.MaxNumber caps the days. An over-limit entry is reset to 0, so the
                // user must enter it again.
                if (delayDays > Constants.MaxNumber)
                {
                    CMessageBox.Show($"顺延天数不能大于最大允许顺延天数{Constants.MaxNumber}！", CMessageBoxIcon.Information);
                    delayDays = 0;
                    return;
                }
            }
            else
            {
                // Rejects an unset DateTime, which the initial value above avoids unless a binding
                // writes the default back.
                if (delayDate == default(DateTime))
                {
                    CMessageBox.Show("请输入顺延日期！", CMessageBoxIcon.Information);
                    return;
                }
                // Only the date parts are compared, so today is accepted and any earlier day is
                // rejected.
                if (delayDate.Date < DateTime.Now.Date)
                {
                    CMessageBox.Show("顺延日期不能大于当前日期！", CMessageBoxIcon.Information);
                    return;
                }
            }

            if (delayType == 1)
            {
                // A member with no expiry counts from now. For example, validdate null with
                // delayDays 30 gives today plus 30 days; when validdate is set, the days are added
                // to it instead.
                DateTime orgvalidDate = Member.validdate == null ? DateTime.Now : Member.validdate.Value;
                strDate = orgvalidDate.AddDays(delayDays).ToString("yyyy-MM-dd");
            }
            else
            {
                // The format drops the time of day from the chosen date.
                strDate = delayDate.ToString("yyyy-MM-dd");
            }

            if (CMessageBox.Show("确认要顺延会有有效期到" + strDate + "吗？" , CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                return;
            // The string is parsed back to a DateTime at midnight of the target day, so the value
            // sent matches the text shown in the confirmation.
            var result = _IWebApiMemberBusiness.MemberRenewDate(Member, Convert.ToDateTime(strDate));
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
            BaseOKClose();
        }

        #endregion
    }
}
