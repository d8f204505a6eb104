/*
 * Holds static helpers shared by view models: starting or stopping the silent program update, and
 * showing a modal loading window around an action.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using SeviceLayer;
using StyleCommon.CommControls;
using System;
using System.Configuration;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 公用模型类
    /// </summary>
    public class CommViewModel : BaseViewModel
    {
        /// <summary>
        /// 更新，静默操作
        /// </summary>
        /// <param name="open"></param>
        public static void RabbitUpdate(bool open = true)
        { 
            if (open)
            {
                try
                {
                    string account = CommBusiness.systemParam.StoreInfo.account;
                    string code = CommBusiness.systemParam.StoreInfo.code;
                    string machno = CommBusiness.GetMachNo();
                    int Rabbitupdto = 0; 
                    // Reads the optional Rabbitupdto setting; when it is missing, blank or not an
                    // integer, Rabbitupdto stays 0, because TryParse writes 0 on failure.
                    string Rabbit = BelvaVo.AppSettings["Rabbitupdto"];
                    if (!string.IsNullOrWhiteSpace(Rabbit))
                    {
                        int.TryParse(Rabbit, out Rabbitupdto);
                    }
                    UpdateProgram.Start(1, account, code, machno, Rabbitupdto); 
                }
                catch (Exception ex)
                {
                    // Any failure in this branch, including a null StoreInfo, is logged with the
                    // full exception text and swallowed, so the caller never sees an exception
                    // from it.
                    Log4NetService.NotesToFile("当前更新流程出错，错误原因：" + ex.ToString());  
                }
            }
            else
            {
                ComBusinessLayer.WebApiBusiness.UpdateProgram.Exit(); 
            }
        }
     
        private static decimal PayAmt;
        public static double MainWidth;
        public static double MainHeight;

        /// <summary>
        /// 正在处理中的等待页面
        /// </summary>
        public static void ShowLoading(Action _actionDo, string tips, object parameter = null, bool showClose = true, int seconds = 0)
        {
            LoadingWait m = new LoadingWait(_actionDo, tips, parameter, showClose, seconds);
            // ShowDialog blocks the caller until the LoadingWait window closes; the action, tips,
            // parameter, close-button flag and seconds are all handed to that window.
            m.ShowDialog();
        }

    }
}
