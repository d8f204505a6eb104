/*
 * An order request that carries a table master record, its sale detail lines and a table status,
 * all in one object.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    public class TableOpenFullOrderDishesDto
    {
        private tableMasterTmpDto _tableMaster;

        public tableMasterTmpDto tableMaster
        {
            get { return _tableMaster; }
            set { _tableMaster = value; }
        }

        /// <summary>
        /// The list starts as null, so the caller must assign it before adding detail lines.
        /// </summary>
        private List<t_sale_detail_tmpDto> _detailList;

        public List<t_sale_detail_tmpDto> detailList
        {
            get { return _detailList; }
            set { _detailList = value; }
        }

        /// <summary>
        /// An unset tablestatus holds the EnumTableStatus member whose value is 0.
        /// </summary>
        private EnumTableStatus _tablestatus;

        public EnumTableStatus tablestatus
        {
            get { return _tablestatus; }
            set { _tablestatus = value; }
        }

    }
}
