/*
 * Backs a dialog for picking one dish from a list shown eight per page. The constructor sets up
 * paging on PageDto, shows page 1 and preselects its first dish. The page commands swap
 * BindProductList for another slice of ProductList. OK closes with an OK result only when
 * SelectProduct is set.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosSelectProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Full list passed to the constructor. BindProductList only ever holds one page of it.
        /// </summary>
        public List<t_bi_productDto> ProductList;
        private ObservableCollection<t_bi_productDto> _bindProductList;
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return _bindProductList; }
            set
            {
                _bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }
        private t_bi_productDto _productDto = null;
        public t_bi_productDto SelectProduct
        {
            get { return _productDto; }
            set
            {
                _productDto = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }
        private PageFooterModel _dtoPage;
        public PageFooterModel PageDto
        {
            get { return _dtoPage; }
            set
            {
                _dtoPage = value;
                RaisePropertyChanged(() => PageDto);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(ActionClose, false);
            }
        }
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

        public PosSelectProductViewModel(List<t_bi_productDto> list)
        {
            ProductList = list;
            PageDto = new PageFooterModel();
            PageDto.PageSize = 8;
            PageDto.RowCount = ProductList.Count;
            // The page count must be calculated after PageSize and RowCount are set and before the
            // first page is shown.
            PageDto.CalcPageCount();
            ActionPageList(1);
            // An empty list leaves SelectProduct null, so OK only warns until a dish is picked.
            if (BindProductList.Count > 0)
            {
                SelectProduct = BindProductList[0];
            }
        }

        /// <summary>
        /// Page n starts at item (n - 1) * 8. Of 20 items, page 2 shows items 9 to 16 and page 3
        /// shows items 17 to 20.
        /// </summary>
        private void ActionPageList(int cpage)
        {
            BindProductList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(ProductList.Skip((cpage - 1) * PageDto.PageSize).Take(PageDto.PageSize));
            PageDto.CurrentPage = cpage;
        }
        /// <summary>
        /// Does nothing while PageDto is null or when already on page 1.
        /// </summary>
        public void ActionPageUp()
        {
            if (PageDto == null)
            {
                return;
            }
            if (PageDto.CurrentPage > 1)
            {
                ActionPageList(PageDto.CurrentPage - 1);
            }
        }
        /// <summary>
        /// Does nothing while PageDto is null or once CurrentPage has reached PageCount.
        /// </summary>
        public void ActionPageDown()
        {
            if (PageDto == null)
            {
                return;
            }
            if (PageDto.CurrentPage < PageDto.PageCount)
            {
                ActionPageList(PageDto.CurrentPage + 1);
            }
        }
        private void ActionClose()
        {
            this.BaseClose();
        }

        /// <summary>
        /// Paging does not clear SelectProduct, so the chosen dish can be one from a page that is
        /// no longer shown.
        /// </summary>
        public void ActionOk()
        {
            if (SelectProduct == null)
            {
                CMessageBox.Show("请选择菜品！", (int)CMessageBoxIcon.Information, "");
                return;
            }
            this.BaseOKClose();
        }

    }
}
