/*
 * Gathers one sale bill's master row and its detail, cook, payway and takeout rows into a single
 * object, identified by the master's id.
 */
using System.Collections.Generic;
using Models.DBModels;

namespace Models.ClientModels
{
    public class UploadSaleBillDto
    {
        public long id { get; set; }

        public List<t_sale_master> t_sale_master { get; set; }

        public List<t_sale_detail> t_sale_detail { get; set; }

        public List<t_sale_cook> t_sale_cook { get; set; }

        public List<t_sale_payway> t_sale_payway { get; set; }

        public List<t_takeout_flow> t_takeout_flow { get; set; }

        public UploadSaleBillDto(t_sale_master master, List<t_sale_detail> detailList, List<t_sale_cook> cookList, List<t_sale_payway> paywayList,List<t_takeout_flow> takeoutList)
        {
            // The master is wrapped in a new one-element list, so a freshly built object holds
            // exactly one master row.
            t_sale_master = new List<t_sale_master>();
            t_sale_master.Add(master);
            // A null master makes this line throw NullReferenceException. The other lists are
            // stored as given and may be null.
            this.id = master.id;
            this.t_sale_detail = detailList;
            this.t_sale_payway = paywayList;
            this.t_sale_cook = cookList;
            this.t_takeout_flow = takeoutList;
        }
    }
}
