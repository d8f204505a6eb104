/*
 * Kitchen display basic settings: three on/off flags, printer type and address, voice reminder,
 * system style and a string of order types, with int ids. Every setting property raises a change
 * notification, so a settings form bound to it reflects edits made in code. Only sid and spid
 * store silently.
 */
using System;
namespace Models.DtoModels.KDSModels
{
    [Serializable]
    public class t_bi_kds_basic_settingDto : BaseModel
    {
        public t_bi_kds_basic_settingDto()
        {
        }

        /// <summary>
        /// sid and spid are int here, while the meal records declare the same names as long.
        /// </summary>
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
            }
        }
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
            }
        }

        private bool _garnishflag;
        public bool garnishflag
        {
            get { return _garnishflag; }
            set
            {
                _garnishflag = value;
                RaisePropertyChanged("garnishflag");
            }
        }

        private bool _manufactureflag;
        public bool manufactureflag
        {
            get { return _manufactureflag; }
            set
            {
                _manufactureflag = value;
                RaisePropertyChanged("manufactureflag");
            }
        }
        private bool _waiterflag;
        public bool waiterflag
        {
            get { return _waiterflag; }
            set
            {
                _waiterflag = value;
                RaisePropertyChanged("waiterflag");
            }
        }

        private int _printertype;
        public int printertype
        {
            get { return _printertype; }
            set
            {
                _printertype = value;
                RaisePropertyChanged("printertype");
            }
        }
        private string _printerip;
        /// <summary>
        /// Kept as a plain string. No address format is checked here, so any text, including empty
        /// or null, is stored and notified.
        /// </summary>
        public string printerip
        {
            get { return _printerip; }
            set
            {
                _printerip = value;
                RaisePropertyChanged("printerip");
            }
        }
        private int _voicereminder;
        /// <summary>
        /// printertype, voicereminder and systemstyle are bare ints with no range check, so any
        /// value, including a negative one, is stored.
        /// </summary>
        public int voicereminder
        {
            get { return _voicereminder; }
            set
            {
                _voicereminder = value;
                RaisePropertyChanged("voicereminder");
            }
        }
        private int _systemstyle;
        public int systemstyle
        {
            get { return _systemstyle; }
            set
            {
                _systemstyle = value;
                RaisePropertyChanged("systemstyle");
            }
        }
        private string _ordertypes;
        /// <summary>
        /// All order types travel in one string, which this class neither splits nor checks.
        /// </summary>
        public string ordertypes
        {
            get { return _ordertypes; }
            set
            {
                _ordertypes = value;
                RaisePropertyChanged("ordertypes");
            }
        }
    }
}
