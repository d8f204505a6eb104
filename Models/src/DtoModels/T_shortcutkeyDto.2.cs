/*
 * Holds one configurable shortcut entry, which can also stand for a payment method through its pay
 * fields, and builds display text for its key combination. The key and modifierskey strings hold
 * names of WPF Key members. The keyshow and modifierskeyshow getters parse those names on every
 * read and pass the result through KeyToStringConvert, and showcombokey joins the two labels with
 * a plus sign. Because the labels are computed in the getters, the two stored key strings are the
 * only state that decides what is shown.
 */
using System;
using System.Windows.Input;

namespace Models.DtoModels
{
    public class t_shortcutkeyDto : NotificationObject
    {
        
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("id"); }

        }

        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; RaisePropertyChanged("sid"); }

        }


        private int _seq;
        public int seq
        {
            get { return _seq; }
            set { _seq = value; RaisePropertyChanged("seq"); }

        }


        private string _code;
        public string code
        {
            get { return _code; }
            set { _code = value; RaisePropertyChanged("code"); }

        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name"); }

        }
        
        private int _openflag;
        public int openflag
        {
            get { return _openflag; }
            set { _openflag = value; RaisePropertyChanged("openflag"); }

        }

        /// <summary>
        /// Expected to hold a Key enum member name such as "NumPad7" or "F2". A non-blank name that
        /// is not a Key member makes Enum.Parse throw when keyshow is next read, not here in the
        /// setter.
        /// </summary>
        private string _key;
        public string key
        {
            get { return _key; }
            // keyshow is also raised because its getter recomputes the label from _key, so
            // bindings must reread it whenever key changes.
            set { _key = value; RaisePropertyChanged("key"); RaisePropertyChanged("keyshow"); RaisePropertyChanged("showcombokey"); }

        }


        /// <summary>
        /// Holds a Key member name for the modifier, such as "LeftCtrl". The same parse rules as
        /// key apply when modifierskeyshow is read.
        /// </summary>
        private string _modifierskey;
        public string modifierskey
        {
            get { return _modifierskey; }
            set { _modifierskey = value; RaisePropertyChanged("modifierskey"); RaisePropertyChanged("modifierskeyshow"); RaisePropertyChanged("showcombokey"); }

        }


        private string _keyshow;
        public string keyshow
        {
            get

            {
                // A blank or whitespace key gives an empty label. Otherwise the name is parsed
                // case-sensitively, and a numeric string is accepted as a raw enum value. For
                // example "D5" becomes "5", and "F2" falls to the default branch and stays "F2".
                _keyshow = string.IsNullOrWhiteSpace(_key) ? "" :
                          KeyToStringConvert((Key)Enum.Parse(typeof(Key), _key));
                return _keyshow;

            }
            set
            {
                // The getter rebuilds _keyshow from _key on every read, so the label read back
                // always follows key rather than the value passed in here.
                _keyshow = value;
                RaisePropertyChanged("keyshow");
            }

        }

        private string _modifierskeyshow;
        public string modifierskeyshow
        {
            get
            {
                // Same parse and mapping as keyshow but for the modifier, so "LeftCtrl" and
                // "RightCtrl" both give "Ctrl".
                _modifierskeyshow = string.IsNullOrWhiteSpace(_modifierskey) ? "" :
                                   KeyToStringConvert((Key)Enum.Parse(typeof(Key), _modifierskey));
                return _modifierskeyshow;

            }
            set
            {
                _modifierskeyshow = value;
                RaisePropertyChanged("modifierskeyshow");
            }

        }

       

        private int _KeyType;
        public int KeyType
        {
            get { return _KeyType; }
            set { _KeyType = value; RaisePropertyChanged("KeyType"); }
        }

        private int _paywayisort;
        public int paywayisort
        {
            get { return _paywayisort; }
            set { _paywayisort = value; RaisePropertyChanged("paywayisort"); }

        }


        private string _paywaycode;
        public string paywaycode
        {
            get { return _paywaycode; }
            set { _paywaycode = value; RaisePropertyChanged("paywaycode"); }

        }

       


        private string _showcombokey;
        public string showcombokey
        {
            get
            {
                // With no modifier the combo is just the key label. With one, modifierskey
                // "LeftCtrl" and key "D1" give "Ctrl+1". If a modifier is set but key is blank,
                // keyshow is empty and the result is "Ctrl+".
                if (string.IsNullOrWhiteSpace(_modifierskey))
                {
                    return keyshow;
                }
                else
                {
                    return modifierskeyshow + "+" + keyshow;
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
            get { return _defflag; }
            set { _defflag = value; RaisePropertyChanged("defflag"); }
        }

        private string _payid;
        public string payid
        {
            get { return _payid; }
            set { _payid = value; RaisePropertyChanged("payid"); }
        }


        private int _paytype;
        public int paytype
        {
            get { return _paytype; }
            set { _paytype = value; RaisePropertyChanged("paytype"); }
        }

        private int _VoiceTipType;
        public int VoiceTipType
        {
            get { return _VoiceTipType; }
            set { _VoiceTipType = value; RaisePropertyChanged("VoiceTipType"); }
        }

        /// <summary>
        /// Maps a WPF Key to a short label. Numpad keys get a Chinese numpad prefix, digit-row keys
        /// become their digit, and OEM keys become the character those keys carry on a US keyboard.
        /// Labels are not unique: Subtract and OemMinus both give "-", Add and OemPlus both give
        /// "+", and Divide and Oem2 both give "/". A label therefore cannot be turned back into the
        /// key it came from. The method uses no instance state.
        /// </summary>
        public string KeyToStringConvert(Key key)
        {
            string buttonText = string.Empty;
            switch (key)
            {
                case Key.Divide:
                    buttonText = "/";
                    break;
                case Key.Multiply:
                    buttonText = "*";
                    break;
                case Key.Subtract:
                    buttonText = "-";
                    break;
                case Key.Add:
                    buttonText = "+";
                    break;

                case Key.NumPad7:
                    buttonText = "小键盘7";
                    break;
                case Key.NumPad8:
                    buttonText = "小键盘8";
                    break;
                case Key.NumPad9:
                    buttonText = "小键盘9";
                    break;
                case Key.NumPad4:
                    buttonText = "小键盘4";
                    break;
                case Key.NumPad5:
                    buttonText = "小键盘5";
                    break;
                case Key.NumPad6:
                    buttonText = "小键盘6";
                    break;
                case Key.NumPad1:
                    buttonText = "小键盘1";
                    break;
                case Key.NumPad2:
                    buttonText = "小键盘2";
                    break;
                case Key.NumPad3:
                    buttonText = "小键盘3";
                    break;
                case Key.NumPad0:
                    buttonText = "小键盘0";
                    break;
                case Key.Decimal:
                    buttonText = "小数点";
                    break;

                case Key.Up:
                    buttonText = "Up";
                    break;
                case Key.Down:
                    buttonText = "Down";
                    break;
                case Key.Left:
                    buttonText = "Left";
                    break;
                case Key.Right:
                    buttonText = "Right";
                    break;

                case Key.Oem5:
                    buttonText = "\\";
                    break;
                case Key.OemPlus:
                    buttonText = "+";
                    break;
                case Key.OemMinus:
                    buttonText = "-";
                    break;

                case Key.D0:
                    buttonText = "0";
                    break;
                case Key.D9:
                    buttonText = "9";
                    break;
                case Key.D8:
                    buttonText = "8";
                    break;
                case Key.D7:
                    buttonText = "7";
                    break;
                case Key.D6:
                    buttonText = "6";
                    break;
                case Key.D5:
                    buttonText = "5";
                    break;
                case Key.D4:
                    buttonText = "4";
                    break;
                case Key.D3:
                    buttonText = "3";
                    break;
                case Key.D2:
                    buttonText = "2";
                    break;
                case Key.D1:
                    buttonText = "1";
                    break;

                case Key.Oem3:
                    buttonText = "`";
                    break;
                case Key.Oem4:
                    buttonText = "[";
                    break;
                case Key.Oem6:
                    buttonText = "]";
                    break;
                case Key.Oem1:
                    buttonText = ";";
                    break;
                case Key.Oem7:
                    buttonText = "'";
                    break;
                case Key.OemComma:
                    buttonText = ",";
                    break;
                case Key.OemPeriod:
                    buttonText = ".";
                    break;
                case Key.Oem2:
                    buttonText = "/";
                    break;

                case Key.Tab:
                    buttonText = "Tab";
                    break;
                case Key.Capital:
                    buttonText = "Caps";
                    break;
                // Left and right variants of Shift, Ctrl and Alt share one label, so the label
                // does not tell which side is meant.
                case Key.LeftShift:
                    buttonText = "Shift";
                    break;
                case Key.LeftCtrl:
                    buttonText = "Ctrl";
                    break;
                case Key.System:
                    buttonText = "Win";
                    break;
                case Key.LeftAlt:
                    buttonText = "Alt";
                    break;
                case Key.RightAlt:
                    buttonText = "Alt";
                    break;
                case Key.Apps:
                    buttonText = "Fn";
                    break;
                case Key.RightCtrl:
                    buttonText = "Ctrl";
                    break;
                case Key.RightShift:
                    buttonText = "Shift";
                    break;
                case Key.Space:
                    buttonText = "Space";
                    break;
                // Every key not listed, such as letters and function keys, shows its enum name:
                // Key.A gives "A" and Key.F5 gives "F5".
                default:
                    buttonText = key.ToString();
                    break;
            }
            return buttonText;
        }
    }
}
