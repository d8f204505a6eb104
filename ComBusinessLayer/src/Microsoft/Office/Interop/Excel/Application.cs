/*
 * Excel COM interop types that ExcelHelper needs beside Sheets, Workbooks and _Workbook: the
 * application, a workbook, a worksheet and a range, with only the members ExcelHelper calls. Like
 * those files they are embedded interop declarations (TypeIdentifier), matched to Excel's own
 * types by GUID at run time; Excel itself (Windows) is not part of this build.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Application
    {
        [DispId(572)]
        Workbooks Workbooks
        {
            [DispId(572)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(302)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Quit();
    }

    [ComImport]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [CompilerGenerated]
    public interface Workbook : _Workbook
    {
    }

    [ComImport]
    [Guid("000208D8-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Worksheet
    {
        [DispId(238)]
        Range Cells
        {
            [DispId(238)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(241)]
        Range Columns
        {
            [DispId(241)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport]
    [Guid("00020846-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Range
    {
        [DispId(0)]
        [IndexerName("_Default")]
        dynamic this[[MarshalAs(UnmanagedType.Struct)][In][Optional] object RowIndex, [MarshalAs(UnmanagedType.Struct)][In][Optional] object ColumnIndex]
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(246)]
        Range EntireColumn
        {
            [DispId(246)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(237)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        dynamic AutoFit();
    }
}
