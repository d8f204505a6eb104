/*
 * Delivery label row for the user interface. It adds a selection flag, two label text lines, and
 * two Visibility values that show or hide the label list and the new-label button. Every setter
 * raises a change notice under the property's name.
 */
using System.Windows;

namespace Models.PrintModels
{
    /// <summary>
    /// Binary serialization of this type also needs the t_print_infoDto base type to be
    /// serializable.
    /// </summary>
    [System.Serializable]
    public class Print_SignDto : t_print_infoDto
    {
        /// <summary>
        /// Starts unselected.
        /// </summary>
        private bool _isSelected = false;//是否选中
        /// <summary>
        /// 是否选中
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 顺丰打印标签信息1
        /// </summary>
        private string _lineinfo1;
        /// <summary>
        /// Starts null. Both lines are plain strings.
        /// </summary>
        public string lineinfo1
        {
            get { return _lineinfo1; }
            set
            {
                _lineinfo1 = value;
                RaisePropertyChanged("lineinfo1");
            }
        }

        /// <summary>
        /// 顺丰打印标签信息2
        /// </summary>
        private string _lineinfo2;
        public string lineinfo2
        {
            get { return _lineinfo2; }
            set
            {
                _lineinfo2 = value;
                RaisePropertyChanged("lineinfo2");
            }
        }

        /// <summary>
        /// 顺丰快递-是否显示打印标签列表（默认为隐藏）
        /// </summary>
        private Visibility _printSignListVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed, so the label list takes no space until set to Visible.
        /// </summary>
        public Visibility PrintSignListVisibility
        {
            get { return _printSignListVisibility; }
            set
            {
                _printSignListVisibility = value;
                RaisePropertyChanged("PrintSignListVisibility");
            }
        }



        /// <summary>
        /// 顺丰快递-是否显示打印新标签按钮（默认为隐藏）
        /// </summary>
        private Visibility _printSignListAddVisibility = Visibility.Collapsed;
        /// <summary>
        /// Also starts Collapsed. This setting is separate from the list's visibility, so each can
        /// be shown on its own.
        /// </summary>
        public Visibility PrintSignListAddVisibility
        {
            get { return _printSignListAddVisibility; }
            set
            {
                _printSignListAddVisibility = value;
                RaisePropertyChanged("PrintSignListAddVisibility");
            }
        }

    }
}
