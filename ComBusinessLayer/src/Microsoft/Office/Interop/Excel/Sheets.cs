/*
 * Declares an embedded COM view of Excel's worksheet collection, with only enumeration and the
 * default indexer.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [Guid("000208D7-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Sheets : IEnumerable
    {
        //
        // 摘要:
        //     工作表  索引属性。
        //
        // 参数:
        //   Index:
        //     工作表名称。
        [DispId(0)]
        [IndexerName("_Default")]
        object this[[MarshalAs(UnmanagedType.Struct)][In] object Index]
        {
            // DispId 0 is the default member, and the index is marshalled as a VARIANT, so a name
            // or a number can be passed; the result comes back as an IDispatch object.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
