/*
 * A templated control that pins itself, at 30 by 30, to its parent's top-right corner and
 * overhangs it by 8 units.
 */
using System.Windows.Media;
using System.Windows;

namespace CornerButtons
{
    class CornerButton : System.Windows.Controls.Control
    {
        static CornerButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CornerButton), new FrameworkPropertyMetadata(typeof(CornerButton)));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Width = 30;
            Height = 30;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // Positive X moves right and negative Y moves up, so the button sticks out past the
            // corner.
            RenderTransform = new TranslateTransform() { X = 8, Y = -8 };
            return base.ArrangeOverride(finalSize);
        }
    }
}
