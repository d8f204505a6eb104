/*
 * Holds one sale bill's header data: identifiers, table, member, staff and machine fields, money
 * amounts, and status codes. It also carries the bill's item lines (details) and payment lines
 * (pays) as two observable collections. Every property reads and writes its own backing field with
 * no checks, conversion or events. The class never derives one amount from another, so the code
 * that fills the object must keep them consistent. The one computed member, displaybilltype, turns
 * the numeric billtype code into a one-character label for display.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Models.DtoModels {
    /// <summary>
    /// The attribute lets serializers that honor it write out every instance field, including both
    /// collections, so any field added later needs a type that can be serialized too.
    /// </summary>
    [Serializable]
    public class t_sale_masterDto : BaseModel {
        #region 属性

        /// <summary>
        /// Sits alongside the sid, saleid, billno and localbillno identifiers but has no summary;
        /// nothing in this class sets or checks it.
        /// </summary>
        int _spid;
        public int spid {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// 交易序列号
        /// </summary>
        int _sid;
        /// <summary>
        /// An integer sequence number, separate from the string document number saleid and from the
        /// display number billno; the class does not tie the three together.
        /// </summary>
        public int sid {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// 交易单据号
        /// </summary>
        string _saleid;
        public string saleid {
            get { return _saleid; }
            set { _saleid = value; }
        }

        /// <summary>
        /// 用于界面显示的单号
        /// </summary>
        string _billno;
        public string billno {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// 交易日期
        /// </summary>
        DateTime _billdate;
        /// <summary>
        /// A DateTime is a value type, so an unset billdate reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime billdate {
            get { return _billdate; }
            set { _billdate = value; }
        }

        /// <summary>
        /// 餐台ID
        /// </summary>
        string _tableid;
        public string tableid {
            get { return _tableid; }
            set { _tableid = value; }
        }

        /// <summary>
        /// 餐台号
        /// </summary>
        string _tableno;
        public string tableno {
            get { return _tableno; }
            set { _tableno = value; }
        }

        /// <summary>
        /// 餐台名称
        /// </summary>
        string _tablename;
        public string tablename {
            get { return _tablename; }
            set { _tablename = value; }
        }

        /// <summary>
        /// 会员ID
        /// </summary>
        string _vipid;
        public string vipid {
            get { return _vipid; }
            set { _vipid = value; }
        }
        /// <summary>
        /// 会员卡号
        /// </summary>
        string _vipno;
        public string vipno {
            get { return _vipno; }
            set { _vipno = value; }
        }
        /// <summary>
        /// 会员姓名
        /// </summary>
        string _vipname;
        public string vipname {
            get { return _vipname; }
            set { _vipname = value; }
        }
        /// <summary>
        /// 会员手机号
        /// </summary>
        string _vipmobile;
        public string vipmobile {
            get { return _vipmobile; }
            set { _vipmobile = value; }
        }

        /// <summary>
        /// 用餐人数
        /// </summary>
        int _personnum;
        /// <summary>
        /// Stored as an int, while the similar seat count qty below is a decimal; the class does
        /// not keep the two in step.
        /// </summary>
        public int personnum {
            get { return _personnum; }
            set { _personnum = value; }
        }

        /// <summary>
        /// 销售总金额
        /// </summary>
        decimal _retailamt;
        /// <summary>
        /// This starts the group of amounts (retailamt, amt, dscamt, addamt, payment, changeamt,
        /// and later roundamt, serviceamt and lowamt), which the class stores independently;
        /// whatever sets them must keep them in agreement.
        /// </summary>
        public decimal retailamt {
            get { return _retailamt; }
            set { _retailamt = value; }
        }
        /// <summary>
        /// 应收金额
        /// </summary>
        decimal _amt;
        public decimal amt {
            get { return _amt; }
            set { _amt = value; }
        }

        /// <summary>
        /// 折扣金额
        /// </summary>
        decimal _dscamt;
        public decimal dscamt {
            get { return _dscamt; }
            set { _dscamt = value; }
        }


        /// <summary>
        /// 附加费金额
        /// </summary>
        decimal _addamt;
        public decimal addamt {
            get { return _addamt; }
            set { _addamt = value; }
        }


        /// <summary>
        /// 实缴金额
        /// </summary>
        decimal _payment;
        public decimal payment {
            get { return _payment; }
            set { _payment = value; }
        }

        /// <summary>
        /// 找零金额
        /// </summary>
        decimal _changeamt;
        /// <summary>
        /// Plain storage: the class does not compute change from payment and amt.
        /// </summary>
        public decimal changeamt {
            get { return _changeamt; }
            set { _changeamt = value; }
        }

        /// <summary>
        /// 交易类型1：正常销售单2：挂单3：堂食4：外卖5：赠送6:招待7：外带8：退菜
        /// </summary>
        int _billtype = 1;
        /// <summary>
        /// Defaults to 1, so a new instance shows "销" through displaybilltype until a caller sets a
        /// different code.
        /// </summary>
        public int billtype {
            get { return _billtype; }
            set { _billtype = value; }
        }

        /// <summary>
        /// 对接单据ID
        /// </summary>
        string _mallbillid;
        public string mallbillid {
            get { return _mallbillid; }
            set { _mallbillid = value; }
        }

        /// <summary>
        /// 生成数据状态 0,:销售中 1: 销售完成 2：暂存 3：取消
        /// </summary>
        int _makedataflag;
        /// <summary>
        /// Has no initializer, so a new bill starts at 0, the first state in the summary's list.
        /// </summary>
        public int makedataflag {
            get { return _makedataflag; }
            set { _makedataflag = value; }
        }

        /// <summary>
        /// 上传服务器状态 0：未上传，1：已上传
        /// </summary>
        int _upflag;
        /// <summary>
        /// Also starts at 0 on a new instance, the first state in its summary.
        /// </summary>
        public int upflag {
            get { return _upflag; }
            set { _upflag = value; }
        }


        /// <summary>
        /// 操作员ID
        /// </summary>
        string _cashid;
        public string cashid {
            get { return _cashid; }
            set { _cashid = value; }
        }

        /// <summary>
        /// 服务员ID
        /// </summary>
        string _serverid;
        public string serverid {
            get { return _serverid; }
            set { _serverid = value; }
        }

        /// <summary>
        /// 机器号
        /// </summary>
        string _machno;
        public string machno {
            get { return _machno; }
            set { _machno = value; }
        }

        /// <summary>
        /// 外卖类型0:堂食 1：外带 2：外卖
        /// </summary>
        int _takeouttype;
        /// <summary>
        /// Its codes overlap with billtype values 3, 4 and 7, but nothing in the class syncs the
        /// two fields, so callers must set both.
        /// </summary>
        public int takeouttype {
            get { return _takeouttype; }
            set { _takeouttype = value; }
        }

        /// <summary>
        /// 离线模式，本地后台生成单号
        /// </summary>
        string _localbillno;
        public string localbillno {
            get { return _localbillno; }
            set { _localbillno = value; }
        }
        /// <summary>
        /// （退）堂食退单单号
        /// </summary>
        string _returnbillno;
        public string returnbillno {
            get { return _returnbillno; }
            set { _returnbillno = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        string _remark;
        public string remark {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 运单号
        /// </summary>
        string _ordernumber;
        public string ordernumber {
            get { return _ordernumber; }
            set { _ordernumber = value; }
        }

        /// <summary>
        /// 抹零金额
        /// </summary>
        decimal _roundamt;
        public decimal roundamt {
            get { return _roundamt; }
            set { _roundamt = value; }
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        string _cashname;
        public string cashname {
            get { return _cashname; }
            set { _cashname = value; }
        }

        #endregion
        /// <summary>
        /// Recomputed on every read from billtype, with no backing field. For example, billtype 5
        /// gives "赠" and billtype 8 gives "退".
        /// </summary>
        public string displaybilltype {
            get {
                if (billtype == 1) return "销";
                else if (billtype == 2) return "挂";
                else if (billtype == 3) return "堂";
                else if (billtype == 4) return "外";
                else if (billtype == 5) return "赠";
                else if (billtype == 6) return "招";
                else if (billtype == 7) return "带";
                else if (billtype == 8) return "退";
                // Any code outside 1 to 8, such as 0 or 9, falls through to an empty string, so
                // the label is never null.
                return
 "";
            }
        }

        /// <summary>
        /// Has no initializer, so details stays null on a new instance until a caller assigns a
        /// collection; adding items before that throws a NullReferenceException.
        /// </summary>
        ObservableCollection<t_sale_detailDto> _details;
     
        /// <summary>
        /// The setter replaces the whole collection reference, so anything still holding the old
        /// collection will not see the new one.
        /// </summary>
        public ObservableCollection<t_sale_detailDto> details {
            get { return _details; }
            set { _details = value; }
        }

        /// <summary>
        /// Like _details, this is null until assigned and must be set before payment lines are
        /// added.
        /// </summary>
        ObservableCollection<t_sale_paywayDto> _pays;
      
        public ObservableCollection<t_sale_paywayDto> pays {
            get { return _pays; }
            set { _pays = value; }
        }


        /// <summary>
        /// 最低消费
        /// </summary>
        decimal _lowamt;
        /// <summary>
        /// Stored only; no code here checks amt or any other amount against this minimum.
        /// </summary>
        public decimal lowamt {
            get { return _lowamt; }
            set { _lowamt = value; }
        }


        /// <summary>
        /// Has no summary and no link to the pays collection; it is a plain string set by callers.
        /// </summary>
        string _payname;
        public string payname {
            get { return _payname; }
            set { _payname = value; }
        }

        /// <summary>
        /// 操作类型1：结账作用 2：挂单作用
        /// </summary>
        int _opertype = 1;
        /// <summary>
        /// Defaults to 1, matching the settlement meaning in its summary, and is separate from
        /// billtype.
        /// </summary>
        public int opertype {
            get { return _opertype; }
            set { _opertype = value; }
        }
        /// <summary>
        /// 外卖应收金额
        /// </summary>
        decimal _takeoutpayamt;
        /// <summary>
        /// A separate delivery figure; the class does not combine it with amt or deliverfee.
        /// </summary>
        public decimal takeoutpayamt {
            get { return _takeoutpayamt; }
            set { _takeoutpayamt = value; }
        }
        /// <summary>
        /// 外卖运费
        /// </summary>
        decimal _deliverfee;
        public decimal deliverfee {
            get { return _deliverfee; }
            set { _deliverfee = value; }
        }

        /// <summary>
        /// 操作备注
        /// </summary>
        string _operremark;
        public string operremark {
            get { return _operremark; }
            set { _operremark = value; }
        }

        /// <summary>
        /// 操作金额
        /// </summary>
        decimal _operamt;
        /// <summary>
        /// Paired with operremark as free values that callers supply; the class does not use either
        /// one.
        /// </summary>
        public decimal operamt {
            get { return _operamt; }
            set { _operamt = value; }
        }

        /// <summary>
        /// 服务费
        /// </summary>
        decimal _serviceamt;
        public decimal serviceamt {
            get { return _serviceamt; }
            set { _serviceamt = value; }
        }

        /// <summary>
        /// 餐位人数
        /// </summary>
        decimal _qty;
        /// <summary>
        /// Declared as decimal even though the summary describes a head count, so fractional values
        /// are not rejected here.
        /// </summary>
        public decimal qty {
            get { return _qty; }
            set { _qty = value; }
        }

        /// <summary>
        /// 服务员名称
        /// </summary>
        string _servername;
        public string servername {
            get { return _servername; }
            set { _servername = value; }
        }
        /// <summary>
        /// 账单标识 0：餐台号由系统生成 1：餐台号由录入生成
        /// </summary>
        int _billflag = 0;
        /// <summary>
        /// Starts at 0; like tablenobyinput below it, it is a plain flag that nothing in this class
        /// reads.
        /// </summary>
        public int billflag {
            get { return _billflag; }
            set { _billflag = value; }
        }
        /// <summary>
        /// 改变餐台号是否由录入生成 0：系统生成，1：录入生成
        /// </summary>
        int _tablenobyinput = 0;
        /// <summary>
        /// Defaults to 0, the system-generated option in its summary.
        /// </summary>
        public int tablenobyinput {
            get { return _tablenobyinput; }
            set { _tablenobyinput = value; }
        }
        /// <summary>
        /// 取货编码
        /// </summary>
        string _takecode;
        /// <summary>
        /// Has no initializer, so takecode is null until set, not an empty string.
        /// </summary>
        public string takecode {
            get { return _takecode; }
            set { _takecode = value; }
        }
    }
}
