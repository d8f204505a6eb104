using Models.DtoModels.Setting;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 按钮帮助类
    /// </summary>
    public interface IFunctionButtonHelerBusiness
    {
        /// <summary>
        /// 获取按钮数据
        /// </summary>
        /// <returns></returns>
        bool GetFunctionButtonCount();

        /// <summary>
        /// 插入按钮数据
        /// </summary>
        /// <param name="buttonsortList"></param>
        /// <returns></returns>
        bool InsertFuncitonButtonList(List<t_bi_button_sortDto> buttonsortList);

        /// <summary>
        /// 获取按钮排序列表
        /// </summary>
        /// <returns></returns>
        List<t_bi_button_sortDto> GetButtonSortList();

        /// <summary>
        /// 删除按钮排序
        /// </summary>
        bool DeleteButtonSort();

        /// <summary>
        /// 插入没有的按钮数据
        /// </summary>
        /// <param name="buttonsortList"></param>
        /// <returns></returns>
        int InsertNewButtonList(List<t_bi_button_sortDto> buttonsortList);
    }
}
