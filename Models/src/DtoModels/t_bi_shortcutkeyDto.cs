/*
 * Holds one configurable shortcut for the point-of-sale terminal as a bindable object and turns
 * the stored key names into the labels an operator sees. The key and the modifier are stored as
 * strings that name System.Windows.Input.Key members. keyshow, modifierskeyshowText and
 * showcombokey rebuild their text on every read: they parse those strings and pass the result
 * through KeyToStringConvert. Their setters store or announce a value, but the getters never
 * return what the setters stored.
 */
using System;

namespace Models.DtoModels
{
    #region 快捷键
    [Serializable]
    public class t_bi_shortcutkeyDto : NotificationObject
    {
        #region 属性

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("id"); }
        }

        /// <summary>
        /// spid and sid, like shortcutkeytype below, change without raising a change notice, so a
        /// bound view does not refresh when code sets them.
        /// </summary>
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private int _seq;
        public int seq
        {
            get { return _seq; }
            set { _seq = value; RaisePropertyChanged("seq"); }
        }

        private string _code;
        public string code { get { return _code; } set { _code = value; RaisePropertyChanged("code"); } }

        private string _name;
        public string name { get { return _name; } set { _name = value; RaisePropertyChanged("name"); } }

        private string _key;

        /// <summary>
        /// Must be blank or the exact name or number of a Key member, because the derived labels
        /// below pass it to Enum.Parse. Besides its own notice, the setter raises ones under the
        /// names ShowJKey, keyshow and showcombokey.
        /// </summary>
        public string key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged("key");
                RaisePropertyChanged("ShowJKey");
                RaisePropertyChanged("keyshow");
                RaisePropertyChanged("showcombokey");
            }
        }

        /// <summary>
        /// Holds the modifier as a Key member name, for example "LeftCtrl". Setting it also
        /// announces modifierskeyshowText, which derives its label from this string.
        /// </summary>
        private string _modifierskeyshow;

        public string modifierskeyshow
        {
            get { return _modifierskeyshow; }
            set
            {
                _modifierskeyshow = value;
                RaisePropertyChanged("modifierskeyshow");
                RaisePropertyChanged("modifierskeyshowText");
            }
        }

        private string _keyshow;

        /// <summary>
        /// 快捷键展示
        /// </summary>
        public string keyshow
        {
            get
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // a Key member, so a bad key fails on read, not on set. Example: key "Oem5" parses
                // to Key.Oem5 and shows as a backslash, while a blank key gives "". Each read
                // overwrites _keyshow, so a value given to the setter lasts only until the next
                // get.
                _keyshow = string.IsNullOrWhiteSpace(key) ? "" : KeyToStringConvert((System.Windows.Input.Key)Enum.Parse(typeof(System.Windows.Input.Key), key));
                return _keyshow;
            }
            set
            {
                _keyshow = value;
                RaisePropertyChanged("keyshow");
            }
        }

        private string _modifierskeyshowText;

        /// <summary>
        /// 修饰符键文本
        /// </summary>
        public string modifierskeyshowText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_modifierskeyshow))
                {
                    // Parses the stored modifier the same way keyshow parses key, and throws the
                    // same exception on an unknown name. Example: "RightCtrl" gives "Ctrl" and
                    // "LeftShift" gives "Shift". The getter never reads _modifierskeyshowText.
                    return KeyToStringConvert((System.Windows.Input.Key)Enum.Parse(typeof(System.Windows.Input.Key), _modifierskeyshow));
                }
                return "";
            }
            set
            {
                _modifierskeyshowText = value;
                RaisePropertyChanged("modifierskeyshowText");
            }
        }


        public string shortcutkeytype { get; set; }

        private string _showcombokey;

        /// <summary>
        /// 展示用的组合键
        /// </summary>
        public string showcombokey
        {
            get
            {
                // With no modifier the result is the key label alone. Example: a blank modifier
                // with key "F5" gives "F5".
                if (string.IsNullOrWhiteSpace(_modifierskeyshow))
                {
                    return keyshow;
                }
                // The modifier is joined through modifierskeyshowText. Example:
                // modifier "LeftCtrl" with key "D1" gives "Ctrl+1".
                return modifierskeyshowText + "+" + keyshow;
            }
            set
            {
                _showcombokey = value;
                RaisePropertyChanged("showcombokey");
            }
        }

        private int _defflag;
        public int defflag
        {
            get { return _defflag; }
            set
            {
                _defflag = value;
                RaisePropertyChanged("defflag");
            }
        }

        private int _paytype;
        /// <summary>
        /// 结账类型
        /// </summary>
        public int paytype
        {
            get { return _paytype; }
            set
            {
                _paytype = value;
                RaisePropertyChanged("paytype");
            }
        }

        private int _voiceflag;
        /// <summary>
        /// 语音标志
        /// </summary>
        public int voiceflag
        {
            get { return _voiceflag; }
            set
            {
                _voiceflag = value;
                RaisePropertyChanged("voiceflag");
            }
        }

        #endregion 属性

        #region 自定义方法

        /// <summary>
        /// Maps a WPF Key to a short readable label. Keypad keys get a NumPad prefix so they differ
        /// from the main row, arrows become symbols, and digit-row keys become bare digits.
        /// Punctuation keys become the character printed on them, and left and right Shift, Ctrl
        /// and Alt share one label. The result is never empty, because every path assigns keyStr.
        /// </summary>
        public string KeyToStringConvert(System.Windows.Input.Key key)
        {
            string keyStr = string.Empty;
            switch (key)
            {
                // Divide, Multiply, Subtract, Add and Decimal are the keypad operator keys, so
                // they get the NumPad prefix, unlike OemPlus and OemMinus on the main row.
                case System.Windows.Input.Key.Divide:
                    keyStr = "NumPad/";
                    break;
                case System.Windows.Input.Key.Multiply:
                    keyStr = "NumPad*";
                    break;
                case System.Windows.Input.Key.Subtract:
                    keyStr = "NumPad-";
                    break;
                case System.Windows.Input.Key.Add:
                    keyStr = "NumPad+";
                    break;
                case System.Windows.Input.Key.NumPad7:
                    keyStr = "NumPad7";
                    break;
                case System.Windows.Input.Key.NumPad8:
                    keyStr = "NumPad8";
                    break;
                case System.Windows.Input.Key.NumPad9:
                    keyStr = "NumPad9";
                    break;
                case System.Windows.Input.Key.NumPad4:
                    keyStr = "NumPad4";
                    break;
                case System.Windows.Input.Key.NumPad5:
                    keyStr = "NumPad5";
                    break;
                case System.Windows.Input.Key.NumPad6:
                    keyStr = "NumPad6";
                    break;
                case System.Windows.Input.Key.NumPad1:
                    keyStr = "NumPad1";
                    break;
                case System.Windows.Input.Key.NumPad2:
                    keyStr = "NumPad2";
                    break;
                case System.Windows.Input.Key.NumPad3:
                    keyStr = "NumPad3";
                    break;
                case System.Windows.Input.Key.NumPad0:
                    keyStr = "NumPad0";
                    break;
                case System.Windows.Input.Key.Decimal:
                    keyStr = "NumPad .";
                    break;

                case System.Windows.Input.Key.Up:
                    keyStr = "↑";
                    break;
                case System.Windows.Input.Key.Down:
                    keyStr = "↓";
                    break;
                case System.Windows.Input.Key.Left:
                    keyStr = "←";
                    break;
                case System.Windows.Input.Key.Right:
                    keyStr = "→";
                    break;
                case System.Windows.Input.Key.Oem5:
                    keyStr = @"\";
                    break;
                case System.Windows.Input.Key.OemPlus:
                    keyStr = "+";
                    break;
                case System.Windows.Input.Key.OemMinus:
                    keyStr = "-";
                    break;
                // The D prefix is dropped. Example: Key.D1 shows "1", which differs from
                // Key.NumPad1 ("NumPad7"-style "NumPad1") only by the prefix.
                case System.Windows.Input.Key.D0:
                    keyStr = "0";
                    break;
                case System.Windows.Input.Key.D9:
                    keyStr = "9";
                    break;
                case System.Windows.Input.Key.D8:
                    keyStr = "8";
                    break;
                case System.Windows.Input.Key.D7:
                    keyStr = "7";
                    break;
                case System.Windows.Input.Key.D6:
                    keyStr = "6";
                    break;
                case System.Windows.Input.Key.D5:
                    keyStr = "5";
                    break;
                case System.Windows.Input.Key.D4:
                    keyStr = "4";
                    break;
                case System.Windows.Input.Key.D3:
                    keyStr = "3";
                    break;
                case System.Windows.Input.Key.D2:
                    keyStr = "2";
                    break;
                case System.Windows.Input.Key.D1:
                    keyStr = "1";
                    break;

                // The OEM labels use the unshifted character of a US layout. Example: Oem1 shows
                // ";" and Oem2 shows "/".
                case System.Windows.Input.Key.Oem3:
                    keyStr = "`";
                    break;
                case System.Windows.Input.Key.Oem4:
                    keyStr = "[";
                    break;
                case System.Windows.Input.Key.Oem6:
                    keyStr = @"]";
                    break;
                case System.Windows.Input.Key.Oem1:
                    keyStr = ";";
                    break;
                case System.Windows.Input.Key.Oem7:
                    keyStr = "'";
                    break;
                // Unlike the other punctuation, the comma and period keys show their shifted
                // characters "<" and ">".
                case System.Windows.Input.Key.OemComma:
                    keyStr = "<";
                    break;
                case System.Windows.Input.Key.OemPeriod:
                    keyStr = ">";
                    break;
                case System.Windows.Input.Key.Oem2:
                    keyStr = "/";
                    break;
                case System.Windows.Input.Key.Tab:
                    keyStr = "Tab";
                    break;
                // Capital has the same enum value as Key.CapsLock, so a stored "CapsLock" also
                // shows "Caps Lock".
                case System.Windows.Input.Key.Capital:
                    keyStr = "Caps Lock";
                    break;
                case System.Windows.Input.Key.LeftShift:
                    keyStr = "Shift";
                    break;
                case System.Windows.Input.Key.LeftCtrl:
                    keyStr = "Ctrl";
                    break;
                // WPF reports Key.System when Alt is held with another key, so this value gets the
                // same "Alt" label as the physical Alt keys.
                case System.Windows.Input.Key.System:
                    keyStr = "Alt";
                    break;
                case System.Windows.Input.Key.LeftAlt:
                    keyStr = "Alt";
                    break;
                case System.Windows.Input.Key.RightAlt:
                    keyStr = "Alt";
                    break;
                case System.Windows.Input.Key.Apps:
                    keyStr = "App Menu";
                    break;
                case System.Windows.Input.Key.RightCtrl:
                    keyStr = "Ctrl";
                    break;
                case System.Windows.Input.Key.RightShift:
                    keyStr = "Shift";
                    break;
                // Return has the same enum value as Key.Enter, so this case covers both names.
                case System.Windows.Input.Key.Return:
                    keyStr = "Enter";
                    break;
                case System.Windows.Input.Key.Space:
                    keyStr = "Space";
                    break;
                // Next has the same enum value as Key.PageDown, so a stored "PageDown" also shows
                // "PageDown".
                case System.Windows.Input.Key.Next:
                    keyStr = "PageDown";
                    break;
                // Any key not listed keeps its enum name. Example: Key.F5 gives "F5" and Key.A
                // gives "A".
                default:
                    keyStr = key.ToString();
                    break;
            }
            return keyStr;
        }

        #endregion 自定义方法
    }

    #endregion 快捷键
}
