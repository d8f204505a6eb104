/*
 * Holds one membership card tier as a flat record: identifiers and names, discount percentages for
 * ordinary, birthday and VIP-day sales, point earning and redemption settings, per-sale spending
 * limits, top-up upgrade rules, a replacement fee and flags for stop, validity and default status.
 * Each property passes straight through to its private field. Setters store the value as given,
 * with no range check, rounding or change notification, and getters return it unchanged. Numbers
 * start at zero and strings at null, except usegivemoneyflag, which starts at 1. No member reads
 * one field to work out another, so any rule linking them belongs to the code that fills or reads
 * the object.
 */
namespace Models.DtoModels
{
  using System;

  /// <summary>
  /// The attribute lets formatters that honour it copy every field, private ones included, so any
  /// field added to this class travels with the object when it is serialized that way.
  /// </summary>
  [Serializable]
  public class t_vip_typeDto : BaseModel
  {
    /// <summary>
    /// These backing fields are the object's whole state. Each property reads and writes exactly
    /// one of them, so a property and its field must stay paired when either is renamed.
    /// </summary>
    private int m_spid;
    private int m_sid;
    /// <summary>
    /// typeid and code are strings, unlike the int spid and sid, so leading zeros or letters in
    /// them are kept exactly as given.
    /// </summary>
    private string m_typeid;
    private string m_code;
    private string m_name;
    private int m_prefetype;
    /// <summary>
    /// The discount percentages are int, so they hold whole percentages only, while the point
    /// multipliers beside them are decimal and can carry fractions.
    /// </summary>
    private int m_discount;
    private int m_birthdiscount;
    private decimal m_birthpointratio;
    private int m_vipdaydiscount;
    private decimal m_vipdaypointratio;
    private int m_pointflag;
    private int m_pointtype;
    private int m_pointbase;
    /// <summary>
    /// Amounts, ratios and point figures use decimal, which keeps money values such as 0.1 exact
    /// where float or double would round them.
    /// </summary>
    private decimal m_point;
    private decimal m_salemoney;
    private decimal m_beginpoint;
    private decimal m_endpoint;
    /// <summary>
    /// isvipmoney and the other on/off settings are plain ints with no enum behind them, so any int
    /// is stored as given, not only the codes listed in each property's note.
    /// </summary>
    private int m_isvipmoney;
    /// <summary>
    /// background_img and privilege_remark start as null, so code that prints or measures them on a
    /// new instance must allow for a missing value.
    /// </summary>
    private string m_background_img;
    private string m_privilege_remark;
    private int m_validdays;
    private decimal m_nowmoney;
    private int m_usepointflag;
    private decimal m_usepoints;
    private decimal m_usepointtomoney;
    private decimal m_salelimittype;
    private decimal m_salelimitamt;
    private decimal m_salelimitset;
    private int m_isort;
    private decimal m_capitalrate;
    private decimal m_giverate;
    private int m_stopflag;
    private int m_rechargeflag;
    private int m_rechargetype;
    private decimal m_rechargepoint;
    private decimal m_rechargeamt;
    private decimal m_lowaddmoney;
    private int m_validflag;
    private int m_vipdiscountflag;
    private int m_salerateflag;
    private int m_defaultflag;

    /// <summary>
    /// 00014(最小单位:个) 平台编号
    /// </summary>
    public int spid
    {
      set
      {
        this.m_spid = value;
      }
      get { return this.m_spid; }
    }

    /// <summary>
    /// 00011(最小单位:个) 商户编号
    /// </summary>
    public int sid
    {
      set
      {
        this.m_sid = value;
      }
      get { return this.m_sid; }
    }

    /// <summary>
    /// 20001(最小单位:个) 类型ID
    /// </summary>
    public String typeid
    {
      set
      {
        this.m_typeid = value;
      }
      get { return this.m_typeid; }
    }

    /// <summary>
    /// 20002(最小单位:个) 代码
    /// </summary>
    public String code
    {
      set
      {
        this.m_code = value;
      }
      get { return this.m_code; }
    }

    /// <summary>
    /// 20003(最小单位:个) 名称
    /// </summary>
    public String name
    {
      set
      {
        this.m_name = value;
      }
      get { return this.m_name; }
    }

    /// <summary>
    /// 20004(最小单位:个) 默认预付类型为现金(0:等级现金;1:充值现金;2:储值金额(不在提示预付储蓄框);3:开卡金额)
    /// </summary>
    public int prefetype
    {
      set
      {
        this.m_prefetype = value;
      }
      get { return this.m_prefetype; }
    }

    /// <summary>
    /// 20005(最小单位:个) 折扣(%)(输入整百的整呢，比如50代表50%，50.01%是不行滴。。)
    /// </summary>
    public int discount
    {
      set
      {
        this.m_discount = value;
      }
      get { return this.m_discount; }
    }

