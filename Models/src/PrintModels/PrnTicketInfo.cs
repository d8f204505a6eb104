/*
 * Describes one receipt row for PrnSendDrvInfo to draw: either a text line with font, bold, size
 * and alignment settings, or a logo image with its path and size. Every settable property raises a
 * change notification named after itself. The drawing code treats a non-blank sPrnLogoPath longer
 * than five characters as a logo and otherwise uses sPrnLineStr.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 小票基础打印信息
    /// </summary>
    [Serializable]
    public class PrnTicketInfo : NotificationObject
    {
        /// <summary>
        /// 需要打印的单行   即为小票的每一行数据   必须包含等长的数据
        /// </summary>
        private string _sPrnLineStr = "";
        /// <summary>
        /// DriverLabelPrintHandle trims this value. DriverPrintHandle skips the row when it is
        /// blank. PrintTicketImage draws it as is.
        /// </summary>
        public virtual string sPrnLineStr
        {
            get { return _sPrnLineStr; }
            set
            {
                _sPrnLineStr = value;
                this.RaisePropertyChanged("sPrnLineStr");
            }
        }
        /// <summary>
        /// 打印字体
        /// </summary>
        private string _sPrnFont = "宋体";

        /// <summary>
        /// The drawing methods shown pass their own font names and do not read this value.
        /// </summary>
        public virtual string sPrnFont
        {
            get { return _sPrnFont; }
            set
            {
                _sPrnFont = value;
                this.RaisePropertyChanged("sPrnFont");
            }
        }

        /// <summary>
        /// 字体加粗 1加粗
        /// </summary>
        private int? _iSolid = 0;

        /// <summary>
        /// Only 1 means bold. It is nullable, and the drawing code casts it to int, which throws
        /// when it is null.
        /// </summary>
        public virtual int? iSolid
        {
            get { return _iSolid; }
            set
            {
                _iSolid = value;
                this.RaisePropertyChanged("iSolid");
            }
        }
        /// <summary>
        /// 下划线
        /// </summary>
        private int? _iUnderLine = 0;

        public virtual int? iUnderLine
        {
            get { return _iUnderLine; }
            set
            {
                _iUnderLine = value;
                this.RaisePropertyChanged("iUnderLine");
            }
        }
        /// <summary>
        /// 打印字体大小
        /// </summary>
        private int? _iPrnFontNo = 9;
        /// <summary>
        /// Used as the point size in DriverPrintHandle and, plus 10, as that row's line advance.
        /// For example, 9 gives 19.
        /// </summary>
        public virtual int? iPrnFontNo
        {
            get { return _iPrnFontNo; }
            set
            {
                _iPrnFontNo = value;
                this.RaisePropertyChanged("iPrnFontNo");
            }
        }
        /// <summary>
        /// 打印文本行高 1倍 2倍 3倍
        /// </summary>
        private int? _iHeigtTimes = 0;
        public virtual int? iHeigtTimes
        {
            get { return _iHeigtTimes; }
            set
            {
                _iHeigtTimes = value;
                this.RaisePropertyChanged("iHeigtTimes");
            }
        }
        /// <summary>
        /// 本行对其位置  0 左对齐 1右对齐 2居中对齐 
        /// </summary>
        private int _LabelAlign = 1;
        /// <summary>
        /// Defaults to 1, which is right-aligned in DriverLabelPrintHandle. Values other than 0, 1
        /// and 2 draw nothing there.
        /// </summary>
        public virtual int LabelAlign
        {
            get { return _LabelAlign; }
            set
            {
                _LabelAlign = value;
                this.RaisePropertyChanged("LabelAlign");
            }
        }
        /// <summary>
        /// 本款本行字符总宽度   比如标签宽为12   有冒号根式 标题  值  标签宽度  值域宽度 采用字符数目表示方式   采用补空格方式打印
        /// 设计为58双包装袋为设计为12个字符宽度  以便于安卓端打印放纸对齐一致  热敏打印机一行可打印 58个字符
        /// </summary>
        private int _iLinePrnWordWidth = 42;
        /// <summary>
        /// Default of 42 characters; no method shown here reads it.
        /// </summary>
        public virtual int iLinePrnWordWidth
        {
            get { return _iLinePrnWordWidth; }
            set
            {
                _iLinePrnWordWidth = value;
                this.RaisePropertyChanged("iLinePrnWordWidth");
            }
        }

        /// <summary>
        /// 图片打印
        /// </summary>
        private string _sPrnLogoPath = "";
        /// <summary>
        /// Also announces changes to the derived repvaluetype and to strRepValue, because their
        /// values depend on this path.
        /// </summary>
        public virtual string sPrnLogoPath
        {
            get { return _sPrnLogoPath; }
            set
            {
                _sPrnLogoPath = value;

                this.RaisePropertyChanged("sPrnLogoPath");
                this.RaisePropertyChanged("repvaluetype");
                this.RaisePropertyChanged("strRepValue");
            }
        }
        /// <summary>
        /// Logo draw size in drawing units. The drawing code clips the width to the line width and
        /// uses the height unchanged.
        /// </summary>
        public int imagewidth { get; set; }
        public int imageheigth { get; set; }

        private int _repvaluetype;
        /// <summary>
        /// Derived from the path: 0 when it is blank and 1 otherwise. The value stored by the
        /// setter is never returned by the getter.
        /// </summary>
        public virtual int repvaluetype
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_sPrnLogoPath))
                {
                    return 0;
                }
                return 1;
            }
            set { _repvaluetype = value; }
        }

    }
}
