/*
 * View model for the data-exchange screen: the constructor loads three timestamps from the
 * parameter store, keyed by CommBusiness.SID, into bindable strings. Each update command opens a
 * dialog over OwnerWindow, then sends the main view to the home page that suits the store's mode.
 * The two data updates also stamp the sync time and save it through SaveParamConfig. The log
 * upload runs UploadLog behind a loading screen, reads the count it left in upLogCount, reports
 * the result and then starts a background client-log upload.
 */
using GalaSoft.MvvmLight.Command;
using DravaTro.View.IndexManage;
using System;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System.Threading.Tasks;

namespace DravaTro.ViewModel.IndexManage
{
    public class DataExchangeViewModel : BaseViewModel
    {
        private string _lastSyncDateTime;
        /// <summary>
        /// Bound to the view. Each setter raises a change notification so the screen refreshes; the
        /// commands write these values as "yyyy-MM-dd HH:mm" strings.
        /// </summary>
        public string LastSyncDateTime
        {
            get { return _lastSyncDateTime; }
            set
            {
                _lastSyncDateTime = value;
                RaisePropertyChanged(() => this.LastSyncDateTime);
            }
        }

        private string _lastUpdateDateTime;
        public string LastUpdateDateTime
        {
            get { return _lastUpdateDateTime; }
            set
            {
                _lastUpdateDateTime = value;
                RaisePropertyChanged(() => this.LastUpdateDateTime);
            }
        }

        private string _lastUploadLogDateTime;
        public string LastUploadLogDateTime
        {
            get { return _lastUploadLogDateTime; }
            set
            {
                _lastUploadLogDateTime = value;
                RaisePropertyChanged(() => this.LastUploadLogDateTime);
            }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                // Each get builds a new RelayCommand with no CanExecute, so the button is always
                // enabled.
                return new RelayCommand(this.OnUpdateCommand);
            }
        }
        /// <summary>
        /// 更新新数据
        /// </summary>
        public ICommand UpdateNewDataComamnd
        {
            get
            {
                return new RelayCommand(this.OnUpdateNewDataComamnd);
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public ICommand UpdateAllDataComamnd
        {
            get
            {
                return new RelayCommand(this.OnUpdateAllDataComamnd);
            }
        }
        /// <summary>
        /// 上传日志
        /// </summary>
        public ICommand UpLogCommand
        {
            get
            {
                return new RelayCommand(this.ActionUpLogCommand);
            }
        }


        /// <summary>
        /// Shared by the constructor's reads and by SaveParamConfig's writes, so saved times come
        /// back the next time this screen is built.
        /// </summary>
        IParamBusiness bll = new ParamBusiness();
        ISyncClientWebApiBusiness syncBll = new SyncClientWebApiBusiness();

        public DataExchangeViewModel()
          : base()
        {
            this.WinTitle = "数据交换";
            t_bi_parameter paramSyncDateTime = bll.GetParameter(CommBusiness.SID, Constants.LastSyncDateTime, "");
            // A missing parameter row or a blank value falls back to
            // CommBusiness.RequestSynDataTime.
            if (paramSyncDateTime == null || string.IsNullOrWhiteSpace(paramSyncDateTime.value))
            {
                LastSyncDateTime = CommBusiness.RequestSynDataTime;
            }
            else
            {
                LastSyncDateTime = paramSyncDateTime.value;
            }

            t_bi_parameter paramUpdataDateTime = bll.GetParameter(CommBusiness.SID, Constants.LastUpdateDateTime, "");
            LastUpdateDateTime = paramUpdataDateTime.value;

            t_bi_parameter paramUploadLogDateTime = bll.GetParameter(CommBusiness.SID, Constants.LastUploadLogDateTime, "");
            LastUploadLogDateTime = paramUploadLogDateTime.value;
        }




        private void OnUpdateCommand()
        {
            UpdateLogMessageView view = new UpdateLogMessageView();
            // The navigation below runs only after this dialog call returns.
            view.ShowDialog(OwnerWindow);
            //更新数据成功后，跳转到指定页面。（目的是防止在如软硬件切换面板时，需要更新数据，但未更新）
            //1.当切换到餐厅版后（软硬件切换情况）,首先跳转到对应桌台管理页面
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                Program.MainViewModel.ActionMenuCommand("TableManageView");
            }
            //2.当切换到触摸屏后（换肤打印机有端口号的、软硬件切换情况）,首先跳转到对应页面
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand("btn_aipos");
            }
            //3.当切换到普通版后（换肤情况、软硬件切换等情况）,首先跳转到对应页面
            else
            {
                Program.MainViewModel.ActionMenuCommand("btn_pos");
            }
        }

