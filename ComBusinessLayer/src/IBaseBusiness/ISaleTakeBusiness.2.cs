/*
 * Declares building, inserting and upload tracking of sale-take records, from either a temporary
 * master DTO or a stored master.
 */
using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 下单流程接口
    /// </summary>
    public interface ISaleTakeBusiness
    {
        t_sale_takeDto NewSaleTake(t_sale_master_tmpDto master);
        t_sale_take NewSaleTake(t_sale_master master);
        bool InsertSaleTake(t_sale_takeDto takeDto);
        List<t_sale_takeDto> GetUpLoadSaleTake();
        /// <summary>
        /// The ids arrive as a single string named list, not a collection.
        /// </summary>
        void UpdateUpflag(string list);
    }
}
