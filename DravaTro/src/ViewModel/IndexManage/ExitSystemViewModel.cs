/*
 * View model for the exit dialog. The constructor takes the way the exit was triggered and shows
 * either the hand-over panel or the general panel through two Visibility properties, so exactly
 * one of them is visible. Power off exits the program and then shuts the machine down. Log off
 * restarts the program, cancel logs and closes the dialog, and exit logs and quits. Hand-over
 * opens the hand-over page in the main window before closing the dialog.
 */
using GalaSoft.MvvmLight.Command;
using SeviceLayer;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.HandOverManage;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// Records how the exit was triggered. Only ByHandOver changes the layout.
    /// </summary>
    public enum EnumExitSystemType
    {
        ByClose,//点击X
        ByExit,//通过退出按钮
        ByHandOver//通过交接班退出
    }

    public class ExitSystemViewModel : BaseViewModel
    {
        private EnumExitSystemType exitType;//退出系统方式
        /// <summary>
        /// Both panels start collapsed, and the constructor always sets exactly one of them to
        /// visible.
        /// </summary>
        private Visibility _generalVisibility = Visibility.Collapsed;
        public Visibility GeneralVisibility
        {
            get { return _generalVisibility; }
            set
            {
                _generalVisibility = value;
                RaisePropertyChanged("GeneralVisibility");
            }
        }
        private Visibility _handOverVisibility = Visibility.Collapsed;
        public Visibility HandOverVisibility
        {
            get { return _handOverVisibility; }
            set
            {
                _handOverVisibility = value;
                RaisePropertyChanged("HandOverVisibility");
            }
        }

        /// <summary>
        /// 关机
        /// </summary>
        public ICommand PowerOffCommand
        {
            get
            {
                // These commands take an object parameter, but none of the handlers use it.
                return new RelayCommand<object>(this.ActionPowerOffCommand);
            }
        }
        /// <summary>
        /// 注销
        /// </summary>
        public ICommand LogOffCommand
        {
            get
            {
                return new RelayCommand<object>(this.ActLogOffCommand);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<object>(this.ActCancelCommand);
            }
        }
        /// <summary>
        /// 退出系统
        /// </summary>
        public ICommand ExitSystemCommand
        {
            get
            {
                return new RelayCommand<object>(this.ActExitSystemCommand);
            }
        }
        public ICommand GoHandOverCommand { get { return new RelayCommand(this.OnGoHandOverCommand); } }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExitSystemViewModel(EnumExitSystemType type)
            : base()
        {
            WinTitle = "退出系统";
            exitType = type;
            // ByClose and ByExit both fall to the general panel.
            if (exitType == EnumExitSystemType.ByHandOver)
            {//交接班
                HandOverVisibility = Visibility.Visible;
                GeneralVisibility = Visibility.Collapsed;
            }
            else
            {
                HandOverVisibility = Visibility.Collapsed;
                GeneralVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 关机
        /// </summary>
        /// <param name="obj"></param>
        public void ActionPowerOffCommand(object obj)
        {
            // The program exit runs before the machine shutdown is requested.
            Program.ExitCALBERIX();
            ComputerHelper.MyComputer.ShutDown();
        }

        /// <summary>
        /// 注销系统
        /// </summary>
        /// <param name="obj"></param>
        public void ActLogOffCommand(object obj)
        {
            // Log off restarts the program instead of ending the Windows session.
            Program.ReStart();
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="obj"></param>
        public void ActCancelCommand(object obj)
        {
            Log4NetService.NotesToFile("  取消退出系统！");
            // Cancel closes only this dialog, so the program keeps running.
            this.BaseClose();
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="obj"></param>
        public void ActExitSystemCommand(object obj)
        {
            Log4NetService.NotesToFile("  退出系统！");
            Program.Exit();
        }


        private void OnGoHandOverCommand()
        {
            // The page is initialised with OwnerWindow and shown in the main window first, and
            // only then is this dialog closed.
            var viewModel = new HandOverManageView();
            viewModel.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(viewModel);
            BaseClose();
        }

    }
}
