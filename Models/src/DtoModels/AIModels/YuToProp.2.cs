/*
 * Defines three WPF attached properties that any UIElement can carry: an integer index, a title
 * text and a notes text. Each one is registered once in a static field. Its paired static Get and
 * Set methods read and write the value on the element passed in. XAML needs that Get/Set naming to
 * resolve the attached-property syntax.
 */
using System;
using System.Windows;

namespace Models.DtoModels.AIModels
{
    public class YuToProp
    {
        /// <summary>
        /// An element that never had Index set returns -1, which is distinct from a real position
        /// 0.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.RegisterAttached("Index", typeof(int), typeof(YuToProp), new PropertyMetadata(-1));

        public static void SetIndex(UIElement element, int value)
        {
            element.SetValue(IndexProperty, value);
        }

        public static int GetIndex(UIElement element)
        {
            // The cast matches the int type registered for Index. A null element fails here before
            // any value is read.
            return (int)element.GetValue(IndexProperty);
        }

        /// <summary>
        /// Both text properties default to an empty string rather than null, so the getters return
        /// an empty string for an unset element.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty =
          DependencyProperty.RegisterAttached("TitleText", typeof(string), typeof(YuToProp), new PropertyMetadata(""));

        public static void SetTitleText(UIElement element, string value)
        {
            element.SetValue(TitleTextProperty, value);
        }

        public static string GetTitleText(UIElement element)
        {
            return (string)element.GetValue(TitleTextProperty);
        }

        public static readonly DependencyProperty NotesTextProperty =
         DependencyProperty.RegisterAttached("NotesText", typeof(string), typeof(YuToProp), new PropertyMetadata(""));

        public static void SetNotesText(UIElement element, string value)
        {
            element.SetValue(NotesTextProperty, value);
        }

        public static string GetNotesText(UIElement element)
        {
            return (string)element.GetValue(NotesTextProperty);
        }
    }
}
