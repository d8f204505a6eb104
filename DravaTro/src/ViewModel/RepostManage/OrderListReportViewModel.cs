/*
 * Backs a paged order list report with the same flow as the cash register report. Init fills the
 * payment method and cashier selectors, sets the query's cashier and page size, and runs the first
 * query. Paging, reset and the query command all work on one shared QueryOrderParameter. Query
 * checks a menu permission, asks the order service for the page, and selects the first order. The
 * source, status and date lists are fixed at construction.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.RepostManage
{
   public class OrderListReportViewModel:BaseViewModel
    {
        private IPayBusiness PayBusiness = new PayBusiness();
        private IUserBusiness userBusiness = new UserBusiness();
        private IApiOrderBusiness apiOrderBusiness = new ApiOrderBusiness();

        /// <summary>
        /// Only two date choices, with no empty prompt entry, unlike the source and status lists.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>()
        {
            {"Today","今日" },
            {"Yesterday","昨日" }
        };
        public Dictionary<string, string> DateTypeList
        {
            get
            {
                return m_DateTypeList;
            }
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged("DateTypeList");
            }
        }
        /// <summary>
        /// In both the source and status lists the key is the stored code and the value is the
        /// display text; the empty key is the prompt entry.
        /// </summary>
        public Dictionary<string, string> m_SourceList = new Dictionary<string, string>()
        {
            {"","请选择来源" },
            {"Store","门店" },
            {"External","饿了么" },
            {"Meituan","美团" },
            {"Alipay","支付宝" },
            {"Other","其他" }
        };
        public Dictionary<string, string> SourceList
        {
            get
            {
                return m_SourceList;
            }
            set
            {
                m_SourceList = value;
                RaisePropertyChanged("SourceList");
            }
        }
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>()
        {
            {"","请选择订单状态" },
            {"Checkout","已结账" },
            {"Suspend","已挂单" },
            {"Cancel","已退单" }
        };
        public Dictionary<string, string> StatusList
        {
            get
            {
                return m_StatusList;
            }
            set
            {
                m_StatusList = value;
                RaisePropertyChanged("StatusList");
            }
        }

        private ObservableCollection<t_bi_paywayDto> m_PaywayList;
        public ObservableCollection<t_bi_paywayDto> PaywayList
        {
            get
            {
                return m_PaywayList;
            }
            set
            {
                m_PaywayList = value;
                RaisePropertyChanged("PaywayList");
            }
        }

        private ObservableCollection<sys_user> m_UserList;
        public ObservableCollection<sys_user> UserList
        {
            get { return m_UserList; }
            set
            {
                m_UserList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        private QueryOrderParameter m_QueryOrderParameter = new QueryOrderParameter();
        public QueryOrderParameter QueryOrderParameter
        {
            get { return m_QueryOrderParameter; }
            set
            {
                m_QueryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        private ObservableCollection<t_sale_masterDto> m_OrderList;
        public ObservableCollection<t_sale_masterDto> OrderList
        {
            get { return m_OrderList; }
            set
            {
                m_OrderList = value;
                RaisePropertyChanged(() => OrderList);
            }
        }
        private t_sale_masterDto m_SelectOrder;
        public t_sale_masterDto SelectOrder
        {
            get { return m_SelectOrder; }
            set
            {
                m_SelectOrder = value;
                RaisePropertyChanged(() => SelectOrder);
            }
        }
        /// <summary>
        /// Callback passed in by the creator; GetBackCommand invokes it to leave the report.
        /// </summary>
        private Action action;
        public OrderListReportViewModel(Action actiongoback)
        {
            action = actiongoback;
        }
        /// <summary>
        /// Payment methods and cashiers each get a placeholder at index 0 with an empty id, and
        /// cashier and page size are set before the first query so it runs with them.
        /// </summary>
        public void Init(double windowght)
        {
            PaywayList = PayBusiness.QueryPaywayList().ToObservableCollection();
            PaywayList.Insert(0, new t_bi_paywayDto() { payid = "", name = "请选择支付方式" });

            UserList = userBusiness.QueryUserList().ToObservableCollection();
            UserList.Insert(0, new sys_user() { userid = "", name = "请选择收银员" });

            QueryOrderParameter.cashid = CommBusiness.systemParam.SysUserModel.userid;
            // The height is truncated before integer division by 50, so a height of 640.9 gives
            // 640 / 50 = 12 rows per page.
            QueryOrderParameter.pagesize = (int)windowght / (50);
            Query();
        }
        /// <summary>
        /// Each getter builds a new RelayCommand around its handler.
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(Query); }
        }
        public ICommand UpCommand
        {
            get { return new RelayCommand(ExecuteUpCommand); }
        }
        public ICommand DownCommand
        {
            get { return new RelayCommand(ExecuteDownCommand); }
        }
        public ICommand GetBackCommand
        {
            get { return new RelayCommand(ExecuteGetBackCommand); }
        }
        public ICommand ResetCommand
        {
            get { return new RelayCommand(ExecuteResetCommand); }
        }

        private void ExecuteResetCommand()
        {
            // A fresh parameter object drops every filter and the page back to defaults, keeping
            // only the logged-in cashier and the current page size.
            QueryOrderParameter = new QueryOrderParameter { cashid = CommBusiness.systemParam.SysUserModel.userid, pagesize = QueryOrderParameter.pagesize };
        }

        private void ExecuteGetBackCommand()
        {
            action();
        }

        private void Query()
        {
            // Returns without querying when the menu permission check fails, leaving the current
            // list in place.
            if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("50001/44E7B95C7223A84EA8235E8F562100E1", OwnerWindow))
            {
                return;
            }
            // Data must be an ObservableCollection of t_sale_masterDto, or the as cast leaves
            // OrderList null; the first order is selected only when the list has rows.
            var businessResult = apiOrderBusiness.GetOrderList(QueryOrderParameter);
            if (businessResult.Success)
            {
                OrderList = businessResult.Data as ObservableCollection<t_sale_masterDto>;
                if (OrderList != null && OrderList.Count > 0)
                    SelectOrder = OrderList.FirstOrDefault();
            }
            else
            {
                // A failed call shows its message and writes it to the log file without touching
                // the list.
                CMessageBox.Show(businessResult.Message);
                Log4NetService.NotesToFile(businessResult.Message);
            }
        }
        private void ExecuteDownCommand()
        {
            // Stops once currentpage has reached pages; otherwise advances one page and queries
            // again.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            QueryOrderParameter.currentpage += 1;
            Query();
        }

        private void ExecuteUpCommand()
        {
            // Pages start at 1, so the first page cannot go back further.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            QueryOrderParameter.currentpage -= 1;
            Query();
        }
    }
}
