/*
 * Code-behind for a settings user control. The constructor builds the view model from the optional
 * left index and makes it the DataContext, and every handler works through that view model. Key
 * handlers catch keys pressed in shortcut text boxes and check them against the view model.
 * Accepted key names go either into the text box, which is then pushed to its binding, or straight
 * onto the selected shortcut item. Drag handlers let one list box item be dropped on another to
 * reorder a t_bi_button_sortDto collection and renumber its sort values, and row-loading handlers
 * number grid rows from 1.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.DtoModels.Setting;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DravaTro.ViewModel.ParamSetManage;
using StyleCommon.CommControls;

namespace DravaTro.View.ParamSetManage
{
    /// <summary>
    /// 基础参数主界面
    /// </summary>
    public partial class SettingView : BaseUserControl
    {
        /// <summary>
        /// Assigned once in the constructor before any handler can run; every handler below reads
        /// it without a null check.
        /// </summary>
        private SettingViewModel vm;

        public SettingView(string leftindex = "")
        {
            InitializeComponent();
            DataContext = vm = new SettingViewModel(leftindex);

            // Only screens wider than 1366 change layout: at 1920 the four panels become 1250
            // wide, while at exactly 1366 they keep their XAML widths.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 1366)
            {
                TabCtrlTop.Width = 1250;

                kxqxgrid.Width = 1250;

                kjgntabcontrol.Width = 1250;

                zlcszGrid.Width = 1250;
            }
        }

        public void Init(Window ownerWindow)
        { }

        #region 参数基础设置

        private void DataGrid_LoadingRow(object a, DataGridRowEventArgs c)
        {
            // The header is set again each time a row is loaded, so a reused row container shows
            // the number of its new position rather than a stale one.
            c.Row.Header = c.Row.GetIndex() + 1; //行号自动加1 
        }

        /// <summary>
        /// prss and ptkey let one accepted plain key be combined with a modifier released
        /// afterwards. For example, pressing A sets ptkey to "A" and prss to true, and then
        /// releasing Ctrl produces "LeftCtrl+A" if the view model accepts it.
        /// </summary>
        private bool prss;
        public string ptkey;

        /// <summary>
        /// Runs on key release, so a combination is built from the order of releases, not presses.
        /// The text box's Tag must be set, because it is turned into a string and passed to
        /// CheckIsExist with the key name.
        /// </summary>
        private void PayShortcutKeyComboxTextBox_PreviewKeyUp(object a, System.Windows.Input.KeyEventArgs c)
        {
            TextBox e = a as TextBox;

            if (c.Key == Key.F1)
            {
                CMessageBox.Show("该键不允许被设置！", 3);
                e.Text = "";
            }
            else if ((c.Key == Key.LeftShift || c.Key == Key.RightShift))
            {
                if (prss)
                {
                    // Right Shift is stored under the same "LeftShift" prefix, so both Shift keys
                    // give identical shortcut names.
                    var key = "LeftShift+" + ptkey;
                    if (vm.CheckIsExist(key, e.Tag.ToString()))
                    {
                        e.Text = key;
                    }
                    else
                    {
                        // A rejected Shift key clears the box without showing a message, unlike
                        // the Ctrl branches.
                        e.Text = "";
                    }
                }
                else
                {
                    var key = "LeftShift";
                    if (vm.CheckIsExist(key, e.Tag.ToString()))
                    {
                        e.Text = key;
                    }
                    else
                    {
                        e.Text = "";
                    }
                }

                // Cleared so that a later modifier release, with no plain key since, yields the
                // bare modifier name.
                prss = false;
            }
            else if ((c.Key == Key.LeftCtrl || c.Key == Key.RightCtrl))
            {


                if (prss)
                {
                    var key = "LeftCtrl+" + ptkey;
                    if (vm.CheckIsExist(key, e.Tag.ToString()))
                    {
                        e.Text = key;
                    }
                    else
                    {
                        CMessageBox.Show("该键不允许被设置！", 3);
                        e.Text = "";

                    }
                }
                else
                {
                    var key = "LeftCtrl";
                    if (vm.CheckIsExist(key, e.Tag.ToString()))
                    {
                        e.Text = key;
                    }
                    else
                    {
                        CMessageBox.Show("该键不允许被设置！", 3);
                        e.Text = "";

                    }
                }
                prss = false;
            }
            else if (vm.CheckIsExist(c.Key.ToString(), e.Tag.ToString()))
            {
                e.Text = c.Key.ToString();
                ptkey = c.Key.ToString();
                prss = true;
            }
            else
            {
                CMessageBox.Show("该键不允许被设置！", 3);
                e.Text = "";
            }

            // A TextBox binding updates its source on lost focus by default. The text set in code,
            // including an empty string after a rejection, is pushed to the source here at once.
            BindingExpression bindExp = e.GetBindingExpression(TextBox.TextProperty);
            if (bindExp != null)
            {
                bindExp.UpdateSource();
            }
        }

        private void DataGrid_LoadingRow_1(object a, RoutedEventArgs c)
        {
        }

        #endregion

        #region 可选功能区 靠近快捷功能栏

        private Point startP;

        /// <summary>
        /// A drag starts only when the left button is held and the move comes from a Border. The
        /// item's DataContext is the dragged payload, which the drop handlers expect to be a
        /// t_bi_button_sortDto.
        /// </summary>
        private void Border_PreviewMouseMove(object a, MouseEventArgs c)
        {
            if (c.LeftButton == MouseButtonState.Pressed)
            {
                var border = c.OriginalSource as System.Windows.Controls.Border;

                if (border != null)
                {
                    var listBoxItem = FindAncestor<ListBoxItem>(border);

                    startP = c.GetPosition(null);
                    DragDrop.DoDragDrop(listBoxItem, listBoxItem.DataContext, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Walks up from the element under the pointer to the enclosing ListBoxItem and reads both
        /// positions from the parent ListBox. For example, with [A,B,C,D], dropping A (0) on C (2)
        /// removes A to give [B,C,D], then inserts at 2 to give [B,C,A,D].
        /// </summary>
        private void ListBoxItem_Drop(object a, DragEventArgs c)
        {
            if (!c.Data.GetDataPresent(typeof(t_bi_button_sortDto)))
                return;
            t_bi_button_sortDto data = c.Data.GetData(typeof(t_bi_button_sortDto)) as t_bi_button_sortDto;
            DependencyObject ab = VisualTreeHelper.GetParent(c.OriginalSource as UIElement);
            while (ab != null && !(ab is ListBoxItem))
            {
                ab = VisualTreeHelper.GetParent(ab);
            }

            if (ab != null)
            {
                ListBoxItem abc = ab as ListBoxItem;
                ListBox parent = FindAncestor<ListBox>(abc);
                int insertIndex = parent.Items.IndexOf(abc.DataContext);
                int srcIndex = parent.Items.IndexOf(data);
                // srcIndex is -1 when the dragged item belongs to a different list, so drops
                // across lists are ignored.
                if (insertIndex != srcIndex && srcIndex >= 0)
                {
                    if (insertIndex != srcIndex)
                    {
                        // The list's ItemsSource has to be an ObservableCollection of
                        // t_bi_button_sortDto for the move to happen.
                        var bl = parent.ItemsSource as ObservableCollection<t_bi_button_sortDto>;
                        bl.RemoveAt(srcIndex);
                        bl.Insert(insertIndex, data);
                        parent.SelectedItem = data;
                        // Every sort value is rewritten to match its new position, so after the
                        // example above they read 0, 1, 2, 3 in the order B, C, A, D.
                        for (int i = 0; i < bl.Count; i++)
                        {
                            bl[i].sort = i;
                        }
                    }
                }
            }
        }

        private void ListBoxItem_DragEnter(object a, DragEventArgs c)
        {
            // Refuses the drop when the payload is not a button dto, or when the event's source is
            // the handler's sender.
            if (!c.Data.GetDataPresent(typeof(t_bi_button_sortDto)) || a == c.Source)
            {
                c.Effects = DragDropEffects.None;
            }
        }

        private void ListBoxItem_DragOver(object a, DragEventArgs c)
        {
            if (c.Data.GetDataPresent(typeof(t_bi_button_sortDto)))
            {
                c.Effects = DragDropEffects.Move;
            }
            else
            {
                c.Effects = DragDropEffects.None;
            }
        }


        /// <summary>
        /// Tests the starting element itself first, then its visual parents, and returns null if no
        /// ancestor of type T is found before the root.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T) current;
                }

                current = VisualTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }

        #endregion
        /// <summary>
        /// Accepts only modifier keys for the selected item's modifier; WPF reports a key pressed
        /// with Alt held as Key.System, which is why that case is included. Escape clears the
        /// modifier, and any other key shows a warning and is swallowed.
        /// </summary>
        public void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                vm.PayShortcutKeySelectedItem.modifierskeyshow = string.Empty;
                e.Handled = true; return;
            }
            string msgInfo = string.Empty;
            switch (e.Key)
            {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    msgInfo = e.Key.ToString();
                    break;
                case Key.LeftShift:
                case Key.RightShift:
                    msgInfo = e.Key.ToString();
                    break;
                case Key.System:
                    msgInfo = e.Key.ToString(); break;
                default: break;
            }
            if (string.IsNullOrWhiteSpace(msgInfo))
            {
                CMessageBox.Show(ConstantMessages.ComboxKeyWarning);
                e.Handled = true; return;
            }
            vm.PayShortcutKeySelectedItem.modifierskeyshow = msgInfo;
        }

        /// <summary>
        /// 快捷按键
        /// </summary>

        private void XJKeyTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape clears both the text box and the selected item's key.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = string.Empty;
                vm.PayShortcutKeySelectedItem.key = string.Empty;
                e.Handled = true; return;
            }
            string msgInfo = string.Empty;
            switch (e.Key)
            {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    msgInfo = e.Key.ToString();
                    break;
                case Key.LeftShift:
                case Key.RightShift:
                    msgInfo = e.Key.ToString();
                    break;
                case Key.System:
                    msgInfo = e.Key.ToString(); break;
                default: break;
            }
            // The reverse of the modifier handler above: Ctrl, Shift and Alt are refused here.
            if (!string.IsNullOrWhiteSpace(msgInfo))
            {
                CMessageBox.Show(ConstantMessages.IsComboxKey);
                e.Handled = true; return;
            }
            if (e.Key == Key.Back || e.Key == Key.Enter || e.Key == Key.LWin || e.Key == Key.RWin || e.Key == Key.Up || e.Key == Key.Down)
            {
                CMessageBox.Show(ConstantMessages.SystemHotKeyWarning);
                e.Handled = true; return;
            }
            if (e.Key == Key.F10)
            {
                CMessageBox.Show(ConstantMessages.F10KeySettingWarning);
                e.Handled = true; return;
            }
            // The search covers the whole list, including the selected item, so pressing the key
            // it already has is also reported as already set.
            if (vm.PayShortcutKeyList.Where(a => a.key == e.Key.ToString()).Count() > 0)
            {
                CMessageBox.Show(ConstantMessages.ShortCutKeyIsSetted);
                e.Handled = true; return;
            }
            vm.PayShortcutKeySelectedItem.key = e.Key.ToString();
            // Marked handled so the key's own character is never typed into the box.
            e.Handled = true;
        }

        #region 限制功能
        /// <summary>
        /// Numbers rows from 1 in the same way as DataGrid_LoadingRow.
        /// </summary>
        private void KeepDataGridRowHeaderSetting(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1; //行号自动加1 
        }
        #endregion
    }
}
