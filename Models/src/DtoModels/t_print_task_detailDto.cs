/*
 * Holds one line of a print task as a plain record: the template text, the font and emphasis
 * settings, the alignment, the characters per line, and an optional image with its size. Each
 * property only reads or writes its own private backing field, with no validation, conversion or
 * side effects, so values come back exactly as they were set. The mastertaskid string has the same
 * name and type as in t_print_task_masterDto, which lets these line records be matched to a task
 * header.
 */
using Newtonsoft.Json;
using Models;
namespace Models.DtoModels
{
    /// <summary>
    /// 打印任务详情表数据保存实体对象类。
    /// </summary>
    public class t_print_task_detailDto:BaseModel
    {
        /// <summary>
        /// sid字段。
        /// </summary>		
        private int _sid;

        /// <summary>
        /// 自动编号 获取或设置 sid字段。
        /// </summary>		
        public int sid {
            // sid is a non-nullable int, so a record that was never assigned reads 0 rather than
            // null; code that tells new rows from stored ones cannot rely on null here.
            get{ return this._sid;}
            set{this._sid = value;}
        }
        /// <summary>
        /// 主任务唯一标识 获取或设置 mastertaskid字段。
        /// </summary>		
        private string _mastertaskid;

        /// <summary>
        /// 主任务唯一标识 获取或设置 mastertaskid字段。
        /// </summary>		
        public string mastertaskid {
            // The key text is kept as given, with no trimming or case change, so a match against
            // the header must compare the exact same string; when unset it is null.
            get{ return this._mastertaskid;}
            set{this._mastertaskid = value;}
        }
        /// <summary>
        /// 打印模板内容 获取或设置 sprnlinestr字段。
        /// </summary>		
        private string _sprnlinestr;

        /// <summary>
        /// 打印模板内容 获取或设置 sprnlinestr字段。
        /// </summary>		
        public string sprnlinestr {
            // The template line is not altered by this class; it is returned exactly as assigned,
            // and it is null until set.
            get{ return this._sprnlinestr;}
            set{this._sprnlinestr = value;}
        }
        /// <summary>
        /// 字体名称 获取或设置 sprnfont字段。
        /// </summary>		
        private string _sprnfont;

        /// <summary>
        /// 字体名称 获取或设置 sprnfont字段。
        /// </summary>		
        public string sprnfont {
            get{ return this._sprnfont;}
            set{this._sprnfont = value;}
        }
        /// <summary>
        /// 字体是否加粗 获取或设置 isolid字段。
        /// </summary>		
        private int _isolid;

        /// <summary>
        /// 字体是否加粗 获取或设置 isolid字段。
        /// </summary>		
        public int isolid {
            // isolid and iunderline are ints rather than bools, so any int is accepted and kept,
            // and both default to 0; this class does no mapping to true or false.
            get{ return this._isolid;}
            set{this._isolid = value;}
        }
        /// <summary>
        /// 是否加下划线 获取或设置 iunderline字段。
        /// </summary>		
        private int _iunderline;

        /// <summary>
        /// 是否加下划线 获取或设置 iunderline字段。
        /// </summary>		
        public int iunderline {
            get{ return this._iunderline;}
            set{this._iunderline = value;}
        }
        /// <summary>
        /// 字体编号 获取或设置 iprnfontno字段。
        /// </summary>		
        private int _iprnfontno;

        /// <summary>
        /// 字体编号 获取或设置 iprnfontno字段。
        /// </summary>		
        public int iprnfontno {
            // iprnfontno and sprnfont are independent; setting one never updates or checks the
            // other.
            get{ return this._iprnfontno;}
            set{this._iprnfontno = value;}
        }
        /// <summary>
        /// 字体倍数 获取或设置 iheigttimes字段。
        /// </summary>		
        private int _iheigttimes;

        /// <summary>
        /// 字体倍数 获取或设置 iheigttimes字段。
        /// </summary>		
        public int iheigttimes {
            // No lower or upper bound is enforced, so a value of 0 or a negative number is stored
            // as is.
            get{ return this._iheigttimes;}
            set{this._iheigttimes = value;}
        }
        /// <summary>
        /// 文本对齐 获取或设置 labelalign字段。
        /// </summary>		
        private int _labelalign;

        /// <summary>
        /// 文本对齐 获取或设置 labelalign字段。
        /// </summary>		
        public int labelalign {
            // labelalign keeps whatever int is assigned; the class defines no set of allowed
            // alignment values.
            get{ return this._labelalign;}
            set{this._labelalign = value;}
        }
        /// <summary>
        /// 文本行字符 获取或设置 ilineprnwordwidth字段。
        /// </summary>		
        private int _ilineprnwordwidth;

        /// <summary>
        /// 文本行字符 获取或设置 ilineprnwordwidth字段。
        /// </summary>		
        public int ilineprnwordwidth {
            // ilineprnwordwidth is a plain count with no check against the text length; a
            // 40-character line with a width of 32 is stored without truncation.
            get{ return this._ilineprnwordwidth;}
            set{this._ilineprnwordwidth = value;}
        }
        /// <summary>
        /// 图片文件 获取或设置 sprnlogopath字段。
        /// </summary>		
        private string _sprnlogopath;

        /// <summary>
        /// 图片文件 获取或设置 sprnlogopath字段。
        /// </summary>		
        public string sprnlogopath {
            // Only the path string is held; the file is not opened here and is not checked for
            // existence.
            get{ return this._sprnlogopath;}
            set{this._sprnlogopath = value;}
        }
        /// <summary>
        /// 图片宽度 获取或设置 imagewidth字段。
        /// </summary>		
        private int _imagewidth;

        /// <summary>
        /// 图片宽度 获取或设置 imagewidth字段。
        /// </summary>		
        public int imagewidth {
            // imagewidth and imageheigth are independent ints; setting one never changes the
            // other, so the aspect ratio is kept only if callers set both consistently.
            get{ return this._imagewidth;}
            set{this._imagewidth = value;}
        }
        /// <summary>
        /// 图片高度 获取或设置 imageheigth字段。
        /// </summary>		
        private int _imageheigth;

        /// <summary>
        /// 图片高度 获取或设置 imageheigth字段。
        /// </summary>		
        public int imageheigth {
            get{ return this._imageheigth;}
            set{this._imageheigth = value;}
        }
        /// <summary>
        /// repvaluetype字段。
        /// </summary>		
        private int _repvaluetype;

        /// <summary>
        ///  获取或设置 repvaluetype字段。
        /// </summary>		
        public int repvaluetype {
            // repvaluetype, like the other int settings, defaults to 0 when it is never assigned.
            get{ return this._repvaluetype;}
            set{this._repvaluetype = value;}
        }		
    }
}
