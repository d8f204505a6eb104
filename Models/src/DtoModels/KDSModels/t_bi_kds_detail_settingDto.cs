namespace Models.DtoModels.KDSModels
{
    /// <summary>
    /// t_bi_kds_detail_setting的dto类
    /// </summary>
    public class t_bi_kds_detail_settingDto : BaseModel
    {
        /// <summary>
        /// 设置id
        /// </summary>
        public string detailsettingid { get; set; }

        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 门店平台id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 类型 0.厨房 1.吧台
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 关联类型 0.全部 1.产品 2.产品类型 3.区域
        /// </summary>
        public int associationtype { get; set; }

        /// <summary>
        /// 产品ids
        /// </summary>
        public string productids { get; set; }

        /// <summary>
        /// 产品类型ids
        /// </summary>
        public string producttypeids { get; set; }

        /// <summary>
        /// 区域ids
        /// </summary>
        public string areaids { get; set; }

        /// <summary>
        /// 产品合并 是否启用 1.启用 0.未启用
        /// </summary>
        public bool productmergeflag { get; set; }

        /// <summary>
        /// 订单产品合并 是否启用 1.启用 0.未启用
        /// </summary>
        public bool orderprodcutmergeflag { get; set; }

        /// <summary>
        /// 套餐产品合并 是否启用 1.启用 0.未启用
        /// </summary>
        public bool comboproductmergeflag { get; set; }

        /// <summary>
        /// 做法合并 是否启用 1.启用 0.未启用
        /// </summary>
        public bool practicemergeflag { get; set; }

        /// <summary>
        /// 进度合并 是否启用 1.启用 0.未启用
        /// </summary>
        public bool overtimemergeflag { get; set; }

        /// <summary>
        /// 备注合并 是否启用 1.启用 0.未启用
        /// </summary>
        public bool remarkmergeflag { get; set; }

        /// <summary>
        /// 订单行
        /// </summary>
        public int orderrow { get; set; }

        /// <summary>
        /// 订单列
        /// </summary>
        public int ordercolumn { get; set; }

        /// <summary>
        /// 标题字体大小
        /// </summary>
        public int titlefontsize { get; set; }

        /// <summary>
        /// 数量字体大小
        /// </summary>
        public int transmitqtyfontsiz { get; set; }

        /// <summary>
        /// 备注标记 0.不标注 1.标注备注
        /// </summary>
        public int orderremarkflag { get; set; }

        /// <summary>
        /// 备注字体大小
        /// </summary>
        public int orderremarkfontsize { get; set; }

        /// <summary>
        /// 产品字体大小
        /// </summary>
        public int orderproductfontsize { get; set; }

        /// <summary>
        /// 产品数量字体大小
        /// </summary>
        public int orderproductqtyfontsize { get; set; }

        /// <summary>
        /// 订单标记方式 0.无标记 1.角标 
        /// </summary>
        public int ordertagflag { get; set; }

        /// <summary>
        /// 产品进度方式 0.无进度 1.点 2.颜色 3.进度条
        /// </summary>
        public int productdisplaymode { get; set; }

        /// <summary>
        /// 产品行
        /// </summary>
        public int productrow { get; set; }

        /// <summary>
        /// 产品列
        /// </summary>
        public int productcolumn { get; set; }
    }
}
