/*
 * Models for print templates: PrintStyleDto holds one template's id, name, type and code plus a
 * list of PrintStyleItemDto rows, and each row carries its own layout values (parea, fontsize,
 * align, downline, title, stopflag, field, text). Every property on both classes stores its value
 * in a private field and then calls RaisePropertyChanged from BaseModel with the property's name.
 * No setter compares the old and new values, so assigning an unchanged value still raises the
 * notification. Nothing here validates a value, so any int or string, including null, is stored as
 * given.
 */
using System;
using System.Collections.Generic;

namespace Models.PrintModels
{
    public class PrintStyleDto : BaseModel
    {
        /// <summary>
        /// 模板配置主键
        /// </summary>
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                // The name is passed with nameof, so renaming the property also changes the
                // notified name and the two cannot drift apart.
                this.RaisePropertyChanged(nameof(id));
            }
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                this.RaisePropertyChanged(nameof(name));
            }
        }

        /// <summary>
        /// 模板类型 0：结算单；1：重打单；2：交班单
        /// </summary>
        public int type
        {
            get
            {
                return this._type;
            }
            // The values listed in the summary are not enforced here; any int is stored and
            // announced.
            set
            {
                this._type = value;
                this.RaisePropertyChanged(nameof(type));
            }
        }

        /// <summary>
        /// :结算谢谢光顾:交班:营业:结账单:结账重打:银控:打印单
        /// </summary>
        public string code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
                this.RaisePropertyChanged(nameof(code));
            }
        }

        /// <summary>
        /// Assigning a new list raises a notification for detaillist, but adding or removing rows
        /// in the current list does not, because List&lt;T&gt; reports no changes of its own. The
        /// backing field has no initializer, so this returns null until a list is assigned.
        /// </summary>
        public List<PrintStyleItemDto> detaillist
        {
            get
            {
                return this._detaillist;
            }
            set
            {
                this._detaillist = value;
                this.RaisePropertyChanged(nameof(detaillist));
            }
        }

        private int _id;
        private String _name;
        private int _type;
        private String _code;
        private List<PrintStyleItemDto> _detaillist;
    }

    /// <summary>
    /// Each item's property names are passed to RaisePropertyChanged as literal strings for some
    /// members and through nameof for others.
    /// </summary>
    public class PrintStyleItemDto : BaseModel
    {
        public int parea
        {
            get
            {
                return this._parea;
            }

            set
            {
                this._parea = value;
                // The literal "parea" must be kept equal to the property name by hand; nameof, as
                // in stopflag below, would follow a rename automatically.
                RaisePropertyChanged("parea");
            }
        }

        public int fontsize
        {
            get
            {
                return this._fontsize;
            }

            set
            {
                this._fontsize = value;
                RaisePropertyChanged("fontsize");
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
                RaisePropertyChanged("align");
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
                RaisePropertyChanged("downline");
            }
        }

        public String title
        {
            get
            {
                return this._title;
            }

            set
            {
                this._title = value;
                RaisePropertyChanged("title");
            }
        }

        public int stopflag
        {
            get
            {
                return this._stopflag;
            }

            set
            {
                this._stopflag = value;
                RaisePropertyChanged(nameof(stopflag));
            }
        }

        public String field
        {
            get
            {
                return this._field;
            }

            set
            {
                this._field = value;
                RaisePropertyChanged(nameof(field));
            }
        }
        public String text
        {
            get
            {
                return this._text;
            }

            set
            {
                this._text = value;
                RaisePropertyChanged(nameof(text));
            }
        }

        /// <summary>
        /// None of these fields has an initializer, so ints start at 0 and strings start at null.
        /// </summary>
        private String _text;
        private int _parea;
        private int _fontsize;
        private int _align;
        private int _downline;
        private String _title;
        private int _stopflag;
        private String _field;
    }
}
