/*
 * Handles pickup numbers. A take record can be built from either a temporary or a stored master
 * and then inserted. Pending records are read for upload and marked by a list string. There are
 * also calls for the fast-food maximum and for setting a master's take code.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleTakeBusiness
    {
        t_sale_takeDto NewSaleTake(t_sale_master_tmpDto master);
        t_sale_take NewSaleTake(t_sale_master master);
        bool InsertSaleTake(t_sale_takeDto takeDto);
        List<t_sale_takeDto> GetUpLoadSaleTake();
        void UpdateUpflag(string list);
        /// <summary>
        /// 获取快餐当前取餐牌最大值
        /// </summary>
        /// <returns></returns>
        string GetFastFoodMaxTableNo();
        /// <summary>
        /// 设置取餐代号
        /// </summary>
        void SetFastTakeCode(t_sale_master_tmpDto master);
    }
}
