/*
 * Declares an assembly-internal class that holds a private static flag and a parameterless static
 * Initialize method.
 */
namespace RuntimeSupport
{
    internal class ModuleInitializer
    {
        private static bool initialized;

        internal static void Initialize()
        {
        }
    }
}
