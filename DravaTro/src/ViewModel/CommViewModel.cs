/*
 * Static helpers shared by the client: starting or stopping the update and notification service
 * for the current store and machine, and showing a modal loading dialog around an action.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Configuration;
using System.Threading.Tasks;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 主窗口viewmodel
    /// </summary>
    public class CommViewModel : BaseViewModel
    {
        /// <summary>
        /// 支付金额
        /// </summary>

        private static decimal PayAmt = 0m;
        /// <summary>
        /// 窗口打开时候的宽
        /// </summary>
        public static double MainWidth = 0;
        /// <summary>
        /// 窗口打开时候的高
        /// </summary>
        public static double MainHeight = 0;

        /// <summary>
        /// Rabbit通知及更新功能的启停次数，旧的重试见到它已变化即停止
        /// </summary>
        private static int rabbitTurn = 0;

        /// <summary>
        /// 启动或关闭Rabbit通知及更新功能
        /// </summary>
        /// <param name="open">开启或关闭</param>
        public static void RabbitUpdate(bool open = true)
        {
            if (open)
            {
                int turn = System.Threading.Interlocked.Increment(ref rabbitTurn);
                try
                {
                    string account = CommBusiness.systemParam.StoreInfo.account;
                    string code = CommBusiness.systemParam.StoreInfo.code;
                    string deviceid = CommBusiness.GetMachNo();

                    int ver = 0;
                    // A missing, blank or non-integer Version setting leaves ver at 0; "30" gives
                    // 30, but "3.0" fails to parse and also gives 0.
                    string versin = ConfigurationManager.AppSettings["Version"];
                    if (!string.IsNullOrWhiteSpace(versin))
                    {
                        int.TryParse(versin, out ver);
                    }
                    UpdateProgram.Start(1, account, code, deviceid, ver);
                }
                catch (Exception ex)
                {
                    // Each failure is logged, then after one second RabbitUpdate is called again
                    // with open true in the background. This retries with no limit until Start
                    // returns without throwing, or until RabbitUpdate is called again (a stop or a
                    // restart), so only the latest start keeps retrying.
                    Log4NetService.NotesToFile("RabbitUpdate:" + ex.ToString());
                    Task.Delay(1000).ContinueWith(t =>
                    {
                        if (turn == System.Threading.Volatile.Read(ref rabbitTurn))
                        {
                            RabbitUpdate();
                        }
                    });
                }
            }
            else
            {
                System.Threading.Interlocked.Increment(ref rabbitTurn);
                UpdateProgram.Exit();
            }
        }

        public static void ShowLoading(Action _actionDo, string tips, object parameter = null, bool showClose = true, int seconds = 0)
        {

            LoadingWait loadWait = new LoadingWait(_actionDo, tips, parameter, showClose, seconds);
            loadWait.ShowDialog();
        }
    }
}
