/*
 * Declares an embedded COM view of Excel's workbook collection, with only Add for creating a
 * workbook.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// LCIDConversion(1) on Add means a locale id is passed after Template, which is an optional
    /// VARIANT that may be left out.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    [DefaultMember("_Default")]
    public interface Workbooks : IEnumerable
    {
        //
        // 摘要:
        //     创建新的工作簿。
        //
        // 参数:
        //   Template:
        //     指定新工作簿基础的模板。如果本参数没有制定，那将使用与应用程序版本相符的默认Excel模板。
        //
        // 返回结果:
        //     新的工作簿 .
        [DispId(181)]
        [LCIDConversion(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Add([MarshalAs(UnmanagedType.Struct)][In][Optional] object Template);
    }
}
