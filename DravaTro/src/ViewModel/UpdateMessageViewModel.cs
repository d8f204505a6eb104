/*
 * Shows new-version details with a drop-down of reminder choices. The constructor stores the
 * version info, fills the choice list and selects the first entry. The close command only closes.
 * The no-update command first turns the selected choice into a next-reminder date and writes it to
 * settings under a fixed key, then closes.
 */
using Models.DtoModels;
using VelmeVel.ViewModelHelper;
using System;
using System.Collections.Generic;

namespace DravaTro.ViewModel
{
    public class UpdateMessageViewModel : BaseViewModel
    {
        private string _version = string.Empty;
        public virtual string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }


        private string _message = string.Empty;
        public virtual string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }


        private List<String> _updateCueLsit;
        public List<String> UpdateCueLsit
        {
            get { return _updateCueLsit; }
            set
            {
                _updateCueLsit = value;
                RaisePropertyChanged(() => UpdateCueLsit);
            }
        }

        private string _updateCue;
        public string UpdateCue
        {
            get { return _updateCue; }
            set
            {
                _updateCue = value;
                RaisePropertyChanged(() => UpdateCue);
            }
        }

        private string _versionName;
        public string versionName
        {
            get { return _versionName; }
            set { _versionName = value; }
        }

        public versioninfo newVersionInfo;

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    BaseClose();
                });
            }
        }

        /// <summary>
        /// Saving comes before closing so the chosen postponement is stored before the view goes
        /// away.
        /// </summary>
        public System.Windows.Input.ICommand NoUpdateCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    SaveUpdateCueTime();
                    BaseClose();
                });
            }
        }

        /// <summary>
        ///  修改提示时间
        /// </summary>
        private void SaveUpdateCueTime()
        {

            //更新提示时间
            var DSpanTime = GetSpanTime();
            // An empty string is written when no postponement applies, which replaces any date
            // stored earlier.
            SettingsHelper.WriteSettings("NewVersionUpdateCueDspantime", DSpanTime);
            
        }

        /// <summary>
        /// 根据所选提示方式计算下次提示的时间
        /// </summary>
        /// <returns></returns>
        private string GetSpanTime()
        {
            //更新提示时间
            var utc = UpdateCue;
            // Dates count from midnight today, so picking the 7-day entry at any time on a Monday
            // gives the next Monday at 00:00, formatted in the current culture. The first entry,
            // the fifth entry and any unmatched or null selection all fall through to an empty
            // string.
            switch (utc)
            {
                case "优化前台预订单收款流程，方便现场点菜！":
                    return string.Empty;
                case "24小时内不再提示":
                    return DateTime.Now.Date.AddDays(1).ToString();
                case "7天内不再提示":
                    return DateTime.Now.Date.AddDays(7).ToString();
                case "1月内不再提示":
                    return DateTime.Now.Date.AddMonths(1).ToString();
            }

            return string.Empty;
        }


        /// <summary>
        /// The choice list is filled here so the view has options and a selection when it first
        /// binds.
        /// </summary>
        public UpdateMessageViewModel(versioninfo newVersion)
        {
            this.newVersionInfo = newVersion;
            AddUpdateData();
        }

        public void AddUpdateData()
        {
             this.UpdateCueLsit = new List<string>();
            UpdateCueLsit.Add("优化前台预订单收款流程，方便现场点菜！");
            UpdateCueLsit.Add("24小时内不再提示");
            UpdateCueLsit.Add("7天内不再提示");
            UpdateCueLsit.Add("1月内不再提示");

             UpdateCueLsit.Add("修复了新增时间段没有时间的BUG！");
            // The initial selection must match a list entry exactly, because GetSpanTime compares
            // whole strings.
            UpdateCue = "优化前台预订单收款流程，方便现场点菜！";


        }

    }

}