        private void OnUpdateNewDataComamnd()
        {
            // The argument 1 selects new data only; the all-data command passes 0 instead.
            UpdateDataView view = new UpdateDataView(1);
            view.ShowDialog(OwnerWindow);

            //更新数据成功后，跳转到指定页面。（目的是防止在如软硬件切换面板时，需要更新数据，但未更新）
            //1.当切换到餐厅版后（软硬件切换情况）,首先跳转到对应桌台管理页面
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                Program.MainViewModel.ActionMenuCommand("TableManageView");
            }
            //2.当切换到触摸屏后（换肤打印机有端口号的、软硬件切换情况）,首先跳转到对应页面
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand("btn_aipos");
            }
            //3.当切换到普通版后（换肤情况、软硬件切换等情况）,首先跳转到对应页面
            else
            {
                Program.MainViewModel.ActionMenuCommand("btn_pos");
            }
            //更新同步数据时间
            this.LastSyncDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            // Saved under the same code the constructor reads. The time is stamped whenever the
            // dialog returns, because no result from it is checked here.
            SaveParamConfig(Constants.LastSyncDateTime, LastSyncDateTime);
        }

        private void OnUpdateAllDataComamnd()
        {
            UpdateDataView view = new UpdateDataView(0);
            view.ShowDialog(OwnerWindow);

            //更新数据成功后，跳转到指定页面。（目的是防止在如软硬件切换面板时，需要更新数据，但未更新）
            //1.当切换到餐厅版后（软硬件切换情况）,首先跳转到对应桌台管理页面
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                Program.MainViewModel.ActionMenuCommand("TableManageView");
            }
            //2.当切换到触摸屏后（换肤打印机有端口号的、软硬件切换情况）,首先跳转到对应页面
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand("btn_aipos");
            }
            //3.当切换到普通版后（换肤情况、软硬件切换等情况）,首先跳转到对应页面
            else
            {
                Program.MainViewModel.ActionMenuCommand("btn_pos");
            }
            //更新同步数据时间
            this.LastSyncDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            SaveParamConfig(Constants.LastSyncDateTime, LastSyncDateTime);
        }

        /// <summary>
        /// Written by UploadLog and read after ShowLoading returns. It is never reset here, so it
        /// holds the last count UploadLog stored.
        /// </summary>
        int upLogCount = 0;
        public void ActionUpLogCommand()
        {
            // When offline, the method only warns and returns: nothing is uploaded and the log
            // timestamp stays unchanged.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning, "");
                return;
            }
            CommViewModel.ShowLoading(UploadLog, "正在上传日志，请稍后...");
            // A count of 5 shows success and saves a new upload time. A count of 0 shows the
            // no-new-logs warning and leaves the time as it was.
            if (upLogCount > 0)
            {
                CMessageBox.ShowOK("上传日志成功！");
                this.LastUploadLogDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                SaveParamConfig(Constants.LastUploadLogDateTime, LastUploadLogDateTime);
            }
            else
            {
                CMessageBox.Show("本地无新日志。", CMessageBoxIcon.Warning, "");
            }
            // Runs on a thread-pool task whatever the count was. Its failure is only written to
            // the log file and never shown to the user.
            Task.Factory.StartNew(DoUploadClientLog);
        }

        /// <summary>
        /// Builds a parameter entity from the code, the value and the current SID, and hands it to
        /// UpdateParameter.
        /// </summary>
        private void SaveParamConfig(string code, string value)
        {
            t_bi_parameter entity = new t_bi_parameter();
            entity.code = code;
            entity.value = value;
            entity.sid = CommBusiness.SID;
            bll.UpdateParameter(entity);
        }

        private void UploadLog()
        {
            IUpLogBusiness upLogBll = new UpLogBusiness();
            // The returned count drives which message ActionUpLogCommand shows.
            upLogCount = upLogBll.UpLoadDBLogALL();//上传所有日志
        }

        private void DoUploadClientLog()
        {
            // Skipped entirely when the machine flag is "0", so no client log is sent then.
            if (CommBusiness.GetMachGetMallOrderFlag() == "0") return;
            BusinessResult result = syncBll.UploadLog();
            if (!result.Success)
            {
                Log4NetService.NotesToFile("上传日志失败：" + result.Message);
            }
        }

    }
}
