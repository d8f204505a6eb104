/*
 * Turns temporary order lines into stored sale details: points calculation, insertion of the lines
 * and their cook options, and reads of stored details and cooks by sale id. CalcPoint receives the
 * detail collection by ref, so an implementation can replace the caller's collection. CalcPoint
 * also sees the master and the pay-way list. The read methods return DB-model types, not DTOs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;
using AutoMapper;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleDetailBusiness
    {
        void CalcPoint(t_sale_master_tmpDto master, ref ObservableCollection<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList);
        bool InsertDetail(ObservableCollection<t_sale_detail_tmpDto> detailList, t_sale_master_tmpDto master);
        bool InsertDetailCook(List<t_sale_cook_tmpDto> cookList, t_sale_master_tmpDto master);
        List<t_sale_detail> GetSaleDetailList(string saleid);
        List<t_sale_cook> GetSaleDetailCookList(string saleid);
        void UpdateSalesBysaleid(string saleid, string salesid, string salesname);
    }
}
