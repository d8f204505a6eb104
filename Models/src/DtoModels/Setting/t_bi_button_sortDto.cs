/*
 * Holds one function button's sort record: its label, sort position, code, type fields and command
 * name, with sid and spid kept alongside.
 */
using System;

namespace Models.DtoModels.Setting
{
    [Serializable]
    public class t_bi_button_sortDto: BaseModel
    {
        private string _name;

        /// <summary>
        /// Only name calls RaisePropertyChanged, so a bound view refreshes when a button is
        /// renamed; changes to sort or the other fields are not announced to bindings.
        /// </summary>
        public string name { get { return _name; } set { _name = value;
                RaisePropertyChanged("name"); } }

        private int _sort;

        public int sort { get { return _sort; } set { _sort = value; } }

        private int _code;

        public int code { get { return _code; } set { _code = value; } }

        private int _type;

        public int type { get { return _type; } set { _type = value; } }

        private int _buttontype;

        public int buttontype { get { return _buttontype; } set { _buttontype = value; } }

        private int _sid;

        public int sid { get { return _sid; } set { _sid = value; } }

        private int _spid;

        public int spid { get { return _spid; } set { _spid = value; } }

        private string _commandname;

        public string commandname { get { return _commandname; } set { _commandname = value; } }

        private int _menusort;

        public int menusort { get { return _menusort; } set { _menusort = value; } }
    }
}
