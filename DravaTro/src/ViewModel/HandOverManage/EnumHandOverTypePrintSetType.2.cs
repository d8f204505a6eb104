using GalaSoft.MvvmLight;

namespace DravaTro.ViewModel.HandOverManage
{
    /// <summary>
    /// 交班类型打印设置类型: StrSetting
    /// </summary>
    public enum EnumHandOverTypePrintSetType
    {
        /// <summary>
        /// 产品类型打印设置
        /// </summary>
        ProTypeSet = 1,
        /// <summary>
        /// 业务类型打印设置
        /// </summary>
        TypeSet = 2
    }
}
