/*
 * Backs the new-version prompt: the constructor stores the version info and fills the list of
 * reminder choices, defaulting to 不提示. CloseCommand only closes and writes no setting.
 * NoUpdateCommand first turns the chosen UpdateCue into a cutoff time string, writes it to local
 * settings under "IngoreUpdateCueTime", and then closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using System;
using Models;
using SeviceLayer;
using Models.ReportModels;
using Models.LicenseInModels;
using StyleCommon;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using StyleCommon.CommControls.CloseableTabItem;
using StyleCommon.CommControls.CMessageBox;
using VelmeVel.ViewModelHelper;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 发现有新的版本提示界面
    /// </summary>
    public class UpdateMessageViewModel : BaseViewModel
    {
        /// <summary>
        /// 版本
        /// </summary>
        private string _version = string.Empty;

        /// <summary>
        /// 版本
        /// </summary>
        public virtual string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                this.RaisePropertyChanged("Version");
            }
        }

        /// <summary>
        /// 消息
        /// </summary>
        private string _message = string.Empty;

        /// <summary>
        /// 消息
        /// </summary>
        public virtual string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                this.RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// 更新提示参数集合
        /// </summary>
        private List<string> _updateCueLsit;

        /// <summary>
        /// 更新提示参数集合
        /// </summary>
        public List<string> UpdateCueLsit
        {
            get
            {
                return _updateCueLsit;
            }
            set
            {
                _updateCueLsit = value;
                this.RaisePropertyChanged("UpdateCueLsit");
            }
        }

        /// <summary>
        /// 更新提示
        /// </summary>
        private string _updateCue;

        /// <summary>
        /// 更新提示
        /// </summary>
        public string UpdateCue
        {
            get
            {
                return _updateCue;
            }
            set
            {
                _updateCue = value;
                this.RaisePropertyChanged("UpdateCue");
            }
        }

        /// <summary>
        /// 关闭更新
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // A new RelayCommand is built on each read of the property. Closing this way
                // leaves the stored "IngoreUpdateCueTime" value as it was.
                return new RelayCommand(
                    () =>
                    {
                        BaseClose();
                    }
                    );
            }
        }

        /// <summary>
        /// 确认关闭
        /// </summary>
        public ICommand NoUpdateCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // SaveCueData runs before BaseClose so that the choice held in UpdateCue
                        // is stored before the view goes away.
                        SaveCueData();

                        BaseClose();
                    }
                    );
            }
        }

        /// <summary>
        /// 保存更新提示到本地
        /// </summary>
        private void SaveCueData()
        {
            // Only the computed string is stored; nothing here compares it with the current time.
            string time = GetUpdateCueTime();

            SettingsHelper.WriteSettings("IngoreUpdateCueTime", time);

        }

        /// <summary>
        /// 获取更新提示的时间
        /// </summary>
        private string GetUpdateCueTime()
        {
            // Each relative option counts from today's midnight (DateTime.Now.Date) and is
            // formatted by the current culture's DateTime.ToString, so 1周内 gives midnight seven
            // days ahead. 不提示, a null UpdateCue and any unlisted label all fall to the fixed
            // far-future string.
            switch (UpdateCue)
            {
                case "不提示": return "3000-01-01";
                case "1天内": return DateTime.Now.Date.AddDays(1).ToString();
                case "1周内": return DateTime.Now.Date.AddDays(7).ToString();
                case "1个月内": return DateTime.Now.Date.AddMonths(1).ToString();
                case "1年内": return DateTime.Now.Date.AddYears(1).ToString();
                default: return "3000-01-01";
            }
        }

        /// <summary>
        /// 新版本信息
        /// </summary>
        public versioninfo newVersionInfo;
        /// <summary>
        /// The version info is kept as given, with no null check, and the choice list is built at
        /// once so the view has something to bind to.
        /// </summary>
        public UpdateMessageViewModel(versioninfo newVersion)
        {
            newVersionInfo = newVersion;

            AddUpdateData();
        }

        /// <summary>
        /// 添加更新数据
        /// </summary>
        public void AddUpdateData()
        {
            // These labels must match the case labels in GetUpdateCueTime exactly; a label with no
            // match there is saved as the far-future value.
            UpdateCueLsit = new List<string>();

            UpdateCueLsit.Add("不提示");
            UpdateCueLsit.Add("1天内");
            UpdateCueLsit.Add("1周内");
            UpdateCueLsit.Add("1个月内");
            UpdateCueLsit.Add("1年内");
            // With this default, confirming without picking anything stores the far-future value.
            UpdateCue = "不提示";
        }

        /// <summary>
        /// 更新名字
        /// </summary>
        public string versionName { get; set; }


    }

}