    /// <summary>
    /// 20006(最小单位:个) 生日折扣(%)帮顶卡打折
    /// </summary>
    public int birthdiscount
    {
      set
      {
        this.m_birthdiscount = value;
      }
      get { return this.m_birthdiscount; }
    }

    /// <summary>
    /// 20007(最小单位:个) 生日倍数
    /// </summary>
    public decimal birthpointratio
    {
      set
      {
        this.m_birthpointratio = value;
      }
      get { return this.m_birthpointratio; }
    }

    /// <summary>
    /// 20008(最小单位:个) VIP日折扣(%)
    /// </summary>
    public int vipdaydiscount
    {
      set
      {
        this.m_vipdaydiscount = value;
      }
      get { return this.m_vipdaydiscount; }
    }

    /// <summary>
    /// 20009(最小单位:个) VIP日倍数
    /// </summary>
    public decimal vipdaypointratio
    {
      set
      {
        this.m_vipdaypointratio = value;
      }
      get { return this.m_vipdaypointratio; }
    }

    /// <summary>
    /// 20010(最小单位:个) 0手动消费积分 1自动消费积分
    /// </summary>
    public int pointflag
    {
      set
      {
        this.m_pointflag = value;
      }
      get { return this.m_pointflag; }
    }

    /// <summary>
    /// 20011(最小单位:个) 1按次数计积分 2按单品数累计积分
    /// </summary>
    public int pointtype
    {
      set
      {
        this.m_pointtype = value;
      }
      get { return this.m_pointtype; }
    }

    /// <summary>
    /// 20012(最小单位:个) 赠送积分是否参与积分倍数运算 1参与运算 0转入时才有运算
    /// </summary>
    public int pointbase
    {
      set
      {
        this.m_pointbase = value;
      }
      get { return this.m_pointbase; }
    }

    /// <summary>
    /// 20013(最小单位:个) 每消费多少金额赠送一个积分(类型:积分断层)赠储值金额和赠送收银积分
    /// </summary>
    public decimal point
    {
      set
      {
        this.m_point = value;
      }
      get { return this.m_point; }
    }

    /// <summary>
    /// 20014(最小单位:个) 开卡显示金额(实收开卡金额)
    /// </summary>
    public decimal salemoney
    {
      set
      {
        this.m_salemoney = value;
      }
      get { return this.m_salemoney; }
    }

    /// <summary>
    /// 20015(最小单位:个) 进行消费，起始积分比例
    /// </summary>
    public decimal beginpoint
    {
      set
      {
        this.m_beginpoint = value;
      }
      get { return this.m_beginpoint; }
    }

    /// <summary>
    /// 20016(最小单位:个) 进行消费，终止积分比例
    /// </summary>
    public decimal endpoint
    {
      set
      {
        this.m_endpoint = value;
      }
      get { return this.m_endpoint; }
    }

    /// <summary>
    /// 20017(最小单位:个) 是否账户金额
    /// </summary>
    public int isvipmoney
    {
      set
      {
        this.m_isvipmoney = value;
      }
      get { return this.m_isvipmoney; }
    }

    /// <summary>
    /// 20018(最小单位:个) w卡接口
    /// </summary>
    public String background_img
    {
      set
      {
        this.m_background_img = value;
      }
      get { return this.m_background_img; }
    }

    /// <summary>
    /// 20019(最小单位:个) 会员尊享权益
    /// </summary>
    public String privilege_remark
    {
      set
      {
        this.m_privilege_remark = value;
      }
      get { return this.m_privilege_remark; }
    }

    /// <summary>
    /// 20020(最小单位:个) 会员有效天数
    /// </summary>
    public int validdays
    {
      set
      {
        this.m_validdays = value;
      }
      get { return this.m_validdays; }
    }

    /// <summary>
    /// 20021(最小单位:个) w卡接口
    /// </summary>
    public decimal nowmoney
    {
      set
      {
        this.m_nowmoney = value;
      }
      get { return this.m_nowmoney; }
    }

    /// <summary>
    /// 20022(最小单位:个) 积分抵现
    /// </summary>
    public int usepointflag
    {
      set
      {
        this.m_usepointflag = value;
      }
      get { return this.m_usepointflag; }
    }

    /// <summary>
    /// 20023(最小单位:个) 使用积分，积分标准
    /// </summary>
    public decimal usepoints
    {
      set
      {
        this.m_usepoints = value;
      }
      get { return this.m_usepoints; }
    }

    /// <summary>
    /// 20024(最小单位:个) 使用积分，可抵换金额
    /// </summary>
    public decimal usepointtomoney
    {
      set
      {
        this.m_usepointtomoney = value;
      }
      get { return this.m_usepointtomoney; }
    }

    /// <summary>
    /// 20026(最小单位:个) 单次消费，限制消费类型 1限制金额 2限制比例
    /// </summary>
    public decimal salelimittype
    {
      set
      {
        this.m_salelimittype = value;
      }
      get { return this.m_salelimittype; }
    }

