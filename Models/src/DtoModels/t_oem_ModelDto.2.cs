/*
 * Holds one OEM template record as a serializable model whose properties notify listeners when
 * changed; each setter stores the value in its private field, then calls RaisePropertyChanged with
 * the property's own name so bindings on that property refresh.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// oem模板接口模型类
    /// </summary>
    [Serializable]
    public class t_oem_ModelDto : NotificationObject
    {
        /// <summary>
        /// These backing fields are what runtime serialization copies; writing to them directly
        /// skips the change notification, so code in this class should assign through the
        /// properties.
        /// </summary>
        private int _id;
        private string _oem_name;
        private string _prefix;
        private string _content;
        /// <summary>
        /// Both DateTime fields are value types, so they read as DateTime.MinValue rather than null
        /// until a value is assigned.
        /// </summary>
        private DateTime _create_date;
        private DateTime _edit_date;
        private int _del;
        /// <summary>
        /// id:int
        /// </summary>   
        public int id { get { return _id; } set { _id = value; this.RaisePropertyChanged("id"); } }
        /// <summary>
        /// name:varchar
        /// </summary>   
        public string oem_name { get { return _oem_name; } set { _oem_name = value; this.RaisePropertyChanged("oem_name"); } }
        /// <summary>
        /// prefix:varchar
        /// </summary>   
        public string prefix { get { return _prefix; } set { _prefix = value; this.RaisePropertyChanged("prefix"); } }
        /// <summary>
        /// content:longtext
        /// </summary>   
        public string content { get { return _content; } set { _content = value; this.RaisePropertyChanged("content"); } }
        /// <summary>
        /// create_date:datetime
        /// </summary>   
        public DateTime create_date { get { return _create_date; } set { _create_date = value; this.RaisePropertyChanged("create_date"); } }
        /// <summary>
        /// edit_date:datetime
        /// </summary>   
        public DateTime edit_date { get { return _edit_date; } set { _edit_date = value; this.RaisePropertyChanged("edit_date"); } }
        /// <summary>
        /// del:int
        /// </summary>   
        public int del { get { return _del; } set { _del = value; this.RaisePropertyChanged("del"); } }

    }
}
