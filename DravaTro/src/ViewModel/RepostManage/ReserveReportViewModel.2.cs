/*
 * Drives a paged report screen for pre-verification records. Init must run first: it loads the
 * store and user filter lists, each with an "all" entry at the top. It then sets
 * QueryOrderParameter to the current cashier and store, sizes the page from the window height and
 * runs the first query. QueryOrderList checks menu permission, sends the shared
 * QueryOrderParameter to the report API, replaces ResevreOrderList and selects its first row.
 * Paging changes currentpage on that same parameter object and queries again, so the filters bound
 * in the view carry across pages.
 */
using System;
using System.Collections.Generic;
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
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// 预核销查询
    /// </summary>
    public class ReserveReportViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Public field behind DateTypeList. Assigning it directly skips the change notification
        /// that the property setter raises. Keys are the values bound as the date-type selection
        /// and labels are display text.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>()
        {
            { "1", "创建时间" }, { "2", "核销时间" }
        };

        /// <summary>
        /// The empty key is the "--所有--" (all) choice, so an empty status value means no status
        /// filter.
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>()
        {
            { "", "--所有--" }, { "0", "失败" }, { "1", "成功" }, { "2", "核销中" }
        };

        public Dictionary<string, string> DateTypeList
        {
            get => m_DateTypeList;
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged("DateTypeList");
            }
        }


        public Dictionary<string, string> StatusList
        {
            get => m_StatusList;
            set
            {
                m_StatusList = value;
                RaisePropertyChanged("StatusList");
            }
        }

        private ObservableCollection<sys_user> _UserList;

        public ObservableCollection<sys_user> UserList
        {
            set
            {
                this._UserList = value;
                this.RaisePropertyChanged<ObservableCollection<sys_user>>(() => this.UserList);
            }
            get => _UserList;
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

        private ResevreReportQueryParameter m_QueryOrderParameter = new ResevreReportQueryParameter();

        public ResevreReportQueryParameter QueryOrderParameter
        {
            get => m_QueryOrderParameter;
            set
            {
                m_QueryOrderParameter = value;
                RaisePropertyChanged<ResevreReportQueryParameter>(() => this.QueryOrderParameter);
            }
        }

        private ObservableCollection<ResevreModelDto> m_ResevreOrderList;

        public ObservableCollection<ResevreModelDto> ResevreOrderList
        {
            get => m_ResevreOrderList;
            set
            {
                m_ResevreOrderList = value;
                RaisePropertyChanged<ObservableCollection<ResevreModelDto>>(() => this.ResevreOrderList);
            }
        }

        private ResevreModelDto m_SelectOrder;

        public ResevreModelDto SelectOrder
        {
            get => m_SelectOrder;
            set
            {
                m_SelectOrder = value;
                RaisePropertyChanged<ResevreModelDto>(() => this.SelectOrder);
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand. The false argument is
        /// MvvmLight's keepTargetAlive, so the command holds only a weak reference to this view
        /// model.
        /// </summary>
        public ICommand QueryCommand => new RelayCommand(() => { QueryOrderList(); }, false);

        public ICommand UpCommand => new RelayCommand(() => { UpPage(); }, false);

        public ICommand DownCommand => new RelayCommand(() => { NextPage(); }, false);

        public ICommand GetBackCommand => new RelayCommand(() => { GetBack(); }, false);

        public ICommand ResetCommand => new RelayCommand((() => { Reset(); }), false);
        #endregion

        #region 服务接口

        private IPayBusiness m_PayBusiness = new PayBusiness();
        private IUserBusiness _UserBusiness = new UserBusiness();
        private IApiReportBusiness _ApiReportBusiness = new ApiReportBusiness();
        /// <summary>
        /// 店铺
        /// </summary>
        IStoreBusiness storeBusiness = new StoreBusiness();
        #endregion

        #region 事件

        private Action m_ActionGoBack;

        public ReserveReportViewModel(Action actiongoback)
        {
            m_ActionGoBack = actiongoback;
        }

        /// <summary>
        /// windowheight sets the page size. It must be called after construction and before any
        /// command is used, because it fills the lists and parameter the query depends on.
        /// </summary>
        public void Init(double windowheight)
        {
            StoreList = BaseHelper.ToObservableCollection(storeBusiness.QueryStoreList());
            // Puts an "all" entry at index 0 with id -1, so choosing it sends -1 as the store
            // filter.
            StoreList.Insert(0, new sys_store()
            {
                id = -1,
                name = "--所有--"
            });

            UserList = BaseHelper.ToObservableCollection(_UserBusiness.QueryUserList());
            // The "all" user entry has an empty userid, which is sent as the user filter when it
            // is chosen.
            UserList.Insert(0, new sys_user()
            {
                userid = "",
                name = "--所有--"
            });
            // By default the query shows only the logged-in user's records in the current store.
            QueryOrderParameter.cashid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;

            // The cast applies before the division, so one row is allowed per 50 pixels. Example:
            // 730.6 becomes 730, then 730 / 50 = 14 rows. A height under 50 gives a page size of
            // 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;

            QueryOrderList();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void GetBack()
        {
            m_ActionGoBack();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // Replaces the whole parameter object, and the setter notification rebinds the view to
            // it. The cashier, store and page size set in Init revert to the new instance's
            // defaults. No query runs until Query is pressed.
            QueryOrderParameter = new ResevreReportQueryParameter();
        }

        /// <summary>
        /// 查询订单列表
        /// </summary>
        private void QueryOrderList()
        {
            // If the permission check fails, the list and selection are left unchanged.
            if (!UserAuthManageHelper.CheckMenuAuth("预核销查询", OwnerWindow)) { return; }

            BusinessResult aResult = _ApiReportBusiness.GetReserveReportList(QueryOrderParameter);
            if (aResult.Success)
            {
                // If Data is not an ObservableCollection<ResevreModelDto>, the list becomes null.
                // An empty or null result leaves SelectOrder pointing at the previous row.
                ResevreOrderList = aResult.Data as ObservableCollection<ResevreModelDto>;

                if (ResevreOrderList != null && ResevreOrderList.Count > 0)
                {
                    SelectOrder = ResevreOrderList.FirstOrDefault();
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
            // Compares against the pages value held on the same parameter object.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages) { return; }

            // The page number is advanced before querying and stays advanced even if the query is
            // denied or fails.
            QueryOrderParameter.currentpage++;

            QueryOrderList();
        }

        /// <summary>
        /// 上页
        /// </summary>
        private void UpPage()
        {
            // Page 1 is the lowest page, so the previous-page command does nothing there.
            if (QueryOrderParameter.currentpage <= 1) { return; }

            QueryOrderParameter.currentpage--;

            QueryOrderList();
        }
        #endregion

    }
}
