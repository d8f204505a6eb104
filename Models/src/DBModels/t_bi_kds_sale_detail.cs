/*
 * Holds one dish line of a kitchen display order as a plain record: every property reads and
 * writes its own backing field with no checks, so any value a caller assigns is kept as it is. A
 * line is tied to its header by the same sid, spid, saleid and kdssaleid values that
 * t_bi_kds_sale_master carries, and to a table by tableid. Kitchen progress is kept in two
 * separate integer codes, productionstate and lastproductionstate, next to a set of integer flags,
 * and nothing here keeps these fields consistent with each other.
 */
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// Kds点菜明细流水记录
    /// LastUpdateDateTime这个是创建日期，不是更新日期，是为了做OPDB的表
    /// </summary>
    [LastUpdateDateTime("2024-08-14 16:47:00")]
    public class t_bi_kds_sale_detail : BaseModel
    {
        private int _sid;
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private int _spid;
        /// <summary>
        /// 分区ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// Together with kdssaleid this links the line to its header; MaxLength(20) is attribute
        /// metadata for validation and schema, and the setter does not enforce it, so a longer
        /// string is stored unchanged.
        /// </summary>
        private string _saleid;
        /// <summary>
        /// 店内点菜用订单ID
        /// </summary>
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        private string _kdssaleid;
        /// <summary>
        /// Kds点菜用订单号
        /// </summary>
        [MaxLength(20)]
        public string kdssaleid
        {
            get { return _kdssaleid; }
            set { _kdssaleid = value; }
        }

        private string _tableid;
        /// <summary>
        /// 台位号ID
        /// </summary>
        [MaxLength(20)]
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        /// <summary>
        /// Unlike tableid, no length limit is declared for the table name.
        /// </summary>
        private string _tablename;
        /// <summary>
        /// 台位名称
        /// </summary>
        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }

        private string _productid;
        /// <summary>
        /// 菜品ID
        /// </summary>
        [MaxLength(20)]
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }

        private string _productname;
        /// <summary>
        /// 菜品名称
        /// </summary>
        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }

        /// <summary>
        /// Kept as an int rather than a bool, so any integer is accepted; combid, combproductid and
        /// combgroupid describe the set meal and its chosen items, and nothing here clears them
        /// when this flag is off.
        /// </summary>
        private int _combflag;
        /// <summary>
        /// 是否是套菜菜品
        /// </summary>
        public int combflag
        {
            get { return _combflag; }
            set { _combflag = value; }
        }

        private string _combid;
        /// <summary>
        /// 套菜ID
        /// </summary>
        public string combid
        {
            get { return _combid; }
            set { _combid = value; }
        }

        private string _combproductid;
        /// <summary>
        /// 选中的规格ID
        /// </summary>
        [MaxLength(20)]
        public string combproductid
        {
            get { return _combproductid; }
            set { _combproductid = value; }
        }

        private string _combgroupid;
        /// <summary>
        /// 选中的套菜通用组ID
        /// </summary>
        [MaxLength(20)]
        public string combgroupid
        {
            get { return _combgroupid; }
            set { _combgroupid = value; }
        }

        /// <summary>
        /// The flags from here down to overtimeflag are independent ints, so several can be set at
        /// once, for example a line that is both urged and packed.
        /// </summary>
        private int _urgeflag;
        /// <summary>
        /// 是否催菜
        /// </summary>
        public int urgeflag
        {
            get { return _urgeflag; }
            set { _urgeflag = value; }
        }

        private int _addflag;
        /// <summary>
        /// 是否加菜
        /// </summary>
        public int addflag
        {
            get { return _addflag; }
            set { _addflag = value; }
        }

        private int _hangflag;
        /// <summary>
        /// 是否待起
        /// </summary>
        public int hangflag
        {
            get { return _hangflag; }
            set { _hangflag = value; }
        }

        private int _packflag;
        /// <summary>
        /// 是否包装
        /// </summary>
        public int packflag
        {
            get { return _packflag; }
            set { _packflag = value; }
        }

        private int _callflag;
        /// <summary>
        /// 是否呼叫
        /// </summary>
        public int callflag
        {
            get { return _callflag; }
            set { _callflag = value; }
        }

        /// <summary>
        /// Separate from overtime below: the class does not derive this flag from that value, so
        /// neither changes when the other is set.
        /// </summary>
        private int _overtimeflag;
        /// <summary>
        /// 是否超时
        /// </summary>
        public int overtimeflag
        {
            get { return _overtimeflag; }
            set { _overtimeflag = value; }
        }

        /// <summary>
        /// Codes 1 to 7 are listed, but the setter accepts any int, including 0, which is what a
        /// new instance holds and lies outside the listed range.
        /// </summary>
        private int _productionstate;
        /// <summary>
        /// 后厨状态
        /// 1=未打印 2=已打印待操作 3=/已操作制作中 4=已操作制作完成/已完成 5=已上菜 6=沽清，不能做 7=海鲜池处理中
        /// </summary>
        public int productionstate
        {
            get { return _productionstate; }
            set { _productionstate = value; }
        }

        /// <summary>
        /// Uses its own 0 to 8 scale, where 0 is also the default of a new instance; odd codes mark
        /// a stage taken up and the next even code the same stage finished, for example 3 then 4
        /// for the side-dish cooking step.
        /// </summary>
        private int _lastproductionstate;
        /// <summary>
        /// 0=正常/未完成
        /// 1=厨师确认制作中
        /// 2=已完成制作
        /// 3=已被配菜烹调
        /// 4=已完成配菜烹调
        /// 5=已被润色强烈
        /// 6=已完成润色强烈
        /// 7=已被装饰包装
        /// 8=已完成装饰包装
        /// </summary>
        public int lastproductionstate
        {
            get { return _lastproductionstate; }
            set { _lastproductionstate = value; }
        }

        private int _overtime;
        /// <summary>
        /// 超时时间
        /// </summary>
        public int overtime
        {
            get { return _overtime; }
            set { _overtime = value; }
        }

        /// <summary>
        /// A decimal, so fractional quantities such as 0.5 of a dish can be recorded.
        /// </summary>
        private decimal _qty;
        /// <summary>
        /// 菜品数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        /// <summary>
        /// Free cooking text with no length limit, held apart from typeid, which carries the method
        /// ID.
        /// </summary>
        private string _cooktext;
        /// <summary>
        /// 做法描述
        /// </summary>
        public string cooktext
        {
            get { return _cooktext; }
            set { _cooktext = value; }
        }

        private string _typeid;
        /// <summary>
        /// 做法ID
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }

        /// <summary>
        /// Stored next to typeid as its own string, so it keeps whatever name was written and is
        /// not looked up from typeid.
        /// </summary>
        private string _typename;
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(200)]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Plain ordering number; nothing in this class reads it or stops two lines from sharing
        /// the same value.
        /// </summary>
        private int _sort;
        public int sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
    }
}
