/*
 * Holds the quantity of one sale line for the quantity dialog (PosEditQtyView). Qty starts at the
 * line's quantity; OK closes the dialog with the new quantity, which the POS reads back from Qty.
 * Written from its callers.
 */
using Models.DtoModels;

namespace DravaTro.ViewModel.PosManage
{
    public class PosEditQtyViewModel : BaseViewModel
    {
        private decimal _Qty;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty
        {
            get { return _Qty; }
            set { _Qty = value; RaisePropertyChanged(() => Qty); }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseClose(), false); }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseOKClose(), false); }
        }

        public PosEditQtyViewModel(t_sale_detail_tmpDto detailDto)
        {
            if (detailDto != null)
                Qty = detailDto.qty;
        }
    }
}
