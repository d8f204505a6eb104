/*
 * Runs an action on a LoadingWait background worker, then spin-waits until TimeOutService(1)
 * reports a timeout or the action finishes. The modal loading dialog is shown only if the action
 * is still running after that wait, so quick actions never flash a window.
 */
using ComBusinessLayer.WebApiBusiness;
using StyleCommon.CommControls;
using System;
using System.Windows;

namespace TelriVo.ViewModelHelper
{
    /// <summary>
    /// WPF窗口里的方法，异步处理，并料有结果的异步处理
    /// </summary>
    public class WPFLoadingHelper
    {
        /// <summary>
        /// WPF窗口里的方法，异步处理
        /// </summary>
        /// <param name="actionDo">异步操作的方法</param>
        /// <param name="loadingtext">等待界面的显示文字</param>
        public static void DoLoading(Action actionDo, string loadingtext = "", bool showClose = true)
        {
            // The worker thread sets this, and null means the action has not finished yet.
            string exeResult = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在登录";
            }
            LoadingWait viewLoading = new LoadingWait(loadingtext, false, showClose, 0);
            viewLoading.BWAsyn.DoWork += (s, e) =>
            {
                actionDo();
                exeResult = "ok";
            };
            viewLoading.RunBWAsyn();
            TimeOutService service = new TimeOutService(1);
            // A busy loop with no sleep that holds the calling thread until the timeout or
            // completion.
            while (!service.isTimeOut())
            {
                if (exeResult != null)
                {
                    break;
                }
            }

            // The dialog shows only while the action is still running.
            if (exeResult == null)
            {
                viewLoading.ShowDialog();
            }
        }
    }
}
