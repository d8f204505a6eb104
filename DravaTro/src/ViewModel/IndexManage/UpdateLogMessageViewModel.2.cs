/*
 * Backs a version-information window: it shows the running assembly's version, fetches update logs
 * and the newest available releases from the server, and starts a chosen upgrade. The constructor
 * reads the version and, when online, starts two server queries on thread-pool threads through
 * delegate BeginInvoke. Each query has its own callback, and the two may finish in either order.
 * One callback fills the formal and test log text and the extra-version list. The other stores the
 * newest formal and test records and sets the button captions and visibility. The upgrade commands
 * read those stored records, so until that callback has run they only show a warning.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.IndexManage;

namespace DravaTro.ViewModel.IndexManage
{
    public class UpdateLogMessageViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared signature for both server queries, so each can be started with BeginInvoke and
        /// its result recovered in the callback with EndInvoke.
        /// </summary>
        private delegate BusunessResult VersionQueryHandler();

        private string currentVerText = "";
        public string CurrentVerText
        {
            get { return currentVerText; }
            set { currentVerText = value; RaisePropertyChanged(() => CurrentVerText); }
        }

        private string currentVerAllText = "";
        public string CurrentVerAllText
        {
            get { return currentVerAllText; }
            set { currentVerAllText = value; RaisePropertyChanged(() => CurrentVerAllText); }
        }

        private string testVerLog = "";
        public string TestVerLog
        {
            get { return testVerLog; }
            set { testVerLog = value; RaisePropertyChanged(() => TestVerLog); }
        }

        private string formalVerLog = "";
        public string FormalVerLog
        {
            get { return formalVerLog; }
            set { formalVerLog = value; RaisePropertyChanged(() => FormalVerLog); }
        }

        //可以升级的测试版
        private string lastestTestButtonText = "可升级测试版【1.0.0】";
        public string LastestTestButtonText
        {
            get { return lastestTestButtonText; }
            set { lastestTestButtonText = value; RaisePropertyChanged(() => LastestTestButtonText); }
        }

        //可以升级的正式版
        private string lastestFormalButtonText = "可升级正式版【1.0.0】";
        public string LastestFormalButtonText
        {
            get { return lastestFormalButtonText; }
            set { lastestFormalButtonText = value; RaisePropertyChanged(() => LastestFormalButtonText); }
        }

        //可以升级的正式版  的按钮是否显示  默认不显示
        private Visibility lastestFormalButtonVisibility = Visibility.Collapsed;
        public Visibility LastestFormalButtonVisibility
        {
            get { return lastestFormalButtonVisibility; }
            set { lastestFormalButtonVisibility = value; RaisePropertyChanged(() => LastestFormalButtonVisibility); }
        }

        //可以升级的测试测试版   按钮是否显示  默认不显示
        private Visibility lastestTestButtonVisibility = Visibility.Collapsed;
        public Visibility LastestTestButtonVisibility
        {
            get { return lastestTestButtonVisibility; }
            set { lastestTestButtonVisibility = value; RaisePropertyChanged(() => LastestTestButtonVisibility); }
        }

        //更法版本信息
        private ObservableCollection<sys_version_Model> moreVersionList = new ObservableCollection<sys_version_Model>();
        public ObservableCollection<sys_version_Model> MoreVersionList
        {
            get { return moreVersionList; }
            set { moreVersionList = value; RaisePropertyChanged(() => MoreVersionList); }
        }

        //最新发布版本的更新信息
        private sys_version_Model lastestversionlog_minus;
        //最新测试的版本更新信息
        private sys_version_Model lastestTestversionlog_minus;
        /// <summary>
        /// Filled by getdownload_callback from ArrayData[0] (formal) and ArrayData[1] (test), and
        /// cleared before each fill.
        /// </summary>
        private List<sys_version_Model> version_formal = new List<sys_version_Model>();
        private List<sys_version_Model> version_test = new List<sys_version_Model>();
        int versionnumber = 0;
        private string currentExecutingAssemblyVersion = "";

        public UpdateLogMessageViewModel()
        {
            WinTitle = "版本信息";
            currentExecutingAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            CurrentVerAllText = "版本号：" + currentExecutingAssemblyVersion;
            versionnumber = int.Parse(currentExecutingAssemblyVersion.Replace(".", ""));
            CurrentVerText = currentExecutingAssemblyVersion.Substring(0, currentExecutingAssemblyVersion.LastIndexOf("."));
            //获取获取正式版当前升级日志信息
            versioninfo versioninfo = CommBusiness.CheckUpdate(CommBusiness.UpdateAddress);
            // This check is synchronous, and its result is handed to the login view's version
            // field.
            Program.LoginView.version = versioninfo;
            // When offline, neither query starts, so the logs stay empty and both upgrade buttons
            // stay collapsed.
            if (CommBusiness.systemParam.IsOnline)
            {
                // The two queries run at the same time; each callback runs on a pool thread once
                // its own query returns.
                VersionQueryHandler newcrely = getdownload;
                newcrely.BeginInvoke(getdownload_callback, null);
                //获取最新版本
                VersionQueryHandler newcrely1 = getLastestVersion;
                newcrely1.BeginInvoke(getLastestVersion_callback, null);
            }
        }
        /// <summary>
        /// The server result is expected to carry the formal version list at ArrayData[0] and the
        /// test list at ArrayData[1], as read by getdownload_callback.
        /// </summary>
        private BusunessResult getdownload()
        {
           return ClientSynBusiness.getAllVersion(versionnumber.ToString(), currentExecutingAssemblyVersion);
        }
        private void getdownload_callback(IAsyncResult a)
        {
            // Gets the delegate back from the async result so EndInvoke can return the query's
            // value; if the query threw, the exception surfaces here.
            BusunessResult rt = ((VersionQueryHandler)((System.Runtime.Remoting.Messaging.AsyncResult)a).AsyncDelegate).EndInvoke(a);

            // A failed or null result leaves both lists empty, so the formal log becomes empty and
            // the test log shows the fallback text.
            version_test.Clear();
            version_formal.Clear();
            if (rt != null && rt.Success)
            {
                var data = rt.ArrayData;
                version_formal = (List<sys_version_Model>)data[0];
                version_test = (List<sys_version_Model>)data[1];
            }

            // Each append below raises PropertyChanged from this pool thread, not through the
            // dispatcher.
            FormalVerLog = "";
            foreach (var item in version_formal)
            {
                // A "true" value of IsMiniVerion selects allupdateinfo; any other value selects
                // jdupdateinfo. Each semicolon-separated entry becomes its own line, so "a;b" adds
                // "a\r\nb\r\n", and a trailing semicolon adds an empty line.
                string s = CommBusiness.IsMiniVerion == "true" ? item.allupdateinfo : item.jdupdateinfo;
                if (!string.IsNullOrWhiteSpace(s))
                {
                    var infos = s.Split(';');
                    foreach (var info in infos)
                    {
                        FormalVerLog = FormalVerLog + info + "\r\n";
                    }
                }
            }

            TestVerLog = "";
            // The cast of ArrayData[1] can yield null, so both null and an empty list lead to the
            // fallback message.
            if (version_test != null && version_test.Count > 0)
            {
                foreach (var item in version_test)
                {
                        string s = CommBusiness.IsMiniVerion == "true" ? item.allupdateinfo : item.jdupdateinfo;
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            var infos = s.Split(';');
                            foreach (var info in infos)
                            {
                                TestVerLog = TestVerLog + info + "\r\n";
                            }
                        }
                }
                // Index 0 is skipped and at most indices 1 to 4 are added; with three test
                // versions, only indices 1 and 2 are added. Each item is copied to a loop-local
                // variable before the lambda, because capturing i would read its value when the
                // dispatcher runs, not the current one.
                for (int i = 1; i <= 4; i++)
                {
                    if (version_test.Count > i)
                    {
                        var moreVersion = version_test[i];
                        // The bound ObservableCollection is changed on the UI thread through the
                        // dispatcher, because this callback runs on a pool thread. The list is
                        // never cleared, but the constructor adds to it only once.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => MoreVersionList.Add(moreVersion)));
                    }
                }
            }
            else
            {
                TestVerLog = "测试版请联系DCGOOD技术团队进行申请";
            }
        }

        private void getLastestVersion_callback(IAsyncResult a)
        {
            BusunessResult rt = ((VersionQueryHandler)((System.Runtime.Remoting.Messaging.AsyncResult)a).AsyncDelegate).EndInvoke(a);

            // Both records are reset first, so a failed query hides both buttons and makes either
            // upgrade command warn that nothing is available.
            lastestTestversionlog_minus = null;
            lastestversionlog_minus = null;
            if (rt!=null&&rt.Success)
            {
                var data = rt.ArrayData;
                lastestversionlog_minus = (sys_version_Model)data[0];
                lastestTestversionlog_minus = (sys_version_Model)data[1];
            }
            //判断正式版是否有比当前高的版本
            if (lastestversionlog_minus != null)
            {
                // The formal button is shown whenever the server returns a formal record; this
                // callback does not compare it with the current version.
                LastestFormalButtonText = "可升级正式版【" + lastestversionlog_minus.cname + "】";
                LastestFormalButtonVisibility = Visibility.Visible;
            }
            else
            {
                LastestFormalButtonVisibility = Visibility.Collapsed;
            }
            if (lastestTestversionlog_minus!=null)
            {
                // The caption is updated even in the branches below that keep the button
                // collapsed.
                LastestTestButtonText = "可升级测试版【" + lastestTestversionlog_minus.cname + "】";
                try
                {
                    // The test button is shown only if its vcode, with dots removed, is greater
                    // than the formal one. For example, test 1.2.5 gives 125 against formal 1.2.4
                    // at 124, so it is visible. With no formal record, int.MinValue lets any test
                    // code that parses win. A null or non-numeric vcode lands in the catch and
                    // hides the button.
                    int lastestTestversionlogvcode = Convert.ToInt32(lastestTestversionlog_minus.vcode.Replace(".", ""));
                    int lastestversionlog_minusvcode = lastestversionlog_minus == null ? int.MinValue : Convert.ToInt32(lastestversionlog_minus.vcode.Replace(".", ""));
                    if (lastestTestversionlogvcode > lastestversionlog_minusvcode)
                    {
                        LastestTestButtonVisibility = Visibility.Visible;
                    }
                    else
                    {
                        LastestTestButtonVisibility = Visibility.Collapsed;
                    }
                }
                catch
                {
                    LastestTestButtonVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                LastestTestButtonVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 下载正式版升级包
        /// </summary>
        public ICommand UpdateFormalCommand
        {
            // Every read of the property builds a new RelayCommand around the same method.
            get { return new RelayCommand(updateformal); }
        }
        /// <summary>
        /// 下载测试版升级包
        /// </summary>
        public ICommand UpdateTestCommand
        {
            get { return new RelayCommand(updatetest); }
        }
        /// <summary>
        /// 逻辑执行
        /// <param name="type">升级类型（1正式版，2测试版）</param>
        /// </summary>
        private void updatedo(string type)
        {
            // This runs before the stored records are checked, so offline use always gets the
            // offline warning.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            sys_version_Model item = null;
            // Only "1" selects the formal record; any other value selects the test record.
            if (type == "1")
            {
                if (lastestversionlog_minus == null)
                {
                    CMessageBox.Show("没有可升级的正式版", CMessageBoxIcon.Warning);
                    return;
                }
                item = lastestversionlog_minus.DeepClone();
            }
            else
            {
                if (lastestTestversionlog_minus == null)
                {
                    CMessageBox.Show("没有可升级的测试版", CMessageBoxIcon.Warning);
                    return;
                }
                item = lastestTestversionlog_minus.DeepClone();
            }
            // Any result other than OK, such as closing the box, cancels the upgrade.
            var rt = CMessageBox.Show("确定要升级到" + item.cname + "吗？", "升级", CMessageBoxButton.OKCancel);
            if (rt != CMessageBoxResult.OK)
            {
                return;
            }

            var data = new versioninfo();
            // Here vcode is converted without removing dots, so it must already be a plain integer
            // string; a dotted value makes Convert.ToInt32 throw.
            data.vcode = Convert.ToInt32(item.vcode);
            data.vname = item.cname;

            data.updateaddress = item.updateaddress;
            data.forceupdate = item.forceupdate;
            data.remark = item.memo;
            data.updateinfo = item.updateinfo;
            // The window is created through the dispatcher so it is built on the UI thread,
            // whatever thread called this method.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataExchangeMessageView newwin = new DataExchangeMessageView(data);
                newwin.Show();
            }));
        }

        /// <summary>
        /// 升级正式版
        /// </summary>
        private void updateformal()
        {
            updatedo("1");
        }
        /// <summary>
        /// 升级测试版
        /// </summary>
        private void updatetest()
        {
            updatedo("2");
        }

        ///最新版本升级
        private BusunessResult getLastestVersion()
        {
            // The result is expected to hold the newest formal record at ArrayData[0] and the
            // newest test record at ArrayData[1], as read by getLastestVersion_callback.
            return ClientSynBusiness.getLastestVersion("1");
        }
    }
}
