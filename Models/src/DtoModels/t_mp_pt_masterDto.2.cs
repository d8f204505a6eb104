/*
 * Carries the header of one promotion template: owner keys, identity, validity window, type,
 * per-channel flags, scope and a member-only flag. Every property wraps a backing field and is
 * marked [Required], so data-annotation validation rejects a null or empty string member, while
 * int and DateTime members always pass that check because they are never null. The class is
 * [Serializable] and derives from BaseModel, and promotionInfo reads billtype from it to choose
 * the summary wording.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    ///     促销模板主表
    /// </summary>
    [Serializable]
    public class t_mp_pt_masterDto : BaseModel
    {
        int spid_; 	/// <summary>
        /// 集团
        /// </summary>
        [Required]
        public int spid { get => spid_; set => spid_ = value; }

        int sid_; 	/// <summary>
        /// 门店
        /// </summary>
        [Required]
        public int sid { get => sid_; set => sid_ = value; }

        /// <summary>
        /// billid is the value that the rule, time, excluded-date, member-type and product-or-type
        /// rows repeat to point back at this header.
        /// </summary>
        string billid_; 	/// <summary>
        /// 促销模板id
        /// </summary>
        [Required]
        public string billid { get => billid_; set => billid_ = value; }

        string billno_; 	/// <summary>
        /// 促销模板编码
        /// </summary>
        [Required]
        public string billno { get => billno_; set => billno_ = value; }

        string name_; 	/// <summary>
        /// 名称
        /// </summary>
        [Required]
        public string name { get => name_; set => name_ = value; }

        /// <summary>
        /// dateflag decides whether startdate and enddate alone bound the promotion or effectday
        /// narrows it further; nothing here checks that the value is one of the listed codes.
        /// </summary>
        private int dateflag_;
        /// <summary>
        ///  //0日期时间段 1按月 2按天
        /// </summary>
        [Required]
        public int dateflag { get => dateflag_; set => dateflag_ = value; }

        /// <summary>
        /// startdate and enddate are full DateTime values, and no check here keeps startdate at or
        /// before enddate.
        /// </summary>
        DateTime startdate_; 	/// <summary>
        /// 开始日期
        /// </summary>
        [Required]
        public DateTime startdate { get => startdate_; set => startdate_ = value; }

        DateTime enddate_; 	/// <summary>
        /// 结束日期
        /// </summary>
        [Required]
        public DateTime enddate { get => enddate_; set => enddate_ = value; }

        /// <summary>
        /// promotionInfo.remark switches on this value with cases 4 to 8, so a template whose
        /// billtype falls outside those gets an empty summary.
        /// </summary>
        int billtype_; 	/// <summary>
        /// 促销类别 0打折 1赠送 2积分抵现 3换购
        /// </summary>
        [Required]
        public int billtype { get => billtype_; set => billtype_ = value; }

        /// <summary>
        /// effectday is a plain string, so reading its day list is left to the caller; [Required]
        /// makes it non-empty even when dateflag is not 1.
        /// </summary>
        string effectday_; 	/// <summary>
        /// 天数，如果dateflag = 1，这里表示每月的促销日       1234567 数组中对应的元素
        /// </summary>
        [Required]
        public string effectday { get => effectday_; set => effectday_ = value; }

        /// <summary>
        /// posflag, scanflag, takeoutflag and appflag are separate int flags, one per sales
        /// channel, and nothing here ties them together.
        /// </summary>
        int posflag_; 	/// <summary>
        /// 适用所有pos脚
        /// </summary>
        [Required]
        public int posflag { get => posflag_; set => posflag_ = value; }

        int scanflag_; 	/// <summary>
        /// 适用扫码点餐
        /// </summary>
        [Required]
        public int scanflag { get => scanflag_; set => scanflag_ = value; }

        int takeoutflag_; 	/// <summary>
        /// 适用于外卖
        /// </summary>
        [Required]
        public int takeoutflag { get => takeoutflag_; set => takeoutflag_ = value; }

        /// <summary>
        /// With applytype 1 the covered items are the t_mp_pt_product_or_typeDto rows that share
        /// this billid.
        /// </summary>
        int applytype_; 	/// <summary>
        /// 适用类型 0 全场 1 指定商品或者分类
        /// </summary>
        [Required]
        public int applytype { get => applytype_; set => applytype_ = value; }

        int stopflag_; 	/// <summary>
        /// 停用
        /// </summary>
        [Required]
        public int stopflag { get => stopflag_; set => stopflag_ = value; }

        private int appflag_;
        /// <summary>
        ///  是否适用于线上小程序
        /// </summary>
        [Required]
        public int appflag { get => appflag_; set => appflag_ = value; }

        string updateid_; 	/// <summary>
        /// 修改人id
        /// </summary>
        [Required]
        public string updateid { get => updateid_; set => updateid_ = value; }

        string updatename_;
        /// <summary>
        ///   修改人姓名
        /// </summary>
        [Required]
        public string updatename { get => updatename_; set => updatename_ = value; }

        private int vipflag_;
        /// <summary>
        ///  会员专享否
        /// </summary>
        [Required]
        public int vipflag { get => vipflag_; set => vipflag_ = value; }
    }
}
