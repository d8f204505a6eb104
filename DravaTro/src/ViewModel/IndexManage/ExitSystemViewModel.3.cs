/*
 * Backs the exit dialog. The constructor uses the exit type to show either the hand-over panel or
 * the general panel. Each exit command ends the session in its own way: power off exits the
 * program and then shuts down the machine, log off restarts the program, exit calls Program.Exit,
 * and cancel only logs and closes the dialog. The hand-over command opens the hand-over page in
 * the main view before closing this dialog.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using SeviceLayer;
using SeviceLayer.ComputerHelper;
using System;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.HandOverManage;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.WebApiBusiness;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 退出系统视图
    /// </summary>
    public class ExitSystemViewModel : BaseViewModel
    {
        #region 界面属性

        /// <summary>
        /// 初始化主页面可见性
        /// </summary>
        public Visibility GeneralVisibility
        {
            get { return _generalVisibility; }
            set
            {
                _generalVisibility = value;
                this.RaisePropertyChanged(() => this.GeneralVisibility);
            }
        }

        /// <summary>
        /// 交班页面关闭可见性
        /// </summary>
        public Visibility HandOverVisibility
        {
            get { return _handOverVisibility; }
            set
            {
                _handOverVisibility = value;
                this.RaisePropertyChanged(() => this.HandOverVisibility);
            }
        }

        #endregion

        #region 执行命令

        /// <summary>
        /// 关机操作
        /// </summary>
        public ICommand PowerOffCommand
        {
            get
            {
                // The Object command parameter is accepted but not used by any handler.
                return new RelayCommand<Object>(ActionPowerOffCommand);
            }
        }

        /// <summary>
        /// 注销操作
        /// </summary>
        public ICommand LogOffCommand
        {
            get
            {
                return new RelayCommand<Object>(ActLogOffCommand);
            }
        }

        /// <summary>
        /// 取消退出操作
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Object>(ActCancelCommand);
            }
        }

        /// <summary>
        /// 退出软件操作
        /// </summary>
        public ICommand ExitSystemCommand
        {
            get
            {
                return new RelayCommand<Object>(ActExitSystemCommand);
            }
        }
        /// <summary>
        /// 跳转交班界面
        /// </summary>
        public ICommand GoHandOverCommand
        {
            get
            {
                // A parameterless RelayCommand, because the hand-over action takes no argument.
                return new RelayCommand(GoHandOverCommandAction);
            }
        }

        #endregion

        #region 界面字段

        /// <summary>
        /// 初始化主页面可见性
        /// </summary>
        private Visibility _generalVisibility = Visibility.Collapsed;

        /// <summary>
        /// 交班页面关闭可见性
        /// </summary>
        private Visibility _handOverVisibility = Visibility.Collapsed;

        #endregion

        #region 私有字段

        /// <summary>
        /// 显示界面类型
        /// </summary>
        private EnumExitSystemType _exitSystemType;

        /// <summary>
        /// 初始化，默认验证窗口
        /// </summary>
        public ExitSystemViewModel(EnumExitSystemType type)
        {
            WinTitle = "退出系统";
            _exitSystemType = type;
            // ByHandOver shows only the hand-over panel, and every other type shows only the
            // general panel. Exactly one of the two is visible after construction.
            if (_exitSystemType == EnumExitSystemType.ByHandOver)
            {
                HandOverVisibility = Visibility.Visible;
                GeneralVisibility = Visibility.Collapsed;
            }
            else
            {
                HandOverVisibility = Visibility.Collapsed;
                GeneralVisibility = Visibility.Visible;
            }
        }       

        #endregion

        #region 执行命令

        public void ActionPowerOffCommand(Object obj)
        {
            //退出AiPos
            Program.ExitCALBERIX();
            // The program exit call runs before the machine shutdown request.
            MyComputer.ShutDown();
        }


        public void ActLogOffCommand(Object obj)
        {
            // Log off is done by restarting the whole program, not by closing this dialog.
            Program.ReStart();
        }


        public void ActCancelCommand(Object obj)
        {
            // Cancelling writes a log entry and closes the dialog. No other state changes.
            Log4NetService.NotesToFile("【退出软件】：撤销了退出系统操作！");
            this.BaseClose();
        }

        /// <summary>
        /// 退出AiPOS
        /// </summary>
        /// <param name="obj"></param>
        public void ActExitSystemCommand(Object obj)
        {
            Log4NetService.NotesToFile("【退出软件】：进行了退出系统操作！");
            Program.Exit();
        }
        /// <summary>
        /// 跳转交班界面
        /// </summary>
        private void GoHandOverCommandAction()
        {
            HandOverManageView window = new HandOverManageView();
            // The hand-over view is set up with this dialog's owner and shown as a main-view page.
            // Only after that is this dialog closed.
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
            BaseClose();
        }
        #endregion
    }
}
