/*
 * Static helpers for the screens: a user32 key-event import with its key codes, a list union,
 * depth-first searches down the visual tree by type or name, a walk up the tree to the nearest
 * element of a type, and a copy of a base object's properties into a new derived one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace StyleCommon.CommControls
{
    public static class BaseHelper
    {
        /// <summary>
        /// Sends one synthetic key event; the constants below supply the Control and A key codes
        /// and the key-up flag for it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(

            System.Byte bVk,    //虚拟键值

            System.Byte bScan,// 一般为0

            int dwFlags,        //这里是整数类型  0 为按下，2为释放

            int dwExtraInfo     //这里是整数类型 一般情况下设成为 0
            );


        public const byte vbKeyControl = 0x11;
        public const int KEYEVENTF_KEYUP = 0x2;
        public const byte vbKeyA = 0x41;

        /// <summary>
        /// list的并集
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static List<T> ListmMrge<T>(List<T> first, List<T> second)
        {
            // A copy of first with second appended is taken before the union, so the caller's first
            // list is left as it is. Union then drops duplicates by default equality and keeps
            // first-seen order: [1,2] and [2,3] give [1,2,3].
            first = first.Concat(second).ToList();

            return first.Union(second).ToList();
        }

        /// <summary>
        /// 获取子控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T grid = null;
            // Depth-first and pre-order: each child is tested before its own children, and the
            // first match ends the loop. The parent itself is never tested, and the result is null
            // when no descendant is a T.
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);

                grid = v as T;

                if (grid == null)
                {
                    grid = GetVisualChild<T>(v);
                }
                if (grid != null)
                {
                    break;
                }
            }
            return grid;
        }

        public static T GetChildByName<T>(this System.Windows.DependencyObject obj, string elementName) where T : System.Windows.FrameworkElement
        {
            System.Windows.DependencyObject child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // A null or empty elementName matches the first T found. The search is depth-first
                // and returns null when nothing matches.
                if (child is T && (((T)child).Name == elementName || string.IsNullOrEmpty(elementName)))
                {
                    return (T)child;
                }

                var res = child.GetChildByName<T>(elementName);
                if (res != null)
                {
                    return res;
                }
            }
            return default(T);
        }

        /// <summary>
        /// 自动拷贝。父类对象拷到子类对象,TChild需要有无参构造函数
        /// </summary>
        /// <typeparam name="TParent"></typeparam>
        /// <typeparam name="TChild"></typeparam>
        /// <param name="parent"></param>
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {

            Type type = typeof(TParent);
            TChild child = new TChild();
            // Copies only the public properties of TParent that have both a getter and a setter;
            // properties only the child has keep their defaults. Values are assigned as they are,
            // so reference-type properties end up shared by parent and child.
            PropertyInfo[] propertyInfo = type.GetProperties();
            foreach (var item in propertyInfo)
            {
                if (item.CanRead && item.CanWrite)
                {
                    item.SetValue(child, item.GetValue(parent, null), null);
                }
            }
            return child;
        }

        public static T FindVisualParent<T>(System.Windows.UIElement element) where T : System.Windows.UIElement
        {
            // Starts with element itself, so an element that is already a T is returned. The walk
            // returns null at the root or when the next parent is not a UIElement.
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as System.Windows.UIElement;
            }

            return null;
        }


    }
}
