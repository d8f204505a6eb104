/*
 * Holds an internal initializer class with an empty static Initialize method and a private static
 * flag.
 */
namespace ModuleSupport
{
    internal class ModuleInitializer
    {
        private static bool initialized;

        internal static void Initialize()
        {
        }

        public ModuleInitializer()
        {
        }

    }
}
