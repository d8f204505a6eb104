/*
 * Downloads an update archive over HTTP on a background STA thread, extracts it, records the
 * version, and then launches a separate program executable before shutting this application down.
 * The constructor picks the source: with no argument it uses Program.LoginView.version, and with
 * an argument it uses that versioninfo and also reports the account version after the download.
 * Progress goes out through MaxValue, NowValue and Tips, which the view binds to, and their
 * setters are called from the worker thread. DownloadProgram must report success before
 * InstallUpdater runs, and StartProgram is the last step, ending the process.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.ComputerHelper;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 更新信息提示Model
    /// </summary>
    public class DataExchangeMessageViewModel : BaseViewModel
    {
        /// <summary>
        /// 参数接口
        /// </summary>
        private IParamBusiness _iParamBusiness = new ParamBusiness();

        private String _tips = String.Empty;

        /// <summary>
        /// Set to the response ContentLength in bytes, so NowValue divided by MaxValue gives the
        /// downloaded fraction.
        /// </summary>
        private Double _maxValue;

        public virtual Double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        private Double _nowValue;

        public virtual Double NowValue
        {
            get { return _nowValue; }
            set
            {
                _nowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        public virtual String Tips
        {
            get { return _tips; }
            set
            {
                _tips = value;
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

        #region 字段

        /// <summary>
        /// 工作线程
        /// </summary>
        private Thread thread;

        /// <summary>
        /// 是否启动窗口
        /// </summary>
        private bool StartProgramOK = false;

        /// <summary>
        /// 额外版本信息
        /// </summary>
        private versioninfo extralVersion;

        /// <summary>
        /// The login area starts hidden and is shown briefly after a successful install.
        /// </summary>
        private Visibility _loginVisibility = Visibility.Collapsed;
        private Visibility _closeVisibility;

        #endregion

        #region 字段

        /// <summary>
        /// 目录
        /// </summary>
        private static readonly string FileDir = AppDomain.CurrentDomain.BaseDirectory + @"DownLoadProgram\";

        /// <summary>
        /// 释放目录
        /// </summary>
        private static readonly string UnFileDir = AppDomain.CurrentDomain.BaseDirectory + @"DownloadProgram_proDirTemp\";

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public DataExchangeMessageViewModel(versioninfo version = null)
        {
            WinTitle = "";
            Tips = Constants.PleaseHoldingTips;
            if (version == null) //自动更新
            {
                // Automatic update: the version to fetch comes from the login view.
                thread = new Thread(Work);
                // Both worker threads are STA and background, so they do not keep the process
                // alive on their own.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            else //指定版本更新
            {
                extralVersion = version;
                // Specified-version update: the same download and install flow, with the account
                // version reported in between.
                thread = new Thread(Work2);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }

        }

        /// <summary>
        /// 工作线程
        /// </summary>
        private void Work()
        {
            // The file name is vcode, then ".zip", then the last six characters of the update
            // address; vcode 105 with an address ending in "abcdef" gives "105.zipabcdef".
            string FileName = Program.LoginView.version.vcode.ToString() + ".zip" + Program.LoginView.version.updateaddress.Substring(Program.LoginView.version.updateaddress.Length - 6);
            string HttpUri = Program.LoginView.version.updateaddress;
            // Installation runs only when the download reported success.
            if (DownloadProgram(Program.LoginView.version.vcode.ToString() ?? "", HttpUri, FileName))
            {
                InstallUpdater(FileName);
            }
        }

        /// <summary>
        /// 工作线程
        /// </summary>
        private void Work2()
        {
            string fileName = extralVersion.vcode.ToString() + ".zip" + extralVersion.updateaddress.Substring(extralVersion.updateaddress.Length - 6);
            string httpUri = extralVersion.updateaddress;
            if (DownloadProgram(extralVersion.vcode.ToString() ?? "", httpUri, fileName))
            {
                // The account version is reported after the download but before installation, so
                // it is sent even if the install later fails.
                ClientSynBusiness.UpdateAccountVer(extralVersion.vcode, Constants.CurrentVersion);
                InstallUpdater(fileName);
            }
        }


        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="Version">版本号</param>
        /// <param name="HttpUri">下载地址</param>
        /// <param name="FileName">文件名称</param>
        /// <returns></returns>
        private bool DownloadProgram(string Version, string HttpUri, string FileName)
        {
            //写入文件
            string ap = FileDir.Remove(FileDir.Length - 1);
            // Stays false on any exception or on a download shorter than ContentLength; callers
            // check only this flag.
            bool returnValue = false;
            try
            {
                // FileDir ends in a backslash, so the trimmed copy in ap is used for the existence
                // check and for creating the folder.
                if (!Directory.Exists(ap)) Directory.CreateDirectory(ap);
                // FileMode.Create overwrites any earlier file of the same name.
                using (FileStream fs = new FileStream(FileDir + FileName, FileMode.Create, FileAccess.Write))
                {
                    //获取文件大小
                    Tips = "正在更新，请等待!";

                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(HttpUri);
                    var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    // ContentLength is -1 when the server sends no length.
                    long length = httpWebResponse.ContentLength;

                    MaxValue = length;

                    long count = 0;

                    //读取服务器返回的数据
                    Stream netStream = httpWebResponse.GetResponseStream();
                    // Data is copied in 10000-byte chunks, and a Read that returns 0 ends the
                    // loop.
                    byte[] nbytes = new byte[10000];
                    int nReadSize = -1;
                    try
                    {
                        Tips = "下载中!";
                        while ((nReadSize = netStream.Read(nbytes, 0, nbytes.Length)) > 0)
                        {
                            fs.Write(nbytes, 0, nReadSize);
                            count = count + nReadSize;

                            NowValue = count;

                            // Example: 512000 of 1024000 bytes shows 500 KB and Round(0.5, 3) *
                            // 100 = 50%.
                            Tips = "下载中!  已经下载: " + (count / 1024) + " KB     " + (Math.Round((float)count / length, 3) * 100) + "%";
                        }
                        // Success means at least ContentLength bytes were written; with an unknown
                        // length of -1, any completed read loop passes.
                        if (fs.Length >= length)
                        {
                            returnValue = true;
                            Tips = "更新包下载成功!";
                        }
                        fs.Flush();
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        // Read or write failures are logged with the full exception and leave
                        // returnValue false, and the finally block closes the stream and response
                        // either way.
                        Tips = "更新包下载失败!异常: " + ex.Message;
                        Log4NetService.NotesToFile("更新包下载失败，异常：" + ex.ToString());
                    }
                    finally
                    {
                        netStream.Close();
                        httpWebResponse.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures before the read loop, such as creating the directory or file or sending
                // the request, land here and log only the message.
                Tips = "下载异常!";
                Log4NetService.NotesToFile("下载失败，异常：" + ex.Message);
            }
            return returnValue;
        }

        /// <summary>
        /// 安装补丁
        /// </summary>
        /// <param name="FileName"></param>
        public void InstallUpdater(string FileName)
        {
            string filePath = FileDir + FileName;
            Tips = "安装中!";
            // If the archive is missing, nothing is installed and Tips stays at the installing
            // text.
            if (File.Exists(filePath))
            {
                if (Directory.Exists(UnFileDir))
                {
                    try
                    {
                        // A failed delete is ignored, and CreateDirectory below then returns the
                        // existing folder, so extraction proceeds into it.
                        Directory.Delete(UnFileDir, true);
                    }
                    catch
                    {
                    }
                }

                Directory.CreateDirectory(UnFileDir);

                // Extraction and recording the version name share one try block; if either throws,
                // nothing is launched and Tips shows the failure.
                try
                {
                    //执行解压
                    ZipHelper.UnZip(filePath, UnFileDir, string.Empty, true);

                    //记录版本信息
                    CommBusiness.AccountSetConfig(Constants.CurrentVersion, Program.LoginView.version.vname);

                    Tips = "安装成功!";

                    // The login area is shown for three seconds while the worker thread sleeps,
                    // then hidden again before the restart.
                    LoginVisibility = Visibility.Visible;
                    CloseVisibility = Visibility.Collapsed;
                    Thread.Sleep(3000);

                    Tips = "程序即将重型启动!";

                    LoginVisibility = Visibility.Collapsed;

                    // StartProgram runs only while StartProgramOK is false.
                    if (!StartProgramOK)
                    {
                        StartProgram();
                    }

                }
                catch (Exception ex)
                {
                    Tips = "安装失败!";
                    Log4NetService.NotesToFile("下载更新包，安装失败：" + ex.ToString());
                }
            }
        }

        void StartProgram()
        {
            // Saves the current time under the last-update parameter before launching.
            _iParamBusiness.UpdateParameter(new t_bi_parameter()
            {
                code = Constants.LastUpdateDateTime,
                value = DateTime.Now.ToString(),
                sid = CommBusiness.SID
            });//保存配置

            string programFile = AppDomain.CurrentDomain.BaseDirectory + @"DravaTroProgram.exe";

            System.Diagnostics.Process process = new System.Diagnostics.Process();

            process.StartInfo.FileName = programFile;

            process.StartInfo.CreateNoWindow = true;

            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            // Starts the executable in the application's base directory without a window, and this
            // worker thread then blocks until that program exits.
            process.Start();

            process.WaitForExit();


            // Exit is queued on the UI dispatcher rather than called from the worker thread, and
            // only after the launched program has finished.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Environment.Exit(Environment.ExitCode);
            }));
        }

        /// <summary>
        /// 重试
        /// </summary>
        private void CViewRetry()
        {
            // Retry repeats only the launch, not the download or the install.
            StartProgram();
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        private void CViewCancel()
        {
            if (thread != null)
            {
                // Requests an abort of the worker thread so a download or install in progress
                // stops before the window closes.
                thread.Abort();
            }
            this.BaseClose();
        }
    }
}
