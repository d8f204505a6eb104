/*
 * Holds an internal static flag and an Initialize method whose body does nothing.
 */
namespace StyleCommon.Protection
{
    // 混淆工具生成代码，不可修改！
    internal class ProtectionModule
    {
        private static bool initialized = false;

        // 混淆工具生成代码，不可修改！
        internal static void Initialize()
        {
        }
    }
}
