/*
 * Describes one element of a print layout: which area it belongs to, its font size and alignment,
 * whether it is underlined, whether a line break follows, and its content as either a field name
 * or fixed text. All flags are ints whose meanings are given on each property, and every setter
 * raises a change notification with its property name.
 */
namespace Models.PrintModels
{
    /// <summary>
    /// 样式详细基础类
    /// </summary>
    public class PrintStyleItemDto:BaseModel
    {
        /// <summary>
        /// Because ints default to 0, a new item with nothing set lands in the header area, aligned
        /// left, without underline and with a line break after it.
        /// </summary>
        private int __parea;
        /// <summary>
        /// 区域 0:头部 1:内容 2:尾部
        /// </summary>
        public int parea
        {
            get { return __parea; }
            set
            {
                __parea = value;
                this.RaisePropertyChanged("parea");
            }
        }

        /// <summary>
        /// Also defaults to 0, which is stored as is; nothing here turns 0 into a default size.
        /// </summary>
        private int __fontsize;
        /// <summary>
        /// 指定字体大小
        /// </summary>
        public int fontsize
        {
            get { return __fontsize; }
            set
            {
                __fontsize = value;
                this.RaisePropertyChanged("fontsize");
            }
        }

        private int __align;
        /// <summary>
        /// 位置 0:左 1:中 2:右
        /// </summary>
        public int align
        {
            get { return __align; }
            set
            {
                __align = value;
                this.RaisePropertyChanged("align");
            }
        }

        private int __downline;
        /// <summary>
        /// 下划线标志 0:无 1:有
        /// </summary>
        public int downline
        {
            get { return __downline; }
            set
            {
                __downline = value;
                this.RaisePropertyChanged("downline");
            }
        }

        private string __title;
        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            get { return __title; }
            set
            {
                __title = value;
                this.RaisePropertyChanged("title");
            }
        }

        private int __stopflag;
        /// <summary>
        /// 分行符 0:分行 1:不分行
        /// </summary>
        public int stopflag
        {
            get { return __stopflag; }
            set
            {
                __stopflag = value;
                this.RaisePropertyChanged("stopflag");
            }
        }

        /// <summary>
        /// Both field and text start as null. Under the rule above, text is what prints when field
        /// is empty, and a non-empty field overrides it.
        /// </summary>
        private string __field;
        /// <summary>
        /// 字段(如果不为空，则以对应的字段值为准)
        /// </summary>
        public string field
        {
            get { return __field; }
            set
            {
                __field = value;
                this.RaisePropertyChanged("field");
            }
        }

        private string __text;
        /// <summary>
        /// 打印文本
        /// </summary>
        public string text
        {
            get { return __text; }
            set
            {
                __text = value;
                this.RaisePropertyChanged("text");
            }
        }

    }
}