    /// <summary>
    /// 20027(最小单位:个) 单次消费，限制消费金额
    /// </summary>
    public decimal salelimitamt
    {
      set
      {
        this.m_salelimitamt = value;
      }
      get { return this.m_salelimitamt; }
    }

    /// <summary>
    /// 20028(最小单位:个) 单次消费，限制消费充值金额的比例数（该方式没有注册按钮）
    /// </summary>
    public decimal salelimitset
    {
      set
      {
        this.m_salelimitset = value;
      }
      get { return this.m_salelimitset; }
    }

    /// <summary>
    /// 20029(最小单位:个) 排序号
    /// </summary>
    public int isort
    {
      set
      {
        this.m_isort = value;
      }
      get { return this.m_isort; }
    }

    /// <summary>
    /// 20030(最小单位:个) 充值现金与储值佣金比例
    /// </summary>
    public decimal capitalrate
    {
      set
      {
        this.m_capitalrate = value;
      }
      get { return this.m_capitalrate; }
    }

    /// <summary>
    /// 20031(最小单位:个) 充值赠送金额与储值佣金比例
    /// </summary>
    public decimal giverate
    {
      set
      {
        this.m_giverate = value;
      }
      get { return this.m_giverate; }
    }

    /// <summary>
    /// 20035(最小单位:个) 停用标志（“1”停用，“2”启用）
    /// </summary>
    public int stopflag
    {
      // A new instance holds 0 here until it is set, which is neither of the two codes in the
      // note, so the real value has to come from the source that fills the object rather than from
      // the default.
      set
      {
        this.m_stopflag = value;
      }
      get { return this.m_stopflag; }
    }

    /// <summary>
    /// 20036(最小单位:个) 是否开启储值卡升级设置（“0”关闭，“1”开启）
    /// </summary>
    public int rechargeflag
    {
      set
      {
        this.m_rechargeflag = value;
      }
      get { return this.m_rechargeflag; }
    }

    /// <summary>
    /// 20037(最小单位:个) 储值升级类型（“0”按金额升级，“1”按积分升级）
    /// </summary>
    public int rechargetype
    {
      set
      {
        this.m_rechargetype = value;
      }
      get { return this.m_rechargetype; }
    }

    /// <summary>
    /// 20038(最小单位:个) 赠送积分数量
    /// </summary>
    public decimal rechargepoint
    {
      set
      {
        this.m_rechargepoint = value;
      }
      get { return this.m_rechargepoint; }
    }

    /// <summary>
    /// 20039(最小单位:个) 储蓄金额充值现金
    /// </summary>
    public decimal rechargeamt
    {
      set
      {
        this.m_rechargeamt = value;
      }
      get { return this.m_rechargeamt; }
    }

    /// <summary>
    /// 20040(最小单位:个) 最低补卡费用
    /// </summary>
    public decimal lowaddmoney
    {
      set
      {
        this.m_lowaddmoney = value;
      }
      get { return this.m_lowaddmoney; }
    }

    /// <summary>
    /// 20041(最小单位:个) 注册后是否有效
    /// </summary>
    public int validflag
    {
      set
      {
        this.m_validflag = value;
      }
      get { return this.m_validflag; }
    }

    /// <summary>
    /// 20042(最小单位:个) VIP日折扣启用标志（0不启用，1启用）
    /// </summary>
    public int vipdiscountflag
    {
      set
      {
        this.m_vipdiscountflag = value;
      }
      get { return this.m_vipdiscountflag; }
    }

    /// <summary>
    /// 20043(最小单位:个) 使用赠送金额（0不使用，1使用）
    /// </summary>
    public int usegivemoneyflag
    {
      // This is the only flag with a non-zero default. A new object reads 1 here until something
      // assigns another value.
      set
      {
        this.m_usegivemoneyflag = value;
      }
      get { return this.m_usegivemoneyflag; }
    }

    /// <summary>
    /// 20044(最小单位:个) 充值赠送金额与储值佣金的设置按比例（0按金额，1按比例）
    /// </summary>
    public int salerateflag
    {
      set
      {
        this.m_salerateflag = value;
      }
      get { return this.m_salerateflag; }
    }

    /// <summary>
    /// 20045(最小单位:个) 默认卡类型标志（0非默认卡1默认卡）
    /// </summary>
    public int defaultflag
    {
      set
      {
        this.m_defaultflag = value;
      }
      get { return this.m_defaultflag; }
    }

    /// <summary>
    /// Although it is declared after the properties, this field is still initialized before any
    /// constructor body runs, because C# runs all field initializers first. Removing the
    /// initializer would change the default from 1 to 0 for every new instance.
    /// </summary>
    private int m_usegivemoneyflag = 1;
  }

}
