/*
 * Shared static helpers for the WPF view models, in three groups. Extension methods fill an
 * ObservableCollection from any sequence, and a merge method joins two lists without duplicates.
 * Visual-tree searches go down through VisualTreeHelper children, or up through parents, to find
 * controls by type or by name. A reflection-based copier builds a derived object from a base one,
 * and a keybd_event import with its constants can send synthetic keystrokes.
 */
using StyleCommon.WIN.View;
using StyleCommon.WIN.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace DravaTro.ViewModelHelper
{
    public static class BaseHelper
    {
        /// <summary>
        /// Values meant to be passed to keybd_event as the key code (bVk) and the flags (dwFlags).
        /// </summary>
        public const byte vbKeyControl = 17;
        public const Int32 KEYEVENTF_KEYUP = 2;
        public const byte vbKeyA = 65;
        #region | 键盘操作 |
        [DllImport("User32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags,
      Int32 dwExtraInfo);
        #endregion
        #region | 拓展方法 |
        /// <summary>
        /// 数组转ObservableCollection
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            // A null source gives an empty collection rather than null, so callers can bind the
            // result directly.
            var c = new ObservableCollection<T>();
            if (coll != null)
            {
                foreach (var e in coll) c.Add(e);
            }
            return c;
        }

        /// <summary>
        /// 实体类转到指定集合
        /// </summary>
        /// <param name="coll">原实体类</param>
        /// <param name="list">目的集合</param>
        public static void ToObservableCollection<T>(this IEnumerable<T> coll, ObservableCollection<T> list)
        {
            // The target is cleared first, so a null source leaves it empty. The target itself
            // must not be null.
            list.Clear();
            if (coll != null)
            {
                foreach (var e in coll) list.Add(e);
            }
        }

        /// <summary>
        /// 两个集合合并
        /// </summary>
        public static List<T> ListmMrge<T>(List<T> list1, List<T> list2)
        {
            //合并列表除去相同的后赋值
            List<T> reList = new List<T>();
            reList.AddRange(list1);//将两个列表放到一个列表中
            // Union keeps the first occurrence of each element under default equality, in order,
            // so duplicates within list1 are also removed. Example: [1,2,2] and [2,3] give
            // [1,2,3]. A null list makes AddRange or Union throw ArgumentNullException.
            return reList.Union(list2).ToList();
        }
        #endregion
        #region | Picker |

        /// <summary>
        /// 获取指定Element的子级
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first search that never tests parent itself. A child's whole subtree is
            // searched before its next sibling, and the first match wins; it returns null
            // (default) when nothing matches.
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
        /// 获取指定名称的控件在此控件中的内部控件
        /// </summary>
        /// <param name="obj">当前控件</param>
        /// <param name="elementName">内部控件名称</param>
        /// <returns>内嵌的控件，未找到则为null</returns>
        public static T GetChildByName<T>(this DependencyObject obj, string elementName) where T : FrameworkElement
        {
            DependencyObject child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // A null or empty elementName matches any element of type T. Otherwise the name
                // must match exactly, case included.
                if (child is T && (((T)child).Name == elementName
                    || string.IsNullOrEmpty(elementName)))
                {
                    return (T)child;
                }
                else
                {
                    // The search goes into a child's subtree only when that child is not itself
                    // the match.
                    T result = GetChildByName<T>(child, elementName);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        //自动复制对象
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {

            // Copies only public properties visible on TParent that have both a getter and a
            // setter. It copies references, not deep copies, and properties found only on TChild
            // keep their defaults.
            TChild child = new TChild();
            var ParentType = typeof(TParent);
            var Properties = ParentType.GetProperties();
            foreach (var pi in Properties)
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    pi.SetValue(child, pi.GetValue(parent, null), null);
                }
            }
            return child;
        }

        /// <summary>
        /// 获取指定UI元素的指定类型的第一个父级控件实例
        /// </summary>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The walk starts at element itself, so element is returned when it is already a T. A
            // parent that is not a UIElement ends the walk with null.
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

        public static List<T> FindVisualChild<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            try
            {
                // Collects every descendant of type T in depth-first order, including T elements
                // nested inside other T matches.
                List<T> resultCollection = new List<T>();

                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    var child = VisualTreeHelper.GetChild(dependencyObject, i);

                    if (child is T)
                    {
                        if (child != null && child is T)
                        {
                            resultCollection.Add((T)child);
                            List<T> resultT = FindVisualChild<T>(child);
                            if (resultT != null)
                            {
                                resultCollection.AddRange(resultT);
                            }
                        }
                    }
                    else
                    {
                        List<T> tempCollection = FindVisualChild<T>(child);
                        if (tempCollection != null)
                        {
                            resultCollection.AddRange(tempCollection);
                        }
                    }
                }
                return resultCollection;
            }
            catch (System.Exception exDetail)
            {
                // Any exception shows a message box and returns null instead of a list. The
                // recursive calls above skip null results for this reason.
                MessageBox.Show(exDetail.Message);
                return null;
            }
        }

        #endregion
    }
}
