/*
 * Lets staff choose the local host machine from the machine list, test whether it answers, and
 * store it as shop parameters. The window is its own DataContext, so its properties feed the
 * bindings and each raises a change notice when set. Tips holds the outcome of the last check. The
 * save and exit handlers compare Tips with fixed messages to decide whether to set DialogResult.
 * Saving writes the parameters before any check or confirmation, so they stay stored even if staff
 * then cancel.
 */
using DravaTro.SpecialLanguageMsg;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace DravaTro.View
{
    /// <summary>
    /// LocalHostSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalHostSettingView : BaseWindow
    {
        /// <summary>
        /// In the shown code this is used only to ask the chosen host for its sync time during the
        /// connectivity check.
        /// </summary>
        ISyncClientWebApiBusiness _SyncClientWebApiBus = new SyncClientWebApiBusiness();
        ILocalLoginBusiness _localLoginBusiness = new LocalLoginBusiness();
        /// <summary>
        /// Starts empty and is set by CheckValid; the save and exit handlers read it to decide
        /// whether the dialog reports success.
        /// </summary>
        string _Tips = string.Empty;
        public string Tips { get { return _Tips; } set { _Tips = value; this.RaisePropertyChanged("Tips"); } }

        IParamBusiness _paramBus = new ParamBusiness();

        /// <summary>
        /// 本地库Ip地址
        /// </summary>
        string _LocalDBIpAddr = "";
        public virtual string LocalDBIpAddr
        {
            get
            {
                return _LocalDBIpAddr;
            }
            set
            {
                _LocalDBIpAddr = value;
                this.RaisePropertyChanged("LocalDBIpAddr");
            }
        }

        /// <summary>
        /// 本地库端口
        /// </summary>
        string  _LocalDBPort = CommBusiness.LocalDBPort;
        /// <summary>
        /// Takes the value that CommBusiness.LocalDBPort holds at the moment the window is created.
        /// </summary>
        public virtual string LocalDBPort
        {
            get
            {
                return _LocalDBPort;
            }
            set
            {
                _LocalDBPort = value;
                this.RaisePropertyChanged("LocalDBPort");
            }
        }

        ObservableCollection<sys_machineDto> _MachinesList = null;
        /// <summary>
        /// 机器集合
        /// </summary>
        public ObservableCollection<sys_machineDto> MachinesList { get { return _MachinesList; } set { _MachinesList = value;this.RaisePropertyChanged("MachinesList"); } }

        /// <summary>
        /// Bound to the combo box choice. CheckValid reads its localhost, and saving reads both its
        /// code and its localhost.
        /// </summary>
        sys_machineDto _TheSelectMachines = null;
        /// <summary>
        /// 选中的机器
        /// </summary>
        public sys_machineDto SelectMachines { get { return _TheSelectMachines; } set { _TheSelectMachines = value;this.RaisePropertyChanged("SelectMachines"); } }

        
        string _MachNo = null;
        public string MachNo { get { return _MachNo; } set { _MachNo = value; this.RaisePropertyChanged("MachNo"); } }


        /// <summary>
        /// 检查书否出自有效状态
        /// </summary>
        /// <returns></returns>
        bool CheckValid()
        {
            // With no machine chosen, show HostSettingMsg01 and skip the network call.
            if (SelectMachines == null)
            {
                Tips = MngPosSpecList.HostSettingMsg01;
                return false;
            }

            Tips = string.Empty;
            // The call is synchronous, so the window waits until the host answers or fails.
            // Success true shows HostSettingMsg02; anything else shows HostSettingMsg03.
            if (_SyncClientWebApiBus.GetHostSyncTime(SelectMachines.localhost).Success == true)
            {
                Tips = MngPosSpecList.HostSettingMsg02;
                return true;
            }
            else
            {
                Tips = MngPosSpecList.HostSettingMsg03;
            }
            return false;
        }

        /// <summary>
        /// 检查IPv4的地址是否合法
        /// </summary>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public bool IsValidIP(string strIP)
        {
            Regex reg = new Regex(@"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
            return reg.IsMatch(strIP);
        }

        public LocalHostSettingView()
        {
            InitializeComponent();
            this.DataContext = this;

            this.IFWinFull = false;

            MachNo = CommBusiness.MachNo + "  (" + HostOwinSynBusiness.GetLocalHostIP() + ")";

            // Wrapped in an ObservableCollection so the bound list follows later adds and removes.
            MachinesList = ViewModelHelper.BaseHelper.ToObservableCollection(_localLoginBusiness.GetMachineList());
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            //加载的时候文本框自动获得焦点
            txtIP.Focus();
        }

        /// <summary>
        /// 测试连通性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnectTest_Click(object sender, RoutedEventArgs e)
        {
            // Only reports through Tips; the returned value is ignored here.
            CheckValid();
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Two parameter rows for the current SID and SPID: the chosen machine's code under
            // SevrIP and its localhost under SevrPort.
            List<t_bi_parameter> paramlist = new List<t_bi_parameter>();

            if (SelectMachines == null)
            {
                Tips = MngPosSpecList.HostSettingMsg01;
                return;
            }

            //组合保存打代码
            paramlist.Add(new t_bi_parameter()
            {
                code = ParamCodes.SevrIP,
                sid = CommBusiness.SID,
                spid = CommBusiness.SPID,
                value = SelectMachines.code
            });
            paramlist.Add(new t_bi_parameter()
            {
                code = ParamCodes.SevrPort,
                sid = CommBusiness.SID,
                spid = CommBusiness.SPID,
                value = SelectMachines.localhost
            });

            // Written before any check, so choosing Cancel in the confirmation box below does not
            // undo the save.
            _paramBus.UpdateParameter(paramlist);

            //如果未配置
            if (Tips == MngPosSpecList.HostSettingMsg06)
            {
                // When Tips shows HostSettingMsg06, the save is accepted without testing the host.
                this.DialogResult = true;
            }
            else if (CheckValid())
            {
                this.DialogResult = true;
            }
            else
            {
                // Otherwise staff confirm with HostSettingMsg04. OK accepts, and Cancel leaves
                // DialogResult unset.
                if (CMessageBox.Show(MngPosSpecList.HostSettingMsg04, MngPosSpecList.HostSettingCaption, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                {
                    this.DialogResult = true;
                }
            }

            // Runs on every path, whether or not success was set above.
            this.Close();

        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Exit reports success to the caller only when Tips shows HostSettingMsg05. The window
            // closes and Program.Exit runs in either case.
            if (Tips == MngPosSpecList.HostSettingMsg05)
            {
                this.DialogResult = true;
            }

            this.Close();

            Program.Exit();

        }


        
        


    }
}
