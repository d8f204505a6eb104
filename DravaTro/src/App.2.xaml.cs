/*
 * Stops a second copy of the application from running and stops startup when the hosts file
 * mentions a given domain fragment. Both checks run in the App constructor, which Program.Main
 * calls before it configures logging or shows any window.
 */
using SeviceLayer;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace DravaTro
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Mutex hMainMutex;
        public App()
        {
            //防止多开程序的判断             
            bool outB;
            string appName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
            bool aloneProcess = true;
            // With initiallyOwned true, outB is true only when this call created the named mutex,
            // so false means another process already holds that name. The field keeps the mutex
            // alive for the App's lifetime.
            hMainMutex = new Mutex(aloneProcess, appName, out outB);
            if (!(aloneProcess && outB))
            {
                MessageBox.Show("应用程序已在执行");
                // Shutdown does not leave the constructor, so the hosts check below still runs.
                Application.Current.Shutdown();
            }
            try
            {
                // Any error while reading the hosts file, such as denied access, is swallowed so
                // that startup goes on.
                CheckHostFileChanged();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 检测host文件是否被修改。
        /// </summary>
        public void CheckHostFileChanged()
        {
            string hostFile = $@"C:\Windows\System32\drivers\etc\hosts";
            // The match is a case-sensitive substring test on the whole file, so a commented-out
            // hosts line also triggers it.
            if (File.Exists(hostFile) && File.ReadAllText(hostFile, System.Text.Encoding.Default).Contains(".dalvivex."))
            {
                MessageBox.Show("宝润预约的HOST文件被修改，请联系宝润技术客服进行解决。", "差评系统");
                Application.Current.Shutdown();
            }
        }
    }
}
