/*
 * Holds one line of a print task: the text to print and its print settings, such as font, style
 * flags, sizing, alignment, line width, and a logo path with image width and height. The line is
 * matched to its task through mastertaskid, which has the same name and 30-character limit as the
 * field in t_print_task_master. All properties are plain backing-field accessors, so nothing is
 * validated or computed here.
 */
using Model.Attributes;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-06-29 10:20:00")]
    public class t_print_task_detail : BaseModel
    {
        private int _sid;
        private string _mastertaskid;
        private string _sprnlinestr;
        private string _sprnfont;
        private int _isolid;
        private int _iunderline;
        private int _iprnfontno;
        private int _iheigttimes;
        private int _labelalign;
        private int _ilineprnwordwidth;
        private string _sprnlogopath;
        private int _imagewidth;
        private int _imageheigth;
        private int _repvaluetype;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        [MaxLength(30)]
        public string mastertaskid
        {
            get { return _mastertaskid; }
            set { _mastertaskid = value; }
        }
        /// <summary>
        /// sprnlinestr is declared for at most 150 characters, but the setter neither truncates nor
        /// rejects longer text.
        /// </summary>
        [MaxLength(150)]
        public string sprnlinestr
        {
            get { return _sprnlinestr; }
            set { _sprnlinestr = value; }
        }
        [MaxLength(30)]
        public string sprnfont
        {
            get { return _sprnfont; }
            set { _sprnfont = value; }
        }
        /// <summary>
        /// The int style and layout fields start at 0 on a new object. The setters accept any
        /// value, since they do not check ranges.
        /// </summary>
        public int isolid
        {
            get { return _isolid; }
            set { _isolid = value; }
        }
        public int iunderline
        {
            get { return _iunderline; }
            set { _iunderline = value; }
        }
        public int iprnfontno
        {
            get { return _iprnfontno; }
            set { _iprnfontno = value; }
        }
        public int iheigttimes
        {
            get { return _iheigttimes; }
            set { _iheigttimes = value; }
        }
        public int labelalign
        {
            get { return _labelalign; }
            set { _labelalign = value; }
        }
        public int ilineprnwordwidth
        {
            get { return _ilineprnwordwidth; }
            set { _ilineprnwordwidth = value; }
        }
        /// <summary>
        /// imagewidth and imageheigth below are stored as given and are not read from the file at
        /// sprnlogopath.
        /// </summary>
        [MaxLength(60)]
        public string sprnlogopath
        {
            get { return _sprnlogopath; }
            set { _sprnlogopath = value; }
        }
        public int imagewidth
        {
            get { return _imagewidth; }
            set { _imagewidth = value; }
        }
        public int imageheigth
        {
            get { return _imageheigth; }
            set { _imageheigth = value; }
        }
        public int repvaluetype
        {
            get { return _repvaluetype; }
            set { _repvaluetype = value; }
        }
    }
}
