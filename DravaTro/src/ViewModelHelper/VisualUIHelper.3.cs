/*
 * Searches a WPF visual tree depth-first and returns the first descendant of type T, or null when
 * none exists.
 */
using System.Windows;
using System.Windows.Media;

namespace DravaTro.ViewModelHelper
{
    public static class VisualUIHelper
    {
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // The parent itself is never tested, only its descendants, and each child's whole
                // subtree is searched before its next sibling.
                if (child is T result)
                {
                    return result;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }
    }
}
