/*
 * Plain window that shows an image and two stack panels; the constructor only loads the XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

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
