using System;
namespace Models.DtoModels
{
    /// <summary>
    /// 后厨设置表<br />
    /// </summary>
    [Serializable]
    public class t_kitchen_setDto : BaseModel
    {
        private int _spid;
        private int _sid;
        private int _printerid;
        private string _dishid;
        private string _name;
        private int _printstyle;
        private int _printdish;
        private int _cporder;
        private int _tcorder;
        private int _ccorder;
        private int _qcorder;
        private int _opertype;
        private int _ydaorder;
        private int _czorder;
        private int _jborder;
        private int _ydorder;
        private int _jcorder;
        private int _kdorder;
        private int _gqorder;
        private int _yajorder;
        private int _btorder;

        /// <summary>
        /// (spid) 机构ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// (sid) 门店ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// (printerid) 打印机Id
        /// </summary>
        public int printerid
        {
            get { return _printerid; }
            set { _printerid = value; }
        }

        /// <summary>
        /// (dishid) 商品分类Id
        /// </summary>
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; }
        }

        /// <summary>
        /// (name) 台位名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// (printstyle) 打印分单方式:1下单机构2下单台位3下单结账单
        /// </summary>
        public int printstyle
        {
            get { return _printstyle; }
            set { _printstyle = value; }
        }

        /// <summary>
        /// (printdish) 打印分类方式:1主料 2输入分类
        /// </summary>
        public int printdish
        {
            get { return _printdish; }
            set { _printdish = value; }
        }

        /// <summary>
        /// (cporder) 餐品下单时打印后厨单 1是 0否
        /// </summary>
        public int cporder
        {
            get { return _cporder; }
            set { _cporder = value; }
        }

        /// <summary>
        /// (tcorder) 退菜时打印后厨单 1是 0否
        /// </summary>
        public int tcorder
        {
            get { return _tcorder; }
            set { _tcorder = value; }
        }

        /// <summary>
        /// (ccorder) 催菜时打印后厨单 1是 0否
        /// </summary>
        public int ccorder
        {
            get { return _ccorder; }
            set { _ccorder = value; }
        }

        /// <summary>
        /// (qcorder) 划菜时打印后厨单 1是 0否
        /// </summary>
        public int qcorder
        {
            get { return _qcorder; }
            set { _qcorder = value; }
        }

        /// <summary>
        /// (opertype) 后厨单未打印操作是否照常上菜 1:对未打印的操作照常上菜 2:对未打印的点单,如果退菜退掉,如果催菜正常上菜 3：对未打印的操作不出菜
        /// </summary>
        public int opertype
        {
            get { return _opertype; }
            set { _opertype = value; }
        }

        /// <summary>
        /// (ydaorder) 影档时打印后厨单 1是 0否
        /// </summary>
        public int ydaorder
        {
            get { return _ydaorder; }
            set { _ydaorder = value; }
        }

        /// <summary>
        /// (czorder) 厨师长推送时打印后厨单 1是 0否
        /// </summary>
        public int czorder
        {
            get { return _czorder; }
            set { _czorder = value; }
        }

        /// <summary>
        /// (jborder) 加边时打印后厨单 1是 0否
        /// </summary>
        public int jborder
        {
            get { return _jborder; }
            set { _jborder = value; }
        }

        /// <summary>
        /// (ydorder) 影单时打印后厨单 1是 0否
        /// </summary>
        public int ydorder
        {
            get { return _ydorder; }
            set { _ydorder = value; }
        }

        /// <summary>
        /// (jcorder) 结菜时打印后厨单 1是 0否
        /// </summary>
        public int jcorder
        {
            get { return _jcorder; }
            set { _jcorder = value; }
        }

        /// <summary>
        /// (kdorder) 扣菜时打印后厨单 1是 0否
        /// </summary>
        public int kdorder
        {
            get { return _kdorder; }
            set { _kdorder = value; }
        }

        /// <summary>
        /// (gqorder) 估清时打印后厨单 1是 0否
        /// </summary>
        public int gqorder
        {
            get { return _gqorder; }
            set { _gqorder = value; }
        }

        /// <summary>
        /// (yajorder) 压单菜加急打印后厨单 1是 0否
        /// </summary>
        public int yajorder
        {
            get { return _yajorder; }
            set { _yajorder = value; }
        }

        /// <summary>
        /// (btorder) 变台时打印后厨单 1是 0否
        /// </summary>
        public int btorder
        {
            get { return _btorder; }
            set { _btorder = value; }
        }
    }
}
