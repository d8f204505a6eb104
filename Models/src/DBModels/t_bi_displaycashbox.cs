/*
 * Holds the settings for one spid and sid pair: the cash drawer port and command, the customer
 * display type, amount mode, port, baud rate and voice, the card reader port and baud rate, and a
 * send interval. Every setting is kept as a string, including numeric ones such as baud rates and
 * the interval in seconds, so those must be parsed before use.
 */
using Model.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// No string here has a MaxLength, so none of these columns gets a length limit from this
    /// class.
    /// </summary>
    [LastUpdateDateTime("2023-09-01 09:15:00")]
    public class t_bi_displaycashbox : BaseModel
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// spid has no summary; it scopes the row together with sid.
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 钱箱端口
        /// </summary>
        public string DrawerPort { get; set; }

        /// <summary>
        /// 钱箱指令
        /// </summary>
        public string DrawerCommand { get; set; }

        /// <summary>
        /// 客户显示屏类型
        /// </summary>
        public string DisplayType { get; set; }

        /// <summary>
        /// 客户显示屏显示金额类型  付款还是收款
        /// </summary>
        public string DisplayShowAmtType { get; set; }

        /// <summary>
        /// 客户显示屏端口
        /// </summary>
        public string DisplayPort { get; set; }

        /// <summary>
        /// 客户显示屏波特率
        /// </summary>
        public string DisplayBaudRate { get; set; }

        /// <summary>
        /// 客户端读写器端口
        /// </summary>
        public string CardReaderPort { get; set; }

        /// <summary>
        /// 客户端读写器波特率
        /// </summary>
        public string CardReaderBaudRate { get; set; }

        /// <summary>
        /// 客户显示屏语音播报
        /// </summary>
        public string DisplayVoice { get; set; }

        /// <summary>
        /// 发送间隔时间（秒）
        /// </summary>
        public string SendIntevel { get; set; }
    }
    //零售参数
}
