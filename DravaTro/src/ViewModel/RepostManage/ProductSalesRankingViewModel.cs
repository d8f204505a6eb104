/*
 * Drives a paged product sales ranking screen. It uses the same query parameter type as the
 * statistics report, but a different permission key and report call. Init fills the store and
 * category lists, each headed by an "all" entry, sets the current store and a page size based on
 * window height, then loads the first page. The bound commands query, page forward or back, reset
 * the filters, or run the back callback. Paging edits the shared QueryOrderParameter in place,
 * while reset swaps in a new instance. A successful query replaces the ranking list and selects
 * its top row.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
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
using ComBusinessLayer.IWebApiBusiness;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// 商品销售排行VM
    /// </summary>
    public class ProductSalesRankingViewModel : BaseViewModel
    {
        #region 变量   

        /// <summary>
        /// Key and label are both the enum member's name as returned by ToString.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>
        {
            { DateType.昨天.ToString(),"昨天" },
            { DateType.最近三十天.ToString(),"最近三十天" }
        };
        /// <summary>
        /// 商品类别列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _productTypeList;
        /// <summary>
        /// 门店列表
        /// </summary>
        private ObservableCollection<sys_store> _storeList;
        /// <summary>
        /// 查询列表
        /// </summary>
        private ObservableCollection<ProductSalesRankingtReportDto> _productSalesRankingtList;
        /// <summary>
        /// 查询条件
        /// </summary>
        private ProductSaleStatisticsReportQueryParameter _queryOrderParameter = new ProductSaleStatisticsReportQueryParameter();
        /// <summary>
        /// 当前选中项
        /// </summary>
        private ProductSalesRankingtReportDto _selectOrder;
        /// <summary>
        /// Back action from the owner. It is called without a null check, so it must be supplied to
        /// the constructor.
        /// </summary>
        private Action action;
        #endregion

        #region 绑定项

        public Dictionary<string, string> DateTypeList
        {
            get { return m_DateTypeList; }
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged("DateTypeList");
            }
        }

        /// <summary>
        /// 商品类别列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> ProductTypeList
        {
            get { return _productTypeList; }
            set { _productTypeList = value; RaisePropertyChanged(() => ProductTypeList); }
        }
        /// <summary>
        /// 门店列表
        /// </summary>
        public ObservableCollection<sys_store> StoreList
        {
            get { return _storeList; }
            set { _storeList = value; RaisePropertyChanged(() => StoreList); }
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        public ObservableCollection<ProductSalesRankingtReportDto> ProductSalesRankingtList
        {
            get { return _productSalesRankingtList; }
            set { _productSalesRankingtList = value; RaisePropertyChanged(() => ProductSalesRankingtList); }
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        public ProductSaleStatisticsReportQueryParameter QueryOrderParameter
        {
            get { return _queryOrderParameter; }
            set
            {
                _queryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        /// <summary>
        /// 当前选中项
        /// </summary>
        public ProductSalesRankingtReportDto SelectOrder
        {
            get { return _selectOrder; }
            set
            {
                _selectOrder = value;
                RaisePropertyChanged(() => SelectOrder);
            }
        }

        #endregion

        #region 绑定command命令

        /// <summary>
        /// A fresh RelayCommand is created on every read. Without a can-execute predicate, each
        /// command is always enabled.
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(() => QueryReport()); }
        }

        public ICommand UpCommand
        {
            get { return new RelayCommand(() => UpClick()); }
        }

        public ICommand DownCommand
        {
            get { return new RelayCommand(() => DownClick()); }
        }

        public ICommand GetBackCommand
        {
            get { return new RelayCommand(() => GetBackClick()); }
        }

        public ICommand ResetCommand
        {
            get { return new RelayCommand(() => ResetClick()); }
        }
        #endregion

        #region 业务变量
        //报表接口方法类
        IApiReportBusiness _apiReportBusiness = new ApiReportBusiness();
        //门店业务类
        IStoreBusiness _storeBusiness = new StoreBusiness();
        //商品业务类
        IProductBusiness _productBusiness = new ProductBusiness();
        #endregion

        public ProductSalesRankingViewModel(Action action)
        {
            this.action = action;
        }

        #region 业务方法

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(double windowheight)
        {
            StoreList = BaseHelper.ToObservableCollection<sys_store>(_storeBusiness.QueryStoreList());
            // Id -1 stands for all stores at index 0. The insert happens after assignment, so the
            // bound collection raises the change.
            StoreList.Insert(0, new sys_store() { id = -1, name = "全部" });

            // The default filter is the current store from system parameters, not "all".
            QueryOrderParameter.bsid = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.id;

            ProductTypeList = BaseHelper.ToObservableCollection<t_bi_typeDto>(_productBusiness.QueryProductTypeList());
            // The "all categories" entry has an empty typeid.
            ProductTypeList.Insert(0, new t_bi_typeDto() { typeid = "", name = "全部" });

            // Rows per page is the truncated height divided by 50: for example, 640 gives 12. A
            // height under 50 yields 0.
            QueryOrderParameter.pagesize = ((int)windowheight) / 50;
            QueryReport();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void GetBackClick()
        {
            action();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void ResetClick()
        {
            // Reset builds a fresh parameter so every filter returns to its default, carrying over
            // only the page size and the current store id. It does not query.
            var parameter = new ProductSaleStatisticsReportQueryParameter();
            parameter.pagesize = QueryOrderParameter.pagesize;
            parameter.bsid = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.id;
            QueryOrderParameter = parameter;
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void QueryReport()
        {
            // This check guards initial load, manual queries and paging alike. If it fails,
            // nothing changes.
            if (!UserAuthManageHelper.CheckMenuAuth("ReportCenter.ProductSales", OwnerWindow))
            {
                return;
            }

            // The ranking call takes the same parameter type as the statistics report.
            var t = _apiReportBusiness.GetProductSalesRankingtList(QueryOrderParameter);
            if (t.Success)
            {
                // If Data is not exactly this collection type, the cast yields null and no row is
                // selected.
                ProductSalesRankingtList = t.Data as ObservableCollection<ProductSalesRankingtReportDto>;
                // When no rows come back, the earlier SelectOrder is left in place.
                if (ProductSalesRankingtList != null && ProductSalesRankingtList.Count > 0)
                {
                    SelectOrder = ProductSalesRankingtList.FirstOrDefault();
                }
            }
            else
            {
                // A failed call keeps the current list, shows a warning and logs the message.
                CMessageBox.Show(t.Message, CMessageBoxIcon.Warning, "");
                Log4NetService.NotesToFile(t.Message);
            }
        }
        /// <summary>
        /// 下页
        /// </summary>
        private void DownClick()
        {
            // No request is made once currentpage reaches pages, for example page 5 of 5. Because
            // the increment precedes the query, a denied or failed query still leaves the page
            // advanced.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            QueryOrderParameter.currentpage++;
            QueryReport();
        }
        /// <summary>
        /// 上页
        /// </summary>
        private void UpClick()
        {
            // Going back is blocked on page 1. From page 4 the number becomes 3 and the page
            // reloads.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            QueryOrderParameter.currentpage--;
            QueryReport();
        }
        #endregion
    }
}
