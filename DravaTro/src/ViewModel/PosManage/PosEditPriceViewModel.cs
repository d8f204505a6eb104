/*
 * Holds the price of one sale line for the price dialog (PosEditPriceView). Price starts at the
 * line's selling price; OK closes the dialog and the POS reads the new price from Price.
 * Written from its callers.
 */
using Models.DtoModels;

namespace DravaTro.ViewModel.PosManage
{
    public class PosEditPriceViewModel : BaseViewModel
    {
        private decimal _Price;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; RaisePropertyChanged(() => Price); }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseClose(), false); }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseOKClose(), false); }
        }

        public PosEditPriceViewModel(t_sale_detail_tmpDto detailDto)
        {
            if (detailDto != null)
                Price = detailDto.sellprice;
        }
    }
}
