/*
 * Drives the sensitive-operation report page. Init loads the store and operator pick lists, each
 * headed by an "all" placeholder, fills the shared query parameter with the current store and a
 * page size based on window height, and then runs the first query. The query, paging and reset
 * commands all work on that one QueryOrderParameter object, and every query checks the menu
 * permission again before calling the report web API. A result replaces the bound list and selects
 * its first row, a failure is shown in a message box and logged, and the back command only runs
 * the callback given to the constructor.
 */
using DravaTro.ViewModelHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.ViewModel.RepostManage
{
    public class ProductSensitiveOperationReportViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view model instance creates its own business objects: userBusiness fills both
        /// operator lists, webApiBusiness runs the report query and storeBusiness fills the store
        /// list.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IUserBusiness userBusiness = new ComBusinessLayer.BaseBusiness.UserBusiness();
        private ComBusinessLayer.IWebApiBusiness.IApiReportBusiness webApiBusiness = new ComBusinessLayer.WebApiBusiness.ApiReportBusiness();
        private ComBusinessLayer.IBaseBusiness.IStoreBusiness storeBusiness = new ComBusinessLayer.BaseBusiness.StoreBusiness();

        /// <summary>
        /// Callback from the owner that GetBackCommand runs to leave the page; ActionGetBackCommand
        /// calls it directly, so it must not be null.
        /// </summary>
        private Action action;

        private ObservableCollection<Models.DBModels.sys_user> _OperUserList;
        private ObservableCollection<Models.DBModels.sys_user> _CaseUserList;
        private ObservableCollection<Models.DBModels.sys_store> _StoreList;
        private ObservableCollection<Models.ReportCenterModels.ProductSensitiveOperationReportDto> _ProductSensitiveOperationReportList;
        private Models.ReportCenterModels.ProductSensitiveOperationReportDto _SelectOrder;

        /// <summary>
        /// Key and label pairs for the date-type choice; the property below wraps this field and
        /// raises change notification only when the whole dictionary is replaced.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>()
        {
            { "2", "创建时间" },
            { "1", "支付时间" }
        };

        /// <summary>
        /// Operation-type choices, each key code paired with the label written beside it; editing
        /// entries in place raises no notification, only replacing the dictionary through
        /// OptionList does.
        /// </summary>
        public Dictionary<string, string> m_OptionList = new Dictionary<string, string>()
        {
            { "", "全部操作" },
            { "-3", "清空订单" },
            { "-2", "整单取消" },
            { "-1", "整单退货" },
            { "4", "变更会员" }
        };

        public Dictionary<string, string> DateTypeList
        {
            get { return m_DateTypeList; }
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged("DateTypeList");
            }
        }

        public Dictionary<string, string> OptionList
        {
            get { return m_OptionList; }
            set
            {
                m_OptionList = value;
                RaisePropertyChanged("OptionList");
            }
        }

        /// <summary>
        /// 所有操作员集合
        /// </summary>
        public ObservableCollection<Models.DBModels.sys_user> OperUserList
        {
            get { return _OperUserList; }
            set
            {
                _OperUserList = value;
                RaisePropertyChanged(() => OperUserList);
            }
        }

        /// <summary>
        /// 所有操作员集合
        /// </summary>
        public ObservableCollection<Models.DBModels.sys_user> CaseUserList
        {
            get { return _CaseUserList; }
            set
            {
                _CaseUserList = value;
                RaisePropertyChanged(() => CaseUserList);
            }
        }

        /// <summary>
        /// 门店集合
        /// </summary>
        public ObservableCollection<Models.DBModels.sys_store> StoreList
        {
            get { return _StoreList; }
            set
            {
                _StoreList = value;
                RaisePropertyChanged(() => StoreList);
            }
        }

        /// <summary> 
        /// 订单查询参数
        /// </summary>
        private Models.ReportCenterModels.ReportQueryModels.ProductSensitiveOperationReportQueryParameter _QueryOrderParameter = new Models.ReportCenterModels.ReportQueryModels.ProductSensitiveOperationReportQueryParameter();
        /// <summary>
        /// Init, the paging commands and the query all share this one object: paging changes it in
        /// place, while Reset swaps in a new instance so bindings refresh through the setter.
        /// </summary>
        public Models.ReportCenterModels.ReportQueryModels.ProductSensitiveOperationReportQueryParameter QueryOrderParameter
        {
            get { return _QueryOrderParameter; }
            set
            {
                _QueryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        /// <summary>
        /// 订单列表
        /// </summary>
        public ObservableCollection<Models.ReportCenterModels.ProductSensitiveOperationReportDto> ProductSensitiveOperationReportList
        {
            get { return _ProductSensitiveOperationReportList; }
            set
            {
                _ProductSensitiveOperationReportList = value;
                RaisePropertyChanged(() => ProductSensitiveOperationReportList);
            }
        }

        /// <summary>
        /// 当前选中订单
        /// </summary>
        public Models.ReportCenterModels.ProductSensitiveOperationReportDto SelectOrder
        {
            get { return _SelectOrder; }
            set
            {
                _SelectOrder = value;
                RaisePropertyChanged(() => SelectOrder);
            }
        }

        /// <summary>
        /// 查询指令
        /// </summary>
        public System.Windows.Input.ICommand QueryCommand
        {
            // Each get builds a new RelayCommand around the private handler with no CanExecute, so
            // the buttons are always enabled and the handlers guard themselves.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionQueryCommand); }
        }

        /// <summary>
        /// 翻页上一页指令
        /// </summary>
        public System.Windows.Input.ICommand UpCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionUpCommand); }
        }

        /// <summary>
        /// 翻页下一页指令
        /// </summary>
        public System.Windows.Input.ICommand DownCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionDownCommand); }
        }

        /// <summary>
        /// 返回
        /// </summary>
        public System.Windows.Input.ICommand GetBackCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionGetBackCommand); }
        }

        /// <summary>
        /// 重置指令
        /// </summary>
        public System.Windows.Input.ICommand ResetCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionResetCommand); }
        }

        /// <summary>
        /// The callback is the only constructor input; data loading waits until Init is called with
        /// the window height.
        /// </summary>
        public ProductSensitiveOperationReportViewModel(Action action)
            : base()
        {
            this.action = action;
        }

        /// <summary>
        /// Must run before the page is used, because it fills the pick lists and the page size that
        /// queries rely on and then loads the first page of results.
        /// </summary>
        public void Init(double windowheight)
        {
            StoreList = BaseHelper.ToObservableCollection(storeBusiness.QueryStoreList());
            // A placeholder with id -1 goes in at index 0, so it is the first choice in the store
            // list.
            StoreList.Insert(0, new Models.DBModels.sys_store { id = -1, name = "全部门店" });

            // Two separate QueryUserList calls give two independent collections, so the
            // placeholder inserted into one list is not shared with the other.
            CaseUserList = BaseHelper.ToObservableCollection(userBusiness.QueryUserList());
            CaseUserList.Insert(0, new Models.DBModels.sys_user { userid = "", name = "全部操作员" });

            OperUserList = BaseHelper.ToObservableCollection(userBusiness.QueryUserList());
            OperUserList.Insert(0, new Models.DBModels.sys_user { userid = "", name = "全部操作员" });

            // Sets the store filter to the store this client is configured for.
            QueryOrderParameter.bsid = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.id;
            // The cast applies to windowheight before the division, so the height is truncated and
            // then integer-divided: 730.6 becomes 730, and 730 / 50 gives 14 rows per page; any
            // height under 50 gives 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;

            // Loads the first results, which still passes through the permission check inside the
            // query.
            ActionQueryCommand();
        }


        /// <summary>
        /// 返回首页
        /// </summary>
        private void ActionGetBackCommand()
        {
            this.action();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void ActionResetCommand()
        {
            // Replaces the whole parameter object with its defaults, keeping the store and page
            // size set by Init, and raises change notification so the bound filters update; no
            // query runs here, so the list keeps its previous rows until the next query.
            QueryOrderParameter = new Models.ReportCenterModels.ReportQueryModels.ProductSensitiveOperationReportQueryParameter { bsid = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.id, pagesize = QueryOrderParameter.pagesize };
        }

        /// <summary>
        /// 查询敏感操作报表
        /// </summary>
        private void ActionQueryCommand()
        {
            // The permission is checked on every query, including the ones from Init and paging,
            // so a user without the right gets no data at all.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCSSENSITIVEOPERATIONREPORT", OwnerWindow))
                return;

            // The whole parameter object, with its filters and currentpage, goes to the web API
            // call.
            Models.DtoModels.BusinessResult vipscoretradelist = webApiBusiness.GetProductSensitiveOperationReportList(QueryOrderParameter);
            if (vipscoretradelist.Success)
            {
                // Data is cast with as, so data of any other type leaves the list null;
                // SelectOrder is set only when at least one row came back and otherwise keeps its
                // previous value.
                ProductSensitiveOperationReportList = vipscoretradelist.Data as ObservableCollection<Models.ReportCenterModels.ProductSensitiveOperationReportDto>;
                if (ProductSensitiveOperationReportList != null && ProductSensitiveOperationReportList.Count > 0)
                {
                    SelectOrder = ProductSensitiveOperationReportList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the message is shown and logged, and the existing list stays in
                // place.
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(vipscoretradelist.Message, StyleCommon.CommControls.CMessageBox.CMessageBoxIcon.Warn, "");
                SeviceLayer.Log4NetService.NotesToFile(vipscoretradelist.Message);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ActionDownCommand()
        {
            // Stops at the last page: with currentpage 3 and pages 3 nothing happens, and with 2
            // of 3 it moves to page 3 and queries again.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
                return;
            QueryOrderParameter.currentpage++;
            ActionQueryCommand();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void ActionUpCommand()
        {
            // Pages start at 1, so Up does nothing on page 1; from page 2 it moves to page 1 and
            // queries again.
            if (QueryOrderParameter.currentpage <= 1)
                return;
            QueryOrderParameter.currentpage--;
            ActionQueryCommand();
        }
    }
}
