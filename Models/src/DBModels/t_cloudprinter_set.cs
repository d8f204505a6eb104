using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;

namespace Models.DBModels
{
    /// <summary>
    /// 云打印机设置表
    /// </summary>
    [LastUpdateDateTime("2024-03-21 10:25:00")]
    public class t_cloudprinter_set : BaseModel
    {
        /// <summary>
        /// 店铺key      
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 自动ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 编码       
        /// </summary>
        [MaxLength(30)]
        public string code { get; set; }

        /// <summary>
        /// 名称      
        /// </summary>
        [MaxLength(50)]
        public string name { get; set; }

        /// <summary>
        /// 打印机型号 
        /// </summary>
        [MaxLength(50)]
        public string pono { get; set; }

        /// <summary>
        /// 驱动名称      
        /// </summary>
        [MaxLength(30)]
        public string chkno { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(100)]
        public string remark { get; set; }

        /// <summary>
        /// 纸张类型           
        /// </summary>
        [MaxLength(30)]
        public string pagetype { get; set; }
        /// <summary>
        /// 纸张宽度
        /// </summary>
        [MaxLength(10)]
        public string width { get; set; }

        /// <summary>
        ///纸张高度
        /// </summary>
        [MaxLength(10)]
        public string height { get; set; }

        /// <summary>
        /// 打印机类型
        /// </summary>
        public int printtype { get; set; }

        /// <summary>
        /// 是否停用 0-否 1-是      
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 厂商编号    
        /// </summary>
        [MaxLength(10)]
        public string comno { get; set; }

        /// <summary>
        /// IP地址    
        /// </summary>
        [MaxLength(20)]
        public string ip { get; set; }

        /// <summary>
        /// 打印方式 1-小票方式 2-网页方式 3-仅文本 4-mht
        /// </summary>
        public int printflag { get; set; }

        /// <summary>
        /// 打开端口
        /// </summary>
        [MaxLength(30)]
        public string divername { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [MaxLength(10)]
        public string baudname { get; set; }

        /// <summary>
        /// 默认标志 0-否 1-是
        /// </summary>
        public int defflag { get; set; }

        /// <summary>
        /// 标签类型 0-menu 1-pp 2-qu 3-ck 4-printer 5-mem 6-mut 7-zero
        /// </summary>
        public int labeltype { get; set; }

        /// <summary>
        /// 机器号
        /// </summary>
        [MaxLength(20)]
        public string machno { get; set; }

        /// <summary>
        /// 是否蜂鸣打印 0-否 1-是
        /// </summary>
        public int fmflag { get; set; }

        /// <summary>
        /// 打印次数
        /// </summary>
        public int fmcount { get; set; }

        /// <summary>
        /// 蜂鸣时间
        /// </summary>
        public int fmtime { get; set; }
    }
}
