/*
 * A view model for a product sale detail report screen. Init fills the store, salesperson, cashier
 * and product type pick lists, each headed by a "全部" entry. It then sets the filters to the
 * logged-in user and store, sizes pages from the window height and runs the first query. The query
 * and paging commands change QueryOrderParameter and then call QueryProductSaleDetailList. That
 * method checks menu permission, asks the report business layer for the rows and selects the first
 * one. The reset command only replaces the filters, and the back command calls the callback given
 * to the constructor.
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.RepostManage
{
    public class ProductSaleDetailReportViewModel : BaseViewModel
    {
        private IUserBusiness userBus = new UserBusiness();
        private IApiReportBusiness reportBus = new ApiReportBusiness();
        private IStoreBusiness storeBus = new StoreBusiness();
        private IProductBusiness productBus = new ProductBusiness();
        /// <summary>
        /// Date type choices keyed "1" and "2", labelled order date and trading date; the public
        /// field and the DateTypeList property share this one dictionary.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>() {{"1", "订单日期"}, {"2", "交易日期"}};

        public Dictionary<string, string> DateTypeList
        {
            get
            {
                return m_DateTypeList;
            }
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged(() => DateTypeList);
            }
        }

        #region 属性
        /// <summary>
        /// 用户列表
        /// </summary>
        private ObservableCollection<sys_user> _CashiUserList;
        public ObservableCollection<sys_user> CashiUserList
        {
            get { return _CashiUserList; }
            set
            {
                _CashiUserList = value;
                RaisePropertyChanged(() => CashiUserList);
            }
        }

        /// <summary>
        /// 用户列表
        /// </summary>
        private ObservableCollection<sys_user> _saleUserList;
        public ObservableCollection<sys_user> SaleUserList
        {
            get { return _saleUserList; }
            set
            {
                _saleUserList = value;
                RaisePropertyChanged(() => SaleUserList);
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
        /// Created along with the view model, so Init can set its members without first creating
        /// it.
        /// </summary>
        private ProductSaleDetailReportQuerParameter _queryOrderParameter = new ProductSaleDetailReportQuerParameter();
        /// <summary>
        /// 查询条件
        /// </summary>
        public ProductSaleDetailReportQuerParameter QueryOrderParameter
        {
            get { return _queryOrderParameter; }
            set
            {
                _queryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        private ObservableCollection<ProductSaleDetailReportDto> _productSaleDetailList;
        /// <summary>
        /// 菜品销售明细列表
        /// </summary>
        public ObservableCollection<ProductSaleDetailReportDto> ProductSaleDetailList
        {
            get { return _productSaleDetailList; }
            set
            {
                _productSaleDetailList = value;
                RaisePropertyChanged(() => ProductSaleDetailList);
            }
        }

        private ProductSaleDetailReportDto _selectOrder;
        /// <summary>
        /// 当前选定订单
        /// </summary>
        public ProductSaleDetailReportDto SelectOrder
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
        /// Each read builds a new RelayCommand with no CanExecute, so the command is always
        /// enabled; the paging handlers enforce their own page bounds.
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand(QueryProductSaleDetailList);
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

        private Action backToHomeAction;
        /// <summary>
        /// The action is kept so that GetBack can call it later.
        /// </summary>
        public ProductSaleDetailReportViewModel(Action action)
        {
            backToHomeAction = action;
        }
        public void Init(double windowheight)
        {
            //查询商户列表
            StoreList = BaseHelper.ToObservableCollection(storeBus.QueryStoreList());
            // The "全部" entry with id -1 is inserted at index 0 after loading, so it always heads
            // the store list.
            StoreList.Insert(0, new sys_store() { id = -1, name = "全部" });

            //查询用户列表
            SaleUserList = BaseHelper.ToObservableCollection(userBus.QueryUserList());
            SaleUserList.Insert(0, new sys_user() { userid = "", name = "全部" });

            // The user list is queried again instead of reusing SaleUserList, so each list has its
            // own collection and its own single "全部" row.
            CashiUserList = BaseHelper.ToObservableCollection(userBus.QueryUserList());
            CashiUserList.Insert(0, new sys_user() { userid = "", name = "全部" });

            // The cashier and salesperson filters start at the current user and the store filter
            // at the current store, not at the "全部" entries.
            QueryOrderParameter.cashid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.salesid = CommBusiness.systemParam.SysUserModel.userid;
            QueryOrderParameter.bsid = CommBusiness.systemParam.StoreInfo.id;

            //类型查询
            ProductTypeList = BaseHelper.ToObservableCollection(this.productBus.QueryProductTypeList());
            ProductTypeList.Insert(0, new t_bi_typeDto() { typeid = "", name = "全部" });

            // The cast truncates before integer division by 50: a height of 768.6 gives 768 / 50 =
            // 15 rows per page, and a height under 50 gives 0.
            QueryOrderParameter.pagesize = (int)windowheight / 50;
            QueryProductSaleDetailList();
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void ResetOrderParameter()
        {
            // Building a new parameter object resets every filter and the current page to its
            // defaults. Only pagesize is copied from the old object, because it was derived from
            // the window height in Init. No query is run.
            QueryOrderParameter = new ProductSaleDetailReportQuerParameter { cashid = CommBusiness.systemParam.SysUserModel.userid, salesid = CommBusiness.systemParam.SysUserModel.userid, bsid = CommBusiness.systemParam.StoreInfo.id, pagesize = QueryOrderParameter.pagesize };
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
        private void QueryProductSaleDetailList()
        {
            // Without permission for "ProductSaleDetailMenu" the method returns and leaves the
            // current list and selection unchanged.
            if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("ProductSaleDetailMenu", OwnerWindow))
            {
                return;
            }
            BusinessResult result = reportBus.GetProductSaleDetailReportList(QueryOrderParameter);
            if (result.Success)
            {
                // The "as" cast gives null if Data is not this collection type. The list is then
                // null, and SelectOrder keeps its previous value, as it also does when the result
                // is empty.
                ProductSaleDetailList = result.Data as ObservableCollection<ProductSaleDetailReportDto>;
                if (ProductSaleDetailList != null && ProductSaleDetailList.Count > 0)
                {
                    SelectOrder = ProductSaleDetailList.FirstOrDefault();
                }
            }
            else
            {
                // On failure the message is shown with code 3 and written to the log file; the
                // list keeps its previous rows.
                CMessageBox.Show(result.Message, 3);
                Log4NetService.NotesToFile(result.Message);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void GoToNextPage()
        {
            // pages is never set in this class. The page moves forward only while currentpage is
            // below it: with currentpage 3 and pages 3, nothing happens. The counter is raised
            // before the query, so the query asks for the new page.
            if (QueryOrderParameter.currentpage < QueryOrderParameter.pages)
            {
                QueryOrderParameter.currentpage++;
                QueryProductSaleDetailList();
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void GoToPreviouPage()
        {
            // Page 1 is the lowest page: from page 2 this goes to 1 and queries again, and on page
            // 1 it does nothing.
            if (QueryOrderParameter.currentpage > 1)
            {
                QueryOrderParameter.currentpage--;
                QueryProductSaleDetailList();
            }
        }
    }
}
