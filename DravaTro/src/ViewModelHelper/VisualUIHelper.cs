/*
 * Searches the WPF visual tree depth-first for the first descendant of a given type. Each child is
 * tested before its own subtree is searched.
 */
using System.Windows;
using System.Windows.Media;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 控件驱动工具
    /// </summary>
    public static class VisualUIHelper
    {
        /// <summary>
        /// 查找指定Visual的指定类型的子Visual
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    return (T)child;
                }
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            // Returned when no descendant matches, and also when parent has no children.
            return null;
        }
    }
}
