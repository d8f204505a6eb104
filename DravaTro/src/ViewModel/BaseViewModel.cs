/*
 * Base view model that sets screen-dependent visibility flags when it is built and gives derived
 * view models a common way to close, confirm or refocus their window. Close, OK-close and focus
 * requests are not run directly: each sets winDialogResult where relevant and posts the matching
 * delegate to the UI dispatcher, so the view must assign _closeAction, _OkcloseAction or
 * _focusAction before the request is made. Commands are exposed for cancelling, for selecting a
 * text box's content on focus, and for opening the settings page through Program.MainViewModel.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.ViewModel
{
    public class BaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the constructor: true when the primary screen was exactly 1024 pixels wide
        /// at construction.
        /// </summary>
        public bool base1024BoundsFlag = false;//原始是否为1024分辨率
        /// <summary>
        /// 整个页面顶部的标题
        /// </summary>
        private string winTitleUi = null;
        public string WinTitle
        {
            get
            {

                return winTitleUi;
            }
            set
            {
                winTitleUi = value;
                RaisePropertyChanged(() => WinTitle);
            }
        }

        /// <summary>
        /// 是否显示银联在线支付设置
        /// </summary>
        private Visibility BasePayPlugInSetupVisibilityUi = Visibility.Collapsed;
        public Visibility basePayPlugInSetupVisibility
        {
            get
            {

                return BasePayPlugInSetupVisibilityUi;
            }
            set
            {
                BasePayPlugInSetupVisibilityUi = value;
                RaisePropertyChanged("basePayPlugInSetupVisibility");
            }
        }

        /// <summary>
        /// 是否显示次数
        /// </summary>
        private bool showTimesFlagUi = true;
        /// <summary>
        /// 是否显示最少余额查询按钮
        /// </summary>
        private bool minRatioQueryIsOpen = false;
        public bool MinRatioQueryIsOpen
        {
            get
            {

                return minRatioQueryIsOpen;
            }
            set
            {
                minRatioQueryIsOpen = value;
                RaisePropertyChanged(() => MinRatioQueryIsOpen);
            }

        }

        /// <summary>
        /// 是否显示最少余额查询按钮
        /// </summary>
        private Visibility minRatioQueryVisibility = Visibility.Collapsed;
        public Visibility MinRatioQueryVisibility
        {
            get
            {

                return minRatioQueryVisibility;
            }
            set
            {
                minRatioQueryVisibility = value;
                RaisePropertyChanged(() => MinRatioQueryVisibility);
            }

        }
        /// <summary>
        /// 是否显示次数
        /// </summary>
        public bool ShowTimesFlag
        {
            get
            {

                return showTimesFlagUi;
            }
            set
            {
                showTimesFlagUi = value;
                RaisePropertyChanged(() => ShowTimesFlag);
            }

        }
        /// <summary>
        /// 是否显示最少余额查询按钮
        /// </summary>
        private Visibility minRatioQueryHiden = Visibility.Visible;
        public Visibility MinRatioQueryHiden
        {
            get
            {

                return minRatioQueryHiden;
            }
            set
            {
                minRatioQueryHiden = value;
                RaisePropertyChanged(() => MinRatioQueryHiden);
            }

        }
        public BaseViewModel()
        {
            // Only an exact width of 1024 takes this branch, so a 1280 or 1366 wide screen falls
            // to the else branch. The two visibility properties are always set opposite to each
            // other, and ShowTimesFlag is false exactly when MinRatioQueryHiden is Collapsed.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 1024)//原始1024时，进入更多时显示余额查询的按钮
            {
                MinRatioQueryVisibility = Visibility.Visible;
                MinRatioQueryHiden = Visibility.Collapsed;
                ShowTimesFlag = false;
                base1024BoundsFlag = true;
            }
            else
            {
                MinRatioQueryVisibility = Visibility.Collapsed;
                MinRatioQueryHiden = Visibility.Visible;
                ShowTimesFlag = true;
                base1024BoundsFlag = false;
            }
        }

        /// <summary>
        /// 交互之关闭动作委托
        /// </summary>
        public Action _closeAction { get; set; }
		public Action _focusAction { get; set; }
		public Action _OkcloseAction { get; set; }
        /// <summary>
        /// 关闭基类
        /// </summary>
        public void BaseClose()
        {
            // The result is set before the close is posted, so winDialogResult already reads false
            // when _closeAction runs; it is set even if no action is assigned.
            winDialogResult = false;
            // BeginInvoke queues the call on the UI thread and returns at once, so BaseClose may
            // be called from any thread, but the window has not closed yet when it returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_closeAction != null)
                { _closeAction(); }
            }));
        }
        /// <summary>
		/// OK关闭基类
		/// </summary>
		public void BaseOKClose()
        {
            // Works like BaseClose but sets winDialogResult to true before the handler of
            // _OkcloseAction runs.
            winDialogResult = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_OkcloseAction != null)
                { _OkcloseAction(); }
            }));
        }
        /// <summary>
        /// 交互之焦点事件基类
        /// </summary>
        public void BaseFocus()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_focusAction != null)
                { _focusAction(); }
            }));
        }
        /// <summary>
        /// 窗口数据交互对窗口的类
        /// </summary>
        public Window OwnerWindow { get; set; }

        /// <summary>
        /// False after BaseClose and true after BaseOKClose; it stays false if neither has run.
        /// </summary>
        public bool winDialogResult = false;
        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        public ICommand CancelCommand
        {
            // A new command is created on each read; it routes through CloseWin to BaseClose.
            get { return new RelayCommand(CloseWin, false); }
        }
        /// <summary>
		/// 文本框获取焦点时事件
		/// </summary>
		public ICommand TextBoxGotFocusCommand
        {
            get { return new RelayCommand<TextBox>(TextBoxGotFocusEvent, false); }
        }
        /// <summary>
        /// 数据设置之前进行一下操作
        /// </summary>
        public ICommand GoToButtonSortCommand
        {
            get { return new RelayCommand<string>(GoToSettingViewEvent, false); }
        }
        /// <summary>
        /// 跳转设置界面
        /// </summary>
        /// <param name="a"></param>
        private void GoToSettingViewEvent(string a)
        {
            // The current SelectIndex is copied into SelectNZIndex before being cleared to -1;
            // swapping these two lines would store -1 instead.
            Program.MainViewModel.SelectNZIndex = Program.MainViewModel.SelectIndex;
            Program.MainViewModel.SelectIndex = -1;
            // The command parameter string is handed unchanged to the settings view, which is then
            // shown through the main view model.
            View.ParamSetManage.SettingView settingView = new View.ParamSetManage.SettingView(a);
            Program.MainViewModel.ShowPage(settingView);
        }
        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        private void CloseWin()
        {
            BaseClose();
        }

        private void TextBoxGotFocusEvent(TextBox a)
        {
            if (null != a)
            {
                // SelectAll is queued at ContextIdle priority, so it runs only after the
                // dispatcher has finished higher-priority work, including the input processing
                // that moved focus into the box. A null parameter does nothing.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    a.SelectAll();
                }), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
            }
        }
    }
}
