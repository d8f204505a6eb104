/*
 * Shows a dialog listing the specifications of one product, with the spec of the given sale detail
 * preselected. The constructor creates the business objects, loads the spec list, picks the
 * matching spec and then starts a background load. That load sets each spec's leftqty from grouped
 * warning-stock rows. The two commands close the dialog through the base class helpers.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Models.DtoModels;
using System.Threading.Tasks;

namespace DravaTro.ViewModel.PosManage
{
    public class SelectUnitViewModel : BaseViewModel
    {
        private IProductBusiness _productBusiness;
        private IProductWarnBusiness _productWarnBusiness;
        private ObservableCollection<t_bi_product_specDto> _ProductSpecList;
        public ObservableCollection<t_bi_product_specDto> ProductSpecList
        {
            get { return _ProductSpecList; }
            set
            {
                _ProductSpecList = value;
                RaisePropertyChanged(() => ProductSpecList);
            }
        }

        private t_bi_product_specDto _SelectProductSpec;
        public t_bi_product_specDto SelectProductSpec
        {
            get { return _SelectProductSpec; }
            set
            {
                _SelectProductSpec = value;
                RaisePropertyChanged(() => SelectProductSpec);
            }
        }

        private Visibility _ProductSpecVisibility;
        public Visibility ProductSpecVisibility
        {
            get
            {
                return _ProductSpecVisibility;
            }

            set
            {
                _ProductSpecVisibility = value;
                RaisePropertyChanged(() => ProductSpecVisibility);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand, so bindings do not share
                // one instance.
                return new RelayCommand(RelayCancelCommand);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(RelayOkCommand);
            }
        }

        public SelectUnitViewModel(t_sale_detail_tmpDto detailTmpDto)
        {
            _productBusiness = new ProductBusiness();
            _productWarnBusiness = new ProductWarnBusiness();
            // When the query returns null, ProductSpecList stays null and the stock load below
            // returns at once.
            ProductSpecList = _productBusiness.QueryProductSpecList(detailTmpDto.productid)?.ToObservableCollection();


            // If no spec matches the detail's specid, SelectProductSpec keeps its default of null.
            var productSpec = ProductSpecList?.FirstOrDefault(c => c.specid == detailTmpDto.specid);
            if (productSpec != null)
                SelectProductSpec = productSpec;

            LoadProductWarnStock();

        }

        private void LoadProductWarnStock()
        {
            if (ProductSpecList == null)
                return;

            // Runs on the thread pool, so the constructor returns before any leftqty is filled in.
            Task.Run(() =>
            {

                var result = _productWarnBusiness.GetProductWarnALL(false);
                if (result.Success && result.Data != null)
                {
                    // Rows with the same productid and specid are merged by summing their
                    // quantities. For example, two rows for one spec with warnqty 10 and 4 and
                    // saleqty 3 and 1 become warnqty 14 and saleqty 4.
                    var productWarnList = ((ObservableCollection<t_sale_detail_tmpDto>)result.Data)
                        .GroupBy(q => new { q.productid, q.specid }).Select(e => new
                        {
                            e.Key.productid,
                            e.Key.specid,
                            warnqty = e.Sum(q => q.warnqty),
                            saleqty = e.Sum(q => q.saleqty)
                        });

                    foreach (var q in ProductSpecList)
                    {
                        // A spec with no matching warning row keeps its existing leftqty.
                        var s = productWarnList?.FirstOrDefault(c => c.productid == q.productid && c.specid == q.specid);
                        if (s != null)
                        {
                            // The write goes through the UI dispatcher, and the loop waits for it
                            // before moving on; with the example above, leftqty becomes 14 - 4 =
                            // 10.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                q.leftqty = s.warnqty - s.saleqty;
                            });
                        }
                    }
                }
            });
        }

        private void RelayCancelCommand()
        {
            BaseClose();
        }

        private void RelayOkCommand()
        {
            // Closes through the base class's confirm path, while cancel uses the plain close.
            BaseOKClose();
        }
    }
}
