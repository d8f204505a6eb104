/*
 * Lets the user leave the program in one of several ways: power off the computer, log off by
 * restarting, exit, cancel, or move on to shift handover. The EnumExitSystemType given to the
 * constructor decides, through the two bound Visibility properties, which of two button groups the
 * view shows. Every command either ends or restarts the program, or closes only this window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using GalaSoft.MvvmLight.Command;
using SeviceLayer.ComputerHelper;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using DravaTro.View.IndexManage;
using DravaTro.View.HandOverManage;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 退出系统的枚举
    /// </summary>
    public enum EnumExitSystemType
    {
        /// <summary>
        /// ByChangeMenu shows the general buttons and ByHandOver the handover ones. The constructor
        /// treats any value other than ByHandOver like ByChangeMenu.
        /// </summary>
        ByChangeMenu, //常规菜单
        ByHandOver //交班管理菜单
    }

    public class ExitSystemViewModel : BaseViewModel
    {
        /// <summary>
        /// Both groups start collapsed, and the constructor always makes exactly one of them
        /// visible.
        /// </summary>
        private Visibility generalVisibility = Visibility.Collapsed;
        /// <summary>
        /// 常规菜单的，可见时表示显示
        /// </summary>
        public Visibility GeneralVisibility
        {
            get
            {
                return generalVisibility;
            }
            set
            {
                generalVisibility = value;
                RaisePropertyChanged("GeneralVisibility");
            }
        }
        private Visibility handOverVisibility = Visibility.Collapsed;
        /// <summary>
        /// 交班管理菜单的可见时表示显示
        /// </summary>
        public Visibility HandOverVisibility
        {
            get
            {
                return handOverVisibility;
            }
            set
            {
                handOverVisibility = value;
                RaisePropertyChanged("HandOverVisibility");
            }
        }
        /// <summary>
        /// 关闭计算机
        /// </summary>
        public ICommand PowerOffCommand
        {
            get
            {
                // The command parameter is passed on to ActionPowerOffCommand but never read. The
                // same holds for the other object-taking commands here.
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(ActionPowerOffCommand);
            }
        }
        
        /// <summary>
        /// 退出登录
        /// </summary>
        public ICommand LogOffCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(ActLogOffCommand);
            }
        }       
        /// <summary>
        /// 取消退出
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(ActCancelCommand);
            }
        }
      
        /// <summary>
        /// 退出命令菜单
        /// </summary>
        public ICommand ExitSystemCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(ActExitSystemCommand);
            }
        }    
        /// <summary>
        /// 跳到交班界面
        /// </summary>
        public ICommand GoHandOverCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionGoHandOverCommand);
            }
        }
      
        /// <summary>
        /// Used only for the constructor's choice of visible group; no command reads it afterwards.
        /// </summary>
        private EnumExitSystemType type;
        /// <summary>
        /// ExitSystemViewModel试图构造函数
        /// </summary>
        /// <param name="type"></param>
        public ExitSystemViewModel(EnumExitSystemType type)
        {
            WinTitle = "退出系统";
            this.type = type;
            if (this.type == EnumExitSystemType.ByHandOver)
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
        /// <summary>
        /// 关闭系统
        /// </summary>
        public void ActionPowerOffCommand(object obj)
        {
            // Program.ExitCALBERIX is called first, so it runs before the shutdown is requested.
            Program.ExitCALBERIX();
            MyComputer.ShutDown();

        }
        /// <summary>
        /// 退出系统
        /// </summary>
        public void ActLogOffCommand(object obj)
        {
            // Logging off is done by restarting the program, not by closing this window.
            Program.ReStart();
        }
        /// <summary>
        /// 取消退出
        /// </summary>
        public void ActCancelCommand(object obj)
        {
            // Only this window closes; the program and the page behind it stay as they were.
            Log4NetService.NotesToFile("取消退出系统");
            BaseClose();
        }
        /// <summary>
        /// 退出系统的命令按钮
        /// </summary>
        public void ActExitSystemCommand(object obj)
        {
            // The note is written before Program.Exit so the exit is on record.
            Log4NetService.NotesToFile("退出系统");
            Program.Exit();
        }
        /// <summary>
        /// 跳到交班界面
        /// </summary>
        private void ActionGoHandOverCommand()
        {
            // The handover page gets this window's owner through Init and is shown as a page of
            // the main view; only then is this window closed.
            var view = new HandOverManageView();
            view.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(view);
            //关闭自己
            BaseClose();
        }
    }
}
