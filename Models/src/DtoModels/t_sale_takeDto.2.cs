/*
 * Carries one takeaway order record that ties a POS sale (saleid, flowno, machno) to the takeaway
 * order number and the mall bill number, along with its bill date, amounts and upload flags. Each
 * property is a plain field-backed value that raises no change notification. statusText turns the
 * status code into a Chinese display label.
 */
namespace Models.DtoModels
{
    public class t_sale_takeDto : BaseModel
    {
        private int _spid;

        /// <summary>
        /// 连锁店ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;

        /// <summary>
        /// POS机终端号,序号平台自动产生，从1开始
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private string _saleid;

        /// <summary>
        /// 销售流水单号
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        private string _billno;

        /// <summary>
        /// 外卖订单号
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }
        
        private System.DateTime _billdate;

        /// <summary>
        /// 开单日期
        /// </summary>
        public System.DateTime billdate
        {
            get { return _billdate; }
            set { _billdate = value; }
        }

        /// <summary>
        /// New records default to billtype 1, a sale, so a return has to set 2 explicitly. No other
        /// value is rejected.
        /// </summary>
        private int _billtype = 1;

        /// <summary>
        /// 单据类型   1：销售开单 2：退货开单
        /// </summary>
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        
        private string _flowno;

        /// <summary>
        /// POS订单号
        /// </summary>
        public string flowno
        {
            get { return _flowno; }
            set { _flowno = value; }
        }

        private string _machno;

        /// <summary>
        /// POS机号
        /// </summary>
        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }
        
        /// <summary>
        /// Every new instance starts with client holding the text "102335", which is produced by
        /// formatting the integer literal, until a caller replaces it.
        /// </summary>
        private string _client = 102335.ToString();

        /// <summary>
        /// 客户Id
        /// </summary>
        public string client
        {
            get { return _client; }
            set { _client = value; }
        }

        private string _mallbillid;

        /// <summary>
        /// 商城单号
        /// </summary>
        public string mallbillid
        {
            get { return _mallbillid; }
            set { _mallbillid = value; }
        }

        /// <summary>
        /// upflag starts at 0 while appupdateflag below starts at 1, so a freshly built record has
        /// different values in the two flags unless both are assigned.
        /// </summary>
        private int _upflag;

        /// <summary>
        /// 上传标志
        /// </summary>
        public int upflag
        {
            get { return _upflag; }
            set { _upflag = value; }
        }

        private int _appupdateflag = 1;

        public int appupdateflag
        {
            get { return _appupdateflag; }
            set { _appupdateflag = value; }
        }

        /// <summary>
        /// 状态文本
        /// </summary>
        public virtual string statusText
        {
            get
            {
                // Codes 1 to 3 map to waiting for payment, pending review and processing. Any
                // other value, including an unset 0, falls through to the unavailable label. The
                // property is virtual, so a subclass may replace this mapping.
                switch (status)
                {
                    case 1: return "等待付款中";
                    case 2: return "待审核";
                    case 3: return "处理中";
                    default: return "不可用";
                }
            }
        }

        /// <summary>
        /// retailamt, amt and dscamt are stored independently. Nothing here keeps amt equal to
        /// retailamt minus dscamt, so each one has to be assigned on its own.
        /// </summary>
        private decimal _retailamt;

        /// <summary>
        /// 售价金额
        /// </summary>
        public decimal retailamt
        {
            get { return _retailamt; }
            set { _retailamt = value; }
        }

        private decimal _amt;

        /// <summary>
        /// 实付金额 
        /// </summary>
        public decimal amt
        {
            get { return _amt; }
            set { _amt = value; }
        }

        private decimal _dscamt;

        /// <summary>
        /// 折扣金额 
        /// </summary>
        public decimal dscamt
        {
            get { return _dscamt; }
            set { _dscamt = value; }
        }
    }
}
