/*
 * Declares an embedded COM view of an Excel workbook, limited to reading its worksheet collection,
 * saving it under a file name, and closing it. Worksheets yields the Sheets collection, whose
 * indexer selects a single sheet; SaveAs writes the file and Close closes the workbook. All three
 * members are dispatched to Excel through their DispIds, so their signatures and ids must stay as
 * declared.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Each optional object parameter is marshalled as a VARIANT, so callers can pass Type.Missing
    /// for any argument they skip. Only AccessMode is a typed enum, and its default value is
    /// xlNoChange. LCIDConversion(3) on Close and LCIDConversion(12) on SaveAs place the locale id
    /// after the last declared argument, three and twelve arguments in.
    /// </summary>
    [ComImport]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _Workbook
    {
        //
        // 摘要:
        //     返回执行Worksheets的工作表集合对象。
        //
        // 返回结果:
        //     工作表集合对象 .
        [DispId(494)]
        Sheets Worksheets
        {
            // The getter returns the collection as a COM interface pointer typed as Sheets, whose
            // default indexer then picks a sheet.
            [DispId(494)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        //
        // 摘要:
        //     关闭指定对象。
        //
        // 参数:
        //   SaveChanges:
        //     指定是否在运行Close时允许Microsoft Excel保存在对象上执行的改变。
        //
        //   Filename:
        //     提示保存改变的文件名。
        //
        //   RouteWorkbook:
        //     指定工作簿是否应该或应该被路由到下一个收信人。
        [DispId(277)]
        [LCIDConversion(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Close([MarshalAs(UnmanagedType.Struct)][In][Optional] object SaveChanges, [MarshalAs(UnmanagedType.Struct)][In][Optional] object Filename, [MarshalAs(UnmanagedType.Struct)][In][Optional] object RouteWorkbook);
        //
        // 摘要:
        //     保存对某一文件所作的对象改变而无须提示用户。
        //
        // 参数:
        //   Filename:
        //     指定文件名。
        //
        //   FileFormat:
        //     指定保存文件的格式。有关指定可用格式的信息，请参阅XlFileFormat 。
        //
        //   Password:
        //     为文件的保护指定保护密码。
        //
        //   WriteResPassword:
        //     为文件写入获取写入保留程序指定密码。
        //
        //   ReadOnlyRecommended:
        //     如果要打开文件的用户同意只读模式打开文件，则将ReadOnlyRecommended属性设置
        //     为True。
        //
        //   CreateBackup:
        //     如果您希望创建的文件的备份文件，则为True。 备份文件包含上一个保存的版本的文件。
        //
        //   AccessMode:
        //     Excel文件的访问模式：独占、共享列表或没有改变。 有关可能值的信息，请参阅XlSaveAsAccessMode枚举。
        //
        //   ConflictResolution:
        //     描述如何解决各种冲突。有关可能值的您有关信息，请参阅XlSaveConflictResolution枚举。
        //
        //   AddToMru:
        //     如果您希望本工作簿加入最近使用文档的列表中，则为True。 默认为false。
        //
        //   TextCodepage:
        //     读取文本文件选项。有关可能值的您有关信息，请参阅MsoEncoding枚举。可选参数。
        //
        //   TextVisualLayout:
        //     读取文本文件选项。有关可能值的您有关信息，请参阅XlTextVisualLayout枚举。可选参数。
        //
        //   Local:
        //     为True，按照当时应用Microsoft Excel的语言和区域设置来保存文件。 如果为False，则使用Visual
        //     Basic for Applications (VBA) 的语言（美国英语），这是Microsoft Excel VBA代码的默认语言。 可选参数。
        [DispId(1925)]
        [LCIDConversion(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveAs([MarshalAs(UnmanagedType.Struct)][In][Optional] object Filename, [MarshalAs(UnmanagedType.Struct)][In][Optional] object FileFormat, [MarshalAs(UnmanagedType.Struct)][In][Optional] object Password, [MarshalAs(UnmanagedType.Struct)][In][Optional] object WriteResPassword, [MarshalAs(UnmanagedType.Struct)][In][Optional] object ReadOnlyRecommended, [MarshalAs(UnmanagedType.Struct)][In][Optional] object CreateBackup, [In][Optional][DefaultParameterValue(XlSaveAsAccessMode.xlNoChange)] XlSaveAsAccessMode AccessMode, [MarshalAs(UnmanagedType.Struct)][In][Optional] object ConflictResolution, [MarshalAs(UnmanagedType.Struct)][In][Optional] object AddToMru, [MarshalAs(UnmanagedType.Struct)][In][Optional] object TextCodepage, [MarshalAs(UnmanagedType.Struct)][In][Optional] object TextVisualLayout, [MarshalAs(UnmanagedType.Struct)][In][Optional] object Local);
    }
}
