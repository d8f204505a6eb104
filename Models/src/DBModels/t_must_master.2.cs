using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_must_master : BaseModel
    {
        private DateTime _startDate;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime tartdate { get => _startDate; set => _startDate = value; }

        private int _spid;
        /// <summary>
        /// 法人
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }

        private int _sid;
        /// <summary>
        /// 门店号
        /// </summary>
        public int sid { get => _sid; set => _sid = value; }

        private int _stopFlag;
        /// <summary>
        /// 暂停标志,1:暂停，0：没有
        /// </summary>
        public int stopflag { get => _stopFlag; set => _stopFlag = value; }

        private int _posFlag1;
        /// <summary>
        /// POS用标志
        /// </summary>
        public int posflag1 { get => _posFlag1; set => _posFlag1 = value; }

        private string _billId;
        /// <summary>
        /// 单据ID
        /// </summary>
        public string billid { get => _billId; set => _billId = value; }

        private string _tableAreas;
        /// <summary>
        /// 范围餐厅区域
        /// </summary>
        [MaxLength(200)]
        public string tableareas { get => _tableAreas; set => _tableAreas = value; }

        private int _scanFlag;
        /// <summary>
        /// 扫描标志 0 无 1-扫描 2 不让扫
        /// </summary>
        public int scanflag { get => _scanFlag; set => _scanFlag = value; }

        private string _takeoutFlag;
        /// <summary>
        /// 1-内用 2-外卖，NULL和空为都生效
        /// </summary>
        public string takeoutflag { get => _takeoutFlag; set => _takeoutFlag = value; }

        private int _posFlag;
        /// <summary>
        /// POS机标志-不用
        /// </summary>
        public int posflag { get => _posFlag; set => _posFlag = value; }

        private int _mustRule;
        /// <summary>
        /// 规则，1-有商品码规则，2-有分类，3-有折扣商品码规则
        /// </summary>
        public int mustrule { get => _mustRule; set => _mustRule = value; }

        private int _mustType;
        /// <summary>
        /// 类型 1-优惠券类型 2-礼品券
        /// </summary>
        public int musttype { get => _mustType; set => _mustType = value; }

        private string _updateId;
        /// <summary>
        /// 更新人
        /// </summary>
        public string updateid { get => _updateId; set => _updateId = value; }

        private DateTime _endDate;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime enddate { get => _endDate; set => _endDate = value; }

        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get => _name; set => _name = value; }

        private int _appFlag;
        /// <summary>
        /// APP用标志
        /// </summary>
        public int appflag { get => _appFlag; set => _appFlag = value; }

        private int _dateFlag;
        /// <summary>
        /// 生资效期标志 1-有生资日期 2-过了生资日期
        /// </summary>
        public int dateflag { get => _dateFlag; set => _dateFlag = value; }

        private string _productNames;
        /// <summary>
        /// 商品名称集合
        /// </summary>
        [MaxLength(200)]
        public string productnames { get => _productNames; set => _productNames = value; }

        private int _scanFlag2;
        /// <summary>
        /// 2-输入刷卡方式 1-输入刷卡方式
        /// </summary>
        public int scanflag2 { get => _scanFlag2; set => _scanFlag2 = value; }

        private int _scanFlag1;
        /// <summary>
        /// 1-优惠小票 2-退货小票
        /// </summary>
        public int scanflag1 { get => _scanFlag1; set => _scanFlag1 = value; }

        private int _outCheckFlag;
        /// <summary>
        /// 1-1-退货小票不检查 
        /// </summary>
        public int outcheckflag { get => _outCheckFlag; set => _outCheckFlag = value; }

        private string _updateName;
        /// <summary>
        /// 更新人姓名
        /// </summary>
        public string updatename { get => _updateName; set => _updateName = value; }

        private string _billNo;
        /// <summary>
        /// 单据编号
        /// </summary>
        public string billno { get => _billNo; set => _billNo = value; }
        private int _appFlag1;
        /// <summary>
        /// 1-1只限APP 搜到的优惠卷 
        /// </summary>
        public int appflag1 { get => _appFlag1; set => _appFlag1 = value; }

        private int _checkFlag;
        /// <summary>
        /// 审核标志，1-已审核，0或者空-未审核
        /// </summary>
        public int checkflag { get => _checkFlag; set => _checkFlag = value; }

        private int _status;
        /// <summary>
        /// 状态，正常为1，删除为0
        /// </summary>
        public int status { get => _status; set => _status = value; }
    }
}
