/*
 * Shows when the program, the data and the logs were last exchanged, and runs each exchange on
 * request. The constructor reads three stored parameters into bound date strings. Each update
 * command shows a modal dialog and then picks a menu action by store type, and the two data
 * commands then stamp today's date and save it through UpParameter. Log upload sends the database
 * logs under a loading overlay, reports the count it got, then starts an operation-log upload on a
 * background task.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;

namespace DravaTro.ViewModel.IndexManage
{
    public class DataExchangeViewModel : BaseViewModel
    {
        /// <summary>
        /// Both business objects live as long as the view model and are shared by all its commands;
        /// iParamBusiness serves both the reads in the constructor and the writes in UpParameter.
        /// </summary>
        IParamBusiness iParamBusiness = new ParamBusiness();
        ISyncClientWebApiBusiness iSyncClientWebApiBusiness = new SyncClientWebApiBusiness();

        private string lastSyncDateTime;
        private string lastUpdateDateTime;
        private string lastUploadLogDateTime;
        /// <summary>
        /// Count returned by UpLoadDBLogALL: UpLoadLog sets it, and ActionUpLogCommand reads it
        /// after ShowLoading to choose between the success message and the no-log message.
        /// </summary>
        private int sum;

        public string LastSyncDateTime {
            get { return lastSyncDateTime; }
            set
            {
                lastSyncDateTime = value;
                RaisePropertyChanged(() => LastSyncDateTime);
            }
        }
        public string LastUpdateDateTime {
            get { return lastUpdateDateTime; }
            set
            {
                lastUpdateDateTime = value;
                RaisePropertyChanged(() => LastUpdateDateTime);
            }
        }
        public string LastUploadLogDateTime {
            get { return lastUploadLogDateTime; }
            set
            {
                lastUploadLogDateTime = value;
                RaisePropertyChanged(() => LastUploadLogDateTime);
            }
        }

        /// <summary>
        /// 事务点击事件
        /// </summary>
        public ICommand UpdateCommand {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActUpdateCommand);
            }
        }            
        /// <summary>
        /// 获取最新缓存文件
        /// </summary>
        public ICommand UpdateNewDataComamnd
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActUpdateNewDataComamnd);
            }
        }
        /// <summary>
        /// 强制更新所有文件
        /// </summary>
        public ICommand UpdateAllDataComamnd
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActUpdateAllDataComamnd);
            }
        }
        /// <summary>
        /// 上传日志
        /// </summary>
        public ICommand UpLogCommand {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionUpLogCommand);
            }
        }
        public DataExchangeViewModel() 
        {
            WinTitle = "数据交换";
            //获取最后同步时间
            var param = iParamBusiness.GetParameter(CommBusiness.SID, Constants.LastSyncDateTime, "");
            if (param ==null || string.IsNullOrWhiteSpace(param.value))
            {
                LastSyncDateTime = CommBusiness.RequestSynDataTime;
            }
            else
            {
                LastSyncDateTime = param.value;
            }
            //获取最后更新时间
            var param1 = iParamBusiness.GetParameter(CommBusiness.SID, Constants.LastUpdateDateTime, "");
            LastUpdateDateTime = param1.value;
            //获取最后上传日志时间
            var param2 = iParamBusiness.GetParameter(CommBusiness.SID, Constants.LastUploadLogDateTime, "");
            LastUploadLogDateTime = param2.value;
        }

        private void ActUpdateCommand()
        {
            var view = new View.IndexManage.UpdateLogMessageView();
            view.ShowDialog(OwnerWindow);

            // The miniverflag test comes first, so a store with miniverflag 2 takes this branch
            // even when OpenFlag is "1". The branches run only after the modal dialog has closed.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                //迷你机型升级
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMachStore);
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMachKoubei);
            }
            else
            {
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMach);
            }

        }
        /// <summary>
        /// 缓存更新命令
        /// </summary>
        private void ActUpdateNewDataComamnd()
        {
            // The dialog here is built with 1, while ActUpdateAllDataComamnd builds the same view
            // with 0.
            var view = new View.IndexManage.UpdateDataView(1);
            view.ShowDialog(OwnerWindow);

            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                //迷你机
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMachMini);
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMachKoubeiDatabase);
            }
            else
            {
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMach);
            }
            // Stored as a day-only yyyy-MM-dd string under the same code the constructor reads, so
            // the new date shows again when the screen next opens.
            LastSyncDateTime = DateTime.Now.ToString("yyyy-MM-dd");
            UpParameter(Constants.LastSyncDateTime,LastSyncDateTime);
           
        }

       
        /// <summary>
        /// 强制更新数据
        /// </summary>
        private void ActUpdateAllDataComamnd()
        {
            var view = new View.IndexManage.UpdateDataView(0);
            view.ShowDialog(OwnerWindow);

            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                //迷你机
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMachStore);
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMachKoubei);
            }
            else
            {
                Program.MainViewModel.ActionMenuCommand(Constants.UpdateMach);
            }
            LastSyncDateTime = DateTime.Now.ToString("yyyy-MM-dd");
            UpParameter(Constants.LastSyncDateTime, LastSyncDateTime);
        }

        /// <summary>
        /// 日志上传函数
        /// </summary>
        public void ActionUpLogCommand()
        {
            // When offline, the method stops here, so neither upload runs and the stored log date
            // stays unchanged.
            if (!CommBusiness.systemParam.IsOnline)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            CommViewModel.ShowLoading(UpLoadLog);
            // Only a positive count shows success and stamps and saves today's date. Zero or less
            // shows the no-log-file message and leaves the date untouched.
            if (sum > 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("发送日志成功!", "", 3);
                LastUploadLogDateTime = DateTime.Now.ToString("yyyy-MM-dd");
                UpParameter(Constants.LastUploadLogDateTime, LastUploadLogDateTime);
            }
            else
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("没有找到日志文件!");
            }
            //上传操作日志
            Task.Factory.StartNew(UpLoadLogOperate);
        }
        /// <summary>
        /// Writes one parameter row keyed by the store's SID and the given code, the same pair the
        /// constructor reads back.
        /// </summary>
        void UpParameter(string code, string val)
        {
            iParamBusiness.UpdateParameter(new Models.DBModels.t_bi_parameter()
            {
                code = code,
                value = val,
                sid = CommBusiness.SID
            });
        }
        void UpLoadLog()
        {
            // Runs inside ShowLoading, and a new UpLogBusiness is made for each upload.
            ComBusinessLayer.IBaseBusiness.IUpLogBusiness iUpLogBusiness = new ComBusinessLayer.BaseBusiness.UpLogBusiness();

            sum = iUpLogBusiness.UpLoadDBLogALL();
        }

        void UpLoadLogOperate()
        {
            // Skipped when GetMachGetMallOrderFlag returns "0". Any other value, including null,
            // goes on to the upload.
            if (CommBusiness.GetMachGetMallOrderFlag() != "0")
            {
                //操作日志上传
                var resultBk = iSyncClientWebApiBusiness.UploadLog();
                // A failed result is only written to the log file with its message and is never
                // shown on screen.
                if (!resultBk.Success)
                {
                    SeviceLayer.Log4NetService.NotesToFile("日志文件上传失败：" + resultBk.Message);
                }
            }
        }
    }
}
