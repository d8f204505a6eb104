/*
 * Drives a paged report of sensitive product operations: Init fills the store and user filter
 * lists, fixes the store id and page size on the shared query parameter, and runs the first query.
 * Every query, page step and reset works on that one QueryOrderParameter object, and each query
 * checks the menu permission before calling the report API. Paging changes currentpage in place
 * and re-queries, while reset swaps in a fresh parameter without querying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DBModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;
using SeviceLayer;
using Models.DtoModels;
using GalaSoft.MvvmLight.Command;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// 产品敏感操作报表
    /// </summary>
    public class ProductSensitiveOperationReportViewModel : BaseViewModel
    {
        /// <summary>
        /// Each instance creates its own business objects: the user one feeds both user lists, the
        /// store one the store list, and the report one every query.
        /// </summary>
        private IUserBusiness userBusiness = new UserBusiness();
        private IApiReportBusiness apiReportBusiness = new ApiReportBusiness();
        private IStoreBusiness storeBusiness = new StoreBusiness();

        private ObservableCollection<sys_user> _OperUserList;
        private ObservableCollection<sys_user> _CaseUserList;
        private ObservableCollection<sys_store> _StoreList;
        private ObservableCollection<ProductSensitiveOperationReportDto> _ProductSensitiveOperationReportList;
        private ProductSensitiveOperationReportDto _SelectOrder;
        private Action _Action;
        /// <summary>
        /// Nothing in this class reads these entries; they are exposed for binding through
        /// DateTypeList, and the option list below works the same way.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>
        { 
            { "1", TextHandle("今日")},
            { "2", TextHandle("本月")}
        };
        public Dictionary<string, string> DateTypeList
        {
            get { return m_DateTypeList; }
            set { m_DateTypeList = value; RaisePropertyChanged(TextHandle("DateTypeList")); }
        }

        public Dictionary<string, string> m_OptionList = new Dictionary<string, string>{
            { "", TextHandle("全部")},
            { "1", TextHandle("修改价格")},
            { "2", TextHandle("赠送")},
            { "3", TextHandle("退货成功操作")},
            { "4", TextHandle("交班打印")}
        };
        public Dictionary<string, string> OptionList
        {
            get { return m_OptionList; }
            set { m_OptionList = value; RaisePropertyChanged(TextHandle("OptionList")); }
        }

        public ObservableCollection<sys_user> OperUserList
        {
            get { return _OperUserList; }
            set { _OperUserList = value; RaisePropertyChanged(() => OperUserList); }
        }
        public ObservableCollection<sys_user> CaseUserList
        {
            get { return _CaseUserList; }
            set { _CaseUserList = value; RaisePropertyChanged(() => CaseUserList); }
        }
        public ObservableCollection<sys_store> StoreList
        {
            get { return _StoreList; }
            set { _StoreList = value; RaisePropertyChanged(() => StoreList); }
        }

        private ProductSensitiveOperationReportQueryParameter _queryOrderParameter = new ProductSensitiveOperationReportQueryParameter();
        public ProductSensitiveOperationReportQueryParameter QueryOrderParameter
        {
            get { return _queryOrderParameter; }
            set { _queryOrderParameter = value; RaisePropertyChanged(() => QueryOrderParameter); }
        }

        public ObservableCollection<ProductSensitiveOperationReportDto> ProductSensitiveOperationReportList
        {
            get { return _ProductSensitiveOperationReportList; }
            set { _ProductSensitiveOperationReportList = value; RaisePropertyChanged(() => ProductSensitiveOperationReportList); }
        }
        public ProductSensitiveOperationReportDto SelectOrder
        {
            get { return _SelectOrder; }
            set { _SelectOrder = value; RaisePropertyChanged(() => SelectOrder); }
        }


        /// <summary>
        /// Each get builds a new RelayCommand with no can-execute delegate, so the buttons stay
        /// enabled and any gating happens inside the handlers.
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(ActionQueryCommand); }
        }
        public ICommand UpCommand
        {
            get { return new RelayCommand(ActionUpCommand); }
        }

        public ICommand DownCommand
        {
            get { return new RelayCommand(ActionDownCommand); }
        }

        public ICommand GetBackCommand
        {
            get { return new RelayCommand(ActionGetBackCommand); }
        }

        public ICommand ResetCommand
        {
            get { return new RelayCommand(ActionResetCommand); }
        }

        /// <summary>
        /// The action is stored here and only invoked by the back command, so the caller decides
        /// what going back does.
        /// </summary>
        public ProductSensitiveOperationReportViewModel(Action action)
        {
            _Action = action;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(double windowheight)
        {
            // Each filter list gets a sentinel entry inserted at index 0 so it shows first; for
            // stores it has id -1.
            StoreList = BaseHelper.ToObservableCollection(storeBusiness.QueryStoreList());
            StoreList.Insert(0, new sys_store { id = -1, name = TextHandle("全部") });

            CaseUserList = BaseHelper.ToObservableCollection(userBusiness.QueryUserList());
            CaseUserList.Insert(0, new sys_user { userid = "", name = TextHandle("全部") });
            OperUserList = BaseHelper.ToObservableCollection(userBusiness.QueryUserList());
            OperUserList.Insert(0, new sys_user { userid = "", name = TextHandle("全部") });

            // The store id comes from the current system store info, and reset copies it again.
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;
            // Integer division by 50 gives the rows per page. For example, a window 760 high gives
            // 760 / 50 = 15 rows, and a height under 50 gives 0.
            QueryOrderParameter.pagesize = ((int)windowheight) / 50;
            ActionQueryCommand();
        }
        /// <summary>
        /// 返回按钮
        /// </summary>
        private void ActionGetBackCommand()
        {
            _Action();
        }
        /// <summary>
        /// 重置业务
        /// </summary>
        private void ActionResetCommand()
        {
            // Only bsid and pagesize carry over, while every other filter and the current page
            // take the new object's defaults. No query runs until the user asks for one.
            QueryOrderParameter = new ProductSensitiveOperationReportQueryParameter { bsid = CommBusiness.systemParam.StoreInfo.id, pagesize = QueryOrderParameter.pagesize };
        }
        /// <summary>
        /// 查询报表,点击查询按钮进行调用
        /// </summary>
        private void ActionQueryCommand()
        {
            // Without the menu permission the method returns before any API call, leaving the
            // current rows and selection as they were.
            if (!UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportProductSensitiveOperationQuery"), OwnerWindow)) { return; }

            BusinessResult result = apiReportBusiness.GetProductSensitiveOperationReportList(QueryOrderParameter);
            if (result.Success)
            {
                // The as cast leaves the list null when Data is not an ObservableCollection of
                // this DTO.
                ProductSensitiveOperationReportList = result.Data as ObservableCollection<ProductSensitiveOperationReportDto>;
                // When the result is null or empty, SelectOrder keeps whatever row was selected
                // before.
                if (ProductSensitiveOperationReportList != null && ProductSensitiveOperationReportList.Count > 0)
                {
                    SelectOrder = ProductSensitiveOperationReportList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the message is shown as a warning and also written to the log file,
                // and the old rows stay displayed.
                CMessageBox.Show(result.Message, StyleCommon.CommControls.CMessageBox.CMessageBoxIcon.Warn);
                Log4NetService.NotesToFile(result.Message);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void ActionDownCommand()
        {
            // Stops at the last page by comparing with the pages count on the parameter. For
            // example, currentpage 3 with pages 3 returns without a query.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
                return;
            // The page number changes before the query runs. If the permission check or the call
            // fails, the parameter already points at the next page.
            QueryOrderParameter.currentpage = QueryOrderParameter.currentpage + 1;
            ActionQueryCommand();
        }
        /// <summary>
        /// 上一页
        /// </summary>
        private void ActionUpCommand()
        {
            // Page 1 is the floor. For example, one step back from page 2 gives page 1, and a
            // further step does nothing.
            if (QueryOrderParameter.currentpage <= 1)
                return;
            QueryOrderParameter.currentpage = QueryOrderParameter.currentpage - 1;
            ActionQueryCommand();
        }
    }
}
