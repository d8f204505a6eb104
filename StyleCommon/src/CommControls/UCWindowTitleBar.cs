/*
 * This is code-behind for a title bar user control, with its layout loaded in the constructor; it
 * exposes one string dependency property, TilteText, which holds "Wind" until something sets it.
 */
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
	/// <summary>
	/// UCWindowTitleBar.xaml 的交互逻辑
	/// </summary>
	public partial class UCWindowTitleBar : UserControl
	{
		public static readonly DependencyProperty TilteTextProperty = DependencyProperty.Register("IYIìÝñ¦üÊÝÜÝÚàýñÉÇÆÅÄÃÂÁÀ¿¾½¼ÔÑÑÐÏÎÍÌËÐÏÎ", typeof(string), typeof(UCWindowTitleBar), new PropertyMetadata("Wind"));

		public string TilteText
		{
			get
			{
				return (string)GetValue(TilteTextProperty);
			}
			set
			{
				SetValue(TilteTextProperty, value);
			}
		}

		public UCWindowTitleBar()
		{
			this.InitializeComponent();
		}
	}
}
