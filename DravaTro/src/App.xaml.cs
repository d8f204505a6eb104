/*
 * Allows a single running instance through a named mutex and shuts down when another copy holds it
 * or the hosts file maps a particular host name. Both checks run in the constructor, before Main
 * configures anything else.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace DravaTro
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 互斥体
        /// </summary>
        private System.Threading.Mutex appMutex;

        public App()
        {
            bool createnew = true;
            bool mutexWasCreate;
            string name = Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().GetName().Name);
            // The name is the entry assembly name; mutexWasCreate is false when another process
            // already created the mutex.
            appMutex = new System.Threading.Mutex(createnew, name, out mutexWasCreate);
            if (!(createnew & mutexWasCreate))
            {
                MessageBox.Show("应用已开启");
                Application.Current.Shutdown();
            }

            try
            {
                CheckHostFileChanged();
            }
            catch
            {
            }
        }

        public void CheckHostFileChanged()
        {
            string path = @"C:\Windows\System32\drivers\etc\hosts";
            if (File.Exists(path))
            {
                string result = File.ReadAllText(path, System.Text.Encoding.Default);
                // A match asks the user to clear the hosts file and shuts down; read failures are
                // swallowed by the caller.
                if (result.Contains("fast-int.service.example"))
                {
                    MessageBox.Show("请清空hosts文件，在退出应用。", "提示");
                    Application.Current.Shutdown();
                }
            }
        }
    }
}
