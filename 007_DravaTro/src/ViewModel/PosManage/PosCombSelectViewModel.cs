/*
 * Holds the set-meal choice for the combo dialog (PosCombSelectView): the groups of the line's
 * product with their items (ProductBusiness.QueryProductCombGroupWithDtailList), the items ticked,
 * and on OK the ticked set items in ReturnCombDetailList, which the POS turns into the bill's content lines.
 * Written from its callers: no copy of this class stands in the first commit.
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
            CombGroupList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(productBus.QueryProductCombGroupWithDtailList(detailDto?.productid));
            foreach (var group in CombGroupList)
                foreach (var item in group.CombDetailList ?? new List<t_bi_comb_setDto>())
                    item.IsSelected = selectedCombDetilDtos != null && selectedCombDetilDtos.Any(c => c.productid == item.productid);
        }

        private void ActionOk()
        {
            ReturnCombDetailList = CombGroupList.SelectMany(g => g.CombDetailList ?? new List<t_bi_comb_setDto>()).Where(c => c.IsSelected).ToList();
            this.BaseOKClose();
        }
    }
}
