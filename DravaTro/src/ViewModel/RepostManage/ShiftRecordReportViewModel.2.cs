/*
 * Drives a paged shift-handover report screen. Init must run first: it loads store and operator
 * filter lists, each headed by an "all" entry. It sets QueryOrderParameter to the current store
 * and operator and sizes the page from the window height. It then fetches the device list and,
 * only on success, preselects this machine, before running the first query. QueryOrderList checks
 * menu permission, sends the shared QueryOrderParameter to the report API, replaces
 * ShiftRecordList and selects its first row. Paging changes currentpage on that same object and
 * queries again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.RepostManage
{
    public class ShiftRecordReportViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// The single parameter object bound by the filter controls and reused by every query and
        /// page change. Only Reset replaces it.
        /// </summary>
        private ShiftRecordReportQueryParameter _QueryOrderParameter = new ShiftRecordReportQueryParameter();

        public ShiftRecordReportQueryParameter QueryOrderParameter
        {
            set
            {
                this._QueryOrderParameter = value;
                this.RaisePropertyChanged<ShiftRecordReportQueryParameter>(() => this.QueryOrderParameter);
            }
            get => _QueryOrderParameter;
        }

        private ObservableCollection<ShiftRecordReportDto> _ShiftRecordList;

        public ObservableCollection<ShiftRecordReportDto> ShiftRecordList
        {
            set
            {
                this._ShiftRecordList = value;
                this.RaisePropertyChanged<ObservableCollection<ShiftRecordReportDto>>(() => this.ShiftRecordList);
            }
            get => _ShiftRecordList;
        }

        private ShiftRecordReportDto _SelectOrder;

        public ShiftRecordReportDto SelectOrder
        {
            set
            {
                this._SelectOrder = value;
                this.RaisePropertyChanged<ShiftRecordReportDto>(() => this.SelectOrder);
            }
            get => _SelectOrder;
        }

        private ObservableCollection<sys_store> _StoreList;

        public ObservableCollection<sys_store> StoreList
        {
            set
            {
                this._StoreList = value;
                this.RaisePropertyChanged<ObservableCollection<sys_store>>(() => this.StoreList);
            }
            get => _StoreList;
        }

        private ObservableCollection<sys_user> _OptionUserList;

        public ObservableCollection<sys_user> OptionUserList
        {
            set
            {
                this._OptionUserList = value;
                this.RaisePropertyChanged<ObservableCollection<sys_user>>(() => this.OptionUserList);
            }
            get => _OptionUserList;
        }

        private ObservableCollection<MerchantDeviceDto> _DeviceList;

        public ObservableCollection<MerchantDeviceDto> DeviceList
        {
            set
            {
                this._DeviceList = value;
                this.RaisePropertyChanged<ObservableCollection<MerchantDeviceDto>>(() => this.DeviceList);
            }
            get => _DeviceList;
        }

        /// <summary>
        /// Each read builds a new RelayCommand. The false argument is MvvmLight's keepTargetAlive,
        /// so only a weak reference to this view model is kept.
        /// </summary>
        public ICommand QueryCommand => new RelayCommand((() => { QueryOrderList(); }), false);

        public ICommand UpCommand => new RelayCommand((() => { UpPage(); }), false);

        public ICommand DownCommand => new RelayCommand((() => { NextPage(); }), false);

        public ICommand GetBackCommand => new RelayCommand((() => { GetBack(); }), false);

        public ICommand ResetCommand => new RelayCommand((() => { Reset(); }), false);
        #endregion

        #region 服务接口

        /// <summary>
        /// webApi服务
        /// </summary>
        private IApiReportBusiness _ApiReportBusiness = new ApiReportBusiness();

        /// <summary>
        /// 店铺
        /// </summary>
        private IStoreBusiness storeBusiness = new StoreBusiness();

        IUserBusiness _UserBusiness = new UserBusiness();

        private IApiMachinelistBusiness _ApiMachinelistBusiness = new ApiMachinelistBusiness();
        #endregion

        #region 方法

        public ShiftRecordReportViewModel(Action action)
        {
            goback = action;
        }

        /// <summary>
        /// Callback supplied by the owner through the constructor. GetBack invokes it without a
        /// null check, so the constructor needs a non-null action.
        /// </summary>
        private Action goback;

        public void Init(double windowheight)
        {
            StoreList = BaseHelper.ToObservableCollection(storeBusiness.QueryStoreList());
            // The "all" store entry carries id -1, which is sent as the store filter when
            // selected.
            StoreList.Insert(0, new sys_store()
            {
                id = -1,
                name = "--所有--"
            });
            OptionUserList = BaseHelper.ToObservableCollection(_UserBusiness.QueryUserList());
            // The "all" operator entry has an empty userid, which becomes the operator filter when
            // chosen.
            OptionUserList.Insert(0, new sys_user()
            {
                userid = "",
                name = "--所有--"
            });

            // By default the report is limited to the current store and the logged-in operator.
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;
            QueryOrderParameter.operid = CommBusiness.systemParam.SysUserModel.userid;

            // Cast first, then integer division: one row per 50 pixels. Example: a height of 612.4
            // gives 612 / 50 = 12 rows, and a height under 50 gives 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;

            // If the device list cannot be fetched, DeviceList stays unset and machno is not
            // preset, but the first query still runs.
            BusinessResult devicelistresult = _ApiMachinelistBusiness.GetMachineList();
            if (devicelistresult.Success)
            {
                DeviceList = devicelistresult.Data as ObservableCollection<MerchantDeviceDto>;
                // The machine filter is preset only after the device list loads successfully.
                QueryOrderParameter.machno = CommBusiness.MachNo;
            }
            QueryOrderList();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void GetBack()
        {
            goback();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // Swapping in a fresh parameter object makes the setter notification rebind the
            // filters. The store, operator, machine and page size set in Init revert to the new
            // object's defaults. No query is run.
            QueryOrderParameter = new ShiftRecordReportQueryParameter();
        }

        /// <summary>
        /// 查询订单列表
        /// </summary>
        private void QueryOrderList()
        {
            // If permission is denied, nothing is queried and the current list stays.
            if (!UserAuthManageHelper.CheckMenuAuth("交接班报表", OwnerWindow)) { return; }

            BusinessResult aResult = _ApiReportBusiness.GetShiftRecordReportList(QueryOrderParameter);
            if (aResult.Success)
            {
                // A Data value of another type yields null here. An empty or null result does not
                // clear SelectOrder, which keeps the earlier row.
                ShiftRecordList = aResult.Data as ObservableCollection<ShiftRecordReportDto>;

                if (ShiftRecordList != null && ShiftRecordList.Count > 0)
                {
                    SelectOrder = ShiftRecordList.FirstOrDefault();
                }
            }
            else
            {
                CMessageBox.Show(aResult.Message);
                SeviceLayer.Log4NetService.NotesToFile(aResult.Message);
            }
        }

        /// <summary>
        /// 下页
        /// </summary>
        private void NextPage()
        {
            // Uses the pages value stored on the shared parameter object as the upper bound.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages) { return; }

            // The page changes before the request and is not rolled back if the query fails or is
            // denied.
            QueryOrderParameter.currentpage++;

            QueryOrderList();
        }

        /// <summary>
        /// 上页
        /// </summary>
        private void UpPage()
        {
            // Page 1 is the floor, so the previous-page command does nothing there.
            if (QueryOrderParameter.currentpage <= 1) { return; }

            QueryOrderParameter.currentpage--;

            QueryOrderList();
        }
        #endregion
    }
}
