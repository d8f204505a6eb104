/*
 * Downloads an update or data package over HTTP into a DataExchange folder beside the executable,
 * unpacks it into UpdateData, and then hands off to an external updater program before exiting the
 * app. The constructor starts a background STA thread that either runs updateversion (no version
 * given, so the login view's version is used) or importdata (with the supplied version). Download
 * progress, tips and button visibility are pushed to bound properties from that worker thread.
 * After a failure the Refresh command waits three seconds behind a modal busy dialog and then
 * reruns the same path on a thread-pool task, choosing it again from _versioninfo.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.ComputerHelper;
using System;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using ComBusinessLayer;
using System.Windows;
using Models.DBModels;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class DataExchangeMessageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by Start to store the last update time.
        /// </summary>
        private IParamBusiness ParamBus = new ParamBusiness();
        /// <summary>
        /// Ends with a backslash so file names can be appended directly; DownloadUpdateData strips
        /// it to get the folder path.
        /// </summary>
        private static readonly string ExchangeMessage = AppDomain.CurrentDomain.BaseDirectory + @"DataExchange\";

        /// <summary>
        /// Set to the response's ContentLength, which is -1 when the server sends no length, so the
        /// bar's maximum can be negative.
        /// </summary>
        private double _MaxValue;
        public virtual double MaxValue
        {
            get { return _MaxValue; }
            set
            {
                _MaxValue = value;
                RaisePropertyChanged(() => MaxValue);
            }
        }

        private double _NowValue;
        public virtual double NowValue
        {
            get { return _NowValue; }
            set
            {
                _NowValue = value;
                RaisePropertyChanged(() => NowValue);
            }
        }

        private string _Tips = string.Empty;
        public virtual string Tips
        {
            get { return _Tips; }
            set
            {
                _Tips = value;
                RaisePropertyChanged(() => Tips);
            }
        }

        /// <summary>
        /// Shown for three seconds after a successful unzip, then hidden again.
        /// </summary>
        private Visibility _LoginVisibility = Visibility.Collapsed;
        public Visibility LoginVisibility
        {
            get { return _LoginVisibility; }
            set
            {
                _LoginVisibility = value;
                RaisePropertyChanged(() => LoginVisibility);
            }
        }

        private Visibility _CloseVisibility = Visibility.Collapsed;
        public Visibility CloseVisibility
        {
            get { return _CloseVisibility; }
            set
            {
                _CloseVisibility = value;
                RaisePropertyChanged(() => CloseVisibility);
            }
        }

        /// <summary>
        /// Made visible by every failure branch of DownloadUpdateData so the user can retry through
        /// RefreshCommand.
        /// </summary>
        private Visibility _RefreshVisibility = Visibility.Collapsed;
        public virtual Visibility RefreshVisibility
        {
            get { return _RefreshVisibility; }
            set
            {
                _RefreshVisibility = value;
                RaisePropertyChanged(() => RefreshVisibility);
            }
        }
        private Visibility _RefreshInVisibility = Visibility.Collapsed;
        public virtual Visibility RefreshInVisibility
        {
            get { return _RefreshInVisibility; }
            set
            {
                _RefreshInVisibility = value;
                RaisePropertyChanged(() => RefreshInVisibility);
            }
        }

        private Visibility _RefreshOutVisibility = Visibility.Collapsed;
        public virtual Visibility RefreshOutVisibility
        {
            get { return _RefreshOutVisibility; }
            set
            {
                _RefreshOutVisibility = value;
                RaisePropertyChanged(() => RefreshOutVisibility);
            }
        }

        private Visibility _LoadProgressBarVisibility = Visibility.Collapsed;
        public virtual Visibility LoadProgressBarVisibility
        {
            get { return _LoadProgressBarVisibility; }
            set
            {
                _LoadProgressBarVisibility = value;
                RaisePropertyChanged(() => LoadProgressBarVisibility);
            }
        }

        private Visibility _LoadBorderVisibility = Visibility.Collapsed;
        public virtual Visibility LoadBorderVisibility
        {
            get { return _LoadBorderVisibility; }
            set
            {
                _LoadBorderVisibility = value;
                RaisePropertyChanged(() => LoadBorderVisibility);
            }
        }

        private bool _RefreshEnabled = true;
        public virtual bool RefreshEnabled
        {
            get { return _RefreshEnabled; }
            set
            {
                _RefreshEnabled = value;
                RaisePropertyChanged(() => RefreshEnabled);
            }
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand bound to Refresh.
        /// </summary>
        public ICommand RefreshCommand => new RelayCommand(Refresh);
        private bool isAutoUpdate = true;

        /// <summary>
        /// Worker started by the constructor; Cancel aborts it.
        /// </summary>
        private System.Threading.Thread thread;
        private bool IsInit;
        /// <summary>
        /// Version that importdata reads; ReDownLoadWork copies it again from _versioninfo before a
        /// retry.
        /// </summary>
        private versioninfo Datainfo;
        /// <summary>
        /// 更新
        /// </summary>
        public DataExchangeMessageViewModel(versioninfo version = null)
        {
            WinTitle = "数据交换";
            isAutoUpdate = false;
            // Kept so a retry through Refresh takes the same branch as this first run.
            _versioninfo = version;
            Tips = Constants.PleaseHoldingTips;
            // A null version means updating the program to the login view's version; otherwise the
            // given version's package is imported.
            if (version == null)
            {
                thread = new System.Threading.Thread(updateversion);
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            else
            {
                Datainfo = version;
                thread = new System.Threading.Thread(importdata);
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
        }


        private void updateversion()
        {
            // The local name is the version code, a dash and the last six characters of the
            // address, e.g. code 12 and an address ending in "data01.zip" give "12-01.zip". An
            // address shorter than six characters makes Substring throw before any download
            // starts.
            string filename = Program.LoginView.version.vcode.ToString() + "-" + Program.LoginView.version.updateaddress.Substring(Program.LoginView.version.updateaddress.Length - 6);
            string url = Program.LoginView.version.updateaddress;
            var result = DownloadUpdateData(Program.LoginView.version.vcode.ToString() ?? "", url, filename);
            if (result)
                InstallUpdater(filename);
        }

        private void importdata()
        {
            // Same naming rule as updateversion, but taken from Datainfo.
            string filename = Datainfo.vcode.ToString() + "-" + Datainfo.updateaddress.Substring(Datainfo.updateaddress.Length - 6);
            string url = Datainfo.updateaddress;
            var result = DownloadUpdateData(Datainfo.vcode.ToString() ?? "", url, filename);
            if (result)
            {
                // The account's version is recorded only after a successful download and before
                // unzipping.
                ClientSynBusiness.UpdateAccountVer(Datainfo.vcode, "导入最近数据");
                InstallUpdater(filename);
            }
        }

        private bool DownloadUpdateData(string ver, string url, string filename)
        {
            // Directory.Exists and CreateDirectory are given the folder path without its trailing
            // separator.
            string dir = ExchangeMessage.Remove(ExchangeMessage.Length - 1);
            bool result = false;
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // FileMode.Create truncates any earlier file with the same name, so a retry starts
                // from zero bytes.
                using (FileStream fs = new FileStream(ExchangeMessage + filename, FileMode.Create, FileAccess.Write))
                {
                    Tips = "正在下载更新文件...";
                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                    // -1 when the length is unknown; the later success check and the percentage
                    // both branch on this.
                    long value = response.ContentLength;
                    MaxValue = value;
                    long downloadValue = 0;
                    Stream stream = response.GetResponseStream();
                    byte[] buffer = new byte[10000];
                    int bytesRead = -1;
                    try
                    {
                        Tips = "正在执行下载...";
                        while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fs.Write(buffer, 0, bytesRead);
                            downloadValue += bytesRead;
                            NowValue = downloadValue;
                            // KB is whole kilobytes by integer division; the percent is the ratio
                            // rounded to three places times 100, e.g. 5120 of 10240 bytes gives
                            // 5KB and 50%. The percent part is left out when the length is
                            // unknown.
                            Tips = "正在执行下载中，已登录" + (downloadValue / 1024).ToString() + "KB" + (value > 0 ? "(" + (Math.Round((downloadValue / (float)value), 3) * 100).ToString() + "%)" : string.Empty);
                        }
                        // With a known length the file must reach at least that many bytes;
                        // without one, any non-empty file counts as success.
                        if (value > 0 ? fs.Length >= value : fs.Length > 0)
                        {
                            result = true;
                            Tips = "更新数据包下载完成!";
                            RefreshVisibility = Visibility.Collapsed;
                            isAutoUpdate = false;
                        }
                        else
                        {
                            Log4NetService.NotesToFile("更新下载文件失败:" + fs.Length.ToString() + "/" + value.ToString());
                            Tips = "更新失败";
                            LoadProgressBarVisibility = Visibility.Collapsed;
                            LoadBorderVisibility = Visibility.Visible;
                            RefreshVisibility = Visibility.Visible;
                            RefreshOutVisibility = Visibility.Visible;
                            RefreshInVisibility = Visibility.Collapsed;
                            isAutoUpdate = false;
                        }
                        fs.Flush();
                        fs.Close();
                    }
                    catch (Exception ie)
                    {
                        // Read or write errors end up here, so result stays false and the retry
                        // controls are shown.
                        Log4NetService.NotesToFile("更新下载文件失败:" + ie.Message);
                        Tips = "更新失败";
                        LoadProgressBarVisibility = Visibility.Collapsed;
                        LoadBorderVisibility = Visibility.Visible;
                        RefreshVisibility = Visibility.Visible;
                        RefreshOutVisibility = Visibility.Visible;
                        RefreshInVisibility = Visibility.Collapsed;
                        isAutoUpdate = false;
                    }
                    finally
                    {
                        // The response is released whether the copy loop finished or threw.
                        stream.Close();
                        response.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures before the copy loop: creating the folder, opening the file, or
                // the request and response themselves.
                Tips = "更新失败，请联系管理员确认";
                RefreshVisibility = Visibility.Visible;
                RefreshOutVisibility = Visibility.Visible;
                RefreshInVisibility = Visibility.Collapsed;
                LoadProgressBarVisibility = Visibility.Collapsed;
                LoadBorderVisibility = Visibility.Visible;
                isAutoUpdate = false;
                Log4NetService.NotesToFile("更新程序失败:" + ex.Message);
            }
            return result;
        }

        private void Refresh()
        {
            // The busy dialog's background worker runs LoadData while ShowDialog blocks until it
            // closes.
            BusLoadingWait busLoadingWait = new BusLoadingWait("正在执行更新请稍后");
            busLoadingWait.Topmost = true;
            busLoadingWait.BWAsyn.DoWork += LoadData;
            busLoadingWait.RunBWAsyn();
            busLoadingWait.ShowDialog();
        }

        /// <summary>
        /// Cleared and refilled on every install, so it only ever holds the latest package's
        /// contents.
        /// </summary>
        private static readonly string UpdateDir = AppDomain.CurrentDomain.BaseDirectory + @"UpdateData\";
        public void InstallUpdater(string FileName)
        {
            string _zippath = ExchangeMessage + FileName;
            Tips = "检查更新...";
            // If the package file is missing, nothing is unpacked and the updater is not started.
            if (File.Exists(_zippath))
            {
                if (Directory.Exists(UpdateDir))
                {
                    try
                    {
                        // A failed delete is ignored; CreateDirectory then works on whatever is
                        // left.
                        Directory.Delete(UpdateDir, true);
                    }
                    catch { }
                }
                Directory.CreateDirectory(UpdateDir);
                try
                {
                    ZipHelper.UnZip(_zippath, UpdateDir, string.Empty, true);
                    //更新系统当前版本号，只记录最后一次
                    CommBusiness.AccountSetConfig(Constants.CurrentVersion, Program.LoginView.version.vname);
                    Tips = "没有更新...";
                    LoginVisibility = Visibility.Visible;
                    CloseVisibility = Visibility.Collapsed;
                    // Blocks the worker thread for three seconds while the login button is
                    // visible.
                    System.Threading.Thread.Sleep(3000);
                    Tips = "更新完成...";
                    LoginVisibility = Visibility.Collapsed;
                    // IsInit is not assigned anywhere in this class, so after a successful unzip
                    // Start always runs.
                    if (!IsInit)
                    {
                        Start();
                    }
                }
                catch (Exception ex)
                {
                    Tips = "更新失败";
                    Log4NetService.NotesToFile("执行更新文件失败：" + ex.ToString());
                }
            }
        }

        private void Start()
        {
            // The timestamp is saved in "yyyy-MM-dd HH:mm:ss" form before the updater is launched.
            ParamBus.UpdateParameter(new t_bi_parameter() { code = Constants.LastUpdateDateTime, value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sid = CommBusiness.SID });
            string file = AppDomain.CurrentDomain.BaseDirectory + "DataUpdate.dat";
            Process updateProcess = new Process();
            updateProcess.StartInfo = new System.Diagnostics.ProcessStartInfo() { FileName = file, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden };
            updateProcess.Start();
            // Waits on the worker thread until DataUpdate.dat exits, so the app keeps running
            // while it works.
            updateProcess.WaitForExit();
            // Exit is queued on the UI dispatcher and ends the whole process with its current exit
            // code.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { System.Environment.Exit(System.Environment.ExitCode); }));
        }

        void dataprocess_Exited(object sender, EventArgs e)
        {
            // Event handler form of Start, with the same recording, launch and exit.
            Start();
        }

        private void Cancel()
        {
            if (thread != null)
            {
                // Stops the background download or install before the window closes.
                thread.Abort();
            }
            BaseClose();
        }

        private void LoadData(object sender, DoWorkEventArgs e)
        {
            // Runs on the busy dialog's background worker, so this pause keeps the dialog up for
            // three seconds.
            System.Threading.Thread.Sleep(3000);
            // Property changes and the new task are started from the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(ReDownLoad));

        }

        void ReDownLoad()
        {
            RefreshVisibility = Visibility.Collapsed;
            LoadProgressBarVisibility = Visibility.Visible;
            LoadBorderVisibility = Visibility.Collapsed;
            // The download runs off the UI thread so the progress bar can update.
            System.Threading.Tasks.Task.Run(new Action(ReDownLoadWork));
        }
        private versioninfo _versioninfo;
        void ReDownLoadWork()
        {
            // Repeats the constructor's choice: no stored version means an update to the login
            // view's version, otherwise the stored version is imported again.
            if (_versioninfo == null)
            {
                updateversion();
            }
            else
            {
                Datainfo = _versioninfo;
                importdata();
            }
        }
    }
}
