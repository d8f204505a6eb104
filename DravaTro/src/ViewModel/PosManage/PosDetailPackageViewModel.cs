/*
 * Holds the packaging fee of one sale line for the package dialog (PosDetailPackageView).
 * ReturnType tells the POS what was chosen: 1 sets the fee in Price, 2 cancels the line's fee.
 * Written from its callers.
 */
using Models.DtoModels;

namespace DravaTro.ViewModel.PosManage
{
    public class PosDetailPackageViewModel : BaseViewModel
    {
        private decimal _Price;
        /// <summary>
        /// 打包费
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; RaisePropertyChanged(() => Price); }
        }

        /// <summary>
        /// 1：确认打包费用 2：取消打包费用
        /// </summary>
        public int ReturnType { get; set; }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseClose(), false); }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => { ReturnType = 1; this.BaseOKClose(); }, false); }
        }

        public System.Windows.Input.ICommand CancelPackageCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => { ReturnType = 2; this.BaseOKClose(); }, false); }
        }

        public PosDetailPackageViewModel(t_sale_detail_tmpDto detailDto)
        {
        }
    }
}
