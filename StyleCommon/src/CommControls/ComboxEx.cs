/*
 * Extends ComboBox with a label in its template that opens and closes the drop-down when pressed,
 * plus three dependency properties for the template to show. The static constructor makes the
 * control pick up the style keyed by its own type. That template is expected to contain a Label
 * named PART_ShowContentLabel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StyleCommon.CommControls
{
	[TemplatePart(Name = "PART_ShowContentLabel", Type = typeof(Label))]
	public class ComboxEx : ComboBox
	{
		public ComboxEx()
		{
		}

		static ComboxEx()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboxEx), new FrameworkPropertyMetadata(typeof(ComboxEx)));
		}

		public static readonly DependencyProperty NotEmptyFlagProperty = DependencyProperty.Register("NotEmptyFlag", typeof(bool), typeof(ComboxEx), new PropertyMetadata(false));
		public bool NotEmptyFlag
		{
			get
			{
				return (bool)GetValue(NotEmptyFlagProperty);
			}
			set
			{
				SetValue(NotEmptyFlagProperty, value);
			}
		}

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label",
		typeof(string), typeof(ComboxEx), new PropertyMetadata(""));
		public string Label
		{
			get
			{
				return (string)GetValue(LabelProperty);
			}
			set
			{
				SetValue(LabelProperty, value);
			}
		}

		public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("WaterMark",
			typeof(string), typeof(ComboxEx), new PropertyMetadata(""));
		public string WaterMark
		{
			get
			{
				return (string)GetValue(WaterMarkProperty);
			}
			set
			{
				SetValue(WaterMarkProperty, value);
			}
		}

		// 注册自定义模板事件
		private System.Windows.Controls.Label showContentLabel;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Unhooking from the previous label first means re-applying a template neither leaves
			// the old label toggling the list nor doubles the handler.
			if (showContentLabel != null)
			{
				showContentLabel.PreviewMouseLeftButtonDown -= ShowContentLabel_PreviewMouseLeftButtonDown;
			}
			// The as cast yields null when the template lacks the part or the part is not a Label;
			// no click handling is attached then.
			showContentLabel = GetTemplateChild("PART_ShowContentLabel") as Label;
			if (showContentLabel != null)
			{
				showContentLabel.PreviewMouseLeftButtonDown += ShowContentLabel_PreviewMouseLeftButtonDown;
			}
		}

		private void ShowContentLabel_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Only non-editable boxes toggle, so an editable box keeps normal clicks. The Preview
			// event fires before the label's own handling.
			if (this.IsEditable == false)
			{
				this.IsDropDownOpen = !this.IsDropDownOpen;
			}
		}
	}
}
