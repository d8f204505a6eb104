/*
 * Provides a Window base that notifies property changes and, once loaded, positions itself by two
 * public flags: maximized at the screen origin by default, or placed at a fixed offset from the
 * recorded main window position. BaseOkClose records a true result in both the field and
 * DialogResult before closing, and ShowDialog(Window) sets the owner before showing modally.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace StyleCommon.BaseControls
{
    public class BaseWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 该子窗体是否最大化
        /// </summary>
        public bool IFWinFull = true;
        /// <summary>
        /// 如果窗体是在cookwin中使用的
        /// </summary>
        public bool IFCookWin = false;
        //返回该窗口的对话框返回值
        public bool winDialogResult = false;
        //记录当前活动父窗体，用于非模式子窗体
        public static Window BaseWindowOwner;
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 初始化对话框
        /// </summary>
        public BaseWindow()
            : base()
        {
            // Positioning waits for Loaded, so flags set after construction but before showing
            // still take effect.
            Loaded += BaseWindow_Loaded;
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (IFWinFull)
            {
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = 0;
                this.Top = 0;
                this.WindowState = WindowState.Maximized;
            }
            //如果是主窗体下的子窗体，定位到主窗体内的固定位置
            if (IFCookWin)
            {
                // This runs after the maximize step, so when both flags are true this placement
                // wins and the window is restored to normal size.
                this.WindowState = System.Windows.WindowState.Normal;
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                // For example, a recorded main window left of 100 gives a Left of 691.
                this.Left = StyleCommon.CommControls.SELDERAAppInfo.AppWinLeft + 588 + 3;
                this.Top = StyleCommon.CommControls.SELDERAAppInfo.AppWinTop + 47;

            }
        }

        /// <summary>
        /// 基本窗体确认关闭方法
        /// </summary>
        public void BaseOkClose()
        {
            // The field keeps the true result readable on the window object as well as through
            // DialogResult.
            winDialogResult = true;
            this.DialogResult = true;
            Close();
        }

        /// <summary>
        /// 该方法用于模式子窗体显示
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public Nullable<bool> ShowDialog(Window window)
        {
            this.Owner = window;
            return base.ShowDialog();
        }
      
    }
}
