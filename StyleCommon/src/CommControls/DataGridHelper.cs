/*
 * Static helpers and DataGrid extension methods for searching the WPF visual tree, locating row
 * and cell containers, and moving keyboard focus into a cell's TextBox. With virtualization a row
 * or cell may have no container yet, so the row and cell lookups scroll the item into view, force
 * a layout pass and then ask again. A cell by index is found through GetRow and then the row's
 * DataGridCellsPresenter. The tree searches are depth-first and return the first match.
 * FocusTextBoxColumn and NextColumn build on these lookups to place the caret in an editable cell.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace StyleCommon.CommControls
{
  public static class DataGridHelper
  {
    /// <summary>
    /// Checks a child and then recurses into it before moving to the next sibling, so the result is
    /// the first match in depth-first order, or null when there is none.
    /// </summary>
    public static T GetVisualChild<T>(Visual parent) where T : Visual
    {
      T child = default(T);
      int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < numVisuals; i++)
      {
        Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
        child = v as T;
        if (child == null)
          child = GetVisualChild<T>(v);
        if (child != null)
          break;
      }
      return child;
    }

    public static DataGridCell GetCell(this DataGrid grid, DataGridRow row, int column)
    {
      if (row != null)
      {
        // The presenter exists only after the row's template has been applied; scrolling the row
        // and column into view and calling UpdateLayout creates it before the second search.
        DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
        if (presenter == null)
        {
          grid.ScrollIntoView(row.Item, grid.Columns[column]);
          grid.UpdateLayout();
          presenter = GetVisualChild<DataGridCellsPresenter>(row);
        }
        // Returns null when the container for that column position has not been generated.
        return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
      }
      return null;
    }

    public static DataGridCell GetCell1(this DataGrid grid, DataGridRow row, int column)
    {
      if (row != null)
      {
        DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
        if (presenter == null)
        {
          grid.ScrollIntoView(row.Item, grid.Columns[column]);
          grid.UpdateLayout();
          presenter = GetVisualChild<DataGridCellsPresenter>(row);
        }
        return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
      }
      return null;
    }

    public static DataGridCell GetCell(this DataGrid grid, int row, int column)
    {
      DataGridRow rowContainer = grid.GetRow(row);
      return grid.GetCell(rowContainer, column);
    }

    /// <summary>
    /// ContainerFromIndex returns null for rows that are virtualized away; the fallback lays out
    /// the grid, scrolls the item into view and retries. The index must be within Items, because
    /// grid.Items[index] is read.
    /// </summary>
    public static DataGridRow GetRow(this DataGrid grid, int index)
    {
      DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
      if (row == null)
      {
        grid.UpdateLayout();
        grid.ScrollIntoView(grid.Items[index]);
        row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
      }
      return row;
    }

    public static DataGridRow GetRow(this DataGrid grid, DataGridColumn dataGridColumn)
    {
      return grid.ItemContainerGenerator.ContainerFromItem(dataGridColumn) as DataGridRow;
    }

    /// <summary>
    /// Null when nothing is selected or the selected row has no generated container.
    /// </summary>
    public static DataGridRow GetSelectedRow(this DataGrid grid)
    {
      return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem);
    }

    /// <summary>
    /// Uses the same scroll-and-retry fallback as GetRow, so the index must also be within Items.
    /// </summary>
    public static void SetSelectedRow(this DataGrid grid, int index)
    {
      var dataGridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
      if (dataGridRow == null)
      {
        grid.UpdateLayout();
        grid.ScrollIntoView(grid.Items[index]);
        dataGridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
      }
      dataGridRow.IsSelected = true;
    }

    public static void ScrollToBottom(this DataGrid grid)
    {
      // Scrolls the first ScrollViewer found depth-first in the grid's template.
      ScrollViewer scrollViewer = GetVisualChild<ScrollViewer>(grid);
      if (scrollViewer != null)
        scrollViewer.ScrollToBottom();
    }

    public static void FocusFirstRow(this DataGrid grid)
    {
      DataGridCell firstCell = grid.GetCell(0, 0);
      if (firstCell != null)
        firstCell.Focus();
    }

    public static int GetActualRowCount(this DataGrid grid)
    {
      if (grid == null)
        return 0;
      // Counts how many 40-unit rows fit in the current height: an ActualHeight of 250 gives
      // floor(6.25) = 6.
      return Convert.ToInt32(Math.Floor(grid.ActualHeight / 40.0));
    }

    /// <summary>
    /// Matches on the Name property, testing each node before its descendants. When a node's name
    /// matches but its type is not T, `as T` returns null and the search stops there.
    /// </summary>
    public static T FindVisualChildByName<T>(Visual parent, string name) where T : Visual
    {
      if (parent != null)
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
          var child = VisualTreeHelper.GetChild(parent, i) as Visual;
          if (child.GetValue(FrameworkElement.NameProperty) as string == name)
            return child as T;
          var result = FindVisualChildByName<T>(child, name);
          if (result != null)
            return result;
        }
      return null;
    }

    /// <summary>
    /// Searches only the descendants of obj and never obj itself.
    /// </summary>
    public static T FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(obj, i);
        if (child != null && child is T)
          return (T)child;
        else
        {
          T childOfChild = child.FindVisualChild<T>();
          if (childOfChild != null)
            return childOfChild;
        }
      }
      return null;
    }

    public static T FindVisualParent<T>(this DependencyObject obj) where T : DependencyObject
    {
      DependencyObject parent = VisualTreeHelper.GetParent(obj);
      if (parent == null)
        return null;
      if (parent is T)
        return parent as T;
      return parent.FindVisualParent<T>();
    }

    /// <summary>
    /// Looks for the DataGridCell whose column has the given DisplayIndex. The search does not go
    /// below any cell, and cells with other indexes are passed over.
    /// </summary>
    public static DataGridCell FindVisualChild(DependencyObject obj, int displayindex)
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(obj, i);
        if (child != null && child is DataGridCell)
        {
          var datagridcell = (DataGridCell)child;
          if (datagridcell.Column.DisplayIndex == displayindex)
            return datagridcell;
        }
        else
        {
          DataGridCell childOfChild = FindVisualChild(child, displayindex);
          if (childOfChild != null)
            return childOfChild;
        }
      }
      return null;
    }

    /// <summary>
    /// The recursive call passes a Visual, so it resolves to the Visual overload above.
    /// </summary>
    public static T FindVisualChildByName<T>(DependencyObject parent, string name)
    where T : Visual
    {
      if (parent != null)
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
          var child = VisualTreeHelper.GetChild(parent, i) as Visual;
          if (child.GetValue(FrameworkElement.NameProperty) as string == name)
            return child as T;
          var result = FindVisualChildByName<T>(child, name);
          if (result != null)
            return result;
        }
      return null;
    }

    /// <summary>
    /// All exceptions are swallowed, so focus stays where it was if the row, cell or named TextBox
    /// cannot be reached. An item not in the grid gives index -1 and ends in the catch.
    /// </summary>
    public static void FocusTextBoxColumn(this DataGrid grid, object objItem, int colIndex, string controlName)
    {
      try
      {
        var index = grid.Items.IndexOf(objItem);
        var cell = grid.GetCell(index, colIndex);
        if (cell != null)
        {
          var textBox = FindVisualChildByName<TextBox>(cell, controlName);
          if (textBox != null)
          {
            textBox.Focus();
            textBox.SelectAll();
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Focuses the first TextBox at or after display index `index` in the selected row, moving one
    /// column to the right whenever a cell has none. With 4 columns and no TextBox at index 3, the
    /// method recurses with 4, finds no cell there and returns because 4 + 1 &gt; 4.
    /// </summary>
    public static void NextColumn(DataGrid DatagridDetail, int index)
    {
      var idx = DatagridDetail.Items.IndexOf(DatagridDetail.SelectedItem);
      if (idx < 0)
        return;
      DataGridCell lastCell = FindVisualChild(GetRow(DatagridDetail, idx), index);
      if (lastCell != null)
      {
        // FindVisualChild returns the first TextBox descendant, which in a date cell is the
        // DatePicker's own DatePickerTextBox; that case is skipped as if the cell had no editor.
        var msgTextVM = lastCell.FindVisualChild<TextBox>();
        if (msgTextVM != null && msgTextVM is not DatePickerTextBox)
        {
          msgTextVM.Focus();
          msgTextVM.SelectAll();
          return;
        }
        else
        {
          if (lastCell.Column.DisplayIndex + 1 > DatagridDetail.Columns.Count)
            return;
          NextColumn(DatagridDetail, lastCell.Column.DisplayIndex + 1);
        }
      }
      else
      {
        if (index + 1 > DatagridDetail.Columns.Count)
          return;
        NextColumn(DatagridDetail, index + 1);
      }
    }
  }
}
