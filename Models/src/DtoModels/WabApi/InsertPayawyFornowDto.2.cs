/*
 * A request that bundles a temporary sale master record, an on-account id (挂账账号ID) and the
 * payment-way records for that sale.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    public class InsertPayawyFornowDto
    {
        private t_sale_master_tmpDto _master;

        public t_sale_master_tmpDto master
        {
            get { return _master; }
            set { _master = value; }
        }
        private string _fornowid;
        /// <summary>
        /// 挂账账号ID
        /// </summary>
        public string fornowid
        {
            get { return _fornowid; }
            set { _fornowid = value; }
        }
        /// <summary>
        /// The list is not created here, so the caller must assign it before adding entries to it.
        /// </summary>
        private List<t_sale_payway_fornowDto> _paywaylist;

        public List<t_sale_payway_fornowDto> paywaylist
        {
            get { return _paywaylist; }
            set { _paywaylist = value; }
        }
    }
}
