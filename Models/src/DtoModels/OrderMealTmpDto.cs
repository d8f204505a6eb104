/*
 * Pairs one table header with its detail lines. Both start as empty, non-null instances. Replacing
 * either one calls RaisePropertyChanged with its property name, while adding to the List raises
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    [Serializable]
    public class OrderMealTmpDto : BaseModel
    {


        private tableMasterTmpDto _tablemaster = new tableMasterTmpDto();

        public tableMasterTmpDto tablemaster
        {
            get { return _tablemaster; }
            set { _tablemaster = value; RaisePropertyChanged("tablemaster"); }
        }


        private List<t_sale_detail_tmpDto> _tabledetaillist = new List<t_sale_detail_tmpDto>();

        public List<t_sale_detail_tmpDto> tabledetaillist
        {
            get { return _tabledetaillist; }
            set { _tabledetaillist = value; RaisePropertyChanged("tabledetaillist"); }
        }
    }
}
