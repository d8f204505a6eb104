/*
 * Serializable holder for one short message made up of two ids, a record number, a message code
 * and its content. IsSelected raises a change through BaseModel on every set. The other properties
 * only store their values.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    [Serializable]
    public class t_short_messageDto : BaseModel
    {        /// <summary>
        /// 选定是否
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 选定是否
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            // The event fires even when the value is unchanged.
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        #region model
        /// <summary>
        /// messagecode and messagecontent stay null until assigned, and the numeric fields start at
        /// 0.
        /// </summary>
        private long _sid;
        private long _spid;
        private int _recno;
        private string _messagecode;
        private string _messagecontent;
        public long sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        public long spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        public int recno
        {
            set { _recno = value; }
            get { return _recno; }
        }
        public string messagecode
        {
            set { _messagecode = value; }
            get { return _messagecode; }
        }
        public string messagecontent
        {
            set { _messagecontent = value; }
            get { return _messagecontent; }
        }
        #endregion
    }
}
