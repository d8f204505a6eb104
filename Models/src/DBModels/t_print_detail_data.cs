/*
 * Has the same properties as the template-line record, with identical names, types and MaxLength
 * limits, each one a plain pass-through to a private field. A copy between the two types can
 * therefore match every property by name with no conversion. As there, an unset int reads 0, an
 * unset string reads null, and length limits apply only where DataAnnotations validation or column
 * sizes check them.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// //打印模板具体内容
/// </summary>
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-05-31 10:00:00")]
    public class t_print_detail_data : BaseModel
    {
        private int _spid;//登录ID
        private int _sid;//分店ID
        private string _pcode;//打印机编码
        private int _parea;
        private string _field;//模板有字段对应
        private string _text;//显示内容
        private int _fontsize;
        private int _align;
        private int _downline;
        private int _isort;
        private int _strong;
        private int _stopflag;
        private int _splitline;
        private int _spceline;
        private int _textlength;
        private int _autoline;
        private int _maxlength;
        private int _fonttype;
        private int _bnumberic;
        private int _textisort;
        private string _imageurl;
        private int _imagewidth;
        private int _imageheigth;

        /// <summary>
        /// 用户ID
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }
        public int sid { get => _sid; set => _sid = value; }
        /// <summary>
        /// pcode is capped at 20 characters where it is validated, while the setter accepts any
        /// length.
        /// </summary>
        [MaxLength(20)]
        public string pcode { get => _pcode; set => _pcode = value; }
        public int parea { get => _parea; set => _parea = value; }
        [MaxLength(100)]
        public string field { get => _field; set => _field = value; }
        /// <summary>
        /// text allows 30 characters against 100 for field, so longer content has to be cut or
        /// split before it is saved.
        /// </summary>
        [MaxLength(30)]
        public string text { get => _text; set => _text = value; }
        public int fontsize { get => _fontsize; set => _fontsize = value; }
        public int align { get => _align; set => _align = value; }
        public int downline { get => _downline; set => _downline = value; }
        public int isort { get => _isort; set => _isort = value; }
        public int strong { get => _strong; set => _strong = value; }
        /// <summary>
        /// These flags are plain ints with no range check, so any value, including a negative one,
        /// is stored as given.
        /// </summary>
        public int stopflag { get => _stopflag; set => _stopflag = value; }
        public int splitline { get => _splitline; set => _splitline = value; }
        public int spceline { get => _spceline; set => _spceline = value; }
        public int textlength { get => _textlength; set => _textlength = value; }
        public int autoline { get => _autoline; set => _autoline = value; }
        public int maxlength { get => _maxlength; set => _maxlength = value; }
        public int fonttype { get => _fonttype; set => _fonttype = value; }
        public int bnumberic { get => _bnumberic; set => _bnumberic = value; }
        public int textisort { get => _textisort; set => _textisort = value; }
        /// <summary>
        /// imageurl holds up to 100 characters; the two image sizes below are ints that read 0 when
        /// no size is set.
        /// </summary>
        [MaxLength(100)]
        public string imageurl { get => _imageurl; set => _imageurl = value; }
        public int imagewidth { get => _imagewidth; set => _imagewidth = value; }
        public int imageheigth { get => _imageheigth; set => _imageheigth = value; }


    }
}
