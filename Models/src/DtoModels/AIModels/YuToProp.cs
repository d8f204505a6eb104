/*
 * Registers three WPF attached properties, an int Index and two strings TitleText and NotesText,
 * that any UIElement can carry, with static Get and Set pairs as the accessor convention. Index
 * defaults to -1, so an element never given an index reads back -1 rather than 0.
 */
using System;
using System.Windows;

namespace Models.DtoModels.AIModels
{
    public class YuToProp
    {
        /// <summary>
        /// Registered with typeof(int), so the cast in GetIndex always unboxes an int; WPF rejects
        /// values of another type.
        /// </summary>
        public static readonly DependencyProperty IndexProperty = DependencyProperty.RegisterAttached("Index", typeof(int), typeof(YuToProp), new PropertyMetadata(-1));

        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.RegisterAttached("TitleText", typeof(string), typeof(YuToProp), new PropertyMetadata(""));

        public static readonly DependencyProperty NotesTextProperty = DependencyProperty.RegisterAttached("NotesText", typeof(string), typeof(YuToProp), new PropertyMetadata(""));




        /// <summary>
        /// The accessors must stay named SetIndex and GetIndex for XAML to find "Index"; a null
        /// element throws NullReferenceException.
        /// </summary>
        public static void SetIndex(UIElement element, int value)
        {
            element.SetValue(IndexProperty, value);
        }

        public static int GetIndex(UIElement element)
        {
            return (int)element.GetValue(IndexProperty);
        }



        public static void SetTitleText(UIElement element, string value)
        {
            element.SetValue(TitleTextProperty, value);
        }

        public static string GetTitleText(UIElement element)
        {
            return (string)element.GetValue(TitleTextProperty);
        }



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
