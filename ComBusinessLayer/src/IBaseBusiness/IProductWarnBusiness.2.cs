using Models.DtoModels;
using Models.ProductWarnModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 估清相关接口
    /// </summary>
    public interface IProductWarnBusiness
    {

        /// <summary>
        /// 根据销售明细生成估清明细
        /// </summary>
        /// <param name="DetailList"></param>
        List<t_productwarn_detail_tmpDto> ChangeProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false);

        /// <summary>
        /// 获取所有的总部估清和门店估清
        /// </summary>
        /// <param name="isShowLoading">是否显示等待控件</param>
        BusinessResult GetProductWarnALL(bool isShowLoading = false);

        /// <summary>
        /// 建单的时候遍历校验是否需要估清，给需要估清的订单和ProductWarnList中的菜品进行绑定  （消费方）
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="warnList">需要估清的菜品的集合</param>
        BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> warnList);

        /// <summary>
        /// 订单是否显示估清菜品 估清产生二级判断逻辑,第一次从传递数据中同步总部门店估清数据给本地，然后再调用本地的估清流程
        /// </summary>
        BusinessResult JudgeOrderProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false);

        /// <summary>
        /// 查询估清数据
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult GetProductWarnListEntrance(warnfindListDto warnfindListParam, bool isShowLoading = false);

        /// <summary>
        /// 上传估清修改
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult ReplaceProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
        /// <summary>
        /// 上传估清修改在线
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult ReplaceProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
        /// <summary>
        /// 上传估清取消
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult DeleteProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
        /// <summary>
        /// 上传估清取消在线
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult DeleteProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false);
    }
}
