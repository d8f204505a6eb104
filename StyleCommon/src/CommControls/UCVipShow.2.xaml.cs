/*
 * This is code-behind for a user control whose content is loaded from its XAML by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
	/// <summary>
	/// UCVipShow.xaml 的交互逻辑
	/// </summary>
	public partial class UCVipShow : UserControl
	{
		public UCVipShow()
		{
			this.InitializeComponent();
		}
	}
}
