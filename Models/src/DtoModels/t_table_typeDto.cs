/*
 * Holds one table kind's settings as private fields behind plain get/set properties, so the object
 * only carries data: nothing is computed, checked or kept in step between fields. Every property
 * reads or writes its own field directly, so callers may set them in any order and in any
 * combination. The type derives from Models.BaseModel and is marked serializable, so its field
 * layout is part of its stored form.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Runtime serialization stores the private fields by name, so renaming or retyping a field
    /// below changes how older serialized copies map back onto this type.
    /// </summary>
    [Serializable()]
    public class t_table_typeDto : Models.BaseModel
    {
        /// <summary>
        /// Sets nothing, so a new object has 0 in every Int32 and Decimal, null in every String,
        /// and DateTime.MinValue in both DateTime fields. Callers must tell these defaults apart
        /// from real values themselves.
        /// </summary>
        public t_table_typeDto()
        {
        }
        #region 私有属性字段
        private Int32 _spid;
        private Int32 _sid;
        private String _tabletypeid;
        private String _code;
        private String _name;
        /// <summary>
        /// Accepts any Int32; the property comment names only 1 and 2, but no other value is
        /// rejected here.
        /// </summary>
        private Int32 _lowtype;
        private Decimal _lowamt;
        private Int32 _trueflag;
        private Int32 _reservationflag;
        private Int32 _servicetype;
        private Decimal _serviceamt;
        /// <summary>
        /// Held as a Decimal rather than an integer, so a fractional duration such as 1.5 can be
        /// stored.
        /// </summary>
        private Decimal _excesstime;
        private Int32 _minsalesamtflag;
        /// <summary>
        /// Flags are kept as Int32 rather than bool, so any integer can be stored, not just 0 and
        /// 1.
        /// </summary>
        private Int32 _stopflag;
        private Int32 _isort;
        /// <summary>
        /// Each duration below has its own unit code in a separate field (_starthourtype and the
        /// others), so a value such as 2 only has meaning together with that code.
        /// </summary>
        private Decimal _starthour;
        private Decimal _startamt;
        private Decimal _overhour;
        private Decimal _overamt;
        /// <summary>
        /// Nothing here keeps _begintime at or before _endtime, and both fields stay at
        /// DateTime.MinValue when left unset.
        /// </summary>
        private DateTime _begintime;
        private DateTime _endtime;
        private Decimal _addhour;
        private Decimal _addamt;
        private Decimal _maxhour;
        private Decimal _maxamt;
        private String _remark;
        private Int32 _starthourtype;
        private Int32 _overhourtype;
        private Int32 _addhourtype;
        private Int32 _maxhourtype;
        #endregion

        #region 映射属性


        /// <summary>桌型序号 </summary>
        public Int32 spid{get{ return _spid;}set{ _spid=value;}}

        /// <summary>店别 </summary>
        public Int32 sid{get{ return _sid;}set{ _sid=value;}}

        /// <summary>桌型编号 </summary>
        public String tabletypeid{get{ return _tabletypeid;}set{ _tabletypeid=value;}}

        /// <summary>代码 </summary>
        public String code{get{ return _code;}set{ _code=value;}}

        /// <summary>名称 </summary>
        public String name{get{ return _name;}set{ _name=value;}}

        /// <summary>低消方式(1最低消费2低消抵扣) </summary>
        public Int32 lowtype{get{ return _lowtype;}set{ _lowtype=value;}}

        /// <summary>低消金额 </summary>
        public Decimal lowamt{get{ return _lowamt;}set{ _lowamt=value;}}

        /// <summary>桌型正常标志 </summary>
        public Int32 trueflag{get{ return _trueflag;}set{ _trueflag=value;}}

        /// <summary>保留房标志(ck_set9330) </summary>
        public Int32 reservationflag{get{ return _reservationflag;}set{ _reservationflag=value;}}

        /// <summary>服务费计算方式(ck_set9331) </summary>
        public Int32 servicetype{get{ return _servicetype;}set{ _servicetype=value;}}

        /// <summary>服务费金额(当服务费计算方式时表示服务费金额) </summary>
        public Decimal serviceamt{get{ return _serviceamt;}set{ _serviceamt=value;}}

        /// <summary>超时检查时间 </summary>
        public Decimal excesstime{get{ return _excesstime;}set{ _excesstime=value;}}

        /// <summary>低消标识 </summary>
        public Int32 minsalesamtflag{get{ return _minsalesamtflag;}set{ _minsalesamtflag=value;}}

        /// <summary>停用标识 </summary>
        public Int32 stopflag{get{ return _stopflag;}set{ _stopflag=value;}}

        /// <summary>排序 </summary>
        public Int32 isort{get{ return _isort;}set{ _isort=value;}}

        /// <summary>起计时长 </summary>
        public Decimal starthour{get{ return _starthour;}set{ _starthour=value;}}

        /// <summary>起计金额 </summary>
        public Decimal startamt{get{ return _startamt;}set{ _startamt=value;}}

        /// <summary>超时时长 </summary>
        public Decimal overhour{get{ return _overhour;}set{ _overhour=value;}}

        /// <summary>超时金额 </summary>
        public Decimal overamt{get{ return _overamt;}set{ _overamt=value;}}

        /// <summary>开始时间 </summary>
        public DateTime begintime{get{ return _begintime;}set{ _begintime=value;}}

        /// <summary>结束时间 </summary>
        public DateTime endtime{get{ return _endtime;}set{ _endtime=value;}}

        /// <summary>加钟时长 </summary>
        public Decimal addhour{get{ return _addhour;}set{ _addhour=value;}}

        /// <summary>加钟金额 </summary>
        public Decimal addamt{get{ return _addamt;}set{ _addamt=value;}}

        /// <summary>最大封顶时长 </summary>
        public Decimal maxhour{get{ return _maxhour;}set{ _maxhour=value;}}

        /// <summary>最大封顶金额 </summary>
        public Decimal maxamt{get{ return _maxamt;}set{ _maxamt=value;}}

        /// <summary>预留备用 </summary>
        public String remark{get{ return _remark;}set{ _remark=value;}}

        /// <summary>起计单位(ck_set9332) </summary>
        public Int32 starthourtype{get{ return _starthourtype;}set{ _starthourtype=value;}}

        /// <summary>超时单位(ck_set9333) </summary>
        public Int32 overhourtype{get{ return _overhourtype;}set{ _overhourtype=value;}}

        /// <summary>加钟单位(ck_set9334) </summary>
        public Int32 addhourtype{get{ return _addhourtype;}set{ _addhourtype=value;}}

        /// <summary>最大封顶时长单位(ck_set9335) </summary>
        public Int32 maxhourtype{get{ return _maxhourtype;}set{ _maxhourtype=value;}}
        #endregion

    }
}
