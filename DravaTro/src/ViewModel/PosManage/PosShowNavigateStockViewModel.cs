/*
 * Pages a caller-supplied list of guided-purchase items eight rows at a time and lets the cashier
 * toggle items, select a whole page, and mark items for removal. The constructor builds the
 * PageFooterModel from the full list and shows page one. The paging commands then rebuild
 * BindProductList as a slice of ProductList. Selection lives in each item's IsSelected flag on the
 * shared item objects, so it survives page changes. Delete copies every selected item into
 * DeleteList before closing, while OK and Cancel only close.
 */
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 查看导购单
    /// </summary>
    public class PosShowNavigateStockViewModel : BaseViewModel
    {
        #region 属性

        private ObservableCollection<navigateStockDto> _bindProductList;

        /// <summary>
        /// 列表
        /// </summary>
        public ObservableCollection<navigateStockDto> BindProductList
        {
            get
            {
                return _bindProductList;
            }
            set
            {
                _bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }

        private navigateStockDto _selectProduct;

        /// <summary>
        /// 选中
        /// </summary>
        public navigateStockDto SelectProduct
        {
            get
            {
                return _selectProduct;
            }
            set
            {
                _selectProduct = value;
                // Each assignment of a non-null item flips its IsSelected before the change is
                // raised, so picking a row toggles it.
                ClickProduct();
                RaisePropertyChanged(() => SelectProduct);
            }
        }

        /// <summary>
        /// 列表
        /// </summary>
        public List<navigateStockDto> ProductList;

        /// <summary>
        /// 要删除的商品
        /// </summary>
        public List<navigateStockDto> DeleteList;

        private PageFooterModel _pageDto;

        /// <summary>
        /// 分页
        /// </summary>
        public PageFooterModel PageDto
        {
            get
            {
                return _pageDto;
            }
            set
            {
                _pageDto = value;
                RaisePropertyChanged(() => PageDto);
            }
        }

        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value, and is collapsed only by the
        /// constructor's stock-parameter check.
        /// </summary>
        private Visibility _showCancel;

        public Visibility ShowCancelVisibility
        {
            get
            {
                return _showCancel;
            }
            set
            {
                _showCancel = value;
                RaisePropertyChanged(() => ShowCancelVisibility);
            }
        }

        /// <summary>
        /// Bound to the select-all box and read by ActionSelectAllCommand; nothing here resets it
        /// when the page changes.
        /// </summary>
        private bool _selectAllChecked;

        public bool SelectAllChecked
        {
            get
            {
                return _selectAllChecked;
            }
            set
            {
                _selectAllChecked = value;
                RaisePropertyChanged("SelectAllChecked");
            }
        }

        #endregion 属性

        #region   命令

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // A new RelayCommand with no CanExecute is built on every read, so each command is
                // always enabled; the other command properties follow the same pattern.
                return new RelayCommand(() =>
                {
                    ActionCancel();
                });
            }
        }

        /// <summary>
        /// 取单
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionOk();
                });
            }
        }


        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionPageUp();
                });
            }
        }

        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionPageDown();
                });
            }
        }

        public ICommand SelectAllCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionSelectAllCommand();
                });
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDeleteCommand();
                });
            }
        }

        public ICommand ClickProductCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionClickProductCommand();
                });
            }
        }

        #endregion   命令

        #region 构造函数

        public PosShowNavigateStockViewModel(List<navigateStockDto> list)
        {
            ProductList = list;
            PageDto = new PageFooterModel();
            // PageSize and RowCount must both be set before CalcPageCount, because ActionPageDown
            // compares CurrentPage against the PageCount it produces.
            PageDto.PageSize = 8;
            // The list passed in must not be null, since Count is read here without a check.
            PageDto.RowCount = ProductList.Count;
            PageDto.CalcPageCount();
            ShowPageData(1);
            // The cancel button is hidden only when the stock parameter OverStockPerSale is
            // exactly the string "0"; any other value leaves it shown.
            if (CommBusiness.stockParamDto.OverStockPerSale == "0")
                ShowCancelVisibility = Visibility.Collapsed;
        }

        private void ClickProduct()
        {
            if (SelectProduct != null)
            {
                SelectProduct.IsSelected = !SelectProduct.IsSelected;
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="page"></param>
        private void ShowPageData(int page)
        {
            // For page 2 with PageSize 8, this skips 8 items and takes the items at indices 8 to
            // 15. The last page may be shorter. The rows are the same objects as in ProductList,
            // so flags set here are seen by the delete check.
            BindProductList = ProductList.Skip((page - 1) * PageDto.PageSize).Take(PageDto.PageSize).ToObservableCollection();
            // CurrentPage is recorded after the slice because both paging methods step from it.
            PageDto.CurrentPage = page;
        }

        /// <summary>
        /// 向上翻页
        /// </summary>
        public void ActionPageUp()
        {
            if (PageDto == null)
            {
                return;
            }
            // Stops at page 1, so paging up from the first page does nothing.
            if (PageDto.CurrentPage > 1)
            {
                ShowPageData(PageDto.CurrentPage - 1);
            }
        }

        /// <summary>
        /// 向下翻页
        /// </summary>
        public void ActionPageDown()
        {
            if (PageDto == null)
            {
                return;
            }
            // Stops at PageCount, so paging down from the last page leaves the view unchanged.
            if (PageDto.CurrentPage < PageDto.PageCount)
            {
                ShowPageData(PageDto.CurrentPage + 1);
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
            BaseOKClose();
        }

        /// <summary>
        /// 全选复选框改变
        /// </summary>
        public void ActionSelectAllCommand()
        {
            // Only the rows on the current page change; items on other pages keep their own
            // IsSelected values.
            if (!SelectAllChecked)
            {
                foreach (var c in BindProductList)
                {
                    c.IsSelected = false;
                }
            }
            else
            {
                foreach (var c in BindProductList)
                {
                    c.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void ActionDeleteCommand()
        {
            // The check covers the whole ProductList, so items selected on any page count, not
            // only those on the visible page.
            if (ProductList == null || !ProductList.Any(c => c.IsSelected))
            {
                CMessageBox.Show("请先选择要删除的商品",3);
            }
            else
            {
                if (CMessageBox.Show("确定要删除选中商品吗", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                    return;
                // DeleteList is filled only after the cashier confirms; cancelling the prompt
                // leaves it unchanged and the dialog open.
                DeleteList = ProductList.ToList().FindAll(c => c.IsSelected);
                // Closes through BaseClose, the same path as cancel, rather than BaseOKClose.
                BaseClose();
            }
        }

        /// <summary>
        /// 点击商品
        /// </summary>
        public void ActionClickProductCommand()
        {
            // Setting null runs ClickProduct with no effect and clears the selection, so the same
            // row can be assigned again and toggled once more.
            SelectProduct = null;
        }

        #endregion 方法
    }
}
