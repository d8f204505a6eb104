/*
 * Covers stock warnings: checking order lines against warning data and maintaining the warning
 * list. Replace and Delete each come in an Entrance form and an OnLine form. Most calls take an
 * isShowLoading flag that defaults to false. ChangeProductWarnDetail turns sale detail lines into
 * warning detail lines, which are the element type that the Replace and Delete methods accept.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
using Models.DtoModels.OnlineOrder;
using Models.DtoModels.MealOrder;
using Models.ProductWarnModels;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface IProductWarnBusiness
    {
        List<t_productwarn_detail_tmpDto> ChangeProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false);
        BusinessResult GetProductWarnALL(bool isShowLoading = false);
        /// <summary>
        /// Takes the plain detail list together with a separate ObservableCollection of warned
        /// lines, a collection that a bound view can observe.
        /// </summary>
        BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> warnList);
        BusinessResult JudgeOrderProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false);
        BusinessResult GetProductWarnListEntrance(warnfindListDto warnfindListParam, bool isShowLoading = false);
        BusinessResult ReplaceProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
        BusinessResult ReplaceProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
        BusinessResult DeleteProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
        BusinessResult DeleteProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);

    }
}
