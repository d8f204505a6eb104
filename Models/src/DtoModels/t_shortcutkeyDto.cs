/*
 * Holds one configurable shortcut-key entry as a bindable object and turns its stored key names
 * into readable labels. The key and the modifier key are stored as text that names WPF Key values.
 * On every read, keyshow and modifierskeyshow parse that text and pass the result through
 * KeyToStringConvert, and showcombokey joins the two labels. Setting key or modifierskey also
 * raises change notification for the matching label property, so bound views re-read the label
 * without anyone assigning it. Every other property just stores its value and raises change
 * notification under its own name.
 */
using System;
using System.Windows.Input;

namespace Models.DtoModels
{
    public class t_shortcutkeyDto : NotificationObject
    {
        private int _id;

        /// <summary>
        /// Each setter passes its own property name as a literal string to the inherited
        /// RaisePropertyChanged. Bindings match that name exactly, including case (as with KeyType
        /// and VoiceTipType), so a property renamed without its string would leave bound controls
        /// showing the old value.
        /// </summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }

        private int _sid;

        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                RaisePropertyChanged("sid");
            }
        }

        private int _seq;

        public int seq
        {
            get { return _seq; }
            set
            {
                _seq = value;
                RaisePropertyChanged("seq");
            }
        }

        private string _code;

        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged("code");
            }
        }
        private string _name;

        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }

        private int _openflag;

        public int openflag
        {
            get { return _openflag; }
            set
            {
                _openflag = value;
                RaisePropertyChanged("openflag");
            }
        }

        /// <summary>
        /// Holds the key as text that Enum.Parse accepts for System.Windows.Input.Key, such as
        /// "NumPad7" or "F5", because keyshow parses it that way on every read.
        /// </summary>
        private string _keys;

        public string key
        {
            get { return _keys; }
            set
            {
                _keys = value;
                RaisePropertyChanged("key");
                // keyshow is computed from _keys rather than stored, so it has to be announced
                // here; without this line a bound label would keep showing the previous key.
                RaisePropertyChanged("keyshow");
            }
        }

        private string _modifierskey;

        public string modifierskey
        {
            get { return _modifierskey; }
            set
            {
                _modifierskey = value;
                RaisePropertyChanged("modifierskey");
                // For the same reason as with key: modifierskeyshow is derived from _modifierskey.
                RaisePropertyChanged("modifierskeyshow");
            }
        }

        private string _keyshow;

        public string keyshow
        {
            get
            {
                // Null, empty or whitespace text gives an empty label. Any other text goes through
                // Enum.Parse, which is case-sensitive and throws ArgumentException for text that
                // names no Key member. Example: "Add" parses to Key.Add and shows "加号+", while
                // "F5" falls through to the default branch and shows "F5".
                _keyshow = string.IsNullOrWhiteSpace(_keys) ? "" : KeyToStringConvert((System.Windows.Input.Key)System.Enum.Parse(typeof(System.Windows.Input.Key), _keys));
                return _keyshow;
            }
            set
            {
                // The getter rebuilds _keyshow from _keys on every read, so the label returned
                // always follows key.
                _keyshow = value;
                RaisePropertyChanged("keyshow");
            }
        }

        private string _modifiersshow;

        public string modifierskeyshow
        {
            get
            {
                // Parsed the same way as keyshow, so modifierskey also holds a Key name such as
                // "LeftCtrl", which shows as "左Ctrl". Text that does not parse throws here.
                _modifiersshow = string.IsNullOrWhiteSpace(_modifierskey) ? "" : KeyToStringConvert((System.Windows.Input.Key)Enum.Parse(typeof(Key), _modifierskey));
                return _modifiersshow;
            }
            set
            {
                _modifiersshow = value;
                RaisePropertyChanged("modifierskeyshow");
            }
        }

        private int _keytype;

        public int KeyType
        {
            get
            {
                return _keytype;

            }
            set
            {
                _keytype = value;
                RaisePropertyChanged("KeyType");
            }
        }

        private int _paywayisort;

        public int paywayisort
        {
            get
            {
                return _paywayisort;
            }
            set
            {
                _paywayisort = value;
                RaisePropertyChanged("paywayisort");
            }
        }

        private string _paywaycode;

        public string paywaycode
        {
            get
            {
                return _paywaycode;
            }
            set
            {
                _paywaycode = value;
                RaisePropertyChanged("paywaycode");
            }
        }


        //组合键，用“|”分隔
        private string _showcombokey;

        public string showcombokey
        {
            get
            {
                // With no modifier the combination is just the key label, and with neither key nor
                // modifier it is an empty string.
                if (string.IsNullOrWhiteSpace(_modifierskey))
                {
                    return this.keyshow;
                }
                else
                {
                    // Example: modifierskey "LeftCtrl" and key "D1" give "左Ctrl|1". Both labels
                    // are read through their getters, so this throws whenever either parse does.
                    return modifierskeyshow + "|" + keyshow;
                }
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
            get
            {
                return _defflag;
            }
            set
            {
                _defflag = value;
                RaisePropertyChanged("defflag");
            }
        }

        private string _payid;

        public string payid
        {
            get
            {
                return _payid;
            }
            set
            {
                _payid = value;
                RaisePropertyChanged("payid");
            }
        }

        private int _paytype;

        public int paytype
        {
            get
            {
                return _paytype;
            }
            set
            {
                _paytype = value;
                RaisePropertyChanged("paytype");
            }
        }

        private int _voicetiptype;

        public int VoiceTipType
        {
            get
            {
                return _voicetiptype;
            }
            set
            {
                _voicetiptype = value;
                RaisePropertyChanged("VoiceTipType");
            }
        }

        /// <summary>
        /// Maps a Key to the label shown to users. Numpad digits, numpad operators, arrows and the
        /// left and right modifier keys get Chinese descriptive labels, and main-keyboard digits
        /// and punctuation keys get the character they type. Any key without its own case falls
        /// back to the enum's ToString name.
        /// </summary>
        public string KeyToStringConvert(Key key)
        {
            string keyLabel = string.Empty;
            // The switch compares numeric values, so a Key alias parsed from another name, such as
            // CapsLock for Capital, lands on the same case.
            switch (key)
            {
                case Key.Divide:
                    keyLabel = "除号/";
                    break;
                case Key.Multiply:
                    keyLabel = "乘号*";
                    break;
                case Key.Subtract:
                    keyLabel = "减号-";
                    break;
                // The numpad operator keys carry a descriptive prefix so they stay distinct from
                // the main-keyboard OemPlus and OemMinus, which show only "+" and "-"; Decimal and
                // OemPeriod are split the same way.
                case Key.Add:
                    keyLabel = "加号+";
                    break;
                case Key.NumPad7:
                    keyLabel = "小键盘7";
                    break;
                case Key.NumPad8:
                    keyLabel = "小键盘8";
                    break;
                case Key.NumPad9:
                    keyLabel = "小键盘9";
                    break;
                case Key.NumPad4:
                    keyLabel = "小键盘4";
                    break;
                case Key.NumPad5:
                    keyLabel = "小键盘5";
                    break;
                case Key.NumPad6:
                    keyLabel = "小键盘6";
                    break;
                case Key.NumPad1:
                    keyLabel = "小键盘1";
                    break;
                case Key.NumPad2:
                    keyLabel = "小键盘2";
                    break;
                case Key.NumPad3:
                    keyLabel = "小键盘3";
                    break;
                case Key.NumPad0:
                    keyLabel = "小键盘0";
                    break;
                case Key.Decimal:
                    keyLabel = "小数点.";
                    break;
                case Key.Up:
                    keyLabel = "方向键↑";
                    break;
                case Key.Down:
                    keyLabel = "方向键↓";
                    break;
                case Key.Left:
                    keyLabel = "方向键←";
                    break;
                case Key.Right:
                    keyLabel = "方向键→";
                    break;
                case Key.Oem5:
                    // A verbatim string, so the backslash is taken literally.
                    keyLabel = @"\";
                    break;
                case Key.OemPlus:
                    keyLabel = "+";
                    break;
                case Key.OemMinus:
                    keyLabel = "-";
                    break;
                case Key.D0:
                    keyLabel = "0";
                    break;
                case Key.D9:
                    keyLabel = "9";
                    break;
                case Key.D8:
                    keyLabel = "8";
                    break;
                case Key.D7:
                    keyLabel = "7";
                    break;
                case Key.D6:
                    keyLabel = "6";
                    break;
                case Key.D5:
                    keyLabel = "5";
                    break;
                case Key.D4:
                    keyLabel = "4";
                    break;
                case Key.D3:
                    keyLabel = "3";
                    break;
                case Key.D2:
                    keyLabel = "2";
                    break;
                case Key.D1:
                    keyLabel = "1";
                    break;
                case Key.Oem3:
                    keyLabel = "`";
                    break;
                case Key.Oem4:
                    keyLabel = "[";
                    break;
                case Key.Oem6:
                    keyLabel = "]";
                    break;
                case Key.Oem1:
                    keyLabel = ";";
                    break;
                case Key.Oem7:
                    keyLabel = "'";
                    break;
                case Key.OemComma:
                    keyLabel = ",";
                    break;
                case Key.OemPeriod:
                    keyLabel = ".";
                    break;
                case Key.Oem2:
                    keyLabel = "/";
                    break;
                case Key.Tab:
                    keyLabel = "Tab";
                    break;
                case Key.Capital:
                    keyLabel = "大写";
                    break;
                case Key.LeftShift:
                    keyLabel = "左Shift";
                    break;
                case Key.LeftCtrl:
                    keyLabel = "左Ctrl";
                    break;
                case Key.LWin:
                case Key.RWin:
                    keyLabel = "Win键";
                    break;
                case Key.LeftAlt:
                    keyLabel = "左Alt";
                    break;
                case Key.RightAlt:
                    keyLabel = "右Alt";
                    break;
                case Key.Apps:
                    keyLabel = "菜单";
                    break;
                case Key.RightCtrl:
                    keyLabel = "右Ctrl";
                    break;
                case Key.RightShift:
                    keyLabel = "右Shift";
                    break;
                case Key.Space:
                    keyLabel = "空格";
                    break;
                default:
                    // Letters and function keys land here; for example, Key.A gives "A" and
                    // Key.F12 gives "F12".
                    keyLabel = key.ToString();
                    break;
            }
            return keyLabel;
        }

    }
}
