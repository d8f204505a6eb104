/*
 * Holds one store's kitchen display settings as plain auto-properties with no change notification:
 * ids, display flags, printer type and address, voice reminder mode, screen style and order types.
 */
using Model.Attributes;

namespace Models.DBModels
{
    public class t_bi_kds_basic_setting : BaseModel
    {
        /// <summary>
        /// 设置id
        /// </summary>
        public int sid
        {
            get;
            set;
        }
        /// <summary>
        /// 门店id
        /// </summary>
        public int spid
        {
            get;
            set;
        }
        /// <summary>
        /// 服务上菜是否需要看配菜；0：不需要，1需要
        /// </summary>
        public bool garnishflag
        {
            // Stored as bool, so only two states exist even where the comment speaks of 0 and 1.
            get;
            set;
        }
        /// <summary>
        /// 服务上菜是否看制作明细；0：不需要，1：需要
        /// </summary>
        public bool manufactureflag
        {
            get;
            set;
        }
        /// <summary>
        /// 服务人员是否进入大厅
        /// </summary>
        public bool waiterflag
        {
            get;
            set;
        }
        /// <summary>
        /// 打印机类型 0：热敏
        /// </summary>
        public int printertype
        {
            get;
            set;
        }
        /// <summary>
        /// 打印机ip
        /// </summary>
        public string printerip
        {
            get;
            set;
        }
        /// <summary>
        /// 语音提醒；0无，1操作后，2订单开始出单，3订单出单结束
        /// </summary>
        public int voicereminder
        {
            // Any int is accepted; the listed codes are not enforced here.
            get;
            set;
        }
        /// <summary>
        /// 系统界面样式：2+列表，1：5，2+6，0+6
        /// </summary>
        public int systemstyle
        {
            get;
            set;
        }
        /// <summary>
        /// 订单类型数组
        /// </summary>
        public string ordertypes
        {
            // Held as one string, not a collection, so any list must be packed into and parsed
            // from text by callers.
            get;
            set;
        }
    }
}
