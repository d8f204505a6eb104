/*
 * Holds a discount for the discount dialog (PosDiscountView): one sale line, or a whole bill (a
 * table record with its lines, billDiscountFlag true). Discount is a percentage (100 = none) as
 * t_sale_detail_tmpDto.discount holds it; Reason is picked from the discount reasons. The POS
 * applies both through SaleDetailTmpBusiness.DetailDiscount after OK.
 * Written from its callers.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel.PosManage
{
    public class PosDiscountViewModel : BaseViewModel
    {
        private ComBusinessLayer.IBaseBusiness.IReasonBusiness reasonBus = new ComBusinessLayer.BaseBusiness.ReasonBusiness();

        private decimal _Discount = 100M;
        /// <summary>
        /// 折扣（100为不打折）
        /// </summary>
        public decimal Discount
        {
            get { return _Discount; }
            set { _Discount = value; RaisePropertyChanged(() => Discount); }
        }

        private ObservableCollection<t_bi_reason_infoDto> _ReasonList;
        /// <summary>
        /// 折扣原因集合
        /// </summary>
        public ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get { return _ReasonList; }
            set { _ReasonList = value; RaisePropertyChanged(() => ReasonList); }
        }

        private string _Reason;
        /// <summary>
        /// 折扣原因
        /// </summary>
        public string Reason
        {
            get { return _Reason; }
            set { _Reason = value; RaisePropertyChanged(() => Reason); }
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        public bool BillDiscountFlag { get; set; }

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
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<object>(o => { if (o is t_bi_reason_infoDto r) Reason = r.value; this.BaseFocus(); }, false); }
        }

        public PosDiscountViewModel(t_sale_detail_tmpDto detailDto, tableMasterTmpDto tableTmpDto, List<t_sale_detail_tmpDto> detailList, bool billDiscountFlag = false)
        {
            BillDiscountFlag = billDiscountFlag;
            ReasonList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(reasonBus.QueryReasonList(Constants.ReasonDiscount));
            if (detailDto != null)
                Discount = detailDto.discount;
        }
    }
}
