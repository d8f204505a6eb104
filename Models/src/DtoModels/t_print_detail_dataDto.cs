/*
 * Mirrors t_print_detailDto member for member, with the same names, types and order. Like it, it
 * stores each assigned value in a private field with no checks, so data can move between the two
 * types by plain property-by-property assignment. Ints default to 0 and strings to null until set.
 * Because it is Serializable, its private field names form part of any binary serialized form, so
 * renaming one breaks reading data written before the change.
 */
using System;
        using System.ComponentModel.DataAnnotations;

        namespace Models.DtoModels
        {
            // 打印格式明细(t_print_detail_data)
            [Serializable()]
            public class t_print_detail_dataDto : BaseModel
            {
            
            /// <summary>
            /// Only the property of the same name reads or writes each field. Keeping this list in
            /// step with t_print_detailDto keeps the two types interchangeable for copying.
            /// </summary>
            private int _spid;
            private int _sid;
            /// <summary>
            /// _pcode, _field, _text and _imageurl are the only reference-typed members, so they
            /// are the only ones that can be null.
            /// </summary>
            private string _pcode;
            private int _parea;
            private string _field;
            private string _text;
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
        /// spid and sid accept any int, including 0. An unset row also reports 0, so a zero read
        /// back cannot tell an unassigned value from an assigned one.
        /// </summary>
        public int spid 
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }

        public int sid 
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        public string pcode 
        {
            get
            {
                return _pcode;
            }
            set
            {
                _pcode = value;
            }
        }

        public int parea 
        {
            get
            {
                return _parea;
            }
            set
            {
                _parea = value;
            }
        }

        public string field 
        {
            get
            {
                return _field;
            }
            set
            {
                _field = value;
            }
        }

        public string text 
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// fontsize, align and fonttype are stored as plain ints with no range checks, so
        /// out-of-range numbers are kept as given.
        /// </summary>
        public int fontsize 
        {
            get
            {
                return _fontsize;
            }
            set
            {
                _fontsize = value;
            }
        }

        public int align 
        {
            get
            {
                return _align;
            }
            set
            {
                _align = value;
            }
        }

        /// <summary>
        /// downline, like strong, stopflag, splitline, spceline, autoline and bnumberic, is an int
        /// and is not limited to 0 or 1.
        /// </summary>
        public int downline 
        {
            get
            {
                return _downline;
            }
            set
            {
                _downline = value;
            }
        }

        public int isort 
        {
            get
            {
                return _isort;
            }
            set
            {
                _isort = value;
            }
        }

        public int strong 
        {
            get
            {
                return _strong;
            }
            set
            {
                _strong = value;
            }
        }

        public int stopflag 
        {
            get
            {
                return _stopflag;
            }
            set
            {
                _stopflag = value;
            }
        }

        public int splitline 
        {
            get
            {
                return _splitline;
            }
            set
            {
                _splitline = value;
            }
        }

        public int spceline 
        {
            get
            {
                return _spceline;
            }
            set
            {
                _spceline = value;
            }
        }

        /// <summary>
        /// textlength and maxlength are stored separately and never compared. A maxlength below
        /// textlength, or either at zero, is stored without complaint, and the text setter does not
        /// shorten text to either value.
        /// </summary>
        public int textlength 
        {
            get
            {
                return _textlength;
            }
            set
            {
                _textlength = value;
            }
        }

        public int autoline 
        {
            get
            {
                return _autoline;
            }
            set
            {
                _autoline = value;
            }
        }

        public int maxlength 
        {
            get
            {
                return _maxlength;
            }
            set
            {
                _maxlength = value;
            }
        }

        public int fonttype 
        {
            get
            {
                return _fonttype;
            }
            set
            {
                _fonttype = value;
            }
        }

        public int bnumberic 
        {
            get
            {
                return _bnumberic;
            }
            set
            {
                _bnumberic = value;
            }
        }

        /// <summary>
        /// textisort is independent of isort, and no ordering between rows is enforced here.
        /// </summary>
        public int textisort 
        {
            get
            {
                return _textisort;
            }
            set
            {
                _textisort = value;
            }
        }

        public string imageurl 
        {
            get
            {
                return _imageurl;
            }
            set
            {
                _imageurl = value;
            }
        }

        /// <summary>
        /// The image size properties keep their values even when imageurl is null or empty. The
        /// backing field name _imageheigth is part of the serialized form, so it must stay as it is
        /// for stored data to load.
        /// </summary>
        public int imagewidth 
        {
            get
            {
                return _imagewidth;
            }
            set
            {
                _imagewidth = value;
            }
        }

        public int imageheigth 
        {
            get
            {
                return _imageheigth;
            }
            set
            {
                _imageheigth = value;
            }
        }
    }
}
