using ComBusinessLayer.BaseBusiness;
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    /// <summary>
    /// TreeViewCheckBox.xaml 的交互逻辑
    /// </summary>
    public partial class TreeViewCheckBox : BaseControls.BaseUserControl
    {
    }
}
