namespace Models.DtoModels.KDSModels
{
    /// <summary>
    /// t_bi_kds_sale_detail的dto类
    /// </summary>
    public class t_bi_kds_sale_detailDto : BaseModel
    {
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 门店平台id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 销售单id
        /// </summary>
        public string saleid { get; set; }

        /// <summary>
        /// kdssaleid
        /// </summary>
        public string kdssaleid { get; set; }

        /// <summary>
        /// 餐桌id
        /// </summary>
        public string tableid { get; set; }

        /// <summary>
        /// 餐桌名称
        /// </summary>
        public string tablename { get; set; }

        /// <summary>
        /// 产品id
        /// </summary>
        public string productid { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string productname { get; set; }

        /// <summary>
        /// 套餐标记 0.否 1.是
        /// </summary>
        public int combflag { get; set; }

        /// <summary>
        /// 点菜套餐id
        /// </summary>
        public string combid { get; set; }

        /// <summary>
        /// 点菜套餐产品id
        /// </summary>
        public string combproductid { get; set; }

        /// <summary>
        /// 点菜套餐组id
        /// </summary>
        public string combgroupid { get; set; }

        /// <summary>
        /// 催单标记 0.未催单 1.已催单
        /// </summary>
        public int urgeflag { get; set; }

        /// <summary>
        /// 加菜标记 0.未加菜 1.已加菜
        /// </summary>
        public int addflag { get; set; }

        /// <summary>
        /// 挂单标记 0.未挂单 1.已挂单
        /// </summary>
        public int hangflag { get; set; }

        /// <summary>
        /// 打包标记 0.未打包 1.已打包
        /// </summary>
        public int packflag { get; set; }

        /// <summary>
        /// 叫起标记 0.未叫起 1.已叫起
        /// </summary>
        public int callflag { get; set; }

        /// <summary>
        /// 超时标记 0.未超时 1.已超时
        /// </summary>
        public int overtimeflag { get; set; }

        /// <summary>
        /// 产品制作状态 0.等待 1.制作中 2.制作完成 3.已传菜
        /// </summary>
        public int productionstate { get; set; }

        /// <summary>
        /// 上一个状态
        /// </summary>
        public int lastproductionstate { get; set; }

        /// <summary>
        /// 产品制作用时 单位秒
        /// </summary>
        public int overtime { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 做法文本
        /// </summary>
        public string cooktext { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int sort { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
