/*
 * Extends the shelf-label print record with what a label list screen needs: a selection flag, two
 * display lines, and visibility switches for the delete and add controls. The class is marked
 * serializable, so its own fields, including the WPF Visibility values, take part in binary
 * serialization. Setters raise change notifications named after the property.
 */
using System;
using System.Windows;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印标签对象
    /// </summary>
    [Serializable]
    public class Print_SignDto:t_print_infoDto
    {
        /// <summary>
        /// IsSelected is virtual, so a derived class can override how selection is stored or
        /// reported.
        /// </summary>
        private bool __IsSelected;
        /// <summary>
        /// 是否选择
        /// </summary>
        public virtual bool IsSelected
        {
            get { return __IsSelected; }
            set
            {
                __IsSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        private string __lineinfo1;
        /// <summary>
        /// 行显示1
        /// </summary>
        public string lineinfo1
        {
            get { return __lineinfo1; }
            set
            {
                __lineinfo1 = value;
                this.RaisePropertyChanged("lineinfo1");
            }
        }

        private string __lineinfo2;
        /// <summary>
        /// 行显示2
        /// </summary>
        public string lineinfo2
        {
            get { return __lineinfo2; }
            set
            {
                __lineinfo2 = value;
                this.RaisePropertyChanged("lineinfo2");
            }
        }

        /// <summary>
        /// Both visibility switches start as Collapsed, so the delete and add controls stay hidden
        /// until code sets them to Visible.
        /// </summary>
        private Visibility __PrintSignListVisibility = Visibility.Collapsed;
        /// <summary>
        /// 删除操作控制
        /// </summary>
        public Visibility PrintSignListVisibility
        {
            get { return __PrintSignListVisibility; }
            set
            {
                __PrintSignListVisibility = value;
                this.RaisePropertyChanged("PrintSignListVisibility");
            }
        }

        private Visibility __PrintSignListAddVisibility = Visibility.Collapsed;
        /// <summary>
        /// 项增加操作控制
        /// </summary>
        public Visibility PrintSignListAddVisibility
        {
            get { return __PrintSignListAddVisibility; }
            set
            {
                __PrintSignListAddVisibility = value;
                this.RaisePropertyChanged("PrintSignListAddVisibility");
            }
        }
    }
}
