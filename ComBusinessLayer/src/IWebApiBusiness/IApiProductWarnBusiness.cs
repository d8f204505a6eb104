/*
 * Declares the remote sold-out list find, delete and update calls.
 */
using Models.DtoModels;
using Models.ProductWarnModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 沽清档
    /// </summary>
    public interface IApiProductWarnBusiness
    {
        /// <summary>
        /// Uses the same warnfindListDto filter as the host-side fetches.
        /// </summary>
        BusinessResult warnfindList(warnfindListDto warnfindListParam, bool isShowLoading = false);

        BusinessResult delWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false);


        /// <summary>
        /// Takes the whole batch in one call, like delWarnPro.
        /// </summary>
        BusinessResult updateWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false);
    }
}
