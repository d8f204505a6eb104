/*
 * Hosts the settings page where shortcut keys are recorded. Each key press in a shortcut TextBox
 * is checked with the view model's CheckIsExist, written into the box as text, and then pushed to
 * the bound property. A plain key is remembered in ptkey and sets a flag, so a following Shift or
 * Ctrl press turns it into a combination. The DataGrid also numbers its own rows.
 */
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DravaTro.ViewModel.ParamSetManage;

namespace DravaTro.View.ParamSetManage
{
    /// <summary>
    /// SettingView.xaml 的交互逻辑
    /// </summary>
    public partial class SettingView : BaseUserControl
    {
        private SettingViewModel viewModel;
        /// <summary>
        /// Holds the last accepted non-modifier key name, which is read when Shift or Ctrl follows
        /// it.
        /// </summary>
        public string ptkey;
        /// <summary>
        /// True only right after a plain key was accepted; each Shift or Ctrl press resets it, so a
        /// combination is built from one key and one modifier.
        /// </summary>
        private bool PreviewKeyDown = false;
        public SettingView()
        {
            InitializeComponent();
            DataContext = viewModel = new SettingViewModel();
            
        }
        /// <summary>
        /// 界面初始化 
        /// </summary>
        public void Init(Window ownerWindow)
        {
            
        }

        #region DataGrid Event
        // 自动序号 DataGrid 技巧
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is labelled 1 and the tenth is labelled 10.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        #endregion
        //设置快捷键
        private void TxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // F1 is refused outright and the box is cleared.
            if (e.Key == Key.F1)
            {
                CMessageBox.Show("不可以设置F1", 3);
                txtBox.Text = "";
            }
            else if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                // A key followed by Shift becomes a combination: pressing A and then Shift gives
                // "Shift + A", while Shift on its own is checked as "Shift".
                if (PreviewKeyDown == true)
                {
                    string strkey = "Shift + " + ptkey;
                    // A true result from CheckIsExist is taken as allowed, and false clears the
                    // box. The TextBox must carry a Tag, since its ToString is passed as the
                    // second argument.
                    if (viewModel.CheckIsExist(strkey, txtBox.Tag.ToString()))
                    {
                        txtBox.Text = strkey;
                    }
                    else
                    {
                        txtBox.Text = "";
                    }
                }
                else
                {
                    string strkey = "Shift";
                    if (viewModel.CheckIsExist(strkey, txtBox.Tag.ToString()))
                    {
                        txtBox.Text = strkey;
                    }
                    else
                    {
                        txtBox.Text = "";
                    }
                }
                PreviewKeyDown = false;
            }
            else if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                // Same pattern as Shift: A and then Ctrl gives "Ctrl + A", and Ctrl on its own is
                // checked as "Ctrl".
                if (PreviewKeyDown == true)
                {
                    string strkey = "Ctrl + " + ptkey;
                    if (viewModel.CheckIsExist(strkey, txtBox.Tag.ToString()))
                    {
                        txtBox.Text = strkey;
                    }
                    else
                    {
                        CMessageBox.Show("不可以设置Ctrl+V", 3);
                        txtBox.Text = "";
                        
                    }
                }
                else
                {
                    string strkey = "Ctrl";
                    if (viewModel.CheckIsExist(strkey, txtBox.Tag.ToString()))
                    {
                        txtBox.Text = strkey;
                    }
                    else
                    {
                        CMessageBox.Show("不可以设置Ctrl", 3);
                        txtBox.Text = "";

                    }
                }
                PreviewKeyDown = false;
            }
            else if (viewModel.CheckIsExist(e.Key.ToString(), txtBox.Tag.ToString()))
            {
                txtBox.Text = e.Key.ToString();
                ptkey = e.Key.ToString();
                PreviewKeyDown = true;
            }
            else
            {
                CMessageBox.Show("快捷键已存在", 3);
                txtBox.Text = "";
            }

            // 绑定改变
            System.Windows.Data.BindingExpression expression = txtBox.GetBindingExpression(TextBox.TextProperty);
            // The new or cleared text is pushed into the bound property now, rather than at the
            // binding's own update trigger. A box with no Text binding returns null and is
            // skipped.
            if (expression != null)
            {
                expression.UpdateSource();
            }
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
