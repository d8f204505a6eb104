/*
 * Describes one line of ticket output: its text plus nullable style codes for bold, underline and
 * font number. The height magnification is derived from the font number rather than kept
 * independently. Setting iPrnFontNo raises notifications for both iPrnFontNo and iHeigtTimes,
 * because the iHeigtTimes getter recomputes its value from the font on every read.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印内容
    /// </summary>
    [Serializable]
    public class PrnTicketInfo : NotificationObject
    {
        /// <summary>
        /// 打印的文本信息
        /// </summary>
        private string _sPrnLineStr = "";
        /// <summary>
        /// 打印的文本信息
        /// </summary>
        public virtual string sPrnLineStr
        {
            get { return _sPrnLineStr; }
            set
            {
                _sPrnLineStr = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => sPrnLineStr));
            }
        }

        //标题：1:加粗，0或者为空：不加粗
        private int? _iSolid = 0;
        /// <summary>
        ///标题：1:加粗，0：不加粗
        /// </summary>
        public virtual int? iSolid
        {
            get { return _iSolid; }
            set
            {
                _iSolid = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => iSolid));
            }
        }
        //横线：1:加粗，0或者为空：不加粗
        private int? _iUnderLine = 0;
        /// <summary>
        /// 横线：1:加粗，0或者为空：不加粗
        /// </summary>
        public virtual int? iUnderLine
        {
            get { return _iUnderLine; }
            set
            {
                _iUnderLine = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => iUnderLine));
            }
        }

        //打印的字体标识
        private int? _iPrnFontNo = 9;
        /// <summary>
        /// 选择字体
        /// 取0~25
        /// </summary>
        public virtual int? iPrnFontNo
        {
            get { return _iPrnFontNo; }
            set
            {
                _iPrnFontNo = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => iPrnFontNo));
                // Raised as well because iHeigtTimes is computed from the font number; without it,
                // observers of iHeigtTimes would not learn that its value changed.
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => iHeigtTimes));
            }
        }

        #region 是否需要打印放大2倍的数据
        /// <summary>
        /// 高度放大的倍数，目前只有0或2，由字体标识决定
        /// </summary>
        private int? _iHeigtTimes = 0;
        /// <summary>
        /// 高度放大的倍数
        /// </summary>
        public virtual int? iHeigtTimes
        {
            get
            {
                // Lifted comparison on int?: for a null font number, <= 15 is false, so the else
                // branch runs; e.g. 9 or 15 gives 0, 16 or 25 gives 2, null gives 2.
                if (this.iPrnFontNo <= 15 && this.iPrnFontNo.HasValue)
                {
                    _iHeigtTimes = 0;
                }
                else
                {
                    _iHeigtTimes = 2;
                }
                // The getter overwrites _iHeigtTimes on every read, so a value stored through the
                // setter only lasts until the next read.
                return _iHeigtTimes;
            }
            set
            {
                _iHeigtTimes = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => iHeigtTimes));
            }
        }
        #endregion
    }
}
