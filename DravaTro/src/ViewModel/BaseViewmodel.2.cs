/*
 * Provides the shared view-model base for dialogs: a bindable title, a bindable pay-plugin button
 * visibility, a cancel command, a select-all-on-focus command, and close and focus helpers. The
 * window-side behaviour comes from outside through the three Action properties. BaseClose,
 * BaseOKClose and BaseFocus only set the result flag and queue those actions on the application
 * dispatcher, so the real close or focus happens after the current handler returns.
 */
using GalaSoft.MvvmLight;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 基类
    /// </summary>
    public class BaseViewModel : ViewModelBase
    {
        /// <summary>
        /// 窗口标题
        /// </summary>
        private string _winTitle;
        public string WinTitle
        {
            get { return _winTitle; }
            set
            {
                _winTitle = value;

                // Uses the expression overload of RaisePropertyChanged, so the property name comes
                // from the lambda rather than from a string as in the property below.
                RaisePropertyChanged(() => WinTitle);
            }
        }

        private Visibility _basePayPlugInSetupVisibility;
        /// <summary>
        /// 支付插件安装按钮显示
        /// </summary>
        public Visibility basePayPlugInSetupVisibility
        {
            get { return _basePayPlugInSetupVisibility; }
            set
            {
                _basePayPlugInSetupVisibility = value;
                RaisePropertyChanged("basePayPlugInSetupVisibility");
            }
        }

        /// <summary>
        /// 窗体事实性的关闭操作
        /// </summary>
        public Action _closeAction { get; set; }

        public Action _focusAction { get; set; }

        public Action _OkcloseAction { get; set; }

        public Window OwnerWindow { get; set; }

        public BaseViewModel() : base()
        {

        }
        
        /// <summary>
        /// 左上角的取消按钮
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            // A new RelayCommand is built on every read; it runs BaseClose, the same path as any
            // non-OK close.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(CancelWindow); }
        }
        /// <summary>
        /// 文本框获得焦点时全选
        /// </summary>
        public System.Windows.Input.ICommand TextBoxGotFocusCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<TextBox>(TextBoxGotFocus); }
        }

        private void CancelWindow()
        {
            BaseClose();
        }

        /// <summary>
        /// Holds the last close kind: false after BaseClose, true after BaseOKClose. It is set
        /// before the close action is queued, so it is already correct when that action runs.
        /// </summary>
        public bool winDialogResult = false;
        /// <summary>
        /// 窗体关闭方法
        /// </summary>
        public void BaseClose()
        {
            winDialogResult = false;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The null check sits inside the queued delegate, so an action assigned after
                // BaseClose is called but before the dispatcher runs still fires; if none is set,
                // closing only resets the flag.
                if (_closeAction != null)
                    _closeAction();
            }));
        }
        /// <summary>
        /// 窗体关闭方法
        /// </summary>
        public void BaseOKClose()
        {
            winDialogResult = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_OkcloseAction != null)
                    _OkcloseAction();
            }));
        }
        /// <summary>
        /// 焦点操作
        /// </summary>
        public void BaseFocus()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_focusAction != null)
                    _focusAction();
            }));
        }
        private void TextBoxGotFocus(TextBox textBox)
        {
            if (textBox != null)
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Queued at ContextIdle, which is below input priority, so SelectAll runs only
                    // after pending input has been handled.
                    textBox.SelectAll();
                }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }  
    }
}
