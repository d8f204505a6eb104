/*
 * Drives a VIP royalty report screen. It loads stores, users and VIP types as filter lists, sets
 * the query to the logged-in user and current store, and fetches report rows through the report
 * business layer. Init must be called first, because it sets the page size from the window height
 * and runs the first query. The query, paging and reset commands all change one shared query
 * parameter object. Paging re-runs the query, reset only replaces the parameter, and the back
 * command passes control to the action given by the caller.
 */
using Models.ReportCenterModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using ComBusinessLayer.WebApiBusiness;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using Models.ReportCenterModels.ReportQueryModels;
using Models.DBModels;
using Models;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;

namespace DravaTro.ViewModel.RepostManage
{
    public class VipRoyaltyReportViewModel : BaseViewModel
    {

        #region 构造函数
        /// <summary>
        /// Action from the caller, run by GetBacking; if it is null, going back throws a
        /// NullReferenceException.
        /// </summary>
        private Action m_BackAction;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="action">返回上一层的事件</param>
        public VipRoyaltyReportViewModel(Action action)
        {
            this.userBusiness = new UserBusiness();
            this.m_ApiReportBiz = new ApiReportBusiness();
            this.storeBiz = new StoreBusiness();
            this.productBiz = new ProductBusiness();
            this.memberBiz = new MemberBusinss();


            // Keys Time, Category and Spu identify the tabs; the values are their display
            // captions.
            this.m_OptionTypeList = new Dictionary<string, string>() { { "Time", "时间明细" }, { "Category", "分类明细" }, { "Spu", "单品明细" } };
            // Created here so that Init can write the user, store and page size into it before the
            // first query.
            this.queryParameter = new VipRoyaltyReportQueryParameter();
            m_BackAction = action;



        }
        #endregion
        private IUserBusiness userBusiness;
        private IApiReportBusiness m_ApiReportBiz;//报表库
        private IStoreBusiness storeBiz;
        private IProductBusiness productBiz;
        private IMemberBusinss memberBiz;
        #region 属性

        /// <summary>
        /// 选项卡列表
        /// </summary>
        public Dictionary<string, string> m_OptionTypeList;
        public Dictionary<string, string> OptionTypeList
        {
            get { return m_OptionTypeList; }
            set
            {
                m_OptionTypeList = value;
                RaisePropertyChanged(() => OptionTypeList);
            }
        }

        /// <summary>
        /// 营业员列表
        /// </summary>
        private ObservableCollection<sys_user> userList;
        public ObservableCollection<sys_user> UserList
        {
            get { return userList; }
            set
            {
                userList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        /// <summary>
        /// 营业门店
        /// </summary>
        private ObservableCollection<sys_store> storeList;
        public ObservableCollection<sys_store> StoreList
        {
            get { return storeList; }
            set
            {
                storeList = value;
                RaisePropertyChanged(() => StoreList);
            }
        }

        /// <summary>
        /// 查询参数
        /// </summary>
        private VipRoyaltyReportQueryParameter queryParameter;
        public VipRoyaltyReportQueryParameter QueryOrderParameter
        {
            get { return queryParameter; }
            set
            {
                queryParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        /// <summary>
        /// 会员提成列表
        /// </summary>
        private ObservableCollection<VipRoyaltyReportDto> vipRoyaltyList;

        public ObservableCollection<VipRoyaltyReportDto> VipRoyaltyList
        {
            get { return vipRoyaltyList; }
            set { vipRoyaltyList = value; RaisePropertyChanged(() => VipRoyaltyList); }
        }

        private VipRoyaltyReportDto m_SelectOrder;

        public VipRoyaltyReportDto SelectOrder
        {
            get { return m_SelectOrder; }
            set { m_SelectOrder = value; RaisePropertyChanged(() => SelectOrder); }
        }
        /// <summary>
        /// 会员类型
        /// </summary>
        private ObservableCollection<t_vip_typeDto> m_vipType;
        public ObservableCollection<t_vip_typeDto> VipTypeList
        {
            get { return m_vipType; }
            set { m_vipType = value; RaisePropertyChanged(() => VipTypeList); }
        }

        #endregion

        #region Command
        public ICommand QueryCommand
        {
            // Each read of a command property builds a new RelayCommand with no CanExecute, so the
            // commands can always run; the page-bound and permission checks live in the handlers.
            get { return new RelayCommand(OrderQueryChanged); }
        }

        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(UpPageChanged);
            }
        }

        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(DownPageChanged);
            }
        }
        public ICommand GetBackCommand
        {
            get { return new RelayCommand(GetBacking); }
        }

