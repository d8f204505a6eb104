/*
 * Shared helpers for view models and views that keep no state. They copy sequences into
 * ObservableCollection instances for binding, merge two lists without repeats, and walk the WPF
 * visual tree down or up to find controls by type or name. They also copy a base-class object's
 * properties into a new derived-class object and import the Win32 keybd_event call with its key
 * constants.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DravaTro.ViewModelHelper
{
    public static class BaseHelper
    {
        /// <summary>
        /// These are Win32 virtual-key codes for Ctrl and A, plus the flag that marks a key
        /// release, for use with keybd_event.
        /// </summary>
        public const byte vbKeyControl = 17;
        public const int KEYEVENTF_KEYUP = 0x2;
        public const byte vbKeyA = 65;
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// A null source gives an empty collection, never null. The collection is new, but its
        /// items are the same references as the source's.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            ObservableCollection<T> c = new ObservableCollection<T>();
            if (coll != null)
            {
                foreach (var e in coll)
                    c.Add(e);
            }
            return c;
        }

        /// <summary>
        /// Fills an existing collection in place, so bindings to that instance see the change. It
        /// is cleared first, so a null source leaves it empty.
        /// </summary>
        public static void ToObservableCollection<T>(this IEnumerable<T> coll, ObservableCollection<T> list)
        {
            list.Clear();
            if (coll != null)
            {
                foreach (var e in coll)
                    list.Add(e);
            }
        }


        /// <summary>
        /// 合并两个List(不重复)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<T> ListmMrge<T>(List<T> list1, List<T> list2)
        {
            // A copy of list1 with list2's items is taken, and the returned new list drops
            // repeats using default equality. Example: {1,2} and {2,3} leave list1 as {1,2}
            // and return {1,2,3}. For classes without an overridden Equals, only the same instance
            // counts as a repeat.
            list1 = list1.Concat(list2).ToList();
            return list1.Union(list2).ToList();
        }

        /// <summary>
        /// 查找可视化子控件
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first: the whole subtree of an earlier child is searched before any later
            // sibling, and the first match is returned. Without a match the result is null.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// 获取模板中的子控件 通过控件类型和控件名或  去xaml中获取
        /// </summary>
        public static T GetChildByName<T>(this DependencyObject obj, string elementName) where T : FrameworkElement
        {
            // A null or empty name matches any element of type T. A T whose name differs is still
            // searched into, so a matching descendant below it can be found.
            DependencyObject child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T && (((T)child).Name == elementName || string.IsNullOrEmpty(elementName)))
                {
                    return (T)child;
                }
                else
                {
                    var gchild = GetChildByName<T>(child, elementName);
                    if (gchild != null)
                        return gchild;
                }
            }
            return null;
        }

        /// <summary>
        /// auto copy class data
        /// </summary>
        /// <typeparam name="TParent">base class</typeparam>
        /// <typeparam name="TChild">derived class</typeparam>
        /// <param name="parent">pass parent class</param>
        /// <returns></returns>
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {
            // Copies each public property of TParent that has both a getter and a setter into a
            // new TChild. The copy is shallow, so reference-type values are shared with the
            // source, and properties added by TChild keep their defaults.
            var child = new TChild();
            var ParentType = typeof(TParent);
            var Properties = ParentType.GetProperties();
            foreach (var copyProperty in Properties)
            {
                if (copyProperty.CanRead && copyProperty.CanWrite)
                {
                    copyProperty.SetValue(child, copyProperty.GetValue(parent, null), null);
                }
            }
            return child;
        }



        /// <summary>
        /// 获取控件其父窗体控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // Starts with the element itself, so it returns the element when it is already a T.
            // The walk ends with null at the root or at a parent that is not a UIElement.
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }
        /// <summary>
        /// 通过递归查找控件的子元素
        /// </summary>
        /// <typeparam name="T">children element of control</typeparam>
        /// <param name="dependencyObject">parent control</param>
        /// <returns></returns>
        public static List<T> FindVisualChild<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            try
            {
                // Collects every descendant of type T in depth-first order, including T elements
                // nested inside other matches. If an exception occurs, it shows the message and
                // returns null rather than a partial list.
                List<T> list = new List<T>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    var child = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (child != null && child is T)
                    {
                        list.Add(child as T);
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            list.AddRange(childOfChildren);
                        }
                    }
                    else
                    {
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            list.AddRange(childOfChildren);
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
