/*
 * Saves a table master with its detail lines for the kitchen display. It also updates the
 * production state of a product quantity from a current state to a new state.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness.KDSBusiness
{
    public interface IKDSsaleMasterBusiness
    {
        bool SaveKDSsalemaster(tableMasterTmpDto master, List<t_sale_detail_tmpDto> tmpdetaillist); //保存KDS的消费返回是否成功
        /// <summary>
        /// Takes the product id, an int quantity, and the current and new states as ints.
        /// </summary>
        bool UpdateKDSProductionState(string prodcutid, int qty,int currentstate, int newstate);

    }
}
