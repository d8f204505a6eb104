/*
 * Drives a paged product royalty report screen. Init fills the store, user and product-type filter
 * lists, each with an "all" entry at index 0, then seeds the query with the user and store held in
 * CommBusiness.systemParam and sizes pages from the window height before running the first query.
 * Every query passes a menu-permission check, asks the report business layer for rows and either
 * replaces the result list and selects its first row, or shows and logs the error. Paging moves
 * currentpage on the shared query parameter object and re-runs the query, while Reset swaps in a
 * fresh parameter object.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.RepostManage
{
    public class ProductRoyaltyReportViewModel : BaseViewModel
    {
        private IUserBusiness userBus = new UserBusiness();
        private IApiReportBusiness reportBus = new ApiReportBusiness();
        private IStoreBusiness storeBus = new StoreBusiness();
        private IProductBusiness productBus = new ProductBusiness();
        /// <summary>
        /// Caller-supplied callback that GetBack invokes to leave this screen.
        /// </summary>
        private Action backToHomeAction;
        public ProductRoyaltyReportViewModel(Action action)
        {
            backToHomeAction = action;
        }

        #region 属性
        private ObservableCollection<t_bi_typeDto> _productTypeList;
        /// <summary>
        /// 类型列表
        /// </summary>
        public ObservableCollection<Models.DtoModels.t_bi_typeDto> ProductTypeList
        {
            get { return _productTypeList; }
            set
            {
                _productTypeList = value;
                RaisePropertyChanged(() => ProductTypeList);
            }
        }
        /// <summary>
        /// 用户列表
        /// </summary>
        private ObservableCollection<sys_user> _userList;
        public ObservableCollection<sys_user> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        /// <summary>
        /// 商户列表
        /// </summary>
        private ObservableCollection<sys_store> _storeList;
        public ObservableCollection<sys_store> StoreList
        {
            get { return _storeList; }
            set
            {
                _storeList = value;
                RaisePropertyChanged(() => StoreList);
            }
        }

        private ProductRoyaltyReportQueryParameter _queryOrderParameter = new ProductRoyaltyReportQueryParameter();
        /// <summary>
        /// 查询条件
        /// </summary>
        public ProductRoyaltyReportQueryParameter QueryOrderParameter
        {
            get { return _queryOrderParameter; }
            set
            {
                _queryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        private ObservableCollection<ProductRoyaltyReportDto> _productRoyaltyList;
        /// <summary>
        /// 菜品提成统计列表
        /// </summary>
        public ObservableCollection<ProductRoyaltyReportDto> ProductRoyaltyList
        {
            get { return _productRoyaltyList; }
            set
            {
                _productRoyaltyList = value;
                RaisePropertyChanged(() => ProductRoyaltyList);
            }
        }

        private ProductRoyaltyReportDto _selectOrder;
        /// <summary>
        /// 当前选定订单
        /// </summary>
        public ProductRoyaltyReportDto SelectOrder
        {
            get
            {
                return _selectOrder;
            }
            set
            {
                _selectOrder = value;
                RaisePropertyChanged(() => SelectOrder);
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// Each read of a command property builds a new RelayCommand with no CanExecute, so the
        /// bound control is always enabled.
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand(QueryProductRoyaltyList);
            }
        }

        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(GoToPreviouPage);
            }
        }

        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(GoToNextPage);
            }
        }

        public ICommand GetBackCommand
        {
            get
            {
                return new RelayCommand(GetBack);
            }
        }
        public ICommand ResetCommand
        {
            get
            {
                return new RelayCommand(ResetOrderParameter);
            }
        }
        #endregion

        public void Init(double windowheight)
        {
            //查询商户列表
            StoreList = BaseHelper.ToObservableCollection(storeBus.QueryStoreList());
            // Inserted after conversion so the id -1 entry sits first as the "all" choice.
            StoreList.Insert(0, new sys_store() { id = -1, name = "全部" });

            //查询用户列表
            UserList = BaseHelper.ToObservableCollection(userBus.QueryUserList());
            // An empty userid marks the "all" choice for the user filter.
            UserList.Insert(0, new sys_user() { userid = "", name = "全部" });

            // Scopes the first query to the user and store from CommBusiness.systemParam until the
            // filters are changed.
            QueryOrderParameter.salesid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;

            //类型查询
            ProductTypeList = BaseHelper.ToObservableCollection(this.productBus.QueryProductTypeList());
            ProductTypeList.Insert(0, new t_bi_typeDto() { typeid = "", name = "全部" });

            // The cast applies before the division, so the height is truncated and then
            // integer-divided. For example, 730.9 becomes 730, and 730 / 50 gives 14 rows. Any
            // height below 50 gives a page size of 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;
            // Loads the first page right away, so the screen opens with data.
            QueryProductRoyaltyList();
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void ResetOrderParameter()
        {
            // Replaces the whole parameter object rather than clearing its fields. Every field,
            // including the paging fields, takes the new object's initial values, and the view
            // rebinds through RaisePropertyChanged.
            QueryOrderParameter = new ProductRoyaltyReportQueryParameter();
        }

        /// <summary>
        /// 返回上一页
        /// </summary>
        private void GetBack()
        {
            backToHomeAction();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void QueryProductRoyaltyList()
        {
            // When the permission check fails, the method returns early and the current list and
            // selection stay as they were.
            if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("OvertimeReprotMenu", OwnerWindow))
            {
                return;
            }
            BusinessResult result = reportBus.GetProductRoyaltyList(QueryOrderParameter);
            if (result.Success)
            {
                // The `as` cast yields null if Data is not this collection type. The null check
                // below then skips the selection step.
                ProductRoyaltyList = result.Data as ObservableCollection<ProductRoyaltyReportDto>;
                if (ProductRoyaltyList != null && ProductRoyaltyList.Count > 0)
                {
                    // Selects the first row. An empty result leaves SelectOrder at its previous
                    // value.
                    SelectOrder = ProductRoyaltyList.FirstOrDefault();
                }
            }
            else
            {
                // On failure, the message is shown to the user and written to the log file, and
                // ProductRoyaltyList keeps its old rows.
                CMessageBox.Show(result.Message, 3);
                Log4NetService.NotesToFile(result.Message);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void GoToNextPage()
        {
            // The page only advances while it is below pages. For example, with currentpage 3 and
            // pages 3 nothing happens. The increment comes before the query, so it stays even if
            // the query is refused or fails.
            if (QueryOrderParameter.currentpage < QueryOrderParameter.pages)
            {
                QueryOrderParameter.currentpage++;
                QueryProductRoyaltyList();
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void GoToPreviouPage()
        {
            // Never moves below page 1. For example, on page 2 it goes to 1 and re-queries, while
            // on page 1 it does nothing.
            if (QueryOrderParameter.currentpage > 1)
            {
                QueryOrderParameter.currentpage--;
                QueryProductRoyaltyList();
            }
        }
    }
}
