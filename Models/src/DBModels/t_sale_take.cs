using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-10-25 11:36:00")]
    public class t_sale_take : BaseModel
    {
        /// <summary>
        /// 机构编号
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 消费统一编号
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }

        /// <summary>
        /// 账单编号
        /// </summary>
        [MaxLength(30)]
        public string billno { get; set; }

        /// <summary>
        /// 账单日期
        /// </summary>
        public DateTime billdate { get; set; }

        /// <summary>
        /// 账单类型-1销售单；2退货单
        /// </summary>
        public int billtype { get; set; } = 1;

        /// <summary>
        /// 流水号
        /// </summary>
        [MaxLength(30)]
        public string flowno { get; set; }

        /// <summary>
        /// 机号
        /// </summary>
        [MaxLength(20)]
        public string machno { get; set; }

        [MaxLength(30)]
        public string client { get; set; } = "4870";

        /// <summary>
        /// 商城账单编号
        /// </summary>
        [MaxLength(30)]
        public string mallbillid { get; set; }

        /// <summary>
        /// 上传标识
        /// </summary>
        public int upflag { get; set; }

        /// <summary>
        /// app更新标识
        /// </summary>
        public int appupdateflag { get; set; } = 1;
        /// <summary>
        /// 零售总金额
        /// </summary>
        public decimal retailamt { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal amt { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal dscamt { get; set; }
    }
}
