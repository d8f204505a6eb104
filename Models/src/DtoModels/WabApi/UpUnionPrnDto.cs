/*
 * Pairs one tableMasterTmpDto with its detail rows; UpSaleMasterTmpParmDto carries a list of these
 * pairs.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    public class UpUnionPrnDto
    {
        private tableMasterTmpDto _prnMaster;

        public tableMasterTmpDto PrnMaster { get => _prnMaster; set => _prnMaster = value; }
        private List<t_sale_detail_tmpDto> _prndetailList;

        public List<t_sale_detail_tmpDto> PrndetailList { get => _prndetailList; set => _prndetailList = value; }
    }
}
