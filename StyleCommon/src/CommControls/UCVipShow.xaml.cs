/*
 * Code-behind for a user control that only loads its XAML layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using UuLxoHU554ru6FJkhXMa;


namespace StyleCommon.CommControls
{
    /// <summary>
    /// UCVipShow.xaml 的交互逻辑
    /// </summary>
    public partial class UCVipShow : UserControl
    {
        public UCVipShow()
        {
            InitializeComponent();
        }
    }
}
