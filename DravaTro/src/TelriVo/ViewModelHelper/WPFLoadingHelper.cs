/*
 * Runs a long action on the loading window's background worker and shows that window as a modal
 * dialog only if the action has not finished when the timeout service reports expiry, so quick
 * actions show no window.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using StyleCommon.CommControls;
using System;
using System.Windows;

namespace TelriVo.ViewModelHelper
{
    public class WPFLoadingHelper
    {
        /// <summary>
        /// 进行耗时操作并显示加载窗口
        /// </summary>
        /// <param name="actionDo">耗时任务</param>
        public static void DoLoading(Action actionDo, string loadingtext = "", bool showClose = true)
        {
            string BWAsynResultStr = null;

            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在努力加载中...";
            }
            //加载窗体
            LoadingWait loadingWait = new LoadingWait(loadingtext, false, showClose, 0);
            //不加此功能，强判断为非线程操作
            loadingWait.BWAsyn.DoWork += (s, e) =>
            {
                //开启线程耗时操作
                actionDo();
                BWAsynResultStr = "Success";
            };
            loadingWait.RunBWAsyn();

            TimeOutService timeOutService = new TimeOutService(1);
            // Spins without sleeping until the worker sets the result string or the timeout
            // expires.
            while (!timeOutService.isTimeOut())
            {
                if (BWAsynResultStr != null)
                {
                    break;
                }
            }
            // Null means the action is still running or threw; ShowDialog then blocks the caller
            // until the dialog closes.
            if (BWAsynResultStr == null)
            {
                System.Nullable<bool> result = loadingWait.ShowDialog();
            }
        }
    }
}
