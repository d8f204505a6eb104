/*
 * Searches the WPF visual tree below an element and returns the first descendant of a given type,
 * or null.
 */
using System.Windows;
using System.Windows.Media;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// UIHelper 类提供一些常用的UI操作
    /// </summary>
    public static class VisualUIHelper
    {
        /// <summary>
        /// 查找元素的子元素
        /// </summary>
        /// <typeparam name="T">子元素类型</typeparam>
        /// <param name="parent">待查找的元素</param>
        /// <returns>如果查找到，返回第一个符合条件的元素；否则为null</returns>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            // The search is depth-first. Each child is tested, then searched in full before the
            // next sibling, so a match deep under the first child wins over a later direct child.
            // The parent itself is never tested.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                //获得当前children
                var child = VisualTreeHelper.GetChild(parent, i);
                //如果符合条件
                if (child is T tChild) return tChild;

                //如果没有符合条件的递归的搜索下一代
                T childOfChild = FindVisualChild<T>(child);
                //递归搜索子元素，如果找到立刻返回
                //如果没有子元素下一代会执行上面的for语句
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }

    }
}
