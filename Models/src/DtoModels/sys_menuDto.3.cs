/*
 * Describes one menu or function entry: its id, name, level, stop flag, three further ids menuid1
 * to menuid3, a sort value, a permission value, a show setting and a type. Although the class
 * derives from NotificationObject, none of its setters raises a change notification, so a bound
 * view will not see edits made after binding. Every member is a plain get/set pair with default
 * values of null or 0.
 */
namespace Models.DtoModels
{
    public class sys_menuDto : NotificationObject
    {
        private string _menuid;
        public string menuid
        {
            get
            {
                return _menuid;
            }
            set
            {
                _menuid = value;
            }
        }

        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private int _level;
        public int level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }

        private int _stopflag;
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

        /// <summary>
        /// menuid1, menuid2 and menuid3 are set independently of menuid and level, and nothing here
        /// keeps them consistent.
        /// </summary>
        private string _menuid1;
        public string menuid1
        {
            get
            {
                return _menuid1;
            }
            set
            {
                _menuid1 = value;
            }
        }

        private string _menuid2;
        public string menuid2
        {
            get
            {
                return _menuid2;
            }
            set
            {
                _menuid2 = value;
            }
        }

        private string _menuid3;
        public string menuid3
        {
            get
            {
                return _menuid3;
            }
            set
            {
                _menuid3 = value;
            }
        }

        /// <summary>
        /// isort only stores a value; no ordering happens in this class.
        /// </summary>
        private int _isort;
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

        /// <summary>
        /// prvi starts at 0 here, while sys_authDto.prvi starts at 1, so a menu built without
        /// setting it carries 0.
        /// </summary>
        private int _prvi;
        public int prvi
        {
            get
            {
                return _prvi;
            }
            set
            {
                _prvi = value;
            }
        }

        private string _showitem;
        public string showitem
        {
            get
            {
                return _showitem;
            }
            set
            {
                _showitem = value;
            }
        }

        /// <summary>
        /// type is an unchecked int with default 0, the same default sys_authDto.type has.
        /// </summary>
        private int _type;
        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }

}
