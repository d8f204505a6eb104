/*
 * Holds a gift (赠送) of one sale line for the present dialog (PosDetailPersentView): the quantity
 * given, which starts at the line's quantity, and the reason picked from the present reasons.
 * Written from its callers.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.ViewModel.PosManage
{
    public class PosDetailPersentViewModel : BaseViewModel
    {
        private ComBusinessLayer.IBaseBusiness.IReasonBusiness reasonBus = new ComBusinessLayer.BaseBusiness.ReasonBusiness();

        private decimal _Qty;
        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal Qty
        {
            get { return _Qty; }
            set { _Qty = value; RaisePropertyChanged(() => Qty); }
        }

        private ObservableCollection<t_bi_reason_infoDto> _ReasonList;
        /// <summary>
        /// 赠送原因集合
        /// </summary>
        public ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get { return _ReasonList; }
            set { _ReasonList = value; RaisePropertyChanged(() => ReasonList); }
        }

        private string _Reason;
        /// <summary>
        /// 赠送原因
        /// </summary>
        public string Reason
        {
            get { return _Reason; }
            set { _Reason = value; RaisePropertyChanged(() => Reason); }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseClose(), false); }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseOKClose(), false); }
        }

        public System.Windows.Input.ICommand SelectedCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<object>(o => { if (o is t_bi_reason_infoDto r) Reason = r.value; }, false); }
        }

        public PosDetailPersentViewModel(t_sale_detail_tmpDto detailDto)
        {
            ReasonList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(reasonBus.QueryReasonList(Constants.ReasonPresent));
            if (detailDto != null)
                Qty = detailDto.qty;
        }
    }
}
