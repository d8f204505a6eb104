/*
 * Entry point and shutdown paths for the application. Main either relaunches itself elevated or,
 * when already running as administrator, builds the WPF App, configures logging and mapping, may
 * switch server addresses from config, checks the data model, hooks unhandled-exception logging
 * and runs the login window. ExitCALBERIX releases the AI service, order helper, devices and update
 * channel, and both ReStart and Exit call it before ending the process.
 */
using System;
using System.Configuration;
using System.Security.Principal;
using System.Windows;

namespace DravaTro
{
    public class Program
    {
        public static App app;

        public static View.LoginView LoginView;

        public static ViewModel.MainViewModel MainViewModel;

        [STAThread]
        private static void Main(string[] args)
        {
            //判断是否为管理员
            if (ComBusinessLayer.ServiceHelper.AdministratorCheck.IsRunningAsAdministrator())
            {
                //显示计时计初始化化时间
                System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                // Timing starts before App is created, so the logged figure includes the App
                // constructor's instance and hosts checks.
                watch.Start();

                app = new App();
                app.InitializeComponent();

                // Log4net reads its settings from the application config; this must precede
                // anything below that logs.
                log4net.Config.XmlConfigurator.Configure();///配置Log4Net                                      
                ViewModelHelper.MapperProfile.InitMapperConfig();//初始化自动映射

                #region 组装测试连接地址
                string test = ConfigurationManager.AppSettings["TestURL"];
                string test2 = ConfigurationManager.AppSettings["TakeOutURI"];
                // Only a non-blank TestURL switches to test mode; TakeOutURI is copied as read, so
                // it is null when that key is absent.
                if (!string.IsNullOrWhiteSpace(test))
                {
                    ComBusinessLayer.BaseBusiness.Constants.SERVER_URL = test;
                    ComBusinessLayer.BaseBusiness.Constants.TakeOutURI = test2;
                    ComBusinessLayer.BaseBusiness.CommBusiness.IsTestVersion = true;
                    // the test office's file server, which the log upload sends to
                    ComBusinessLayer.BaseBusiness.Constants.UpLoadFtpServerURI = ConfigurationManager.AppSettings["UpLoadFtpURI"] ?? ComBusinessLayer.BaseBusiness.Constants.UpLoadFtpServerURI;
                }
                #endregion

                //----------检测本地DBmodel和服务器是否保持一致----------
                ComBusinessLayer.BaseBusiness.DBModelHelper dbModelHelper = new ComBusinessLayer.BaseBusiness.DBModelHelper();
                // Runs after the server address is settled, so with TestURL set the check goes
                // against the test server.
                dbModelHelper.CheckModelUpdate();

                //配置文件兼容处理
                ComBusinessLayer.BaseBusiness.OEMService.LoadConfig();

                #region 未处理异常捕获

                // Registered after the startup checks, so exceptions thrown above reach neither
                // handler.
                app.DispatcherUnhandledException += SeviceLayer.Log4NetService.App_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += SeviceLayer.Log4NetService.CurrentDomain_UnhandledException;

                #endregion

                LoginView = new View.LoginView();

                watch.Stop();
                string temp = "初始化时间：";
                TimeSpan timespan = watch.Elapsed;
                // Holds seconds despite its name; an Elapsed of 2.5 s logs "2.5".
                double totalMinutes = timespan.TotalSeconds;
                SeviceLayer.Log4NetService.NotesToFile(temp + totalMinutes.ToString());


                app.Run(LoginView);
            }
            else
            {
                //以管理员的身份打开
                System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
                // Relaunches this same executable; the "runas" verb asks Windows to start it
                // elevated, and this instance then returns from Main and ends.
                processInfo.FileName = System.Reflection.Assembly.GetEntryAssembly().Location;
                processInfo.Verb = "runas";
                try
                {
                    System.Diagnostics.Process.Start(processInfo);
                }
                catch (Exception exception)
                {
                    // Declining the elevation prompt makes Process.Start throw; the message goes
                    // to the console and no instance keeps running.
                    Console.WriteLine(exception.Message);
                }
            }
        }

        /// <summary>
        /// 退出应用程序
        /// </summary>
        public static void ExitCALBERIX()
        {
            // Teardown shared by ReStart and Exit; the false argument stops the order helper
            // rather than starting it.
            ComBusinessLayer.AIBusiness.AIFoodBusiness.ExitAI();
            ComBusinessLayer.BaseBusiness.CommBusiness.StartOrEndMealOrderExe(false, "ExitCALBERIX");
            ComBusinessLayer.BaseBusiness.CommBusiness.CloseElecDev();
            ViewModel.CommViewModel.RabbitUpdate(false);
        }

        /// <summary>
        /// 重启
        /// </summary>
        public static void ReStart()
        {
            try
            {
                ExitCALBERIX();
                System.Windows.Forms.Application.ExitThread();
                System.Windows.Forms.Application.Exit();
                // Restart starts a new instance; the Kill that follows forces this process to end
                // even if windows or threads would keep it alive.
                System.Windows.Forms.Application.Restart();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("重启程序时发生异常:" + ex.ToString());
            }
        }

        public static void Exit()
        {
            try
            {
                ExitCALBERIX();
                // Queued on the UI dispatcher, so it runs after work already pending there; this
                // try only covers ExitCALBERIX and the queuing, not exceptions inside the delegate.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    System.Environment.Exit(System.Environment.ExitCode);
                    //关闭进程
                    System.Diagnostics.Process[] progressArray = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName);
                    if (progressArray.Length > 0)
                    {
                        for (int i = 0; i < progressArray.Length; i++)
                        {
                            System.Diagnostics.Process niProcess = progressArray[i];
                            if (!niProcess.HasExited)
                            {
                                niProcess.Kill();
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("退出程序时发生异常:" + ex.ToString());
            }
        }
    }
}
