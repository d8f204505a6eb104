/*
 * Print_SignDto extends t_print_infoDto with a selection flag and two description lines, each
 * setter storing its field and then raising RaisePropertyChanged with the property name as a
 * literal string.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 挂单信息
    /// </summary>
    [Serializable]
    public class Print_SignDto : t_print_infoDto
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            // IsSelected is virtual, so a derived class may replace both accessors, including the
            // notification.
            set
            {
                this._isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 描述1
        /// </summary>
        public string lineinfo1
        {
            get
            {
                return this._lineinfo1;
            }
            set
            {
                this._lineinfo1 = value;
                RaisePropertyChanged("lineinfo1");
            }
        }

        /// <summary>
        /// 描述2
        /// </summary>
        public string lineinfo2
        {
            get
            {
                return this._lineinfo2;
            }
            set
            {
                this._lineinfo2 = value;
                RaisePropertyChanged("lineinfo2");
            }
        }

        /// <summary>
        /// A new instance starts unselected, with both description lines null.
        /// </summary>
        private bool _isSelected;
        private String _lineinfo1;
        private String _lineinfo2;
    }
}
