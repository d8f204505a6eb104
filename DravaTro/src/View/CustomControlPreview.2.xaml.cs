/*
 * Plain preview window whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View
{
    /// <summary>
    /// CustomControlPreview.xaml 的交互逻辑
    /// </summary>
    public partial class CustomControlPreview : Window
    {
        public CustomControlPreview()
        {
            InitializeComponent();
        }
    }
}
