/*
 * Holds one line of a receipt template: branch and code keys, a field name and literal text, and
 * int settings for font, alignment, spacing, ordering, flags and image size. Each property passes
 * straight through to its private field, so no range is checked and an unset int reads 0.
 * MaxLength limits are DataAnnotations metadata and do not stop an assignment. The layout settings
 * are bare ints with no enum, so only the code that reads them gives the numbers meaning.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// t_print_detail
/// 打印模板
/// </summary>
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-20 10:00:00")]
    public class t_print_detail : BaseModel
    {
        private int _spid;//登录ID
        private int _sid;//分店ID
        private string _pcode;
        private int _parea;
        private string _field;//Field
        private string _text;
        private int _fontsize;//Fontsize
        private int _align;//Align
        private int _downline;//Downline
        private int _isort;//ISort
        private int _strong;//Strong
        private int _stopflag;//StopFlag
        private int _splitline;//SplitLine
        private int _spceline;//SpceLine
        private int _textlength;
        private int _autoline;
        private int _maxlength;//MaXlength
        private int _fonttype;
        private int _bnumberic;//BNumberIc 符号显示
        private int _textisort;
        private string _imageurl;
        private int _imagewidth;//ImageWidth
        private int _imageheigth;

        /// <summary>
        /// 用户ID
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }
        public int sid { get => _sid; set => _sid = value; }
        [MaxLength(20)]
        public string pcode { get => _pcode; set => _pcode = value; }
        public int parea { get => _parea; set => _parea = value; }
        /// <summary>
        /// field allows 100 characters but text only 30, so a literal longer than 30 fails wherever
        /// the attribute is checked, even if a field name of the same length passes.
        /// </summary>
        [MaxLength(100)]
        public string field { get => _field; set => _field = value; }
        [MaxLength(30)]
        public string text { get => _text; set => _text = value; }
        public int fontsize { get => _fontsize; set => _fontsize = value; }
        public int align { get => _align; set => _align = value; }
        public int downline { get => _downline; set => _downline = value; }
        /// <summary>
        /// Nothing here stops two lines from having the same isort, so any ordering by it has to
        /// handle ties.
        /// </summary>
        public int isort { get => _isort; set => _isort = value; }
        public int strong { get => _strong; set => _strong = value; }
        /// <summary>
        /// stopflag is an int here but a 10-character string on the printer record, so comparing
        /// the two needs a conversion.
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
        /// An image path of up to 100 characters; imagewidth and imageheigth are ints that read 0
        /// when unset.
        /// </summary>
        [MaxLength(100)]
        public string imageurl { get => _imageurl; set => _imageurl = value; }
        public int imagewidth { get => _imagewidth; set => _imagewidth = value; }
        public int imageheigth { get => _imageheigth; set => _imageheigth = value; }
        /// <summary>
        /// 是否启用 1是：PrnModelBusiness.GetPrintModelDetailList 只取启用的行
        /// </summary>
        public int isEnable { get; set; }
        /// <summary>
        /// 行序：GetPrintModelDetailList 按 parea, SORT 排列模板行
        /// </summary>
        public int SORT { get; set; }



    }
}
