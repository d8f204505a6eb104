namespace Models.SetModels
{
    public class AllParamDto
    {
        /// <summary>
        /// 系统参数
        /// </summary>
        public SyetemParamDto systemParam { get; set; }

        /// <summary>
        /// 收银参数
        /// </summary>
        public CashRegisterParamDto cashRegisterParam { get; set; }

        /// <summary>
        /// 桌台参数
        /// </summary>
        public TableParamDto tableParam { get; set; }

        /// <summary>
        /// 菜单参数
        /// </summary>
        public OrderDishesParamDto orderDishesParam { get; set; }

        /// <summary>
        /// AI参数
        /// </summary>
        public AIPosParamDto aiPosParam { get; set; }

        /// <summary>
        /// 扫码点餐参数
        /// </summary>
        public ScanParamDto scanParamDto { get; set; }
    }
}
