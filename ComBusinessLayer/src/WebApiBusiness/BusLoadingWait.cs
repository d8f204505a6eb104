/*
 * The waiting dialog of the business layer: ClientSynBusiness.ZMHttpRequestLoading (and the other
 * callers) put their request on BWAsyn, start it with RunBWAsyn, and only when the reply is slow
 * call ShowDialog, which shows a small window with the text until the work is done. The first
 * commit uses it without holding it; StyleCommon's LoadingWait can't be used here (StyleCommon
 * references this assembly). The window is built only inside ShowDialog, so a request that
 * answers in time never touches WPF.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ComBusinessLayer.WebApiBusiness
{
    public class BusLoadingWait
    {
        private readonly string _text;
        private object _window;//显示时才创建

        public BusLoadingWait(string text)
        {
            _text = text;
            BWAsyn = new BackgroundWorker();
            BWAsyn.RunWorkerCompleted += (s, e) =>
            {
                if (_window != null)
                {
                    CloseWindow();
                }
            };
        }

        /// <summary>
        /// 后台任务：调用方挂上 DoWork
        /// </summary>
        public BackgroundWorker BWAsyn { get; private set; }

        /// <summary>
        /// 对话框是否置顶
        /// </summary>
        public bool Topmost { get; set; } = true;

        /// <summary>
        /// 开始后台任务
        /// </summary>
        public void RunBWAsyn()
        {
            BWAsyn.RunWorkerAsync();
        }

        /// <summary>
        /// 任务未完成时显示等待框，任务完成后关闭并返回 true
        /// </summary>
        public bool? ShowDialog()
        {
            if (!BWAsyn.IsBusy)
            {
                return true;
            }
            return ShowWindow();
        }

        private bool? ShowWindow()
        {
            Window window = new Window
            {
                Content = new TextBlock { Text = _text, Margin = new Thickness(30, 20, 30, 20) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = Topmost
            };
            _window = window;
            // 显示前任务已结束则不再显示
            if (!BWAsyn.IsBusy)
            {
                return true;
            }
            return window.ShowDialog();
        }

        private void CloseWindow()
        {
            Window window = (Window)_window;
            window.Dispatcher.Invoke(() =>
            {
                if (window.IsVisible)
                {
                    window.DialogResult = true;
                }
            });
        }
    }
}
