/*
 * Holds the set-meal choice for the combo dialog (PosCombSelectView): the groups of the line's
 * product with their items (ProductBusiness.QueryProductCombGroupWithDtailList), the items ticked,
 * and on OK the ticked items in ReturnCombDetailList, which each caller adds to the bill as sale lines
 * (AddCombDetail / AddCombProducts take the set items).
 * Written from its callers.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.ViewModel.PosManage
{
    public class PosCombSelectViewModel : BaseViewModel
    {
        private ProductBusiness productBus = new ProductBusiness();
        private t_sale_detail_tmpDto detail;

        private ObservableCollection<combGroupDto> _CombGroupList;
        /// <summary>
        /// 套餐分组
        /// </summary>
        public ObservableCollection<combGroupDto> CombGroupList
        {
            get { return _CombGroupList; }
            set { _CombGroupList = value; RaisePropertyChanged(() => CombGroupList); }
        }

        /// <summary>
        /// 选中的套餐明细
        /// </summary>
        public List<t_bi_comb_setDto> ReturnCombDetailList { get; set; }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.BaseClose(), false); }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.ActionOk(), false); }
        }

        public System.Windows.Input.ICommand SelectedCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<object>(o => { if (o is t_bi_comb_setDto c) c.IsSelected = !c.IsSelected; }, false); }
        }

        public PosCombSelectViewModel(t_sale_detail_tmpDto detailDto, List<t_sale_detail_tmpDto> selectedCombDetilDtos)
        {
            detail = detailDto;
            ReturnCombDetailList = new List<t_bi_comb_setDto>();
            var selected = selectedCombDetilDtos ?? new List<t_sale_detail_tmpDto>();
            CombGroupList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(productBus.QueryProductCombGroupWithDtailList(detailDto?.productid));
            foreach (var group in CombGroupList)
                foreach (var item in group.CombDetailList ?? new List<t_bi_comb_setDto>())
                    item.IsSelected = selected.Any(c => c.productid == item.productid);
        }

        private void ActionOk()
        {
            ReturnCombDetailList = CombGroupList.SelectMany(g => g.CombDetailList ?? new List<t_bi_comb_setDto>()).Where(c => c.IsSelected).ToList();
            // each ticked item is added at its quantity in the set, as GetAutoCombDetailList gives the default items
            ReturnCombDetailList.ForEach(c => c.inputqty = c.qty);
            this.BaseOKClose();
        }
    }
}
