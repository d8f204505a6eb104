/*
 * Drives the reservation report screen. Init loads the store and user filter lists, each headed by
 * a 全部 entry. It presets the query to the signed-in user's store and cashier id, sizes a page from
 * the window height and runs the first query. The query button and both page commands all go
 * through QueryLoadedDataCommand, which checks the report menu's RESERVEDETAILRECORD permission, fetches
 * the page described by QueryOrderParameter and replaces the bound list. All paging state lives in
 * that one parameter object, so Init must run before paging, and Reset swapping the object drops
 * the values Init put in it.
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
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// Built with the callback used to leave the screen; Init(windowheight) must be called
    /// afterwards, because the filter lists and page size are only set there.
    /// </summary>
    public class ReserveReportViewModel : BaseViewModel
    {
        #region 声明变量
        IPayBusiness iPayBusiness = new PayBusiness();
        IUserBusiness iCommBusiness = new UserBusiness();
        IApiReportBusiness iDbBusiness = new ApiReportBusiness();
        /// <summary>
        /// Supplied by the constructor and invoked by the back command without a null check, so a
        /// null callback makes that command throw NullReferenceException.
        /// </summary>
        private Action goback;
        /// <summary>
        /// Key is the code and value the label shown to the user.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>() {
           {"1","常规"},
           {"2","异常处理"}
        };
        public Dictionary<string, string> DateTypeList
        {
            get { return m_DateTypeList; }
            set
            {
                m_DateTypeList = value;
                //调用发现通知的方法
                RaisePropertyChanged("DateTypeList");
            }
        }

        /// <summary>
        /// The first entry pairs an empty key with the 全部 label and sits ahead of codes 1 to 3, so
        /// it appears first.
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>() {
          { "" , "全部" },
           {"1","新预约"},
           {"2","已接听"},
           {"3","已完成"}
        };
        public Dictionary<string, string> StatusList
        {
            get { return m_StatusList; }
            set
            {
                m_StatusList = value;
                //调用发现通知的方法
                RaisePropertyChanged("StatusList");
            }
        }

        /// <summary>
        /// 用户集合
        /// </summary>
        private ObservableCollection<sys_user> _UserList;
        public ObservableCollection<sys_user> UserList
        {
            get
            {
                return _UserList;
            }

            set
            {
                _UserList = value;
                RaisePropertyChanged(() => UserList);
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
        IStoreBusiness iStoreDbBusinees = new StoreBusiness();
        /// <summary>
        /// 查询参数
        /// </summary>
        private ResevreReportQueryParameter _QueryOrderParameter = new ResevreReportQueryParameter();
        /// <summary>
        /// Holds every filter plus the paging state (pagesize, currentpage, pages) shared by the
        /// query and both page commands; the setter raises a change notification so views bound to
        /// the old object rebind when Reset swaps it.
        /// </summary>
        public ResevreReportQueryParameter QueryOrderParameter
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
        /// 订单列表
        /// </summary>
        private ObservableCollection<ResevreModelDto> _ResevreOrderList;
        /// <summary>
        /// Replaced wholesale by each successful query, never edited in place; it becomes null when
        /// the result data is not an ObservableCollection&lt;ResevreModelDto&gt;, because the cast
        /// uses as.
        /// </summary>
        public ObservableCollection<ResevreModelDto> ResevreOrderList
        {
            get
            {
                return _ResevreOrderList;
            }

            set
            {
                _ResevreOrderList = value;
                RaisePropertyChanged(() => ResevreOrderList);
            }
        }


        /// <summary>
        /// 订单集合中选择的选项
        /// </summary>
        private ResevreModelDto _SelectOrder;
        /// <summary>
        /// Set to the first row after a query that returns rows; an empty result leaves the
        /// previous selection in place.
        /// </summary>
        public ResevreModelDto SelectOrder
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
        #endregion

        #region 命令
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand QueryCommand
        {
            // Each read builds a new RelayCommand over a parameterless handler with no can-execute
            // check.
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
        public ReserveReportViewModel(Action actiongoback)
        {
            goback = actiongoback;
        }
        #endregion
        #region 初始化

        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="windowheight">窗体高度</param>
        public void Init(double windowheight)
        {
            // The placeholder with id -1 is inserted at index 0 after loading, so it always heads
            // the store list.
            StoreList = iStoreDbBusinees.QueryStoreList().ToObservableCollection();
            StoreList.Insert(0, new sys_store { id = -1, name = "全部" });
            UserList = iCommBusiness.QueryUserList().ToObservableCollection();
            // The user placeholder uses an empty userid rather than -1, since userid is a string.
            UserList.Insert(0, new sys_user { userid = "", name = "全部" });
            // Presets the filters to the signed-in cashier and the current store, so the first
            // query is limited to them until the user changes the filters.
            QueryOrderParameter.cashid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;
            // The cast applies before the division, so the height is truncated and then
            // integer-divided: 768.6 becomes 768, and 768 / 50 gives 15 rows per page; a height
            // under 50 gives 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;
            // Runs the first query through the same permission check as the query button, so a
            // user without the right sees filled filters but no rows.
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
            // Swaps in a fresh parameter object rather than clearing fields; the store, cashier
            // and page size are set again as Init set them, and no query is run.
            QueryOrderParameter = new ResevreReportQueryParameter { cashid = CommBusiness.systemParam.SysUserModel.userid, bsid = CommBusiness.systemParam.StoreInfo.id, pagesize = QueryOrderParameter.pagesize };
        }
        private void QueryLoadedDataCommand()
        {
            // Checked on every call, including page moves, before anything is sent; on refusal the
            // list stays as it was, although a page command has already moved currentpage by then.
            if (!UserAuthManageHelper.CheckMenuAuth("RESERVEDETAILRECORD", OwnerWindow))
            {
                return;
            }
            // Sends the whole parameter object, so the filters and currentpage are read at the
            // moment of the call.
            BusinessResult result = iDbBusiness.GetReserveReportList(QueryOrderParameter);
            if (result.Success)
            {
                ResevreOrderList = result.Data as ObservableCollection<ResevreModelDto>;
                if (ResevreOrderList != null && ResevreOrderList.Count > 0)
                {
                    SelectOrder = ResevreOrderList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the current list and selection are kept; the message is shown first
                // and then written to the log.
                CMessageBox.Show(result.Message, 3);
                Log4NetService.NotesToFile(result.Message);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void LastPageLoadedCommand()
        {
            // Stops at the page count held in the parameter: with currentpage 3 and pages 3
            // nothing happens, while with currentpage 2 it moves to 3 and queries again.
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
            // Page numbers start at 1; at page 1 the command does nothing, otherwise it steps back
            // one page and reloads.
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
