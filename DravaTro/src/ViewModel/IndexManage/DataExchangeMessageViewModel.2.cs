/*
 * Downloads an update package over HTTP, shows its progress, unpacks it into the application cache
 * and then runs the external updater before exiting. The constructor picks a path on a dedicated
 * background thread. With no version it uses the login view's version. With a version it uses that
 * one, and after a successful download it also records the account's version. DownLoadFile streams
 * the package into the update cache folder and reports progress through the bound Tips, MaxValue
 * and NowValue properties. On failure it shows the refresh controls instead. Refresh waits three
 * seconds and then repeats the same path, using the version kept in _PcVersion. InstallUpdater
 * empties the cache except for the update cache folder, unzips the package and, while
 * _BsThreadSynTypeFlag is false, hands over to StartUpdater.
 */
using DravaTro.Update;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.ComputerHelper;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class DataExchangeMessageViewModel : BaseViewModel
    {
        IParamBusiness bParam = new ComBusinessLayer.BaseBusiness.ParamBusiness();

        private double _dMaxValue;
        private double _dNowValue;
        private string _strTips = string.Empty;
        private Visibility _loginVisibility = Visibility.Collapsed;
        private Visibility _closeVisibility;
        private Visibility _refreshVisibility = Visibility.Collapsed;
        private Visibility _refreshInVisibility = Visibility.Collapsed;
        private Visibility _refreshOutVisibility;
        private Visibility _loadProgressBarVisibility;
        private Visibility _loadBorderVisibility = Visibility.Collapsed;
        private bool loopRefreshEnabled = true;
        private bool LoopRefreshtFlag = true;
        /// <summary>
        /// While false, InstallUpdater ends by calling StartUpdater, which runs the external
        /// updater and exits the application.
        /// </summary>
        private bool _BsThreadSynTypeFlag;
        /// <summary>
        /// _PcVersion keeps the constructor argument so RestartDownload can pick the same path
        /// again; _BsThreadVersion is the version that DownloadAccountVersion reads.
        /// </summary>
        private versioninfo _PcVersion;
        private versioninfo _BsThreadVersion;

        public virtual double MaxValue
        {
            get { return _dMaxValue; }
            set
            {
                _dMaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        public virtual double NowValue
        {
            get { return _dNowValue; }
            set
            {
                _dNowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        public virtual string Tips
        {
            get { return _strTips; }

            set
            {
                _strTips = value;
                RaisePropertyChanged("Tips");
            }
        }

        public Visibility LoginVisibility
        {
            get { return _loginVisibility; }
            set
            {
                _loginVisibility = value;
                RaisePropertyChanged("LoginVisibility");
            }
        }

        public Visibility CloseVisibility
        {
            get { return _closeVisibility; }
            set
            {
                _closeVisibility = value;
                RaisePropertyChanged("CloseVisibility");
            }
        }

        public virtual Visibility RefreshVisibility
        {
            get { return _refreshVisibility; }
            set
            {
                _refreshVisibility = value;
                RaisePropertyChanged("RefreshVisibility");
            }
        }

        public virtual Visibility RefreshInVisibility
        {
            get { return _refreshInVisibility; }
            set
            {
                _refreshInVisibility = value;
                RaisePropertyChanged("RefreshInVisibility");
            }
        }

        public virtual Visibility RefreshOutVisibility
        {
            get { return _refreshOutVisibility; }
            set
            {
                _refreshOutVisibility = value;
                RaisePropertyChanged("RefreshOutVisibility");
            }
        }

        public virtual Visibility LoadProgressBarVisibility
        {
            get { return _loadProgressBarVisibility; }
            set
            {
                _loadProgressBarVisibility = value;
                RaisePropertyChanged("LoadProgressBarVisibility");
            }
        }

        public virtual Visibility LoadBorderVisibility
        {
            get { return _loadBorderVisibility; }
            set
            {
                _loadBorderVisibility = value;
                RaisePropertyChanged("LoadBorderVisibility");
            }
        }

        public virtual bool RefreshEnabled
        {
            get { return loopRefreshEnabled; }
            set
            {
                loopRefreshEnabled = value;
                RaisePropertyChanged("RefreshEnabled");
            }
        }

        public ICommand RefreshCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Refresh); }
        }

        /// <summary>
        /// Starts the download at once on an STA background thread, so the window stays responsive
        /// and the thread does not keep the process alive on its own.
        /// </summary>
        public DataExchangeMessageViewModel(versioninfo version = null)
        {
            WinTitle = "数据交互";

            LoopRefreshtFlag = false;
            downloadThread = null;
            _PcVersion = version;

            Tips = Constants.PleaseHoldingTips;
            if (version == null)
            {
                downloadThread = new Thread(new ThreadStart(DownloadLoginVersion));
                downloadThread.SetApartmentState(ApartmentState.STA);
                downloadThread.IsBackground = true;
                downloadThread.Start();
            }
            else
            {
                _BsThreadVersion = version;
                downloadThread = new Thread(new ThreadStart(DownloadAccountVersion));
                downloadThread.SetApartmentState(ApartmentState.STA);
                downloadThread.IsBackground = true;
                downloadThread.Start();
            }
        }

        private void DownloadLoginVersion()
        {
            // The file name is the version code, ".zip" and the last six characters of the
            // address, e.g. code 12 and an address ending "abcdef" give "12.zipabcdef"; an address
            // shorter than six characters makes Substring throw on this thread.
            string FileName = Program.LoginView.version.vcode.ToString() + ".zip" + Program.LoginView.version.updateaddress.Substring(Program.LoginView.version.updateaddress.Length - 6);
            string UpdateAddress = Program.LoginView.version.updateaddress;
            if (DownLoadFile(Program.LoginView.version.vcode.ToString(), UpdateAddress, FileName))
            {
                InstallUpdater(FileName);
            }
        }

        Thread downloadThread;

        private void DownloadAccountVersion()
        {
            string FileName = _BsThreadVersion.vcode.ToString() + ".zip" + _BsThreadVersion.updateaddress.Substring(_BsThreadVersion.updateaddress.Length - 6);
            string UpdateAddress = _BsThreadVersion.updateaddress;
            if (DownLoadFile(_BsThreadVersion.vcode.ToString(), UpdateAddress, FileName))
            {
                // The account's version is recorded only after a successful download and before
                // unpacking starts.
                ClientSynBusiness.UpdateAccountVer(_BsThreadVersion.vcode, ComBusinessLayer.BaseBusiness.CommBusiness.SID);
                InstallUpdater(FileName);
            }
        }

        private static readonly string UpdateCacheDirectory = AppDomain.CurrentDomain.BaseDirectory + @"cache\UpdateCache\";
        private static readonly string CacheDirectory = AppDomain.CurrentDomain.BaseDirectory + "cache\\";
        /// <summary>
        /// Returns true only when the whole body was written, and false on any request, read or
        /// write failure, after switching the window to its retry layout.
        /// </summary>
        private bool DownLoadFile(string version, string updatePath, string FileName)
        {
            string path = UpdateCacheDirectory.Remove(UpdateCacheDirectory.Length - 1);
            bool isSucess = false;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // FileMode.Create truncates an earlier download of the same name, so a retry
                // starts from zero bytes.
                using (FileStream fs = new FileStream(UpdateCacheDirectory + FileName, FileMode.Create, FileAccess.Write))
                {
                    Tips = "正在获取文件大小。";

                    HttpWebResponse response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(updatePath)).GetResponse();
                    // ContentLength is -1 when the server sends no length; the progress bar
                    // maximum is then -1 and the percentage is left out of Tips.
                    long length = response.ContentLength;
                    MaxValue = length;

                    long uploadLen = 0;
                    Stream stream = response.GetResponseStream();
                    byte[] bArr = new byte[10000];
                    int size = -1;

                    try
                    {
                        Tips = "正在下载更新文件。";

                        while ((size = stream.Read(bArr, 0, bArr.Length)) > 0)
                        {
                            fs.Write(bArr, 0, size);
                            uploadLen += size;
                            NowValue = uploadLen;

                            // e.g. 5120 of 20480 bytes gives "已下载5K" and a ratio of 0.25, rounded
                            // to three places and times 100, shown as "25%".
                            Tips = "已下载" + (uploadLen / 1024).ToString() + "K" + (length > 0 ? "；下载进度" + (Math.Round((float)uploadLen / (float)length, 3) * 100).ToString() + "%" : string.Empty);
                        }

                        // With a known length, the file must be at least that long; with no
                        // length, any non-empty file counts as complete.
                        if (length > 0 ? fs.Length >= length : fs.Length > 0)
                        {
                            isSucess = true;

                            Tips = "下载更新文件结束。";

                            RefreshVisibility = Visibility.Collapsed;
                            LoopRefreshtFlag = false;
                        }

                        fs.Flush();
                        fs.Close();
                    }
                    catch (Exception)
                    {
                        Tips = "下载更新文件失败！";

                        LoadProgressBarVisibility = Visibility.Collapsed;
                        LoadBorderVisibility = Visibility.Visible;
                        RefreshVisibility = Visibility.Visible;
                        RefreshOutVisibility = Visibility.Visible;
                        RefreshInVisibility = Visibility.Collapsed;
                        LoopRefreshtFlag = false;
                    }
                    finally
                    {
                        stream.Close();
                        response.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Tips = "获取更新文件失败！";

                RefreshVisibility = Visibility.Visible;
                RefreshOutVisibility = Visibility.Visible;
                RefreshInVisibility = Visibility.Collapsed;
                LoadProgressBarVisibility = Visibility.Collapsed;
                LoadBorderVisibility = Visibility.Visible;
                LoopRefreshtFlag = false;

                Log4NetService.NotesToFile("数据同步DownLoadFile：" + ex.Message);
            }

            return isSucess;
        }

        /// <summary>
        /// Shows a modal wait dialog while a background worker runs RefreshDoWork; ShowDialog
        /// blocks until that dialog closes.
        /// </summary>
        private void Refresh()
        {
            BusLoadingWait bwait = new BusLoadingWait("数据交互 ...");
            bwait.BWAsyn.DoWork += new DoWorkEventHandler(RefreshDoWork);
            bwait.RunBWAsyn();
            bwait.ShowDialog();
        }
        private void RefreshDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread, so this three-second pause does not freeze the window.
            Thread.Sleep(3000);

            // Hands control back to the UI thread, where the visibility properties are set before
            // the download restarts.
            Application.Current.Dispatcher.BeginInvoke(new Action(RestartDownload), null);
        }
        private void RestartDownload()
        {
            RefreshVisibility = Visibility.Collapsed;
            LoadProgressBarVisibility = Visibility.Visible;
            LoadBorderVisibility = Visibility.Collapsed;

            // The repeated download runs on the thread pool rather than on a new STA thread.
            Task.Run(() =>
            {
                if (_PcVersion == null)
                    DownloadLoginVersion();
                else
                {
                    _BsThreadVersion = _PcVersion;
                    DownloadAccountVersion();
                }
            });
        }

        /// <summary>
        /// Does nothing if the package file is missing. Otherwise it cleans the cache, unpacks the
        /// package, shows the login area for three seconds and starts the updater.
        /// </summary>
        public void InstallUpdater(string FileName)
        {
            string myFile = UpdateCacheDirectory + FileName;

            Tips = "下载结束。";

            if (File.Exists(myFile))
            {
                if (Directory.Exists(CacheDirectory))
                {
                    try
                    {
                        // Compares the paths without trailing backslashes and without regard to
                        // case, so only the update cache folder and its package survive.
                        foreach (string dir in Directory.GetDirectories(CacheDirectory))
                        {
                            if (!string.Equals(dir.TrimEnd('\\'), UpdateCacheDirectory.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                                Directory.Delete(dir, true);
                        }
                        foreach (string file in Directory.GetFiles(CacheDirectory))
                        {
                            File.Delete(file);
                        }
                    }
                    catch
                    {
                    }
                }
                Directory.CreateDirectory(CacheDirectory);

                // 解压下载文件至cache目录
                try
                {
                    ZipHelper.UnZip(myFile, CacheDirectory, string.Empty, true);
                    // Stores the version name from the login view's version on both download
                    // paths.
                    CommBusiness.AccountSetConfig(Constants.CurrentVersion, Program.LoginView.version.vname);

                    Tips = "更新解压完成。";

                    LoginVisibility = Visibility.Visible;
                    CloseVisibility = Visibility.Collapsed;

                    // This blocks the download thread for three seconds while the login area is
                    // visible.
                    Thread.Sleep(3000);

                    Tips = "更新结束......";

                    LoginVisibility = Visibility.Collapsed;

                    if (!_BsThreadSynTypeFlag)
                    {
                        StartUpdater();
                    }
                }
                catch (Exception ex)
                {
                    Tips = "更新文件解压缩失败！";
                    Log4NetService.NotesToFile("DataExchangeMessageViewModel-->InstallUpdater-->：" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Records the current time as the last update time, then runs the updater executable from
        /// the application folder with no window.
        /// </summary>
        private void StartUpdater()
        {
            bParam.UpdateParameter(new t_bi_parameter
            {
                code = Constants.LastUpdateDateTime,
                value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                sid = ComBusinessLayer.BaseBusiness.CommBusiness.SID
            });

            string filepath = AppDomain.CurrentDomain.BaseDirectory + @"DravaTroUpdate.exe";
            Process applyProgrem = new Process();
            applyProgrem.StartInfo.FileName = filepath;
            applyProgrem.StartInfo.CreateNoWindow = true;
            applyProgrem.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            applyProgrem.Start();
            // Blocks the calling download thread until the updater exits; only then is the
            // application exit queued on the UI thread.
            applyProgrem.WaitForExit();

            // 现在文件升级写在程序关闭
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(() => System.Environment.Exit(System.Environment.ExitCode)), null);
        }

    }
}
