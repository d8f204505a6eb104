/*
 * Holds a branding record with a name, prefix, content, creation and edit times and a del flag.
 * Each value is stored in a private field whose setter raises a change notice named after the
 * property. [Serializable] lets the runtime's formatters copy the private fields, so renaming
 * those fields changes the serialized form.
 */
using System;

namespace Models.DtoModels {
    [Serializable]
    public class t_oem_ModelDto : NotificationObject {
        private int _id;
        private string _oem_name;
        private string _prefix;
        private string _content;
        private System.DateTime _create_date;
        private System.DateTime _edit_date;
        private int _del;

        public int id {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("id"); }
        }

        public string oem_name {
            get { return _oem_name; }
            set { _oem_name = value; RaisePropertyChanged("oem_name"); }
        }

        public string prefix {
            get { return _prefix; }
            set { _prefix = value; RaisePropertyChanged("prefix"); }
        }

        public string content {
            get { return _content; }
            set { _content = value; RaisePropertyChanged("content"); }
        }

        public System.DateTime create_date {
            get { return _create_date; }
            set { _create_date = value; RaisePropertyChanged("create_date"); }
        }

        public System.DateTime edit_date {
            get { return _edit_date; }
            set { _edit_date = value; RaisePropertyChanged("edit_date"); }
        }

        /// <summary>
        /// An int rather than a bool, and the class puts no limit on which values it holds.
        /// </summary>
        public int del {
            get { return _del; }
            set { _del = value; RaisePropertyChanged("del"); }
        }
    }
}