        public ICommand ResetCommand
        {
            get { return new RelayCommand(ResetQueryParameter); }
        }
        #endregion

        #region Method
        public void Init(double windowheight)
        {

            StoreList = BaseHelper.ToObservableCollection(storeBiz.QueryStoreList());
            // Entry at index 0 with id -1 stands for every store; what -1 means to the filter
            // depends on the report API.
            StoreList.Insert(0, new sys_store { id = -1, name = "所有门店" });
            UserList = BaseHelper.ToObservableCollection(userBusiness.QueryUserList());
            // An empty userid marks the every-user entry; inserting into the ObservableCollection
            // after assignment still reaches bound controls through its collection change events.
            UserList.Insert(0, new sys_user { userid = "", name = "所有用户" });
            // The default filter is the logged-in user and the current store, not the every-user
            // or every-store entries, so the first query is scoped to them.
            QueryOrderParameter.salesid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;

            VipTypeList = BaseHelper.ToObservableCollection(memberBiz.QueryVipTypeList());
            VipTypeList.Insert(0, new t_vip_typeDto { typeid = "", name = "所有会员类型" });

            // The cast applies before the division, so a height of 768.5 becomes 768 / 50 = 15
            // rows; any height below 50 gives a page size of 0.
            this.queryParameter.pagesize = (int)windowheight / 50;
            OrderQueryChanged();
        }
        /// <summary>
        /// 返回事件
        /// </summary>
        private void GetBacking()
        {
            m_BackAction();
        }
        private void ResetQueryParameter()
        {
            // The page size comes from the window height in Init, so it is carried over; a new
            // parameter object would lose it.
            var pagesize = QueryOrderParameter.pagesize;
            // Assigning through the property raises change notification, so bindings switch to the
            // new object; no query runs until the user asks for one.
            QueryOrderParameter = new VipRoyaltyReportQueryParameter();
            QueryOrderParameter.pagesize = pagesize;
            QueryOrderParameter.salesid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;
        }
        /// <summary>
        /// 订单查询改变
        /// </summary>
        private void OrderQueryChanged()
        {
            // Permission is checked against a fixed menu id; when it fails, the method returns and
            // the current list stays unchanged.
            if (!UserAuthManageHelper.CheckMenuAuth("C8DC18CA-3E27-4F3C-81C0-78DBA5F9B2AD", OwnerWindow))
            {
                return;
            }

            BusinessResult result = m_ApiReportBiz.GetVipRoyaltyReportList(QueryOrderParameter);
            if (result.Success)
            {
                // If Data is not an ObservableCollection of VipRoyaltyReportDto, the as cast
                // yields null and the list goes empty without any message.
                VipRoyaltyList = result.Data as ObservableCollection<VipRoyaltyReportDto>;
                // On an empty result SelectOrder keeps its previous value, which may be a row no
                // longer in the list.
                if (VipRoyaltyList != null && VipRoyaltyList.Count > 0)
                {
                    SelectOrder = VipRoyaltyList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the message is shown and logged, and the previously loaded list stays
                // on screen.
                CMessageBox.Show(result.Message, CMessageBoxIcon.Error);
                Log4NetService.NotesToFile(result.Message);
            }
        }
        private void DownPageChanged()
        {
            // Paging forward stops at pages; with currentpage 3 and pages 3 nothing happens, and
            // with pages 0 the page never advances.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            else
                QueryOrderParameter.currentpage++;
            this.OrderQueryChanged();
        }

        private void UpPageChanged()
        {
            // Pages are counted from 1; with currentpage 2 the page drops to 1 and the query runs
            // again, while at 1 nothing happens.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            else
                QueryOrderParameter.currentpage -= 1;
            this.OrderQueryChanged();
        }
        #endregion
    }
}
