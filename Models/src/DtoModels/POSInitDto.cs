/*
 * Declares the settings categories and the ordered table states.
 */
namespace Models.DtoModels
{
    // <sysparameter>
    public enum SystemTypeEnum
    {
        /// <summary>
        /// The values skip numbers, so the members are not a contiguous range;
        /// SYS_VoiceCallPARAMETER is 18, not 12.
        /// </summary>
        SYS_PARAMETER = 8, //系统
        SYS_TablePARAMETER = 9, //订台界面
        SYS_OrderDishesPARAMETER = 10, //点菜界面
        SYS_CashRegisterPARAMETER = 11, //收银界面界面
        SYS_VoiceCallPARAMETER = 18, //发送语音叫号消息
        SYS_AIPosPARAMETER = 21, //AIPos界面
    }


    /// <summary>
    /// States rise in service order from Free 0 to ToBeCleared 4, and Free is also the default for
    /// an unset field.
    /// </summary>
    public enum EnumTableStatus
    {
        /// <summary>
        /// 空台
        /// </summary>
        Free = 0,
        /// <summary>
        /// 待下单：已开台但未下单
        /// </summary>
        ToBeOrder = 1,
        /// <summary>
        /// 待结帐：已下单但未结帐
        /// </summary>
        ToBePay = 2,
        /// <summary>
        /// 已买单：已下单且已结帐
        /// </summary>
        PrePaid = 3,
        /// <summary>
        /// 待清台
        /// </summary>
        ToBeCleared = 4
    }
}
