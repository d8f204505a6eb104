/*
 * Shows the running client version, update logs fetched from the server, and buttons to upgrade to
 * the latest formal or test release. The constructor derives version texts from the executing
 * assembly and records a CheckUpdate result on Program.LoginView. When online, it starts two
 * delegate calls in parallel. getAllVersion's callback fills the two log texts and up to four
 * extra versions, and getFormalVersion's callback sets formalModel and testModel and shows the
 * matching buttons. Both callbacks run off the UI thread, and the upgrade commands have nothing to
 * offer until callback2 has set a model.
 */
using System.Collections.ObjectModel;
using AutoMapper;
using DravaTro.View.IndexManage;
using DravaTro.ViewModel.ReportManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.Print;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class UpdateLogMessageViewModel : BaseViewModel
    {
        public string CurrentVerText
        {
            get
            {
                return _CurrentVerText;
            }
            set
            {
                _CurrentVerText = value;
                this.RaisePropertyChanged(() => CurrentVerText);
            }
        }
        private string _CurrentVerText = "";

        public string CurrentVerAllText
        {
            get
            {
                return _CurrentVerAllText;
            }
            set
            {
                _CurrentVerAllText = value;
                this.RaisePropertyChanged(() => CurrentVerAllText);
            }
        }
        private string _CurrentVerAllText = "";

        public string TestVerLog
        {
            get
            {
                return _TestVerLog;
            }
            set
            {
                _TestVerLog = value;
                this.RaisePropertyChanged(() => TestVerLog);
            }
        }
        private string _TestVerLog = "";

        public string FormalVerLog
        {
            get
            {
                return _FormalVerLog;
            }
            set
            {
                _FormalVerLog = value;
                this.RaisePropertyChanged(() => FormalVerLog);
            }
        }
        private string _FormalVerLog = "";

        public string LastestTestButtonText
        {
            get
            {
                return _LastestTestButtonText;
            }
            set
            {
                _LastestTestButtonText = value;
                this.RaisePropertyChanged(() => LastestTestButtonText);
            }
        }
        private string _LastestTestButtonText = "升级测试";

        public string LastestFormalButtonText
        {
            get
            {
                return _LastestFormalButtonText;
            }
            set
            {
                _LastestFormalButtonText = value;
                this.RaisePropertyChanged(() => LastestFormalButtonText);
            }
        }
        private string _LastestFormalButtonText = "升级";

        public Visibility LastestFormalButtonVisibility
        {
            get
            {
                return _LastestFormalButtonVisibility;
            }
            set
            {
                _LastestFormalButtonVisibility = value;
                this.RaisePropertyChanged(() => LastestFormalButtonVisibility);
            }
        }
        private Visibility _LastestFormalButtonVisibility = Visibility.Collapsed;

        public Visibility LastestTestButtonVisibility
        {
            get
            {
                return _LastestTestButtonVisibility;
            }
            set
            {
                _LastestTestButtonVisibility = value;
                this.RaisePropertyChanged(() => LastestTestButtonVisibility);
            }
        }
        private Visibility _LastestTestButtonVisibility = Visibility.Collapsed;

        public ObservableCollection<sys_version_Model> MoreVersionList
        {
            get
            {
                return _MoreVersionList;
            }
            set
            {
                _MoreVersionList = value;
                this.RaisePropertyChanged(() => MoreVersionList);
            }
        }
        private ObservableCollection<sys_version_Model> _MoreVersionList = new ObservableCollection<sys_version_Model>();

        public ICommand UpdateFormalCommand
        {
            get
            {
                return new RelayCommand(_UpdateFormalCommand);
            }
        }

        public ICommand UpdateTestCommand
        {
            get
            {
                return new RelayCommand(_UpdateTestCommand);
            }
        }

        /// <summary>
        /// Version lists from getAllVersion; callback1 clears and replaces them on each run, and
        /// they stay empty when the call fails.
        /// </summary>
        private List<sys_version_Model> dataformal = new List<sys_version_Model>();
        private List<sys_version_Model> datatest = new List<sys_version_Model>();

        /// <summary>
        /// Latest versions from getLastestVersion, set by callback2; null means no upgrade of that
        /// kind is offered and its button stays collapsed.
        /// </summary>
        private sys_version_Model testModel;
        private sys_version_Model formalModel;
        /// <summary>
        /// Assembly version with its dots removed and parsed as an integer; it is sent to the
        /// server as the current version code.
        /// </summary>
        private int currentVercode;

        private string AssemblyVersion = "";
        public UpdateLogMessageViewModel()
        {
            WinTitle = "版本更新日志";
            AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            CurrentVerAllText = "当前版本：" + AssemblyVersion;
            currentVercode = Int32.Parse(AssemblyVersion.Replace(".", ""));
            CurrentVerText = AssemblyVersion.Substring(0, AssemblyVersion.LastIndexOf("."));
            versioninfo vresultInfo = CommBusiness.CheckUpdate("update");
            Program.LoginView.version = vresultInfo;
            // Offline, neither request starts, so the logs stay empty and both upgrade buttons
            // stay collapsed.
            if (CommBusiness.systemParam.IsOnline)
            {
                Func<BusunessResult> fm = new Func<BusunessResult>(getAllVersion);
                // BeginInvoke runs getAllVersion on a thread-pool thread and calls callback1 there
                // when it finishes; the two requests run independently and may complete in either
                // order.
                fm.BeginInvoke(new AsyncCallback(callback1), null);
                Func<BusunessResult> fm1 = new Func<BusunessResult>(getFormalVersion);
                fm1.BeginInvoke(new AsyncCallback(callback2), null);
            }
        }

        private BusunessResult getAllVersion()
        {
            return ClientSynBusiness.getAllVersion(currentVercode.ToString(), "client");
        }

        private BusunessResult getFormalVersion()
        {
            return ClientSynBusiness.getLastestVersion("client");
        }

        private void callback1(IAsyncResult ar)
        {
            // The callback receives the call's AsyncResult, whose AsyncDelegate is the Func that
            // was started; EndInvoke on it returns the BusunessResult or rethrows an exception
            // raised inside getAllVersion.
            AsyncResult rlt = (AsyncResult)ar;
            Func<BusunessResult> del = ((Func<BusunessResult>)(rlt.AsyncDelegate));
            BusunessResult result = del.EndInvoke(ar);
            datatest.Clear();
            dataformal.Clear();
            if (result != null && result.Success)
            {
                // ArrayData is expected to hold two lists: index 0 goes to datatest and index 1 to
                // dataformal.
                object[] datas = result.ArrayData;
                datatest = (List<sys_version_Model>)datas[0];
                dataformal = (List<sys_version_Model>)datas[1];
            }
            FormalVerLog = "";
            // Each entry's log text is split on ';' and every piece becomes its own line of
            // FormalVerLog. IsMiniVerion "1" picks allupdateinfo and any other value picks
            // jdupdateinfo, and entries with a blank log add nothing.
            foreach (var model in datatest)
            {
                string svrlog = CommBusiness.IsMiniVerion == "1"
                    ? model.allupdateinfo
                    : model.jdupdateinfo;
                if (!string.IsNullOrWhiteSpace(svrlog))
                {
                    string[] arr = svrlog.Split(';');
                    foreach (var item in arr)
                    {
                        FormalVerLog += item + "\r\n";
                    }
                }
            }
            TestVerLog = "";
            // The entries of dataformal feed TestVerLog the same way; an empty or null list shows
            // the placeholder text instead.
            if (dataformal != null && dataformal.Count > 0)
            {
                foreach (var model in dataformal)
                {
                    string sformalLog = CommBusiness.IsMiniVerion == "1"
                        ? model.allupdateinfo
                        : model.jdupdateinfo;
                    if (!string.IsNullOrWhiteSpace(sformalLog))
                    {
                        string[] arr = sformalLog.Split(';');
                        foreach (var item in arr)
                        {
                            TestVerLog += item + "\r\n";
                        }
                    }
                }
                // Adds entries at indexes 1 to 4 and skips index 0, so with three entries only
                // indexes 1 and 2 are added. Each Add is posted to the dispatcher so the bound
                // collection changes on the UI thread rather than on this callback's thread.
                for (int i = 1; i <= 4; i++)
                {
                    if (dataformal.Count > i)
                    {
                        // Copied into a local on each iteration, so each posted action adds its
                        // own entry instead of reading dataformal when the dispatcher runs it.
                        sys_version_Model more = dataformal[i];
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => MoreVersionList.Add(more)));
                    }
                }
            }
            else
            {
                TestVerLog = "暂无更新日志";
            }
        }

        private void callback2(IAsyncResult ar)
        {
            AsyncResult rlt = (AsyncResult)ar;
            Func<BusunessResult> del = ((Func<BusunessResult>)(rlt.AsyncDelegate));
            BusunessResult result = del.EndInvoke(ar);
            // Both models are reset first, so a failed or empty result hides both buttons.
            formalModel = null; testModel = null;
            if (result != null && result.Success)
            {
                object[] datas = result.ArrayData;
                // ArrayData is expected to hold the formal version at index 0 and the test version
                // at index 1.
                formalModel = (sys_version_Model)datas[0];
                testModel = (sys_version_Model)datas[1];
            }
            if (formalModel == null)
            {
                LastestFormalButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                // Appends the version's cname so the user sees which version the button installs.
                LastestFormalButtonText = "升级（" + formalModel.cname + "）";
                LastestFormalButtonVisibility = Visibility.Visible;
            }
            if (testModel == null)
            {
                LastestTestButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                LastestTestButtonText = "升级测试（" + testModel.cname + "）";
                LastestTestButtonVisibility = Visibility.Visible;
            }
        }

        private void _UpdateFormalCommand()
        {
            updateinfo("formal");
        }

        private void _UpdateTestCommand()
        {
            updateinfo("test");
        }

        //升級更新
        private void updateinfo(string serverType)
        {
            // Upgrading needs the server, so offline mode shows a warning and stops.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 3, "");
                return;
            }
            sys_version_Model updateInfo = null;
            // Any serverType other than "formal" selects the test version.
            if (serverType == "formal")
            {
                if (formalModel == null)
                {
                    CMessageBox.Show("暂无可升级的正式版本", 3, "");
                    return;
                }
                updateInfo = formalModel.DeepClone();
            }
            else
            {
                if (testModel == null)
                {
                    CMessageBox.Show("暂无可升级的测试版本", 3, "");
                    return;
                }
                updateInfo = testModel.DeepClone();
            }
            // Any answer other than OK cancels the upgrade.
            if (CMessageBox.Show("确定升级到版本" + updateInfo.cname + "吗？"
                , "提示", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            // Maps the chosen version onto the versioninfo that DataExchangeMessageView takes:
            // vcode is converted to an int, cname becomes vname and memo becomes remark.
            versioninfo kaka = new versioninfo();
            kaka.vcode = Convert.ToInt32(updateInfo.vcode);
            kaka.vname = updateInfo.cname;
            kaka.updateaddress = updateInfo.updateaddress;
            kaka.forceupdate = updateInfo.forceupdate;
            kaka.remark = updateInfo.memo;
            kaka.updateinfo = updateInfo.updateinfo;
            // The window is created through the dispatcher so it is built on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataExchangeMessageView window = new View.IndexManage.DataExchangeMessageView(kaka);
                window.Show();
            }));
        }
    }
}
