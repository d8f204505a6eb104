/*
 * Stand-in for WPF's PresentationCore.dll: Mono has no WPF, and the models that the business layer reads carry
 * Visibility fields, so loading them fails without this assembly. Copied next to the tests only; never used on Windows.
 */
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
