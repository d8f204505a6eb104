/*
 * Describes one print layout: its id, name, code, printer type and the ordered list of items that
 * make it up, each a PrintStyleItemDto. Setters notify bound views under the property's literal
 * name.
 */
using System.Collections.Generic;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印样式对象
    /// </summary>
    public class PrintStyleDto: BaseModel
    {
        private int __id;
        /// <summary>
        /// 样式ID
        /// </summary>
        public int id
        {
            get { return __id; }
            set
            {
                __id = value;
                this.RaisePropertyChanged("id");
            }
        }

        private string __name;
        /// <summary>
        /// 样式名称
        /// </summary>
        public string name
        {
            get { return __name; }
            set
            {
                __name = value;
                this.RaisePropertyChanged("name");
            }
        }

        /// <summary>
        /// The setter does no range check, so a value other than 0 or 1 is stored as given.
        /// </summary>
        private int __type;
        /// <summary>
        /// 打印类型 0:ePosPrint 小票打印机 1:Lable 标签打印机
        /// </summary>
        public int type
        {
            get { return __type; }
            set
            {
                __type = value;
                this.RaisePropertyChanged("type");
            }
        }

        private string __code;
        /// <summary>
        /// 编码
        /// </summary>
        public string code
        {
            get { return __code; }
            set
            {
                __code = value;
                this.RaisePropertyChanged("code");
            }
        }

        /// <summary>
        /// Starts as null, so callers must assign a list before adding items. Adding to or removing
        /// from the list raises no notification; only replacing the whole list does.
        /// </summary>
        private List<PrintStyleItemDto> __detaillist;
        /// <summary>
        /// 详细
        /// </summary>
        public List<PrintStyleItemDto> detaillist
        {
            get { return __detaillist; }
            set
            {
                __detaillist = value;
                this.RaisePropertyChanged("detaillist");
            }
        }
    }
}
