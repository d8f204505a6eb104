/*
 * Draws a red rectangle on its canvas from the public MX, MY, MWidth and MHeight values. It adds
 * an optional hint label at the rectangle's top-left corner and, when the dish in foods has a
 * name, a name-and-price label under it. Drawing happens once in Loaded, so these fields and foods
 * must be set before the control loads; later changes are not redrawn. The DataPoints dependency
 * property separately positions the Thumb from its first point.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
namespace StyleCommon.CommControls
{
	public partial class MarkLine : UserControl
	{
		/// <summary>
		/// The value 1 adds the hint label at the box corner.
		/// </summary>
		public int BtnType;
		public Models.DtoModels.AIModels.AIFoods foods;
		public double MX;
		public double MY;
		public double MWidth;
		public double MHeight;

		public MarkLine()
		{
			this.InitializeComponent();
			this.Loaded += MarkLine_Loaded;
		}

		/// <summary>
		/// 加载模拟框
		/// </summary>
		private void MarkLine_Loaded(object sender, RoutedEventArgs e)
		{
			Rectangle r = new Rectangle();
			r.Stroke = new SolidColorBrush(Colors.Red);
			// A negative width or height returns before anything is added, so the control shows
			// only its Thumb.
			if (MWidth < 0 || MHeight < 0)
			{
				return;
			}
			r.Width = MWidth;
			r.Height = MHeight;
			Canvas.SetLeft(r, MX);
			Canvas.SetTop(r, MY);

			if (BtnType == 1)
			{
				TextBlock txt = new TextBlock();

				txt.Text = (BtnType == 0 ? "" : "按住拖动款台框中菜品或餐厅名字");
				txt.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3A87AD"));
				txt.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB62F"));

				Canvas.SetLeft(txt, MX);
				Canvas.SetTop(txt, MY);

				canvas.Children.Add(txt);
			}
			// foods is dereferenced here, so it must be assigned even when BtnType is not 1.
			if (!string.IsNullOrEmpty(foods.FoodsName))
			{
				TextBlock txt = new TextBlock();
				txt.TextWrapping = TextWrapping.Wrap;
				txt.Text = string.Format("{0}\n价格({1})\n", foods.FoodsName, foods.FoodsPrice);
				txt.FontSize = 16;
				txt.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB62F"));

				Canvas.SetLeft(txt, MX);
				// Places the label just below the box: MY 20 and MHeight 80 put its top at 100.
				Canvas.SetTop(txt, MY + MHeight);

				canvas.Children.Add(txt);
			}

			// Added last, so the box draws over both labels.
			canvas.Children.Add(r);
		}

		private void ThumbLeftTop_DragDelta(object sender, DragDeltaEventArgs e)
		{
		}

		public PointCollection DataPoints
		{
			get
			{
				return (PointCollection)GetValue(DataPointsProperty);
			}
			set
			{
				SetValue(DataPointsProperty, value);
			}
		}
		public static readonly DependencyProperty DataPointsProperty = DependencyProperty.Register("DataPoints", typeof(System.Windows.Media.PointCollection), typeof(MarkLine), new PropertyMetadata(new PointCollection
			{
				new Point(0, 0),
				new Point(0, 0),
				new Point(0, 0),
				new Point(0, 0)
			}, OnDataPointsChanged));
		private static void OnDataPointsChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			// The callback runs only when a different collection is assigned; editing points
			// inside the existing collection moves nothing. Only the first point is used, shifted
			// by 50 on each axis: (120, 80) puts the Thumb at left 70, top 30.
			if (e.NewValue != e.OldValue)
			{
				MarkLine markLine = (MarkLine)d;
				PointCollection dataPoints = (PointCollection)e.NewValue;
				Canvas.SetLeft(markLine.ThumbLeftTop, dataPoints[0].X - 50);
				Canvas.SetTop(markLine.ThumbLeftTop, dataPoints[0].Y - 50);
			}
		}
	}
}
