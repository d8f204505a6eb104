/*
 * Code-behind for a title bar user control that loads its XAML and exposes one string dependency
 * property, TilteText.
 */
using System.Windows;
using System.Windows.Controls;
using UuLxoHU554ru6FJkhXMa;


namespace StyleCommon.CommControls
{
    /// <summary>
    /// UCWindowTitleBar.xaml 的交互逻辑
    /// </summary>
    public partial class UCWindowTitleBar : UserControl
    {
        public UCWindowTitleBar()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The default title is the string returned by HS1UNS1yFdJ rather than empty. Bindings must
        /// use the TilteText spelling.
        /// </summary>
        public static readonly DependencyProperty TilteTextProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-222786035 ^ -222784703), typeof(string), typeof(UCWindowTitleBar), new PropertyMetadata(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1685391465 ^ -1685394699)));
        public string TilteText
        {
            get { return (string)GetValue(TilteTextProperty); }
            set { SetValue(TilteTextProperty, value); }
        }
    }
}
