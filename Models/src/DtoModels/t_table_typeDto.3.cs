using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 餐桌类型Dto
    /// </summary>
    [Serializable]
    public class t_table_typeDto : BaseModel
    {
        /// <summary>
        /// 店铺id（下发后店铺即可在本地唯一识别区域，是t_store_sys表id）
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 总店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 参考：餐桌类型id 唯一区分此类型
        /// </summary>
        public string tabletypeid { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 名称（如等等）
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 最低消费规则类型： 最低消费类型 0不设最低消费 1整桌最低消费 2按人最低消费
        /// </summary>
        public int lowtype { get; set; }

        /// <summary>
        /// 最低消费金额
        /// </summary>
        public decimal lowamt { get; set; }

        /// <summary>
        /// 是否开启预订 如果是 0 则说明需要网上预订餐桌
        /// </summary>
        public int trueflag { get; set; }



        /// <summary>
        /// 是否开启预订
        /// </summary>
        public int reservationflag { get; set; }

        /// <summary>
        /// 服务费规则类型： 0 不设服务费 1固定时段费 2超出时段费  计费方式更灵活 有专门界面打开方式：  餐桌管理==》服务费==》服务对象
        /// </summary>
        public int servicetype { get; set; }

        /// <summary>
        /// 服务费金额 开启服务费后才有
        /// </summary>
        public decimal serviceamt { get; set; }

        /// <summary>
        ///超出时限时间 开启超时计费后才有
        /// </summary>
        public decimal excesstime { get; set; }

        /// <summary>
        /// 收款新增限制模式
        /// </summary>
        public int minsalesamtflag { get; set; }

        /// <summary>
        /// 停用标记 0启用 1停用
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int isort { get; set; }
    }
}
