/*
 * The host machine's own side of the tab (advance payment) operations: HostTablePayTmpBusiness
 * calls it on the main till, and the LAN API's table and print controllers call it for the other
 * tills. Each call works on the local database through PayBusiness and answers a BusinessResult;
 * GetSalePayFornowList puts the sale's tab payment records in Data.
 */
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;

namespace ComBusinessLayer.HostBusiness
{
    public class TablePayTmpBusiness : ITablePayTmpBusiness
    {
        private IPayBusiness payBusiness = new PayBusiness();

        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist)
        {
            return payBusiness.InsertPayawyFornow(master, fornowid, paywaylist);
        }

        public BusinessResult GetSalePayFornowList(string saleid)
        {
            return new BusinessResult(true, "", payBusiness.GetSalePaywayFornowList(saleid));
        }

        public BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid)
        {
            return payBusiness.ReturnFornow(master, fornowid);
        }
    }
}
