/*
 * Runs a dialog that extends a member's valid date, either by a number of days or to a chosen
 * date, depending on delayType. OkCommandAction validates the input for the chosen mode, turns it
 * into a yyyy-MM-dd string and asks the user to confirm that string. It then sends the date to
 * MemberRenewDate. Success shows a message and closes via BaseOKClose; failure shows the API
 * message and keeps the dialog open.
 */
namespace DravaTro.ViewModel.MemberManage
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight;
    using Models.DtoModels;
    using ComBusinessLayer.WebApiBusiness;
    using ComBusinessLayer.IWebApiBusiness;
    using System;
    using System.Windows.Input;
    using StyleCommon.CommControls.CMessageBox;
    using ComBusinessLayer.BaseBusiness;

    /// <summary>
    /// 会员管理-延期
    /// </summary>
    public class MemberDelayViewModel : BaseViewModel
    {
        /// <summary>
        /// 会员接口实例
        /// </summary>
        private IApiMemberBusiness ApiMemberBusinessInstance = new ApiMemberBusiness();
        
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

        /// <summary>
        /// A value of 1 selects the day-count mode; every other value selects the fixed-date mode.
        /// </summary>
        private int _delayType = 1;
        /// <summary>
        /// 延期类型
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

        private int _delayDays;
        /// <summary>
        /// 延期天数
        /// </summary>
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
        /// Starts at the current moment, so the default(DateTime) check in OkCommandAction only
        /// fires if the value is set back to DateTime.MinValue.
        /// </summary>
        private DateTime _delayDate = DateTime.Now;
        /// <summary>
        /// 延期具体日期
        /// </summary>
        public DateTime delayDate
        {
            get { return _delayDate; }
            set
            {
                _delayDate = value;
                RaisePropertyChanged();
            }
        }
        
        public MemberDelayViewModel(t_vip_infoDto member)
        {
            Member = member;
        }
        
        #region 点击取消按钮

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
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
            string date;
            if(delayType==1)
            {
                if(delayDays<=0)
                {
                    CMessageBox.Show("延期天数必须大于0天!", 3);
                    return;
                }
                // Days must lie in 1..Constants.MaxNumber. A count that is too large is also reset
                // to 0, while a zero or negative one is left as typed.
                if(delayDays>Constants.MaxNumber)
                {
                    CMessageBox.Show(string.Format("延期天数必须小于{0}!", Constants.MaxNumber), 3);
                    delayDays = 0;
                    return;
                }
            }
            else
            {
                if(delayDate==default(DateTime))
                {
                    CMessageBox.Show("请选择延期日期!", 3);
                    return;
                }
                // Only the date parts are compared, so today is accepted whatever the time.
                if(delayDate.Date<DateTime.Now.Date)
                {
                    CMessageBox.Show("选择的日期不能小于当前日期!", 3);
                    return;
                }
            }
            if(delayType==1)
            {
                // Days are added to the stored valid date, or to now when it is null. For example,
                // a valid date 10 days away plus delayDays 30 gives a date 40 days from today.
                DateTime dt =(Member.validdate == null ? DateTime.Now: Member.validdate.Value);
                // Formatting to yyyy-MM-dd drops the time of day, so the confirmed text and the
                // value sent name the same day.
                date = dt.AddDays(delayDays).ToString("yyyy-MM-dd");
            }
            else
            {
                date = delayDate.ToString("yyyy-MM-dd");
            }
            if(CMessageBox.Show("确认延期日期为："+date+"?", CMessageBoxButton.OKCancel)!=CMessageBoxResult.OK)
            {
                return;
            }
            // Convert.ToDateTime parses the confirmed string back, so the API receives midnight of
            // that day rather than a time taken from now or from validdate.
            var resultModel = ApiMemberBusinessInstance.MemberRenewDate(Member,Convert.ToDateTime(date));
            if (!resultModel.Success)
            {
                CMessageBox.Show(resultModel.Message, 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "",3);
            BaseOKClose();
        }

        #endregion
    }
}
