/*
 * Declares the save access modes that Excel accepts in SaveAs.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlSaveAsAccessMode")]
    public enum XlSaveAsAccessMode
    {
            /// <summary>
            /// Values are set explicitly, so the listed order does not matter; xlNoChange is 1.
            /// </summary>
            xlExclusive = 3,         //独占访问权限保存文档。
            xlNoChange = 1,          //访问权限没有改变保存文档。
            xlShared = 2             // 使用共享列表访问权限保存文档。
    }
}
