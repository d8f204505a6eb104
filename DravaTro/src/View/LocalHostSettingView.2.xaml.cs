/*
 * Lets the user pick a host machine from the locally stored machine list, check that its localhost
 * address answers a sync-time request, and save the chosen machine's code and address as
 * parameters. The window is its own DataContext, so its properties notify the XAML bindings. Tips
 * holds the message from the last connection test. Save and exit compare Tips with the success
 * message to learn whether a test already passed, and exit then ends the whole program.
 */
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DravaTro.ViewModelHelper;

namespace DravaTro.View
{
    using DravaTro.ViewModel;
    using Models.DBModels;
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using ComBusinessLayer.IClientWebApiBusiness;
    using ComBusinessLayer.ClientWebApiBusiness;
    using myfWZgzoDqwHAFHlFcV;

    /// <summary>
    /// LocalHostSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalHostSettingView : BaseWindow
    {
        /// <summary>
        /// Used only by testNetWork to probe the selected machine through GetHostSyncTime.
        /// </summary>
        private ISyncClientWebApiBusiness _sysClient = new SyncClientWebApiBusiness();
        private ILocalLoginBusiness localLoginBll = new LocalLoginBusiness();
       
        private ObservableCollection<sys_machineDto> machinesList;
        /// <summary>
        /// Tips also acts as state: btnSave_Click and btnExit_Click treat it as proof of a passed
        /// test when it equals the message from key -84.
        /// </summary>
        public string Tips
        {
            get { return tips; }
            set { tips = value; RaisePropertyChanged("Tips"); }
        }
        private string tips = string.Empty;
        private IParamBusiness paramBll = new ParamBusiness();
        public virtual string LocalDBIpAddr
        {
            get { return localDBIpAddr; }
            set { localDBIpAddr = value; RaisePropertyChanged("LocalDBIpAddr"); }
        }
        private string localDBIpAddr ="";
        public virtual string LocalDBPort
        {
            get { return localDBPort; }
            set { localDBPort = value; RaisePropertyChanged("LocalDBPort"); }
        }
        private string localDBPort = "1433";

        public ObservableCollection<sys_machineDto> MachinesList
        {
            get { return machinesList; }
            set { machinesList = value; RaisePropertyChanged("MachinesList"); }
        }
        public sys_machineDto SelectMachines
        {
            get { return selectMachines; }
            set { selectMachines = value; RaisePropertyChanged("SelectMachines"); }
        }
        private sys_machineDto selectMachines;

        public string MachNo
        {
            get { return machNo; }
            set { machNo = value; RaisePropertyChanged("MachNo"); }
        }
        private string machNo;

        public LocalHostSettingView()
        {
            InitializeComponent();
            // Binding to the window itself lets the XAML reach Tips, MachinesList, SelectMachines
            // and MachNo directly.
            this.DataContext = this;
            this.IFWinFull = false;
            // Joins the machine number, a text from JsonHelper, the local host IP and a second
            // text into one display string.
            MachNo = CommBusiness.MachNo + JsonHelper.MSD4YJDLMAK2FISNI(-1258) + HostOwinSynBusiness.GetLocalHostIP() + JsonHelper.MSD4YJDLMAK2FISNI(928);
            // The list is loaded once, when the window is built, and does not reload while it is
            // open.
            this.MachinesList = localLoginBll.GetMachineList().ToObservableCollection<sys_machineDto>();
        }

        /// <summary>
        /// Returns true only when GetHostSyncTime on SelectMachines.localhost succeeds. With no
        /// selection it sets a prompt and makes no request. Tips is cleared before the call, so a
        /// stale message never survives a new test.
        /// </summary>
        private bool testNetWork()
        {
            if (SelectMachines == null)
            {
                Tips = JsonHelper.MSD4YJDLMAK2FISNI(-127);
                return false;
            }

            Tips = "";
            if (_sysClient.GetHostSyncTime(SelectMachines.localhost).Success)
            {
                Tips = JsonHelper.MSD4YJDLMAK2FISNI(-84);
                return true;
            }
            else
            {
                Tips = JsonHelper.MSD4YJDLMAK2FISNI(-105);
            }

            return false;
        }
        public bool IsValidIP(string strIP)
        {
            // 判断一个字符串是否是合法的IP地址
            return Regex.IsMatch(strIP, @"^(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$");
        }
        private void KeyboardSetLocalIp_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtIP.Focus();
        }

        private void btnConnectTest_Click(object sender, RoutedEventArgs e)
        {
            testNetWork();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the test only shows the prompt in Tips, and nothing is saved.
            if (SelectMachines == null)
            {
                testNetWork();
                return;
            }

            List<t_bi_parameter> pars = new List<t_bi_parameter>();
            // Both parameters are written before any test, so the choice is stored even if the
            // host cannot be reached. The test result only decides the DialogResult.
            pars.Add(new t_bi_parameter() { code = JsonHelper.MSD4YJDLMAK2FISNI(-50), sid = CommBusiness.SID, spid = CommBusiness.SPID, value = SelectMachines.code });
            pars.Add(new t_bi_parameter() { code = JsonHelper.MSD4YJDLMAK2FISNI(-117), sid = CommBusiness.SID, spid = CommBusiness.SPID, value = SelectMachines.localhost });
            paramBll.UpdateParameter(pars);
            // A test that already passed is not run again. Otherwise a fresh test runs, and if it
            // fails the user may still accept by pressing OK.
            if (Tips == JsonHelper.MSD4YJDLMAK2FISNI(-84))
            {
                this.DialogResult = true;
            }
            else if (testNetWork())        // 检测网络连接 
            {
                this.DialogResult = true;
            }
            else if (CMessageBox.Show(JsonHelper.MSD4YJDLMAK2FISNI(-137), JsonHelper.MSD4YJDLMAK2FISNI(-93), CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
            {
                this.DialogResult = true;
            }
            this.Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult becomes true only after a passed test, but Program.Exit runs in every
            // case.
            if (Tips == JsonHelper.MSD4YJDLMAK2FISNI(-84))
            {
                this.DialogResult = true;
            }
            this.Close();
            Program.Exit();
        }
    }
}
