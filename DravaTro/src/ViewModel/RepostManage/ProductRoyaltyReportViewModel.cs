/*
 * Drives the product sales commission report screen. Init fills the store, user and product
 * category pickers, puts an "all" entry at the top of each, copies the logged-in user and store
 * into the query parameter, sizes a page from the window height and runs the first query. That one
 * parameter object is the state shared by the pickers, the paging commands and Query, so a filter
 * change only takes effect on the next Query. Each query checks the menu permission first, then
 * replaces the result list and selects its first row. Going back hands control to the action
 * supplied by the caller.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportCenterModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using Models.ReportCenterModels.ReportQueryModels;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// 产品销售提成管理
    /// </summary>
    public class ProductRoyaltyReportViewModel : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// 导航事件
        /// </summary>
        private Action m_Action;
        /// <summary>
        /// 用户业务类
        /// </summary>
        IUserBusiness m_UserBusiness = new UserBusiness();
        /// <summary>
        /// Report service: Query reads its result's Success flag first, then either Data or
        /// Message.
        /// </summary>
        IApiReportBusiness m_RpB = new ApiReportBusiness();
        /// <summary>
        /// 门店业务类
        /// </summary>
        IStoreBusiness m_StoreBusiness = new StoreBusiness();
        /// <summary>
        /// 产品分类业务类
        /// </summary>
        IProductBusiness m_ProductBusiness = new ProductBusiness();

        /// <summary>
        /// 查询参数
        /// </summary>
        private ProductRoyaltyReportQueryParameter m_QueryOrderParameter = new ProductRoyaltyReportQueryParameter();

        #endregion

        #region 属性

        private ObservableCollection<t_bi_typeDto> _ProductTypeList;
        /// <summary>
        /// 产品分类
        /// </summary>
        public ObservableCollection<t_bi_typeDto> ProductTypeList
        {
            get
            {
                return _ProductTypeList;
            }
            set
            {
                _ProductTypeList = value;
                // Raising the notification lets a newly assigned collection rebind; item changes
                // inside it are reported by ObservableCollection itself.
                RaisePropertyChanged(() => ProductTypeList);
            }
        }

        private ObservableCollection<sys_user> _UserList;
        /// <summary>
        /// 用户列表
        /// </summary>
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

        private ObservableCollection<sys_store> _StoreList;
        /// <summary>
        /// 门店列表
        /// </summary>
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
        /// 查询参数
        /// </summary>
        public ProductRoyaltyReportQueryParameter QueryOrderParameter
        {
            get
            {
                return m_QueryOrderParameter;
            }
            set
            {
                m_QueryOrderParameter = value;
                // Reset assigns through this setter, and this notification is what makes the bound
                // filter controls show the new default values.
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        private ObservableCollection<ProductRoyaltyReportDto> _ProductRoyaltyList;
        /// <summary>
        /// 销售列表
        /// </summary>
        public ObservableCollection<ProductRoyaltyReportDto> ProductRoyaltyList
        {
            get
            {
                return _ProductRoyaltyList;
            }
            set
            {
                _ProductRoyaltyList = value;
                // Query assigns a whole new collection for each page rather than clearing the old
                // one, so this notification is what refreshes the bound list.
                RaisePropertyChanged(() => ProductRoyaltyList);
            }
        }

        private ProductRoyaltyReportDto _SelectOrder;
        /// <summary>
        /// 选中订单
        /// </summary>
        public ProductRoyaltyReportDto SelectOrder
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
        /// 查询命令
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                // Each read builds a new RelayCommand with no CanExecute, so the command is always
                // enabled and the limits sit inside the handlers.
                return new RelayCommand(() => Query());
            }
        }

        /// <summary>
        /// 上一页命令
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(() => ExeUpCommand());
            }
        }

        /// <summary>
        /// 下一页命令
        /// </summary>
        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(() => ExeDownCommand());
            }
        }

        /// <summary>
        /// 返回命令
        /// </summary>
        public ICommand GetBackCommand
        {
            get
            {
                return new RelayCommand(() => ExeGetBackCommand());
            }
        }

        /// <summary>
        /// 重置查询
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return new RelayCommand(() => Reset());
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="action">返回事件</param>
        public ProductRoyaltyReportViewModel(Action action)
        {
            // The action is stored as given and only invoked by ExeGetBackCommand, so a null
            // action fails there rather than here.
            m_Action = action;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(double windowheight)
        {
            //查询所有门店
            StoreList = BaseHelper.ToObservableCollection(m_StoreBusiness.QueryStoreList());
            // The id -1 row stands for every store; Init then sets bsid to the current store, so
            // this row is only used when the user picks it.
            StoreList.Insert(0, new Models.DBModels.sys_store() { id = -1, name = "全部门店" });

            //查询所有用户
            UserList = BaseHelper.ToObservableCollection(m_UserBusiness.QueryUserList());
            // The row with an empty userid stands for all users.
            UserList.Insert(0, new sys_user { userid = "", name = "全部" });

            //初始查询参数
            QueryOrderParameter.salesid = CommBusiness.systemParam.SysUserModel.userid;

            // Together with the salesid line above, this preselects the logged-in salesperson and
            // store, so the first query shows their own commissions.
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;

            //查询产品分类
            ProductTypeList = BaseHelper.ToObservableCollection(m_ProductBusiness.QueryProductTypeList());
            // The empty typeid row stands for all categories. After it, pagesize casts the height
            // to int and then divides by 50: 768.9 gives 768 / 50 = 15 rows, and a height under 50
            // gives 0.
            ProductTypeList.Insert(0, new t_bi_typeDto { typeid = "", name = "全部" });

            //计算一页行数
            QueryOrderParameter.pagesize = (int)windowheight / 50;

            //查询
            Query();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void ExeGetBackCommand()
        {
            // Control returns to the previous screen through the caller's action; nothing is saved
            // first.
            m_Action();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // The whole parameter is replaced, so the filters and page take the defaults of a new
            // ProductRoyaltyReportQueryParameter, while store and salesperson go back to what Init
            // set and the page size is kept; no query runs until the user asks.
            QueryOrderParameter = new ProductRoyaltyReportQueryParameter { salesid = CommBusiness.systemParam.SysUserModel.userid, bsid = CommBusiness.systemParam.StoreInfo.id, pagesize = QueryOrderParameter.pagesize };
        }
        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            // Without the menu permission the method returns before any service call, leaving the
            // current list and selection as they were.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCTROYALTYREPORT", OwnerWindow))
                return;
            //获取产品销售提成列表
            var list = this.m_RpB.GetProductRoyaltyList(m_QueryOrderParameter);
            if (list.Success)
            {
                // If Data holds another type, the as-cast gives null and the grid is emptied
                // without an error.
                ProductRoyaltyList = list.Data as ObservableCollection<ProductRoyaltyReportDto>;

                // On an empty result, SelectOrder keeps the row chosen earlier.
                if (ProductRoyaltyList != null && ProductRoyaltyList.Count > 0)
                {
                    //设置默认选中
                    SelectOrder = ProductRoyaltyList.FirstOrDefault();
                }
            }
            else
            {
                // A failed call keeps the last page on screen, shows the message and writes it to
                // the log file.
                CMessageBox.Show(list.Message, CMessageBoxIcon.Information);
                Log4NetService.NotesToFile(list.Message);

            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ExeDownCommand()
        {
            // With pages 5, currentpage 5 stops here, while 4 moves to 5 and requeries; if pages
            // is 0, no forward move happens.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
                return;
            QueryOrderParameter.currentpage++;
            Query();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void ExeUpCommand()
        {
            // Page 1 is the floor; from page 3, this moves to 2 and queries again with the same
            // filters.
            if (QueryOrderParameter.currentpage <= 1)
                return;

            QueryOrderParameter.currentpage--;
            Query();
        }

        #endregion

    }
}
