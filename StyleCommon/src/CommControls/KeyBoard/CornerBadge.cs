/*
 * Defines a small control, drawn from its default theme style, that at arrange time sets itself to
 * 30 by 30, pins to its parent's top-right corner and shifts 8 right and 8 up so it overhangs that
 * corner.
 */
namespace StyleCommon.CommControls.KeyBoard {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    internal class CornerBadge : Control {
        static CornerBadge() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CornerBadge), new FrameworkPropertyMetadata(typeof(CornerBadge)));
        }

        protected override Size ArrangeOverride(Size arrangeBounds) {
            Width=30;
            Height=30;
            HorizontalAlignment=HorizontalAlignment.Right;
            VerticalAlignment=VerticalAlignment.Top;
            var offset=new System.Windows.Media.TranslateTransform();
            offset.X=8;
            offset.Y=-8;
            RenderTransform=offset;
            return base.ArrangeOverride(arrangeBounds);
        }
    }
}
