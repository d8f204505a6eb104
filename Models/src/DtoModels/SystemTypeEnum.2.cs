namespace Models.DtoModels
{
    public enum SystemTypeEnum
    {
        /// <summary>
        /// 系统级别参数
        /// </summary>
        SYS_PARAMETER = 8,
        /// <summary>
        /// 餐台系统参数
        /// </summary>
        SYS_TablePARAMETER = 9,
        /// <summary>
        /// 点餐系统参数
        /// </summary>
        SYS_OrderDishesPARAMETER = 10,
        /// <summary>
        /// 收银/POS机 参数
        /// </summary>
        SYS_CashRegisterPARAMETER = 11,
        /// <summary>
        /// 语音呼叫器系统参数
        /// </summary>
        SYS_VoiceCallPARAMETER = 18,
        /// <summary>
        /// AIPos系统参数
        /// </summary>
        SYS_AIPosPARAMETER = 21
    }
}
