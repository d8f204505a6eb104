/*
 * Acts as the process entry point. When the process is elevated, it builds the App and configures
 * log4net and AutoMapper. It may switch to test server addresses, checks the database model, hooks
 * the global exception handlers and then runs the login window. Otherwise it relaunches itself
 * with the runas verb and returns. ReStart and Exit both call ExitCALBERIX first, so the AI,
 * meal-order program, devices and Rabbit updates are stopped before the process ends.
 */
using DravaTro.View;
using DravaTro.ViewModel;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ServiceHelper;
using log4net;
using SeviceLayer;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace DravaTro
{
    public class Program
    {
        /// <summary>
        /// app and LoginView are assigned in Main and are static so that other classes can reach
        /// the running instances.
        /// </summary>
        public static App app;
        public static View.LoginView LoginView;
        public static ViewModel.MainViewModel MainViewModel;

        /// <summary>
        /// WPF windows need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (AdministratorCheck.IsRunningAsAdministrator())
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                app = new App();
                app.InitializeComponent();
                log4net.Config.XmlConfigurator.Configure(); //启用log4net
                ViewModelHelper.MapperProfile.InitMapperConfig();//配置Automapper

                //用于测试需要替换测试环境
                string test_SERVER_URL = BelvaVo.AppSettings["test_SERVER_URL"];
                string test_TakeOutURI = BelvaVo.AppSettings["test_TakeOutURI"];
                // Only test_SERVER_URL decides the switch, and test_TakeOutURI is copied even if
                // blank.
                if (!string.IsNullOrWhiteSpace(test_SERVER_URL))
                {
                    Constants.SERVER_URL = test_SERVER_URL;
                    Constants.TakeOutURI = test_TakeOutURI;
                    CommBusiness.IsTestVersion = true;
                }
                // This runs before the exception handlers below are attached, so its errors do not
                // reach them.
                new DBModelHelper().CheckModelUpdate();

                //应用程序级捕获异常
                app.DispatcherUnhandledException += SeviceLayer.Log4NetService.App_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += SeviceLayer.Log4NetService.CurrentDomain_UnhandledException;

                LoginView = new View.LoginView();
                sw.Stop();
                // The time covers everything from creating the App up to constructing LoginView,
                // logged in seconds.
                Log4NetService.NotesToFile("初始化界面LoginView用时:"+sw.Elapsed.TotalSeconds);
                // Run blocks until the application shuts down.
                app.Run(LoginView);
            }
            else
            {
                //启动新的使用管理员权限运行的进程，并关闭当前进程。
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // Command-line arguments are not passed on to the elevated copy.
                startInfo.FileName = Assembly.GetEntryAssembly().Location;
                //设置启动动作,确保以管理员身份运行 
                startInfo.Verb = "runas";
                // If the user declines the elevation prompt, Process.Start throws, and only the
                // message is written out before Main returns and this process ends.
                try
                {
                    Process.Start(startInfo);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

        }
        /// <summary>
        /// Shutdown steps shared by ReStart and Exit, run in this order before the process goes
        /// away.
        /// </summary>
        public static void ExitCALBERIX()
        {
            AIFoodBusiness.ExitAI();
            CommBusiness.StartOrEndMealOrderExe(false, $"提示:YCY退出");
            CommBusiness.CloseElecDev();
            ViewModel.CommViewModel.RabbitUpdate(false);
        }

        /// <summary>
        /// 应用程序重启
        /// </summary>
        public static void ReStart()
        {
            try
            {
                ExitCALBERIX();
                System.Windows.Forms.Application.ExitThread();
                System.Windows.Forms.Application.Exit();
                // Restart launches a new instance with the same command line, and Kill then ends
                // this process at once instead of waiting on normal shutdown.
                System.Windows.Forms.Application.Restart();
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("MainViewModel.ReStart:" + ex.ToString());
            }
        }
        public static void Exit()
        {
            try
            {
                ExitCALBERIX();
                // The exit is queued onto the UI dispatcher rather than run on the calling thread.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Environment.Exit(Environment.ExitCode);
                    var proc = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                    if (proc.Length > 0)
                    {
                        foreach (var p in proc)
                        {
                            if (p.HasExited == false)
                            {
                                p.Kill();
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("MainViewModel.Exit:" + ex.ToString());
            }
        }

    }
}
