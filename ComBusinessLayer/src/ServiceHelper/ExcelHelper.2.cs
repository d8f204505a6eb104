/*
 * Exports the rows of a WPF DataGrid to an .xlsx file that the user picks in a save dialog, by
 * driving Excel through COM interop. The first grid column is left out. The headers of the other
 * columns fill sheet row 1, and each item's bound property values fill the rows below, formatted
 * as text. Excel is quit and released in a finally block whether or not the export succeeds.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows;
using System.Windows.Controls;
using System.Data;

namespace ComBusinessLayer.ServiceHelper
{
    public static class ExcelHelper
    {
        // Export data to excel.
        public static void ExportToExcel(DataGrid dataGrid)
        {
            //实例化，保存文件到本地
            SaveFileDialog msaveFile = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx" };
            //成功以后保存文件到本地,先获取，文件的路径
            if (msaveFile.ShowDialog() == true)
            {
                System.IO.FileInfo file = new System.IO.FileInfo(msaveFile.FileName);
                //实例化excel对象
                Excel.Application excel = (Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                try
                {
                Excel.Workbook workBook = excel.Workbooks.Add(Type.Missing);
                Excel.Worksheet worksheet = (Excel.Worksheet)workBook.Worksheets[1];

                // Grid column 0 is skipped. With 4 grid columns, i runs 0 to 2, so sheet columns 1
                // to 3 get the headers of grid columns 1 to 3.
                for (int i = 0; i < dataGrid.Columns.Count - 1; i++)
                {
                    worksheet.Cells[1, i + 1] = dataGrid.Columns[i + 1].Header;
                }

                // Data starts below the header, so item i goes to sheet row i + 2.
                for (int i = 0; i < dataGrid.Items.Count; i++)
                {
                    var item = dataGrid.Items[i];
                    for (int u = 0; u < dataGrid.Columns.Count - 1; u++)
                    {
                        //获取DataGrid的每列前台一一对应的绑定名称属性
                        System.Windows.Data.Binding b = (dataGrid.Columns[u + 1] as DataGridBoundColumn)?.Binding as System.Windows.Data.Binding;
                        // Columns without a Binding, such as template columns, leave their cell
                        // blank.
                        if (b != null)
                        {
                            string columnName = b.Path.Path;//得到绑定路径
                            // Only a property named by the whole binding path is found. If the
                            // item has no such property, the value written is null.
                            object columnValue = item.GetType().GetProperty(columnName)?.GetValue(item, null);////根据反射获取实体类对应属性名的值
                            dynamic r = worksheet.Cells[i + 2, u + 1];
                            // "@" marks the cell as text before the value is written, so Excel
                            // keeps the value as given rather than converting it.
                            r.NumberFormatLocal = "@";
                            worksheet.Cells[i + 2, u + 1] = columnValue;
                        }
                    }
                }

                worksheet.Columns.EntireColumn.AutoFit();//设置自动适应宽度
                workBook.SaveAs(file.FullName, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                    Excel.XlSaveAsAccessMode.xlNoChange, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                workBook.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                }
                finally
                {
                    // This runs even if the export throws, so the Excel instance is always shut
                    // down and its COM reference released.
                    excel.Quit();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(excel);
                }
            }
        }
    }
}
