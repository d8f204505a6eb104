/*
 * Shows the running program's version next to server-side version histories, and starts an update
 * to a chosen version. The constructor reads the assembly version and, when online, starts two
 * background fetches. Their callbacks ok1 and ok2 fill the bound properties: the log text, the
 * short list of other versions, and the latest paid and test models. Those models are then read by
 * the update commands. Every update path checks with the user, copies the chosen model's fields
 * into a versioninfo, and opens DataExchangeMessageView on the UI thread.
 */
using DravaTro.View.IndexManage;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class UpdateLogMessageViewModel : BaseViewModel
    {
        //最新版本内测
        private sys_version_Model lastTestModel;
        //最新版本付费
        private sys_version_Model lastFormalModel;
        //当前版本号
        private int currentCode;
        #region 属性
        /// <summary>
        /// 当前版本号
        /// </summary>
        public String CurrentVerText
        {
            get { return currentVerText; }
            set
            {
                currentVerText = value;
                RaisePropertyChanged(() => CurrentVerText);
            }
        }
        /// <summary>
        /// 当前版本号
        /// </summary>
        public String CurrentVerAllText
        {
            get { return currentVerAllText; }
            set
            {
                currentVerAllText = value;
                RaisePropertyChanged(() => CurrentVerAllText);
            }
        }
        public String TestVerLog
        {
            get { return testVerLog; }
            set
            {
                testVerLog = value;
                RaisePropertyChanged(() => TestVerLog);
            }
        }
        public String FormalVerLog
        {
            get { return formalVerLog; }
            set
            {
                formalVerLog = value;
                RaisePropertyChanged(() => FormalVerLog);
            }
        }
        public String LastestTestButtonText
        {
            get { return lastestTestButtonText; }
            set
            {
                lastestTestButtonText = value;
                RaisePropertyChanged(() => LastestTestButtonText);
            }
        }
        public String LastestFormalButtonText
        {
            get { return lastestFormalButtonText; }
            set
            {
                lastestFormalButtonText = value;
                RaisePropertyChanged(() => LastestFormalButtonText);
            }
        }
        public Visibility LastestFormalButtonVisibility
        {
            get { return lastestFormalButtonVisibility; }
            set
            {
                lastestFormalButtonVisibility = value;
                RaisePropertyChanged(() => LastestFormalButtonVisibility);
            }
        }
        public Visibility LastestTestButtonVisibility
        {
            get { return lastestTestButtonVisibility; }
            set
            {
                lastestTestButtonVisibility = value;
                RaisePropertyChanged(() => LastestTestButtonVisibility);
            }
        }
        /// <summary>
        /// 其他版本列表
        /// </summary>
        public ObservableCollection<sys_version_Model> MoreVersionList
        {
            get { return moreVersionList; }
            set
            {
                moreVersionList = value;
                RaisePropertyChanged(() => MoreVersionList);
            }
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// 更新付费
        /// </summary>
        public ICommand UpdateFormalCommand
        {
            get
            {
                // A new RelayCommand is built on each read of the property, and it always requests
                // the paid type.
                return new RelayCommand(() =>
                {
                    UpdateCeneral(sys_version_Model.TYPE_PAY);
                });
            }
        }
        /// <summary>
        /// 更新内测
        /// </summary>
        public ICommand UpdateTestCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    UpdateCeneral(sys_version_Model.TYPE_PROBE);
                });
            }
        }
        /// <summary>
        /// 更新其它版本
        /// </summary>
        public ICommand MoreVersionUpdateCommand
        {
            get
            {
                // The command parameter is expected to be a sys_version_Model, such as the list
                // item bound from MoreVersionList; a null parameter does nothing, and any other
                // type fails the cast.
                return new RelayCommand<Object>((parameter) =>
                {
                    if (parameter == null)
                    {
                        return;
                    }
                    sys_version_Model m = (sys_version_Model)parameter;
                    if (CMessageBox.Show($"您确定更新为【{m.cname}】版本？", "提示", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                        return;
                    versioninfo info = new versioninfo();
                    // Convert.ToInt32 needs vcode to be a plain integer string here; unlike ok2,
                    // no dots are removed first.
                    info.vcode = Convert.ToInt32(m.vcode);
                    info.vname = m.cname;
                    info.updateaddress = m.updateaddress;
                    info.forceupdate = m.forceupdate;
                    info.remark = m.memo;
                    info.updateinfo = m.updateinfo;
                    // BeginInvoke queues the window creation on the UI thread, so the command
                    // returns without waiting for the view to open.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataExchangeMessageView view = new DataExchangeMessageView(info);
                        view.Show();
                    }));
                });
            }
        }
        #endregion

        #region 变量
        private String currentVerText = "";
        private String currentVerAllText = "";
        private String testVerLog = "";
        private String formalVerLog = "";
        private String lastestTestButtonText = "最新版本";
        private String lastestFormalButtonText = "最新版本";
        private Visibility lastestFormalButtonVisibility = Visibility.Collapsed;
        private Visibility lastestTestButtonVisibility = Visibility.Collapsed;
        private ObservableCollection<sys_version_Model> moreVersionList = new ObservableCollection<sys_version_Model>();
        List<sys_version_Model> moreVersionData = new List<sys_version_Model>();
        List<sys_version_Model> allModel = new List<sys_version_Model>();
        #endregion

        public UpdateLogMessageViewModel()
        {
            WinTitle = "产品更新";
            // The execution assembly's four-part version drives both display strings and the
            // numeric code sent to the server.
            var asm = Assembly.GetExecutingAssembly().GetName().Version;
            this.CurrentVerAllText = "当前版本:" + asm;
            var numString = asm.ToString().Replace(".", "");
            currentCode = int.Parse(numString);
            this.CurrentVerText = asm.ToString().Substring(0, asm.ToString().LastIndexOf("."));
            versioninfo info = ComBusinessLayer.BaseBusiness.CommBusiness.CheckUpdate("cyratro.yzd.aifood");
            // The update check result is stored on the login view regardless of online state; the
            // fetches below run only when the system is online.
            Program.LoginView.version = info;
            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                Func<BusunessResult> f = new Func<BusunessResult>(GetAllVersion);
                // BeginInvoke runs GetAllVersion on a thread-pool thread, and ok1 is called there
                // when it completes, so ok1 and ok2 do not run on the UI thread and may finish in
                // either order.
                f.BeginInvoke(new AsyncCallback(ok1), null);
                Func<BusunessResult> fLastest = new Func<BusunessResult>(GetLastestVersion);
                fLastest.BeginInvoke(new AsyncCallback(ok2), null);
            }
        }
        //获取全部版本
        private BusunessResult GetAllVersion()
        {
            return ComBusinessLayer.WebApiBusiness.ClientSynBusiness.getAllVersion(currentCode.ToString(), "cyratro.yzd.aifood");
        }

        private void ok1(IAsyncResult ar)
        {
            // Gets the original delegate back from the AsyncResult so that EndInvoke can return
            // GetAllVersion's result.
            BusunessResult result = ((Func<BusunessResult>)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            allModel.Clear();
            moreVersionData.Clear();
            if (result != null && result.Success)
            {
                // ArrayData is expected to hold the full version list at index 0 and a second list
                // at index 1; on failure both lists stay empty.
                Object[] os = result.ArrayData;
                allModel = (List<sys_version_Model>)os[0];
                moreVersionData = (List<sys_version_Model>)os[1];
            }
            FormalVerLog = "";
            foreach (sys_version_Model m in allModel)
            {
                // An IsMiniVerion of "2" selects the allupdateinfo text, and any other value
                // selects jdupdateinfo.
                String updateinfo = (CommBusiness.IsMiniVerion == "2") ? m.allupdateinfo : m.jdupdateinfo;
                if (!String.IsNullOrWhiteSpace(updateinfo))
                {
                    // Each semicolon-separated entry becomes its own line, so "a;b" adds
                    // "a\r\nb\r\n" to the log.
                    foreach (string v in updateinfo.Split(';'))
                    {
                        FormalVerLog += v + "\r\n";
                    }
                }
            }
            // Adds at most the items at indexes 1 through 4 and skips index 0; with a list of
            // three, only indexes 1 and 2 are added.
            for (int i = 1; i <= 4; i++)
            {
                if (allModel.Count > i)
                {
                    // The bound collection must change on the UI thread, so the code uses the
                    // dispatcher. Invoke is synchronous, so the lambda reads i before the loop
                    // increments it.
                    Application.Current.Dispatcher.Invoke(new Action(() => MoreVersionList.Add(allModel[i])));
                }
            }
        }
        private void ok2(IAsyncResult ar)
        {
            // Same EndInvoke recovery as in ok1, here for GetLastestVersion.
            BusunessResult result = ((Func<BusunessResult>)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            lastTestModel = null;
            lastFormalModel = null;
            if (result != null && result.Success)
            {
                Object[] os = result.ArrayData;
                // Index 0 holds the latest paid version and index 1 the latest test version.
                lastFormalModel = (sys_version_Model)os[0];
                lastTestModel = (sys_version_Model)os[1];
            }
            if (lastFormalModel == null)
            {
                this.LastestFormalButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                this.LastestFormalButtonText = lastFormalModel.cname;
                this.LastestFormalButtonVisibility = Visibility.Visible;
            }
            if (lastTestModel == null)
            {
                this.LastestTestButtonVisibility = Visibility.Collapsed;
                return;
            }
            this.LastestTestButtonText = lastTestModel.cname;
            try
            {
                // The test button shows only when the test version is newer than the paid one.
                // Version strings lose their dots and are compared as integers, so 1.3.0 gives 130
                // against 1.2.9 at 129, and the button is visible. A missing paid model counts as
                // 0.
                Int32 allvcode = Convert.ToInt32(lastTestModel.vcode.Replace(".", ""));
                Int32 jdvcode = lastFormalModel == null ? 0 : Convert.ToInt32((lastFormalModel.vcode.Replace(".", "")));
                if (allvcode > jdvcode)
                {
                    this.LastestTestButtonVisibility = Visibility.Visible;
                }
                else
                {
                    this.LastestTestButtonVisibility = Visibility.Collapsed;
                }
            }
            catch
            {
                // A vcode that cannot be parsed hides the test button instead of letting the
                // exception escape the callback.
                this.LastestTestButtonVisibility = Visibility.Collapsed;
            }
            String updateinfo = (CommBusiness.IsMiniVerion == "2") ? lastTestModel.allupdateinfo : lastTestModel.jdupdateinfo;
            if (!String.IsNullOrWhiteSpace(updateinfo))
            {
                foreach (string v in updateinfo.Split(';'))
                {
                    // New lines are appended to whatever TestVerLog already holds; only the
                    // property's initial value starts it empty.
                    TestVerLog += v + "\r\n";
                }
            }
        }

        private void UpdateCeneral(String type)
        {
            // Offline mode blocks every paid or test update before any model is read.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 3, "");
                return;
            }
            sys_version_Model model = null;
            if (type == sys_version_Model.TYPE_PAY)
            {
                if (lastFormalModel == null)
                {
                    CMessageBox.Show("最新收费版已经是最新版", 3, "");
                    return;
                }
                // The update works on a deep copy of the cached model, so later callback updates
                // do not change the values shown in the confirmation.
                model = lastFormalModel.DeepClone();
            }
            else
            {
                if (lastTestModel == null)
                {
                    CMessageBox.Show("最新测试版已经是最新版", 3, "");
                    return;
                }
                model = lastTestModel.DeepClone();
            }
            // Declining the confirmation ends the update without opening any view.
            if (CMessageBox.Show($"您确定更新为【{model.cname}】版本？", "提示", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                return;
            versioninfo info = new versioninfo();
            // Same field mapping as MoreVersionUpdateCommand; vcode must parse directly as an
            // integer.
            info.vcode = Convert.ToInt32(model.vcode);
            info.vname = model.cname;
            info.updateaddress = model.updateaddress;
            info.forceupdate = model.forceupdate;
            info.remark = model.memo;
            info.updateinfo = model.updateinfo;
            // Opens the data exchange view with the assembled version info, queued on the UI
            // thread as in MoreVersionUpdateCommand.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataExchangeMessageView view = new DataExchangeMessageView(info);
                view.Show();
            }));
        }

        //获取最新版本
        private BusunessResult GetLastestVersion()
        {
            return ComBusinessLayer.WebApiBusiness.ClientSynBusiness.getLastestVersion("cyratro.yzd.aifood");
        }
    }
}
