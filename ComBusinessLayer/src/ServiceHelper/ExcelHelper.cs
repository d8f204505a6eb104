/*
 * Exports the rows shown in a WPF DataGrid to an .xlsx file through Excel COM automation. The user
 * picks a target in a save dialog, then a new Excel instance gets one workbook and writes to its
 * first sheet. The grid's first column is skipped, the remaining headers go into row 1, and every
 * bound cell value follows below as text. The workbook is saved, closed and Excel is quit, all
 * within the one call.
 */
using System;
using System.Windows.Controls;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Data;

namespace ComBusinessLayer.ServiceHelper
{
    public static class ExcelHelper
    {
        //将DataGird组件中的内容导出到Excel文件
        public static void ExportToExcel(DataGrid dataGrid)
        {
            FileInfo fileForSave;
            Microsoft.Win32.SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "*.xlsx|*.xlsx";//设置文件保存类型
            // Nothing is created or written when the user cancels the dialog.
            if (sfd.ShowDialog() == true)
            {
                fileForSave = new FileInfo(sfd.FileName);
                // Starts Excel from its COM class id rather than by a typed constructor, then
                // casts it to the interop Application type.
                Microsoft.Office.Interop.Excel.Application xlApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                try
                {
                //创建Excel应用
                Microsoft.Office.Interop.Excel.Workbook xlWorkBook = xlApp.Workbooks.Add(Type.Missing);
                //创建一个工作簿
                Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)xlWorkBook.Worksheets[1];
                //创建一个工作表
                for (int i = 0; i < dataGrid.Columns.Count - 1; i++)
                {
                    // Grid column 0 is never exported: with 4 grid columns, headers of grid
                    // columns 1, 2, 3 land in sheet cells A1, B1, C1.
                    xlWorkSheet.Cells[1, i + 1].Value = dataGrid.Columns[i + 1].Header;
                }//表头
                // Item i is written to sheet row i + 2 because row 1 holds the headers, so the
                // first item lands in row 2.
                for (int i = 0; i < dataGrid.Items.Count; i++)
                {
                    var temp = dataGrid.Items[i];
                    for (int j = 0; j < dataGrid.Columns.Count - 1; j++)
                    {
                        //通过绑定路径获取绑定到列的属性
                        var binding = (dataGrid.Columns[j + 1] as DataGridBoundColumn)?.Binding as Binding;
                        // Columns whose binding isn't a plain Binding are left empty in the sheet.
                        if (binding != null)
                        {
                            string path = binding.Path.Path;
                            // The binding path is used as a single property name on the row item's
                            // runtime type, read by reflection.
                            var prop = temp.GetType().GetProperty(path);
                            var value = prop.GetValue(temp, null);
                            var xlc = xlWorkSheet.Cells[i + 2, j + 1];
                            // Setting text format "@" before writing keeps Excel from converting
                            // values, e.g. dropping leading zeros from codes.
                            xlc.NumberFormat = "@";
                            xlWorkSheet.Cells[i + 2, j + 1].Value = value;
                        }
                    }
                }
                xlWorkSheet.Columns.EntireColumn.AutoFit();
                //自动调整到最合适列宽
                xlWorkBook.SaveAs(sfd.FileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                // The workbook is closed before Quit so the Excel process is asked to end with no
                // open documents.
                xlWorkBook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                finally
                {
                    xlApp.Quit();
                    Marshal.ReleaseComObject(xlApp);
                }
            }
        }
    }
}
