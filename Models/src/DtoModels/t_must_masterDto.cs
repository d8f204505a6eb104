/*
 * Describes one mandatory add-on rule: the period it applies between, the chain and store ids,
 * stop, scan, app and table-restriction flags, the rule and type codes, who last updated it, its
 * bill numbers, and the detail rows it owns. Scalar settings are plain pass-through properties
 * with no notification. The product details are held twice, once as a List and once as an
 * ObservableCollection for binding, and the class copies nothing between them. Only
 * BindingmustproductList and mustviewDisplaydesc notify bound screens, through the inherited
 * RaisePropertyChanged, when their property setters run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Models.DtoModels
{
    /// <summary>
    /// Not marked [Serializable], unlike the station and bill-type records, although it derives
    /// from the same BaseModel.
    /// </summary>
    public class t_must_masterDto : BaseModel
    {
        /// <summary>
        /// 开始时间 DateTime 8 字段默认值: (getdate()) 
        /// </summary>
        private DateTime _tartdate;

        /// <summary>
        /// 开始时间 DateTime 8 字段默认值: (getdate()) 
        /// </summary>
        public DateTime tartdate
        {
            // tartdate and enddate both start at DateTime.MinValue in a new instance, since the
            // column default is not applied here. Nothing checks that tartdate comes before
            // enddate, so a reversed pair is stored as given.
            get { return _tartdate; }
            set { _tartdate = value; }
        }

        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        private int _spid;

        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        private int _sid;

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// 停用标志 Int 4 字段默认值: ((0)) 
        /// </summary>
        private int _stopflag;

        /// <summary>
        /// 停用标志 Int 4 字段默认值: ((0)) 
        /// </summary>
        public int stopflag
        {
            // stopflag starts at 0 here, which matches its column default; any other int is
            // accepted unchanged.
            get { return _stopflag; }
            set { _stopflag = value; }
        }

        /// <summary>
        /// 演示标志 Int 4
        /// </summary>
        private int _posflag1;

        /// <summary>
        /// 演示标志 Int 4
        /// </summary>
        public int posflag1
        {
            get { return _posflag1; }
            set { _posflag1 = value; }
        }

        /// <summary>
        /// 单据编号 NVarChar 180
        /// </summary>
        private string _billid;

        /// <summary>
        /// 单据编号 NVarChar 180
        /// </summary>
        public string billid
        {
            get { return _billid; }
            set { _billid = value; }
        }

        /// <summary>
        /// 餐台范围 NVarChar 66000
        /// </summary>
        private string _tableareas;

        /// <summary>
        /// 餐台范围 NVarChar 66000
        /// </summary>
        public string tableareas
        {
            // tableareas keeps the table range as one string, while musttableareaList further down
            // holds table rows as objects; this class fills neither from the other.
            get { return _tableareas; }
            set { _tableareas = value; }
        }

        /// <summary>
        /// 桌台扫码 Int 4
        /// </summary>
        private int _scanflag;

        /// <summary>
        /// 桌台扫码 Int 4
        /// </summary>
        public int scanflag
        {
            get { return _scanflag; }
            set { _scanflag = value; }
        }

        /// <summary>
        /// 外卖含早限制 Char 1 字段默认值: ((0)) 
        /// </summary>
        private string _takeoutflag;

        /// <summary>
        /// 外卖含早限制 Char 1 字段默认值: ((0)) 
        /// </summary>
        public string takeoutflag
        {
            // takeoutflag is a string although its column is a single character with a default. A
            // new instance therefore holds null rather than that default, and a longer string is
            // accepted without truncation.
            get { return _takeoutflag; }
            set { _takeoutflag = value; }
        }

        /// <summary>
        /// POS就餐标志 Int 4
        /// </summary>
        private int _posflag;

        /// <summary>
        /// POS就餐标志 Int 4
        /// </summary>
        public int posflag
        {
            get { return _posflag; }
            set { _posflag = value; }
        }

        /// <summary>
        /// 使用规则 Int 4 字段默认值: ((0)) 
        /// </summary>
        private int _mustrule;

        /// <summary>
        /// 使用规则 Int 4 字段默认值: ((0)) 
        /// </summary>
        public int mustrule
        {
            get { return _mustrule; }
            set { _mustrule = value; }
        }

        /// <summary>
        /// 酒水类型 Int 4
        /// </summary>
        private int _musttype;

        /// <summary>
        /// 酒水类型 Int 4
        /// </summary>
        public int musttype
        {
            get { return _musttype; }
            set { _musttype = value; }
        }

        /// <summary>
        /// 更新人ID NVarChar 200
        /// </summary>
        private string _updateid;

        /// <summary>
        /// 更新人ID NVarChar 200
        /// </summary>
        public string updateid
        {
            get { return _updateid; }
            set { _updateid = value; }
        }

        /// <summary>
        /// 结束时间 DateTime 8 字段默认值: (getdate()) 
        /// </summary>
        private DateTime _enddate;

        /// <summary>
        /// 结束时间 DateTime 8 字段默认值: (getdate()) 
        /// </summary>
        public DateTime enddate
        {
            get { return _enddate; }
            set { _enddate = value; }
        }

        /// <summary>
        /// 名称 NVarChar 180 字段默认值: ('')
        /// </summary>
        private string _name;

        /// <summary>
        /// 名称 NVarChar 180 字段默认值: ('')
        /// </summary>
        public string name
        {
            // name starts null in a new instance rather than at its column default.
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// APP桌台限制 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        private int _appflag;

        /// <summary>
        /// APP桌台限制 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        public int appflag
        {
            // This is held as an int although the column is SmallInt, so values outside −32768 to
            // 32767 are accepted here. The same holds for dateflag, scanflag2, scanflag1 and
            // outcheckflag.
            get { return _appflag; }
            set { _appflag = value; }
        }

        /// <summary>
        /// 时间段限制 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        private int _dateflag;

        /// <summary>
        /// 时间段限制 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        public int dateflag
        {
            get { return _dateflag; }
            set { _dateflag = value; }
        }

        /// <summary>
        /// 名称集合 NVarChar 1000
        /// </summary>
        private string _productnames;

        /// <summary>
        /// 名称集合 NVarChar 1000
        /// </summary>
        public string productnames
        {
            // productnames is a separate string and is not derived from the product lists below,
            // so it can differ from them until a caller sets it.
            get { return _productnames; }
            set { _productnames = value; }
        }

        /// <summary>
        /// 扫码下单限制 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        private int _scanflag2;

        /// <summary>
        /// 扫码下单限制 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        public int scanflag2
        {
            get { return _scanflag2; }
            set { _scanflag2 = value; }
        }

        /// <summary>
        /// 扫码模式标识 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        private int _scanflag1;

        /// <summary>
        /// 扫码模式标识 SmallInt 2 字段默认值: ((0)) 
        /// </summary>
        public int scanflag1
        {
            get { return _scanflag1; }
            set { _scanflag1 = value; }
        }

        /// <summary>
        /// 退菜需工作单 SmallInt 2
        /// </summary>
        private int _outcheckflag;

        /// <summary>
        /// 退菜需工作单 SmallInt 2
        /// </summary>
        public int outcheckflag
        {
            get { return _outcheckflag; }
            set { _outcheckflag = value; }
        }

        /// <summary>
        /// 更新人名称 NVarChar 200
        /// </summary>
        private string _updatename;

        /// <summary>
        /// 更新人名称 NVarChar 200
        /// </summary>
        public string updatename
        {
            get { return _updatename; }
            set { _updatename = value; }
        }

        /// <summary>
        /// 单号 NVarChar 200
        /// </summary>
        private string _billno;

        /// <summary>
        /// 单号 NVarChar 200
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// 自点餐APP标志 Int 4
        /// </summary>
        private int _appflag1;

        /// <summary>
        /// 自点餐APP标志 Int 4
        /// </summary>
        public int appflag1
        {
            get { return _appflag1; }
            set { _appflag1 = value; }
        }

        /// <summary>
        /// 白名单黑名单类型 Int 4
        /// </summary>
        private int _checkflag;

        /// <summary>
        /// 白名单黑名单类型 Int 4
        /// </summary>
        public int checkflag
        {
            // checkflag and status are plain ints; their codes are not defined here, and any value
            // is accepted.
            get { return _checkflag; }
            set { _checkflag = value; }
        }

        /// <summary>
        /// 状态(STU) Int 4
        /// </summary>
        private int _status;

        /// <summary>
        /// 状态(STU) Int 4
        /// </summary>
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// 酒水明细数据集
        /// </summary>
        private List<t_must_productDto> _mustproductList;
        /// <summary>
        /// 酒水明细数据集
        /// </summary>
        public List<t_must_productDto> mustproductList
        {
            get
            {
                // Returns null until a list is assigned; the getter creates nothing, so callers
                // must check before enumerating.
                return _mustproductList;
            }
            set
            {
                // Replacing this list raises no notification and leaves BindingmustproductList
                // untouched, so a screen bound to the latter keeps its old rows unless that
                // collection is updated too.
                _mustproductList = value;
            }
        }

        /// <summary>
        /// 酒水明细数据集(聚焦)
        /// </summary>
        private ObservableCollection<t_must_productDto> m_BindingmustproductList;
        /// <summary>
        /// 酒水明细数据集(聚焦)
        /// </summary>
        public ObservableCollection<t_must_productDto> BindingmustproductList
        {
            get
            {
                // Also null until assigned. Adding or removing items raises ObservableCollection's
                // own CollectionChanged event, so this property's notification fires only when the
                // whole collection is replaced.
                return m_BindingmustproductList;
            }
            set
            {
                m_BindingmustproductList = value;
                // This fires on every assignment, even when the same collection is assigned again,
                // because the setter does not compare old and new values. nameof keeps the
                // reported name in step if the property is renamed.
                RaisePropertyChanged(nameof(BindingmustproductList));
            }
        }

        /// <summary>
        /// 选餐台明细数据集
        /// </summary>
        private List<t_must_tableareaDto> _musttableareaList;
        /// <summary>
        /// 选餐台明细数据集
        /// </summary>
        public List<t_must_tableareaDto> musttableareaList
        {
            get
            {
                // Null until assigned, and replacing it raises no notification, so a screen bound
                // here does not see a new list.
                return _musttableareaList;
            }
            set
            {
                _musttableareaList = value;
            }
        }

        /// <summary>
        /// 展示酒类明细
        /// </summary>
        public string m_mustviewDisplaydesc;

        /// <summary>
        /// 展示酒类明细
        /// </summary>
        public string mustviewDisplaydesc
        {
            // The backing field is public, so assigning m_mustviewDisplaydesc directly changes the
            // value without any notification; only the property setter reports the change.
            get { return m_mustviewDisplaydesc; }
            set
            {
                m_mustviewDisplaydesc = value;
                // Like BindingmustproductList, this fires on every set with no equality check, so
                // assigning the same text still notifies bound screens.
                RaisePropertyChanged(nameof(mustviewDisplaydesc));
            }
        }

        /// <summary>
        /// Quantity the rule asks for, compared with the ordered quantity of its products.
        /// </summary>
        public int num { get; set; }
    }
}
