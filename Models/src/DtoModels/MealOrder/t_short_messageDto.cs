/*
 * Short-message record with ids, a record number, a code and its content. It is marked
 * [Serializable] and carries a notifying selection flag.
 */
using System;
namespace Models.DtoModels.MealOrder
{
    /// <summary>
    /// [Serializable] lets runtime serializers such as BinaryFormatter write its private fields,
    /// including isselected.
    /// </summary>
    [Serializable]
    public class t_short_messageDto : BaseModel
    {
        public t_short_messageDto()
        {
        }


        private Boolean isselected;
        /// <summary>
        /// Each set raises IsSelected, even when the value is unchanged.
        /// </summary>
        public Boolean IsSelected
        {
            get { return isselected; }
            set
            {
                isselected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        private long _sid;
        public long sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
            }
        }
        private long _spid;
        public long spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
            }
        }
        /// <summary>
        /// Starts at 0 when unset.
        /// </summary>
        private int _recno;
        public int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
            }
        }

        private string _messagecode;
        /// <summary>
        /// messagecode and messagecontent start null and store any string as given, without
        /// notification.
        /// </summary>
        public string messagecode
        {
            get { return _messagecode; }
            set
            {
                _messagecode = value;
            }
        }
        private string _messagecontent;
        public string messagecontent
        {
            get { return _messagecontent; }
            set
            {
                _messagecontent = value;
            }
        }
    }
}
