/*
 * Bundles what is needed to record a mobile payment again after a lost connection: the order
 * master record, the id it is held under and its payment lines. All three are plain references
 * with no defaults, so master and paywaylist stay null until assigned, and an empty list is
 * different from an unset one.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    /// <summary>
    /// 表单参数--移动支付通知断线重连处理所需参数
    /// 
    /// 付款成功之后   不能收银订台需要重新插入一条
    /// </summary>
    public class InsertPayawyFornowDto
    {
        /// <summary>
        /// 订台表   
        /// </summary>
        private t_sale_master_tmpDto _master;

        public t_sale_master_tmpDto master
        {
            get { return _master; }
            set { _master = value; }
        }

        /// <summary>
        /// fornowid  暂存账号ID或订台ID  (暂存号ID)
        /// </summary>		
        private string _fornowid;
        public string fornowid
        {
            get { return _fornowid; }
            set { _fornowid = value; }
        }

        /// <summary>
        /// paywaylist  支付方式表   
        /// </summary>		
        private List<t_sale_payway_fornowDto> _paywaylist;
        public List<t_sale_payway_fornowDto> paywaylist
        {
            get { return _paywaylist; }
            set { _paywaylist = value; }
        }
    }
}
