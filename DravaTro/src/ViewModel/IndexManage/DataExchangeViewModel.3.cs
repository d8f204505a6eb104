/*
 * Backs the data exchange screen, which shows three timestamps (last sync, last data download and
 * last log upload) and offers commands to update data and upload logs. The constructor reads each
 * timestamp from the parameter store under CommBusiness.SID. The update commands open a modal
 * dialog. Two of them then open a main-menu entry chosen from store and POS flags, and all three
 * except the all-data command stamp the sync time. The upload command checks that the system is
 * online and runs the upload under a loading indicator. The upload sets the shared _upLogCount
 * field, and the code that follows decides from it whether to save the upload time.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using System;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 数据交换Model
    /// </summary>
    public class DataExchangeViewModel : BaseViewModel
    {
        /// <summary>
        /// 参数接口
        /// </summary>
        private IParamBusiness _iParamBusiness = new ParamBusiness();

        /// <summary>
        /// Set in the constructor from the stored value or a fallback, and reset to the current
        /// time after either data update dialog closes.
        /// </summary>
        public String LastSyncDateTime
        {
            get
            {
                return _lastSyncDateTime;
            }
            set
            {
                _lastSyncDateTime = value;
                this.RaisePropertyChanged(() => this.LastSyncDateTime);
            }
        }
        private String _lastSyncDateTime;

        /// <summary>
        /// 数据下载日期
        /// </summary>
        public String LastUpdateDateTime
        {
            get
            {
                return _lastUpdateDateTime;
            }
            set
            {
                _lastUpdateDateTime = value;
                this.RaisePropertyChanged(() => this.LastUpdateDateTime);
            }
        }
        private String _lastUpdateDateTime;

        /// <summary>
        /// 日志上传日期
        /// </summary>
        public String LastUploadLogDateTime
        {
            get
            {
                return _lastUploadLogDateTime;
            }
            set
            {
                _lastUploadLogDateTime = value;
                this.RaisePropertyChanged(() => this.LastUploadLogDateTime);
            }
        }
        private String _lastUploadLogDateTime;
        
        /// <summary>
        /// 基础资料更新
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                // A new RelayCommand is built on each read of the property. With no CanExecute
                // delegate, MvvmLight treats it as always enabled.
                return new RelayCommand(UpdaeAction);
            }
        }

        /// <summary>
        /// 基础资料更新
        /// </summary>
        public ICommand UpdateNewDataComamnd
        {
            get
            {
                return new RelayCommand(UpdateNewDataAction);
            }
        }

        /// <summary>
        /// 基础资料更新
        /// </summary>
        public ICommand UpdateAllDataComamnd
        {
            get
            {
                return new RelayCommand(UpdateAllDataAction);
            }
        }

        /// <summary>
        /// 日志上传
        /// </summary>
        public ICommand UpLogCommand
        {
            get
            {
                return new RelayCommand(ActionUpLogCommand);
            }
        }

        #region  构造函数

        /// <summary>
        /// 初始化
        /// </summary>
        public DataExchangeViewModel()
        {
            WinTitle = "数据交换";
            // Falls back to CommBusiness.RequestSynDataTime when no row comes back or its value is
            // blank.
            t_bi_parameter lastSyncDateTime = _iParamBusiness.GetParameter(CommBusiness.SID, Constants.LastSyncDateTime, "");
            if (lastSyncDateTime == null || String.IsNullOrWhiteSpace(lastSyncDateTime.value))
            {
                LastSyncDateTime = CommBusiness.RequestSynDataTime;
            }
            else
            {
                LastSyncDateTime = lastSyncDateTime.value;
            }
            // The download and upload timestamps are shown as stored, with no fallback value.
            t_bi_parameter lastUpdateDateTime = _iParamBusiness.GetParameter(CommBusiness.SID, Constants.LastUpdateDateTime, "");
            LastUpdateDateTime = lastUpdateDateTime.value;

            t_bi_parameter lastUploadLogDateTimet = _iParamBusiness.GetParameter(CommBusiness.SID, Constants.LastUploadLogDateTime, "");
            LastUploadLogDateTime = lastUploadLogDateTimet.value;
        }
        #endregion

        #region 业务事件
        /// <summary>
        /// 更新数据库
        /// </summary>
        private void UpdaeAction()
        {
            var windows = new View.IndexManage.UpdateLogMessageView();
            // The menu navigation below runs once ShowDialog returns.
            windows.ShowDialog(OwnerWindow);
            // The next menu is chosen in order: miniverflag equal to 2 wins, then OpenFlag equal
            // to "1", otherwise the default entry.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                Program.MainViewModel.ActionMenuCommand("530116");
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand("Toast_Bowls");//加购菜品
            }
            else
            {
                //进入收银收银主界面
                Program.MainViewModel.ActionMenuCommand("530282");
            }
        }


        /// <summary>
        /// 更新数据库
        /// </summary>
        private void UpdateNewDataAction()
        {
            // Passes 1 here where UpdateAllDataAction passes 0. The sync time below is stamped
            // whatever the dialog did.
            var windows = new View.IndexManage.UpdateDataView(1);
            windows.ShowDialog(OwnerWindow);
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                Program.MainViewModel.ActionMenuCommand("Set_Comm_GoodsNOForm");//商品编号
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                Program.MainViewModel.ActionMenuCommand("Toast_Bowls");//加购菜品
            }
            else
            {
                Program.MainViewModel.ActionMenuCommand("530378");
            }

            // DateTime.Now.ToString() uses the current culture's format. It is saved under the
            // same code the constructor reads back.
            LastSyncDateTime = DateTime.Now.ToString();
            UpdateParameter(Constants.LastSyncDateTime, LastSyncDateTime);
        }

        /// <summary>
        /// Like UpdateNewDataAction, but opens the dialog with 0 and opens no menu afterwards.
        /// </summary>
        private void UpdateAllDataAction()
        {
            var windows = new View.IndexManage.UpdateDataView(0);
            windows.ShowDialog(OwnerWindow);

            LastSyncDateTime = DateTime.Now.ToString();
            UpdateParameter(Constants.LastSyncDateTime, LastSyncDateTime);
        }

        /// <summary>
        /// 日志上传命令
        /// </summary>
        public void ActionUpLogCommand()
        {
            // When offline it shows a warning and returns before any upload work or timestamp
            // change.
            if (!CommBusiness.systemParam.IsOnline)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning, 3);
                return;
            }
            CommViewModel.ShowLoading(() =>
                {
                    // The count returned by the upload is kept in _upLogCount so the code after
                    // ShowLoading can pick the message.
                    IUpLogBusiness _iUpLogBusiness = new UpLogBusiness();
                    _upLogCount = _iUpLogBusiness.UpLoadDBLogALL();
                }
                , "正在上传日志，请稍后...", null, true, 0);
            // Zero or a negative count means nothing was uploaded. The upload timestamp is saved
            // only on a positive count.
            if(_upLogCount>0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("上传成功！", "", 3);
                LastUploadLogDateTime = DateTime.Now.ToString();
                UpdateParameter(Constants.LastUploadLogDateTime, LastUploadLogDateTime);
            }
            else
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("没有需要上传的日志！", 3);
            }
        }

        /// <summary>
        /// Builds a new parameter row keyed by code and the current SID and hands it to the
        /// business layer. These rows are what the constructor reads on the next load.
        /// </summary>
        private void UpdateParameter(String code, String value)
        {
            t_bi_parameter param = new t_bi_parameter();
            param.code = code;
            param.value = value;
            param.sid = CommBusiness.SID;
            _iParamBusiness.UpdateParameter(param);
        }

        #endregion

        #region 私有业务
        /// <summary>
        /// Written inside the loading callback and read after it. It holds the count from the most
        /// recent upload.
        /// </summary>
        int _upLogCount = 0;
        #endregion
    }
}
