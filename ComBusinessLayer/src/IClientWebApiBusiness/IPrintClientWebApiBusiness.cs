/*
 * Records a print log for a table master and its detail lines. isloading defaults to false.
 */
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface IPrintClientWebApiBusiness
    {
        BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false);
    }
}
