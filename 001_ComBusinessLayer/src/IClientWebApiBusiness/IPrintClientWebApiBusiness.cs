/*
 * Records a print log for a table master and its detail lines. isloading defaults to false.
 */
using System.Collections.Generic;
using SeviceLayer.IUtility;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer.Utility;
using Models.DtoModels;
using ComBusinessLayer.AutoMapperConfig;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    public interface IPrintClientWebApiBusiness
    {
        BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false);
    }
}
