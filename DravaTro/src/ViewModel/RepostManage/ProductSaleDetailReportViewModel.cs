/*
 * Drives the product sale detail report screen. Init loads the stores, a separate salesperson list
 * and cashier list, and the product categories, putting an "all" entry at the top of each. It then
 * sets the logged-in user as both cashier and salesperson, sets the current store, sizes a page
 * from the window height and runs the first query. Pickers, paging commands and Query all work on
 * one shared query parameter object, so edits only apply when Query next runs. Every query checks
 * the detail report menu permission, replaces the list and selects the first row. Going back
 * invokes the action supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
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
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// 产品销售明细
    /// </summary>
    public class ProductSaleDetailReportViewModel : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// 导航事件
        /// </summary>
        Action m_Action;
        /// <summary>
        /// 用户业务类
        /// </summary>
        IUserBusiness m_UserBusiness = new UserBusiness();
        /// <summary>
        /// Report service: Query reads its result's Success flag, then either Data or Message.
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
        /// 日期类型
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>() { { "chuan_date", "出单日期" }, { "jie_date", "结账日期" } };
        /// <summary>
        /// 查询参数
        /// </summary>
        ProductSaleDetailReportQuerParameter m_QueryOrderParameter = new ProductSaleDetailReportQuerParameter();

        #endregion

        #region 属性

        /// <summary>
        /// 日期类型
        /// </summary>
        public Dictionary<string, string> DateTypeList
        {
            get
            {
                return m_DateTypeList;
            }
            set
            {
                m_DateTypeList = value;
                // Replacing the map through this setter tells bound controls to rebind; adding
                // entries to it would not, since Dictionary raises no change events.
                RaisePropertyChanged(() => DateTypeList);
            }
        }

        private ObservableCollection<sys_user> _CashiUserList;
        /// <summary>
        /// 收银员列表
        /// </summary>
        public ObservableCollection<sys_user> CashiUserList
        {
            get
            {
                return _CashiUserList;
            }
            set
            {
                _CashiUserList = value;
                // A separate collection from SaleUserList, so the two pickers never share one list
                // instance.
                RaisePropertyChanged(() => CashiUserList);
            }
        }

        private ObservableCollection<sys_user> _SaleUserList;
        /// <summary>
        /// 销售员列表
        /// </summary>
        public ObservableCollection<sys_user> SaleUserList
        {
            get
            {
                return _SaleUserList;
            }
            set
            {
                _SaleUserList = value;
                RaisePropertyChanged(() => SaleUserList);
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
                RaisePropertyChanged(() => ProductTypeList);
            }
        }

        /// <summary>
        /// 查询参数
        /// </summary>
        public ProductSaleDetailReportQuerParameter QueryOrderParameter
        {
            get
            {
                return m_QueryOrderParameter;
            }
            set
            {
                m_QueryOrderParameter = value;
                // Reset assigns through here, and this notification is what shows the default
                // filter values in the bound controls.
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        private ObservableCollection<ProductSaleDetailReportDto> _ProductSaleDetailList;
        /// <summary>
        /// 销售列表
        /// </summary>
        public ObservableCollection<ProductSaleDetailReportDto> ProductSaleDetailList
        {
            get
            {
                return _ProductSaleDetailList;
            }
            set
            {
                _ProductSaleDetailList = value;
                // Each page arrives as a new collection, and this notification is what refreshes
                // the bound detail list.
                RaisePropertyChanged(() => ProductSaleDetailList);
            }
        }

        private ProductSaleDetailReportDto _SelectOrder;
        /// <summary>
        /// 选中订单
        /// </summary>
        public ProductSaleDetailReportDto SelectOrder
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
                // Each read builds a new RelayCommand with no CanExecute, so the command stays
                // enabled and the paging limits are checked in the handlers.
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
        public ProductSaleDetailReportViewModel(Action action)
        {
            // The action is kept as given; ExeGetBackCommand is the only caller, so a null action
            // fails there.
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
            SaleUserList = BaseHelper.ToObservableCollection(m_UserBusiness.QueryUserList());
            // The row with an empty userid stands for all salespeople.
            SaleUserList.Insert(0, new sys_user { userid = "", name = "全部" });

            // QueryUserList is called a second time to give the cashier picker its own collection,
            // so inserting the "all" row into one list never changes the other.
            CashiUserList = BaseHelper.ToObservableCollection(m_UserBusiness.QueryUserList());
            CashiUserList.Insert(0, new sys_user { userid = "", name = "全部" });

            //初始查询参数
            QueryOrderParameter.cashid = CommBusiness.systemParam.SysUserModel.userid;

            // The cashid line above and this one both take the logged-in user's id, so the first
            // result is limited to sales this user both rang up and sold.
            QueryOrderParameter.salesid = CommBusiness.systemParam.SysUserModel.userid;

            // Preselecting the current store limits the first query to it rather than to every
            // store.
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;

            //查询产品分类
            ProductTypeList = BaseHelper.ToObservableCollection(m_ProductBusiness.QueryProductTypeList());
            // The empty typeid row stands for all categories. Then pagesize casts the height to
            // int before dividing by 50: 1040.5 gives 1040 / 50 = 20 rows, and a height below 50
            // gives 0.
            ProductTypeList.Insert(0, new t_bi_typeDto { typeid = "", name = "全部" });

            //计算一页行数
            QueryOrderParameter.pagesize = (int)windowheight / 50;

            //查询
            Query();
        }

        /// <summary>
        /// 还原默认条件
        /// </summary>
        private void Reset()
        {
            // The whole parameter is replaced, so date type and page return to the defaults of a
            // new ProductSaleDetailReportQuerParameter, while cashier, salesperson and store go
            // back to what Init set and the page size is kept; nothing is queried until the user
            // asks.
            QueryOrderParameter = new ProductSaleDetailReportQuerParameter { cashid = CommBusiness.systemParam.SysUserModel.userid, salesid = CommBusiness.systemParam.SysUserModel.userid, bsid = CommBusiness.systemParam.StoreInfo.id, pagesize = QueryOrderParameter.pagesize };
        }
        /// <summary>
        /// 返回
        /// </summary>
        private void ExeGetBackCommand()
        {
            // Control returns to the caller through its action, with no state saved.
            m_Action();
        }


        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            // Without the menu permission the method returns before any service call, so the list
            // and selection on screen stay unchanged.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCTSALEDETAILRECORD", OwnerWindow))
                return;
            //获取产品销售明细
            var list = this.m_RpB.GetProductSaleDetailReportList(m_QueryOrderParameter);
            if (list.Success)
            {
                // If Data is not an ObservableCollection of ProductSaleDetailReportDto, the
                // as-cast gives null and the grid is emptied silently.
                ProductSaleDetailList = list.Data as ObservableCollection<ProductSaleDetailReportDto>;

                // An empty page leaves SelectOrder pointing at the row chosen earlier.
                if (ProductSaleDetailList != null && ProductSaleDetailList.Count > 0)
                {
                    //设置默认选中
                    SelectOrder = ProductSaleDetailList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the previous page stays on screen, while the message is shown and
                // also written to the log file.
                CMessageBox.Show(list.Message, CMessageBoxIcon.Information);
                Log4NetService.NotesToFile(list.Message);

            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void ExeDownCommand()
        {
            // With pages 4, currentpage 4 stops here and 3 advances to 4 before requerying; a
            // pages value of 0 blocks every forward move.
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
            // Page 1 is the lower bound; from page 2, this moves to 1 and reruns the query with
            // the same filters.
            if (QueryOrderParameter.currentpage <= 1)
                return;

            QueryOrderParameter.currentpage--;
            Query();
        }

        #endregion

    }
}
