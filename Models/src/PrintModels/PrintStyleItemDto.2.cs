/*
 * One line within a print style. It sets the area, font size, alignment, underline, print on/off
 * flag, data field name and fixed text. All are plain ints and strings with no range checks, and
 * every setter raises a change notice.
 */
namespace  Models.PrintModels
{
    /// <summary>
    /// 样式项
    /// </summary>
    public class PrintStyleItemDto : BaseModel
    {
        /// <summary>
        /// 打印区域: 1-表头 2-表身 3-表尾
        /// </summary>
		private int pareaV;
        /// <summary>
        /// For example, parea 1 with align 1 and stopflag 0 gives a centered header line that
        /// prints. Any other int is stored as it is.
        /// </summary>
        public int parea
        {
            get { return pareaV; }
            set
            {
                pareaV = value;
                RaisePropertyChanged("parea");
            }
        }

        /// <summary> 
        /// 字体级别：0-D 1-2B 2-2A 3-2 4-3B 5-3A 6-3
        /// </summary>
		private int fontsizeV;
        /// <summary>
        /// Holds only the level number. How each level prints is decided by whoever reads the
        /// style.
        /// </summary>
        public int fontsize
        {
            get { return fontsizeV; }
            set
            {
                fontsizeV = value;
                RaisePropertyChanged("fontsize");
            }
        }

        /// <summary>
        /// 对齐方式:0-左对齐 1-居中对齐 2-右对齐
        /// </summary>
		private int alignV;
        public int align
        {
            get { return alignV; }
            set
            {
                alignV = value;
                RaisePropertyChanged("align");
            }
        }

        /// <summary>
        /// 是否下划线 0-不带下划线 1-带下划线
        /// </summary>
		private int downlineV;
        /// <summary>
        /// Kept as an int flag rather than a bool, so values other than 0 and 1 can be stored.
        /// </summary>
        public int downline
        {
            get { return downlineV; }
            set
            {
                downlineV = value;
                RaisePropertyChanged("downline");
            }
        }

        /// <summary>
        /// 标题文字
        /// </summary>
		private string titleV;
        public string title
        {
            get { return titleV; }
            set
            {
                titleV = value;
                RaisePropertyChanged("title");
            }
        }

        /// <summary>
        /// 打印控制标记:0-需要打印 -1-无需打印
        /// </summary>
		private int stopflagV;
        /// <summary>
        /// Defaults to 0, so a newly created item is marked for printing until set to -1.
        /// </summary>
        public int stopflag
        {
            get { return stopflagV; }
            set
            {
                stopflagV = value;
                RaisePropertyChanged("stopflag");
            }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
		private string fieldV;
        /// <summary>
        /// Names a data field; text holds fixed wording. Both are strings and start null.
        /// </summary>
        public string field
        {
            get { return fieldV; }
            set
            {
                fieldV = value;
                RaisePropertyChanged("field");
            }
        }

        /// <summary>
        /// 文本内容
        /// </summary>
		private string textV;
        public string text
        {
            get { return textV; }
            set
            {
                textV = value;
                RaisePropertyChanged("text");
            }
        }
    }
}
