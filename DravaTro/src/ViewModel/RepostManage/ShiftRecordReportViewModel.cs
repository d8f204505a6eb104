/*
 * Drives the shift record report screen in the same pattern as the reservation report, with a
 * device filter added. Init loads stores and operators, each headed by a 全部 entry, presets the
 * store and operator to the signed-in session and sizes a page from the window height. It then
 * fetches the machine list and, only if that succeeds, sorts it by code and presets the current
 * machine number. QueryLoadedDataCommand checks the report menu's SHIFTRECORD permission, then
 * replaces ShiftRecordList with the page described by QueryOrderParameter. Both page commands move
 * currentpage in that same object before calling it.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// Built with the back callback; Init(windowheight) must then be called, because the filter
    /// lists, device list and page size are only set there.
    /// </summary>
    public class ShiftRecordReportViewModel : BaseViewModel
    {
        #region 声明变量
        IApiReportBusiness iDbBusiness = new ApiReportBusiness();
        IStoreBusiness iStoreDbBusinees = new StoreBusiness();
        IUserBusiness iCommBusiness = new UserBusiness();
        IApiMachinelistBusiness iApiMachinelistBusiness = new ApiMachinelistBusiness();
        /// <summary>
        /// Called by the back command without a null check, so passing null to the constructor
        /// makes that command throw.
        /// </summary>
        private Action goback;
        #endregion

        #region 属性


        /// <summary>
        /// 查询参数
        /// </summary>
 private ShiftRecordReportQueryParameter _QueryOrderParameter = new ShiftRecordReportQueryParameter();
        /// <summary>
        /// Shared by Init, the query and both page commands; it carries the filters plus pagesize,
        /// currentpage and pages, and replacing it raises a change notification so bound filter
        /// controls pick up the new object.
        /// </summary>
        public ShiftRecordReportQueryParameter QueryOrderParameter
        {
            get
            {
                return _QueryOrderParameter;
            }
            set
            {
                _QueryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        /// <summary>
        /// 班次记录列表
        /// </summary>
        private ObservableCollection<ShiftRecordReportDto> _ShiftRecordList;
        /// <summary>
        /// Replaced by each successful query; becomes null if the result data is not an
        /// ObservableCollection&lt;ShiftRecordReportDto&gt;, because the cast uses as.
        /// </summary>
        public ObservableCollection<ShiftRecordReportDto> ShiftRecordList
        {
            get
            {
                return _ShiftRecordList;
            }

            set
            {
                _ShiftRecordList = value;
                RaisePropertyChanged(() => ShiftRecordList);
            }
        }

        
        /// <summary>
        /// 班次集合中选择的选项
        /// </summary>
        private ShiftRecordReportDto _SelectOrder;
        /// <summary>
        /// Points at the first row after a non-empty result; an empty result keeps whatever was
        /// selected before.
        /// </summary>
        public ShiftRecordReportDto SelectOrder
        {
            get
            {
                return _SelectOrder;
            }

            set
            {
                _SelectOrder = value;
                RaisePropertyChanged(() => SelectOrder);
            }
        }

        /// <summary>
        /// 门店集合
        /// </summary>
        private ObservableCollection<sys_store> _StoreList;
        public ObservableCollection<sys_store> StoreList
        {
            get
            {
                return _StoreList;
            }
            set
            {
                _StoreList = value;
                RaisePropertyChanged(() => StoreList);
            }
        }

        /// <summary>
        /// 门店操作员集合
        /// </summary>
        private ObservableCollection<sys_user> _OptionUserList;
        public ObservableCollection<sys_user> OptionUserList
        {
            get
            {
                return _OptionUserList;
            }

            set
            {
                _OptionUserList = value;
                RaisePropertyChanged(() => OptionUserList);
            }
        }

        /// <summary>
        /// 门店设备集合
        /// </summary>
        private ObservableCollection<MerchantDeviceDto> _DeviceList;
        /// <summary>
        /// Unlike the store and operator lists it gets no 全部 entry, and it stays null when the
        /// machine list call fails.
        /// </summary>
        public ObservableCollection<MerchantDeviceDto> DeviceList
        {
            get
            {
                return _DeviceList;
            }

            set
            {
                _DeviceList = value;
                RaisePropertyChanged(() => DeviceList);
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand QueryCommand
        {
            // Each read creates a new RelayCommand over a parameterless handler with no
            // can-execute check.
            get { return new RelayCommand(QueryLoadedDataCommand); }
        }

        /// <summary>
        /// 上一页命令
        /// </summary>
        public ICommand UpCommand
        {
            get { return new RelayCommand(PreviousPageLoadedCommand); }
        }

        /// <summary>
        /// 下一页命令
        /// </summary>
        public ICommand DownCommand
        {
            get { return new RelayCommand(LastPageLoadedCommand); }
        }

        /// <summary>
        /// 返回命令
        /// </summary>
        public ICommand GetBackCommand
        {
            get { return new RelayCommand(GetBackCommandLoadedCommand); }
        }

        /// <summary>
        /// 重置命令
        /// </summary>
        public ICommand ResetCommand
        {
            get { return new RelayCommand(ResetLoadedCommand); }
        }

        #endregion

        #region 构造函数
        public ShiftRecordReportViewModel(Action action)
        {
            goback = action;
        }
        #endregion
        #region 初始化

        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="windowheight">窗体高度</param>
        public void Init(double windowheight)
        {
            StoreList = iStoreDbBusinees.QueryStoreList().ToObservableCollection();
            // The store placeholder with id -1 goes to index 0 after loading, so it is always the
            // first choice.
            StoreList.Insert(0, new sys_store { id = -1, name = "全部" });
            OptionUserList = iCommBusiness.QueryUserList().ToObservableCollection();
            // The operator placeholder uses an empty userid because userid is a string.
            OptionUserList.Insert(0, new sys_user { userid = "", name = "全部" });
            // Presets the filters to the current store and the signed-in operator, so the first
            // query covers only them.
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;
            QueryOrderParameter.operid = CommBusiness.systemParam.SysUserModel.userid;
            // The double is truncated before the integer division: a height of 900.9 becomes 900,
            // and 900 / 50 gives 18 rows per page; below 50 the size is 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;

            //获取当前机号的设备列表
            BusinessResult deviceResult = iApiMachinelistBusiness.GetMachineList();
            // On failure neither DeviceList nor machno is set and no message is shown; the first
            // query still runs below.
            if (deviceResult.Success)
            {
                // Sorting by code before wrapping the result in a new collection gives the device
                // picker an order by code.
                DeviceList = (deviceResult.Data as ObservableCollection<MerchantDeviceDto>).OrderBy(i => i.code).ToObservableCollection();
                // The machine number is preset only when a device list was loaded.
                QueryOrderParameter.machno = CommBusiness.MachNo;
            }

            // Goes through the same permission check as the query button, so without the right the
            // screen shows filters but no rows.
            QueryLoadedDataCommand();
        }
        #endregion

        #region  命令方法
        /// <summary>
        /// 返回
        /// </summary>
        private void GetBackCommandLoadedCommand()
        {
            goback();
        }

        /// <summary>
        /// 重置条件
        /// </summary>
        private void ResetLoadedCommand()
        {
            // Installs a fresh parameter object; the store, operator and page size are set again as
            // Init set them, the machine is not carried over, and nothing is queried until the
            // user runs a query.
            QueryOrderParameter = new ShiftRecordReportQueryParameter { bsid = CommBusiness.systemParam.StoreInfo.id, operid = CommBusiness.systemParam.SysUserModel.userid, pagesize = QueryOrderParameter.pagesize };
        }
          private void QueryLoadedDataCommand()
        {
            // Checked on every call; on refusal nothing is sent and the list is unchanged, though
            // a page command has already changed currentpage.
            if (!UserAuthManageHelper.CheckMenuAuth("SHIFTRECORD", OwnerWindow))
            {
                return;
            }
            BusinessResult result = iDbBusiness.GetShiftRecordReportList(QueryOrderParameter);
            if (result.Success)
            {
                ShiftRecordList = result.Data as ObservableCollection<ShiftRecordReportDto>;
                if (ShiftRecordList != null && ShiftRecordList.Count > 0)
                {
                    SelectOrder = ShiftRecordList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the previous rows and selection remain; the message is shown and then
                // logged.
                CMessageBox.Show(result.Message, 3);
                Log4NetService.NotesToFile(result.Message);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void LastPageLoadedCommand()
        {
            // Advances only while currentpage is below pages: currentpage 4 with pages 5 moves to
            // 5 and reloads, while currentpage 5 does nothing.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            QueryOrderParameter.currentpage++;
            QueryLoadedDataCommand();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void PreviousPageLoadedCommand()
        {
            // Pages count from 1, so at page 1 nothing happens; otherwise it steps back one page
            // and reloads.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            QueryOrderParameter.currentpage--;
            QueryLoadedDataCommand();
        }

        #endregion
    }
}
