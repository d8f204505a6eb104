/*
 * Lets staff pick the dishes a print label applies to, keeping the dishes in CurrProdDishList with
 * an IsSelected flag on each. The constructor preloads the label's dishes. The
 * FastFood.DISHPRINTER004 value loads every product; otherwise each comma-separated productid is
 * looked up one by one. Query and the page commands all go through ShowPagePrintTaskList, which
 * builds the product filter from sQryTypeInfo and InputCode, fetches one page and merges new
 * dishes into the same list instead of replacing it. PrintTaskListFooter holds the page size,
 * current page and page count that paging relies on; OK and Cancel just close.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Models.DtoModels;
using DravaTro.ViewModelHelper;
using Models.PrintModels;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using Models.ReportModels;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>品项选择菜品页面对应的视图数据类</summary>
    public class PrinterSelectProductViewModel : BaseViewModel
    {
        #region 变量

        /// <summary>查询类型串</summary>
        public string sQryTypeInfo = "";
        private IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>输入的品项关键字或编码</summary>
        private string inpuCode = "";

        /// <summary>全选标识</summary>
        private bool _selectALL;

        private IApiPrintBusiness printBusiness = new ApiPrintBusiness();


        #endregion

        #region 属性

        /// <summary>选择标识</summary>
        public virtual bool selectALL
        {
            get { return _selectALL; }
            set
            {
                _selectALL = value;
                // Raised by string name, so renaming the property also needs this string changed
                // or bindings stop receiving updates.
                RaisePropertyChanged("selectALL");
            }
        }

        /// <summary>当前商品信息</summary>
        private ObservableCollection<t_bi_productDto> _CurrProdDishList;

        /// <summary>当前商品信息</summary>
        public ObservableCollection<t_bi_productDto> CurrProdDishList
        {
            // The one list holding both preselected dishes and search results;
            // ShowPagePrintTaskList appends to it and clears it only when no type filter is set.
            get { return _CurrProdDishList; }
            set { _CurrProdDishList = value; RaisePropertyChanged("CurrProdDishList"); }
        }

        /// <summary>当前菜品标签</summary>
        private Print_SignDto currPrintSign;

        /// <summary>当前菜品标签</summary>
        public Print_SignDto CurrPrintSign
        {
            get { return currPrintSign; }
            set { currPrintSign = value; RaisePropertyChanged(() => CurrPrintSign); }
        }

        /// <summary>页码相关信息</summary>
        private PageFooterModel _PrintTaskListFooter;
        /// <summary>页码相关信息</summary>
        public PageFooterModel PrintTaskListFooter
        {
            get { return _PrintTaskListFooter; }
            set { _PrintTaskListFooter = value; RaisePropertyChanged(() => PrintTaskListFooter); }
        }

        /// <summary>输入的品项关键字或编码</summary>
        public string InputCode
        {
            get { return inpuCode; }
            set { inpuCode = value; RaisePropertyChanged(() => InputCode); }
        }
        /// <summary>所有的商品列表</summary>
        private DataTable _Productlist;
        /// <summary>所有的商品列表</summary>
        public DataTable Productlist
        {
            set { _Productlist = value; RaisePropertyChanged("Productlist"); }
            get { return _Productlist; }
        }

        /// <summary>全选标识</summary>
        private bool checkAll;
        /// <summary>全选标识</summary>
        public bool bCheckAll
        {
            set { checkAll = value; RaisePropertyChanged(() => bCheckAll); }

            get { return checkAll; }
        }

        #endregion

        #region 命令

        /// <summary>取消选择品项命令</summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(
                    CancelCommandExecute);
            }
        }

        /// <summary>确定选择品项命令</summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(
                    OkCommandExecute);
            }
        }

        /// <summary>查询品项命令</summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(QueryCommandExecute); }
        }

        /// <summary>清除品项命令</summary>
        public ICommand ClearCommand
        {
            get { return new RelayCommand(ClearCommandExecute); }
        }

        /// <summary>页码上翻命令</summary>
        public ICommand PrintTaskListPageUpCommand
        {
            get
            {
                return new RelayCommand(PageUpCommandExecute);
            }
        }

        /// <summary>页码下翻命令</summary>
        public ICommand PrintTaskListPageDownCommand
        {
            get
            {
                return new RelayCommand(PageDownCommandExecute);
            }
        }
        #endregion

        #region 构造函数

        /// <summary>当前操作菜品构造函数 </summary>
        /// <param name="operstatu">操作状态（新增、修改）</param>
        /// <param name="CurrPrint_SignDto">当前操作的打印标签</param>
        public PrinterSelectProductViewModel(EnumOperateStatus operstatu
            , Print_SignDto CurrPrint_SignDto)
        {
            // The backing field is always null at this point, so a fresh collection is created
            // before anything is added.
            if (CurrProdDishList == null)
            {
                CurrProdDishList = new ObservableCollection<t_bi_productDto>();
            }

            // A null label is replaced with an empty one so the productids read below never
            // dereferences null.
            if (CurrPrint_SignDto == null)
            {
                CurrPrint_SignDto = new Print_SignDto();
            }
            this.CurrPrintSign = CurrPrint_SignDto;
            //清除所有
            this.CurrProdDishList.Clear();
            string productids = this.CurrPrintSign.productids;
            // Turning null into an empty string lets the sentinel comparison and Split below run
            // without null checks.
            if (string.IsNullOrEmpty(productids))
            {
                productids = "";
            }
            // An all-dishes label stores FastFood.DISHPRINTER004 instead of ids; every product
            // returned by GetAllProductData with an empty filter is then added and marked
            // selected.
            if (productids == FastFood.DISHPRINTER004)
            {
                this.CurrProdDishList.Clear();
                DataTable dtProduct = productBusiness.GetAllProductData("");

                if (dtProduct != null)
                {
                    for (int i = 0; i < dtProduct.Rows.Count; i++)
                    {
                        t_bi_productDto ImmediatelyDto = new t_bi_productDto();
                        ImmediatelyDto = productBusiness.DataRowToModel<t_bi_productDto>(dtProduct.Rows[i]);
                        ImmediatelyDto.IsSelected = true;
                        this.CurrProdDishList.Add(ImmediatelyDto);
                    }
                }
            }
            else
            {
                string[] productidsArray = productids.Split(new[] { ',' });
                // Splitting an empty string yields one empty token, so this check stops a label
                // with no dishes from issuing a lookup for an empty id.
                if (!string.IsNullOrEmpty(productids))
                {
                    if (productidsArray != null)
                    {
                        foreach (string productid in productidsArray)
                        {
                            t_bi_productDto ProductInfo = new t_bi_productDto() { };
                            // Each id costs one GetAllProductData call with a productid={id}
                            // filter, and only the first returned row is used; ids that return no
                            // row are skipped without notice.
                            DataTable dt = productBusiness.GetAllProductData($"productid={productid}");
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                ProductInfo = productBusiness.DataRowToModel<t_bi_productDto>(dt.Rows[0]);

                                if (ProductInfo != null)
                                {
                                    // Repeated ids such as "7,7" add the dish only once.
                                    if (this.CurrProdDishList.Where(a => a.productid == ProductInfo.productid).Count() <= 0)
                                    {
                                        ProductInfo.IsSelected = true;
                                        this.CurrProdDishList.Add(ProductInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            this.PrintTaskListFooter = new PageFooterModel();
            // Page size is fixed at 15 rows; CurrentPage, RowCount and PageCount are filled in
            // only by ShowPagePrintTaskList.
            this.PrintTaskListFooter.PageSize = 15;
        }


        #endregion

        #region 方法

        /// <summary>
        /// Sets every dish in CurrProdDishList to the given selection state, covering select-all
        /// and clear-all in one pass.
        /// </summary>
        private void CheckAllCheckBoxSelected(bool a)
        {
            if (this.CurrProdDishList != null)
            {
                foreach (t_bi_productDto t in this.CurrProdDishList)
                {
                    t.IsSelected = a;
                }
            }
        }



        /// <summary>显示特定页码的任务信息</summary>
        /// <param name="page">页码</param>
        public void ShowPagePrintTaskList(int page)
        {

            ObservableCollection<t_bi_productDto> items = new ObservableCollection<t_bi_productDto>();
            Models.DtoModels.BusinessResult operateResult = null;

            string where = "";
            int defwheresql = where.Length;
            // With no type filter, earlier results are dropped before the query; with a type
            // filter the list keeps growing across queries and pages.
            if (string.IsNullOrWhiteSpace(sQryTypeInfo))
            {
                CurrProdDishList.Clear();
            }
            where += sQryTypeInfo;
            // defwheresql is 0, so this branch runs whenever sQryTypeInfo has any characters,
            // including only whitespace.
            if (where.Length > defwheresql)
            {
                if (!string.IsNullOrEmpty(InputCode))
                {
                    // A typed keyword overrides the type filter: the query is sent with "1=1" and
                    // the keyword only.
                    operateResult = productBusiness.GetBindProductDishList("1=1",
                        this.InputCode, this.PrintTaskListFooter.PageSize, page);
                }
                else
                {
                    // The type filter's last character is dropped and a closing parenthesis added,
                    // so "typeid in (3,4," is sent as "typeid in (3,4)"; the filter must end in
                    // one character meant to be replaced.
                    operateResult = productBusiness.GetBindProductDishList(
                        where.Substring(0, where.Length - 1) + ")",
                        this.InputCode, this.PrintTaskListFooter.PageSize, page);
                }
            }
            else if (!string.IsNullOrEmpty(InputCode))
            {
                operateResult = productBusiness.GetBindProductDishList("1=1",
                       this.InputCode, this.PrintTaskListFooter.PageSize, page);
            }
            else
            {
                // With neither a type filter nor a keyword, the fixed condition on isstop and
                // deleteflag goes in the argument slot that otherwise carries the keyword.
                operateResult = productBusiness.GetBindProductDishList("1=1",
                                "isstop='0' and not (deleteflag = '1')", this.PrintTaskListFooter.PageSize, page);
            }

            // A null result or a result without ArrayData ends the method without any message;
            // only a failed result is shown to the user.
            if (operateResult == null)
            {
                return;
            }

            if (!operateResult.Success)
            {
                CMessageBox.Show("查询品项失败！" + operateResult.Message, 3);
                return;
            }
            // ArrayData is read as an object array: index 0 is the row count, 1 the page count and
            // 2 the List<t_bi_productDto> for this page. Any other shape throws an invalid cast.
            if (operateResult.ArrayData == null)
            {
                return;
            }

            //加载商品
            items = ((List<t_bi_productDto>)operateResult.ArrayData[2])
                .ToObservableCollection();
            if (items != null && items.Count() > 0)
            {

                foreach (var a in items)
                {

                    // Dishes not yet in the list are appended as returned, without touching their
                    // IsSelected flag.
                    if (this.CurrProdDishList.Where(c => c.productid == a.productid).Count() <= 0)
                    {
                        this.CurrProdDishList.Add(a);
                    }
                    //当列表存在，并且输入的编码关键字搜索列表时
                    else if (!string.IsNullOrEmpty(InputCode))
                    {
                        // A keyword search that hits a dish already in the list stops the whole
                        // merge. If the dish is selected, the user is told so; otherwise, after a
                        // Yes, it is marked selected. Either way the method returns before the
                        // footer update, so paging info keeps its old values.
                        if (this.CurrProdDishList.Where(c => c.productid == a.productid).FirstOrDefault().IsSelected == true)
                        {
                            CMessageBox.Show("已选品项，无需添加！", 3);
                            return;
                        }

                        if (CMessageBox.Show("该品项已经存在，是否替换？", "询问", CMessageBoxButton.YesNoCancel)
                            != CMessageBoxResult.Yes)
                        {
                            return;
                        }
                        this.CurrProdDishList.Where(c => c.productid == a.productid).FirstOrDefault().IsSelected = true;

                        return;

                    }
                }
            }
            else
            {
                //判断当前是否是查询
                if (!string.IsNullOrEmpty(InputCode))
                {
                    // An empty page also returns before the footer update; the message appears
                    // only for keyword searches.
                    CMessageBox.Show("无符合查询条件的品项！", 3);
                }
                return;
            }

            //将记录表的相关信息放入PaginInfo
            this.PrintTaskListFooter.CurrentPage = page;
            // Row and page totals are refreshed only when page 1 is loaded, and a missing entry
            // becomes 0; later pages keep the totals from that load.
            if (page == 1)
            {
                this.PrintTaskListFooter.RowCount = 0;
                if (operateResult.ArrayData[0] != null)
                {
                    this.PrintTaskListFooter.RowCount = Convert.ToInt32(operateResult.ArrayData[0]);
                }
                this.PrintTaskListFooter.PageCount = 0;
                if (operateResult.ArrayData[1] != null)
                {
                    this.PrintTaskListFooter.PageCount = Convert.ToInt32(operateResult.ArrayData[1]);
                }
            }


        }

        #endregion

        #region 操作

        /// <summary>查询</summary>
        private void QueryCommandExecute()
        {
            // A new search always starts from page 1, which also refreshes RowCount and PageCount.
            this.ShowPagePrintTaskList(1);
        }

        /// <summary>清除品项列表</summary>
        private void ClearCommandExecute()
        {
            if (this.CurrProdDishList != null)
            {
                // Clearing also removes the dishes preloaded from the label; the footer keeps its
                // values.
                this.CurrProdDishList.Clear();
            }

        }

        /// <summary>页码上翻</summary>
        private void PageUpCommandExecute()
        {
            if (this.PrintTaskListFooter == null)
            {
                return;
            }
            // Page up stops at page 1, and page down below stops at PageCount, e.g. on page 3 of 3
            // it does nothing.
            if (this.PrintTaskListFooter.CurrentPage > 1)
            {
                this.ShowPagePrintTaskList(this.PrintTaskListFooter.CurrentPage - 1);
            }
        }

        /// <summary>页码下翻</summary>
        private void PageDownCommandExecute()
        {
            if (this.PrintTaskListFooter == null)
            {
                return;
            }
            if (this.PrintTaskListFooter.CurrentPage < this.PrintTaskListFooter.PageCount)
            {
                this.ShowPagePrintTaskList(this.PrintTaskListFooter.CurrentPage + 1);
            }
        }

        /// <summary>取消选择品项</summary>
        private void CancelCommandExecute()
        {
            this.BaseClose();
        }

        /// <summary>确定选择品项</summary>
        private void OkCommandExecute()
        {
            // The chosen dishes stay as IsSelected flags on CurrProdDishList; nothing is written
            // back to CurrPrintSign here.
            this.BaseOKClose();
        }

        #endregion
    }
}
