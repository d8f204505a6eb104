/*
 * Builds the product-picking list for a print sign. The constructor fills CurrProdDishList and
 * marks every entry selected. If the sign's productids is empty it loads every product; otherwise
 * it looks up each comma-separated id one by one. It also sets a footer page size of 15. Queries
 * then page through products matching sQryTypeInfo and InputCode, adding only products whose
 * productid is not yet listed, so the list grows across pages instead of being replaced. Page up
 * and down rely on the footer's CurrentPage and PageCount, which only a page-1 query refreshes.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.PrintModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PrintManage
{
    public class PrinterSelectProductViewModel : BaseViewModel
    {

        private IProductBusiness _ProductBusiness = new ProductBusiness();

        //打印管理
        IApiPrintBusiness _ApiPrintBusiness = new ApiPrintBusiness();

        /// <summary>
        /// Filter text added after " 1 = 1" in ShowPagePrintTaskList. While it is empty no query
        /// runs, and once it is set its last character is always replaced with ")".
        /// </summary>
        public string sQryTypeInfo = "";

        private bool _selectALL;
        public virtual bool selectALL
        {
            get { return _selectALL; }
            set
            {
                _selectALL = value;
                RaisePropertyChanged("selectALL");
            }
        }


        private ObservableCollection<t_bi_productDto> _CurrProdDishList;
        /// <summary>
        /// Shared by the constructor and every query. After the constructor's Clear, items are only
        /// added, never removed.
        /// </summary>
        public ObservableCollection<t_bi_productDto> CurrProdDishList
        {
            get { return _CurrProdDishList; }
            set
            {
                _CurrProdDishList = value;
                base.RaisePropertyChanged("CurrProdDishList");
            }
        }


        private Print_SignDto _CurrPrintSign;
        public Print_SignDto CurrPrintSign
        {
            get { return this._CurrPrintSign; }
            set
            {
                this._CurrPrintSign = value;
                base.RaisePropertyChanged(() => CurrPrintSign);
            }
        }






        private PageFooterModel _PrintTaskListFooter;
        /// <summary>
        /// Paging state: PageSize is fixed at 15 in the constructor, CurrentPage is set on each
        /// non-empty query, and RowCount and PageCount are set only on page 1.
        /// </summary>
        public PageFooterModel PrintTaskListFooter
        {
            get { return _PrintTaskListFooter; }
            set
            {
                _PrintTaskListFooter = value;
                RaisePropertyChanged(() => PrintTaskListFooter);
            }
        }

        private string _InputCode = "";
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }


        private DataTable _Productlist;
        public DataTable Productlist
        {
            get { return _Productlist; }
            set
            {
                _Productlist = value; RaisePropertyChanged("Productlist");
            }
        }

        private bool _bCheckAll;
        public bool bCheckAll
        {
            get { return this._bCheckAll; }
            set
            {
                this._bCheckAll = value;
                base.RaisePropertyChanged(() => bCheckAll);
            }
        }

        public PrinterSelectProductViewModel(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {

            // At construction the backing field is still null, so this always creates a fresh
            // collection.
            if (CurrProdDishList == null)
            {
                CurrProdDishList = new ObservableCollection<t_bi_productDto>();
            }
            // A null sign is replaced with an empty one so the productids read below cannot
            // dereference null.
            if (CurrPrint_SignDto == null)
            {
                CurrPrint_SignDto = new Print_SignDto();
            }

            CurrPrintSign = CurrPrint_SignDto;
            CurrProdDishList.Clear();

            //获取厨打信息
            string sproductrange = CurrPrintSign.productids;
            // Null and empty productids are treated the same: both mean every product.
            if (string.IsNullOrEmpty(sproductrange))
            {
                sproductrange = "";
            }

            if (sproductrange == "")    //如果包含所有菜品
            {
                CurrProdDishList.Clear();
                #region 查询菜品基本信息
                // The empty filter loads every product row, and rows are added without a duplicate
                // check. A null table leaves the list empty.
                DataTable dt = _ProductBusiness.GetAllProductData("");
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        t_bi_productDto t_BiProductDto = new t_bi_productDto();
                        t_BiProductDto = _ProductBusiness.DataRowToModel<t_bi_productDto>(dt.Rows[i]);
                        t_BiProductDto.IsSelected = true;
                        CurrProdDishList.Add(t_BiProductDto);
                    }
                }
                #endregion
            }
            else
            {
                //设置默认已选择了的菜品条件
                string[] sProductArrary = sproductrange.Split(',');
                // Split keeps empty entries, so "12,,15" also passes an empty id to QueryProduct.
                // Any id whose lookup returns null is skipped.
                if (!string.IsNullOrEmpty(sproductrange) && sProductArrary != null)
                {
                    foreach (var s in sProductArrary)
                    {
                        //查询菜品基本信息
                        t_bi_productDto t_Biproduct = new t_bi_productDto();
                        t_Biproduct = _ProductBusiness.QueryProduct(s);
                        #region   类别明细 去重查询   
                        // With "12,12" the product is added once, because the second lookup's
                        // productid is already in the list.
                        if (t_Biproduct != null && CurrProdDishList.Where(a => a.productid == t_Biproduct.productid).Count() <= 0)
                        {
                            t_Biproduct.IsSelected = true;
                            CurrProdDishList.Add(t_Biproduct);
                        }
                        #endregion
                    }
                }
            }

            #region 页脚(分页显示)

            PrintTaskListFooter = new PageFooterModel();

            PrintTaskListFooter.PageSize = 15;
            #endregion
        }

        /// <summary>
        /// Sets IsSelected on every listed product to the given value. With a null list it does
        /// nothing.
        /// </summary>
        private void CheckBoxAreaCm(bool dt)
        {
            if (CurrProdDishList != null)
            {
                foreach (var item in CurrProdDishList)
                {
                    item.IsSelected = dt;
                }
            }
        }

        #region 显示任务列表的单据
        /// <summary>
        /// 显示任务列表的单据
        /// </summary>
        /// <param name="page"></param>
        public void ShowPagePrintTaskList(int page)
        {
            ObservableCollection<t_bi_productDto> t_Bi_ProductDtoList = new ObservableCollection<t_bi_productDto>();
            BusinessResult bsResult = null;

            // The base length is kept so an added filter can be detected. For example,
            // sQryTypeInfo "X," makes sqry " 1 = 1X,", and the call sends " 1 = 1X)" with its last
            // character swapped for ")".
            string sqry = @" 1 = 1";
            int sLength = sqry.Length;
            sqry += sQryTypeInfo;
            if (sqry.Length > sLength)
            {
                bsResult = _ProductBusiness.GetBindProductDishList(sqry.Substring(0, sqry.Length - 1) + ")", InputCode, PrintTaskListFooter.PageSize, page);
            }

            // No filter means no query ran, so the list and footer stay unchanged.
            if (bsResult == null)
            {
                return;

            }
            // On failure the message is shown and neither the list nor the footer changes.
            if (!bsResult.Success)
            {
                CMessageBox.Show("查询出错" + bsResult.Message, enmMessageBoxType.Close);
                return;

            }
            if (bsResult.ArrayData == null)
            {
                return;
            }
            // ArrayData is read as object[]: [0] is the total row count, [1] the page count, and
            // [2] this page's List<t_bi_productDto>. A different shape throws an
            // InvalidCastException here.
            t_Bi_ProductDtoList = (((System.Collections.Generic.List<t_bi_productDto>)((object[])bsResult.ArrayData)[2])).ToObservableCollection();

            if (t_Bi_ProductDtoList != null && t_Bi_ProductDtoList.Count() > 0)
            {
                foreach (var item in t_Bi_ProductDtoList)
                {
                    #region 重复菜品不增加集合中
                    // Results are added rather than replacing the list, so moving between pages
                    // collects products. An id already present, including one pre-selected by the
                    // constructor, keeps its existing entry and its IsSelected value.
                    if (CurrProdDishList.Where(a => a.productid == item.productid).Count() <= 0)
                    {
                        CurrProdDishList.Add(item);
                    }
                    #endregion

                }
            }
            else
            {
                // An empty page returns before CurrentPage is updated, so the footer still points
                // at the last page that had rows.
                CMessageBox.Show("没有菜品类型信息", enmMessageBoxType.Close);
                return;
            }

            PrintTaskListFooter.CurrentPage = page;
            // Totals come only from a page-1 query and later pages reuse them. Page down therefore
            // stops at the PageCount from the most recent page-1 query.
            if (page == 1)
            {
                PrintTaskListFooter.RowCount = 0;
                if (((object[])bsResult.ArrayData)[0] != null)
                {
                    PrintTaskListFooter.RowCount = Convert.ToInt32(((object[])bsResult.ArrayData)[0]);
                }
                PrintTaskListFooter.PageCount = 0;
                if (((object[])bsResult.ArrayData)[1] != null)
                {
                    PrintTaskListFooter.PageCount = Convert.ToInt32(((object[])bsResult.ArrayData)[1]);
                }
            }
        }

        #endregion

        #region 输入条件后的查询按钮
        public ICommand QueryCommand
        {
            // Each get builds a new RelayCommand. A query always restarts at page 1, which also
            // refreshes RowCount and PageCount.
            get { return new RelayCommand(QueryCommand_Method); }
        }

        private void QueryCommand_Method()
        {
            ShowPagePrintTaskList(1);
        }
        #endregion

        #region 向上翻页
        /// <summary>
        /// 向上翻页
        /// </summary>
        public ICommand PrintTaskListPageUpCommand
        {
            get { return new RelayCommand(PrintTaskListPageUp_Method); }
        }

        private void PrintTaskListPageUp_Method()
        {
            if (PrintTaskListFooter == null)
            {
                return;
            }

            // On page 1 or lower there is no previous page, so nothing is queried.
            if (PrintTaskListFooter.CurrentPage > 1)
            {
                ShowPagePrintTaskList(PrintTaskListFooter.CurrentPage - 1);
            }
        }
        #endregion

        #region 向下翻页
        /// <summary>
        /// 向下翻页
        /// </summary>
        public ICommand PrintTaskListPageDownCommand
        {
            get { return new RelayCommand(PrintTaskListPageDown_Method); }
        }

        private void PrintTaskListPageDown_Method()
        {
            if (PrintTaskListFooter == null)
            {
                return;
            }

            // Stops at PageCount. Until a page-1 query has set it, this compares against whatever
            // the footer holds.
            if (PrintTaskListFooter.CurrentPage < PrintTaskListFooter.PageCount)
            {
                ShowPagePrintTaskList(PrintTaskListFooter.CurrentPage + 1);
            }
        }
        #endregion

        #region 取消
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommand_Method); }
        }

        private void CancelCommand_Method()
        {
            BaseClose();

        }
        #endregion

        #region 确定事件
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommand_Method); }
        }
        /// <summary>
        /// Differs from Cancel only in calling BaseOKClose instead of BaseClose. Neither touches
        /// the product list or its selections.
        /// </summary>
        private void OkCommand_Method()
        {
            BaseOKClose();
        }
        #endregion
    }
}
