/*
 * Declares an internal static parameterless Initialize method in ModuleSupport.
 */
namespace ModuleSupport
{
    internal class ModuleInitializer
    {
        internal static void Initialize()
        {

        }

    }
}
