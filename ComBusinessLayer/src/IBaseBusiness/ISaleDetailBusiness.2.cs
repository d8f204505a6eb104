using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleDetailBusiness
    {
        void CalcPoint(t_sale_master_tmpDto master, ref System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList);
        /// <summary>
        /// 新增明细
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        bool InsertDetail(System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> detailList, t_sale_master_tmpDto master);

        bool InsertDetailCook(List<t_sale_cook_tmpDto> cookList, t_sale_master_tmpDto master);
        /// <summary>
        /// 根据SaleId查询单据菜品明细
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<Models.DBModels.t_sale_detail> GetSaleDetailList(string saleid);

        /// <summary>
        /// 根据Saleid查询做法表
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<Models.DBModels.t_sale_cook> GetSaleDetailCookList(string saleid);
        /// <summary>
        /// 更新收款员
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="salesid"></param>
        /// <param name="salesname"></param>
        void UpdateSalesBysaleid(string saleid, string salesid, string salesname);
    }
}
