using Models.DtoModels;
using Models.ProductWarnModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 产品沽清
    /// </summary>
    public interface IApiProductWarnBusiness
    {
        /// <summary>
        ///查找产品沽清列表
        /// </summary>
        BusinessResult warnfindList(warnfindListDto warnfindListParam, bool isShowLoading = false);

        /// <summary>
        /// 删除
        /// </summary>
        BusinessResult delWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false);

        /// <summary>
        /// 保存
        /// </summary>
        BusinessResult updateWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false);
    }
}
