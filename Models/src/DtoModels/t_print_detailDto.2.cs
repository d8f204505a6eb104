/*
 * Carries one record of ten values as a mutable data object derived from BaseModel. Every property
 * is a direct get or set over its own private field, with no validation, conversion or change
 * notification, so callers always read back exactly what was last assigned. A new instance holds 0
 * in each int and null in each string.
 */
using System;
using Models.Util;

namespace Models.DtoModels
{
    /// <summary>
    /// Field-based serializers honour [Serializable] by writing the private _-prefixed fields, so
    /// renaming or retyping one of them changes the stored form even when the public property names
    /// stay the same.
    /// </summary>
    [Serializable]
    public class t_print_detailDto : BaseModel
    {
        /// <summary>
        /// spid and sid both default to 0, so code reading them cannot tell an unset value from an
        /// explicit zero.
        /// </summary>
        private int _spid;
        private int _sid;
        /// <summary>
        /// pcode, field and text are strings that start as null; empty and whitespace text are
        /// stored unchanged, so readers need to test for null as well as empty.
        /// </summary>
        private string _pcode;
        private int _parea;
        private string _field;
        private string _text;
        private int _fontsize;
        private int _align;
        private int _downline;
        private int _isort;
        public int spid
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
            }
        }
        public int sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }
        public string pcode
        {
            get
            {
                return this._pcode;
            }
            set
            {
                this._pcode = value;
            }
        }
        public int parea
        {
            get
            {
                return this._parea;
            }
            set
            {
                this._parea = value;
            }
        }
        /// <summary>
        /// The @ prefix only escapes the identifier in source; reflection and property-based
        /// serializers still see the member name as field.
        /// </summary>
        public string @field
        {
            get
            {
                return this._field;
            }
            set
            {
                this._field = value;
            }
        }
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
        /// <summary>
        /// fontsize, align, downline and isort accept any int, including zero and negatives,
        /// because each setter stores the value unchanged; nothing in this class enforces a range
        /// or an order between isort values.
        /// </summary>
        public int fontsize
        {
            get
            {
                return this._fontsize;
            }
            set
            {
                this._fontsize = value;
            }
        }
        public int align
        {
            get
            {
                return this._align;
            }
            set
            {
                this._align = value;
            }
        }
        public int downline
        {
            get
            {
                return this._downline;
            }
            set
            {
                this._downline = value;
            }
        }
        public int isort
        {
            get
            {
                return this._isort;
            }
            set
            {
                this._isort = value;
            }
        }
    }
}
