using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;

namespace Models.DBModels
{
    /// <summary>
    /// 副屏参数设置表
    /// </summary>
    public class t_bi_secondaryscreen_parameter : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 店铺key
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 启动标志
        /// </summary>
        public string isenable { get; set; }

        /// <summary>
        /// 显示器宽
        /// </summary>
        public decimal width { get; set; } = 0;

        /// <summary>
        /// 显示器高
        /// </summary>
        public decimal height { get; set; } = 0;

        /// <summary>
        /// 滚动文字
        /// </summary>
        [MaxLength(200)]
        public string rollcountent { get; set; }


        /// <summary>
        /// 轮询间隔
        /// </summary>
        public int interval { get; set; } = 0;

        /// <summary>
        /// 图片对象
        /// </summary>
        [MaxLength(500)]
        public string imgs { get; set; }

        /// <summary>
        /// 图片轮询顺序
        /// </summary>
        public int prderdisplay { get; set; } = 0;
    }
}
