/*
 * Holds one text-message template as a code and its content, plus a selection flag used when
 * picking a template from a list. It is marked Serializable, so runtime serialization covers all
 * its private backing fields, the selection flag included. Only IsSelected calls
 * RaisePropertyChanged; the other setters assign silently.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    /// <summary>
    /// 短信模版
    /// </summary>
    [Serializable]
    public class t_short_messageDto : BaseModel
    {
        /// <summary>
        /// Part of the serialized state as well, so a serialized template also carries whether it
        /// was selected.
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }


        private long _sid;
        public long sid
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


        private long _spid;
        public long spid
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

        private int _recno;
        public int recno
        {
            get
            {
                return _recno;
            }
            set
            {
                _recno = value;
            }
        }

        private string _messagecode;
        public string messagecode
        {
            get
            {
                return _messagecode;
            }
            set
            {
                _messagecode = value;
            }
        }

        /// <summary>
        /// Stored exactly as given; the setter neither trims nor checks length, and a null is kept
        /// as null.
        /// </summary>
        private string _messagecontent;
        public string messagecontent
        {
            get
            {
                return _messagecontent;
            }
            set
            {
                _messagecontent = value;
            }
        }
    }
}
