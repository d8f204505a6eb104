/*
 * Shows a caller-supplied product list eight items per page and lets the user pick one. The
 * constructor fills PageDto from the list size, loads page 1 into BindProductList and preselects
 * its first product. The page commands move CurrentPage between 1 and PageDto.PageCount by
 * reloading the slice through QueryPageData. OK closes with an OK result only when a product is
 * selected, and cancel closes without checks.
 */
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// POS选择商品
    /// </summary>
    public class PosSelectProductViewModel : BaseViewModel
    {
        #region 绑定属性
        /// <summary>
        /// 商品绑定集合
        /// </summary>
        private ObservableCollection<t_bi_productDto> _BindProductList;

        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return _BindProductList; }
            set
            {
                _BindProductList = value;
                this.RaisePropertyChanged(() => BindProductList);
            }
        }
        /// <summary>
        /// 已选中商品
        /// </summary>
        private t_bi_productDto _SelectProduct;

        public t_bi_productDto SelectProduct
        {
            get { return _SelectProduct; }
            set
            {
                _SelectProduct = value;
                this.RaisePropertyChanged(() => SelectProduct);
            }
        }

        /// <summary>
        /// Full unpaged source list; BindProductList is always a slice of it. It must not be null,
        /// because the constructor reads its Count.
        /// </summary>
        public List<t_bi_productDto> ProductList;

        private PageFooterModel _PageDto;

        public PageFooterModel PageDto
        {
            get { return _PageDto; }
            set
            {
                _PageDto = value;
                this.RaisePropertyChanged(() => PageDto);
            }
        }
        #endregion 

        #region 事件集合
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(ActionCancel, false);
            }
        }
        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ActionOk, false);
            }
        }
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(ActionPageUp, false);
            }
        }
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(ActionPageDown, false);
            }
        }
        #endregion
        public PosSelectProductViewModel(List<t_bi_productDto> list)
        {
            ProductList = list;
            PageDto = new PageFooterModel();
            // Page size used by QueryPageData for every slice and by CalcPageCount for the page
            // total.
            PageDto.PageSize = 8;
            PageDto.RowCount = ProductList.Count;
            PageDto.CalcPageCount();
            QueryPageData(1);
            // An empty list leaves nothing to preselect, so SelectProduct stays null and OK only
            // shows the selection prompt.
            if (BindProductList.Count > 0)
            {
                SelectProduct = BindProductList[0];
            }      
        }
        private void QueryPageData(int index)
        {
            // Slices the source for a 1-based page index; for example, index 3 with page size 8
            // skips 16 and takes products 17 to 24, or fewer on the last page.
            BindProductList = ProductList.Skip((index - 1) * PageDto.PageSize).Take(PageDto.PageSize).ToObservableCollection();
            // CurrentPage is set after the slice and is the value both page commands step from.
            PageDto.CurrentPage = index;          
        }
        public void ActionPageUp()
        {
            if (PageDto == null)
            {
                return;
            }
            // Stops at page 1; the null check above guards PageDto before it is read.
            if (PageDto.CurrentPage > 1)
            {
                QueryPageData(PageDto.CurrentPage - 1);
            }
        }
        public void ActionPageDown()
        {
            if (PageDto == null)
            {
                return;
            }
            // Stops at the last page computed by CalcPageCount. Changing page does not clear
            // SelectProduct, so a product chosen on an earlier page stays selected.
            if (PageDto.CurrentPage < PageDto.PageCount)
            { 
                QueryPageData(PageDto.CurrentPage + 1);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void ActionCancel()
        {
            BaseClose();
        }
        /// <summary>
        /// 确定
        /// </summary>
        public void ActionOk()
        {
            // Only the presence of a selection is checked; without one the prompt is shown and the
            // dialog stays open.
            if (SelectProduct == null)
            {
                CMessageBox.Show("请选择商品", 3);
                return;
            }
            BaseOKClose();
        }
    }
}
