/*
 * Bundles a master record, its detail rows, a list of untyped dictionaries and a list of
 * UpUnionPrnDto groups; none of the lists is created here, so each reads null until set.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    public class UpSaleMasterTmpParmDto
    {
        private tableMasterTmpDto _tableMaster;

        public tableMasterTmpDto tableMaster { get => _tableMaster; set => _tableMaster = value; }
        private List<t_sale_detail_tmpDto> _detailList;

        public List<t_sale_detail_tmpDto> detailList { get => _detailList; set => _detailList = value; }
        /// <summary>
        /// Keys and values are typed as object, so readers must cast them.
        /// </summary>
        private List<Dictionary<object, object>> _dicUnionList;

        public List<Dictionary<object, object>> dicUnionList { get => _dicUnionList; set => _dicUnionList = value; }
        private List<UpUnionPrnDto> _prnDataTmpDtolist;

        public List<UpUnionPrnDto> prnDataTmpDtolist { get => _prnDataTmpDtolist; set => _prnDataTmpDtolist = value; }
    }
}
