using System.ComponentModel;

namespace Models.DtoModels
{
    /// <summary>
    /// 系统设置分页名称
    /// </summary>
    public enum SystemTypeEnum
    {
        /// <summary>
        /// 基本参数
        /// </summary>
        [Description("基本参数")]
        SYS_PARAMETER = 8,
        /// <summary>
        /// 桌台参数
        /// </summary>
        [Description("桌台参数")]
        SYS_TablePARAMETER = 9,
        /// <summary>
        /// 点单参数
        /// </summary>
        [Description("点单参数")]
        SYS_OrderDishesPARAMETER = 10,
        /// <summary>
        /// 收银参数
        /// </summary>
        [Description("收银参数")]
        SYS_CashRegisterPARAMETER = 11,
        /// <summary>
        /// 语音叫号
        /// </summary>
        [Description("语音叫号")]
        SYS_VoiceCallPARAMETER = 18,
        /// <summary>
        /// VI功能
        /// </summary>
        [Description("VI功能")]
        SYS_AIPosPARAMETER = 21,
        /// <summary>
        /// 扫码点单参数
        /// </summary>
        [Description("扫码点单参数")]
        SYS_ScanCodeOrderPARAMETER = 3,

        /// <summary>
        /// 库存参数
        /// </summary>
        [Description("库存参数")]
        SYS_StockPARAMETER = 7,
    }




}
