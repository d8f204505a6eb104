/*
 * Holds one keyboard shortcut setting as a bindable object for a WPF view, where every setter
 * stores its field and then raises a change notification. The key and modifierskey properties hold
 * names of System.Windows.Input.Key members as strings. The keyshow and modifierskeyshow
 * properties are not stored values: each read parses the stored name and runs it through
 * KeyToStringConvert to get display text, and showcombokey joins those two results. Setting key or
 * modifierskey also raises a notification for its matching display property, so a bound view
 * re-reads the text.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// The base class supplies the RaisePropertyChanged calls that every setter below makes after
    /// writing its backing field.
    /// </summary>
    public class t_shortcutkeyDto:NotificationObject
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged();
            }
        }
        private int _id;
        /// <summary>
        /// 租户ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                RaisePropertyChanged();
            }
        }
        private int _sid;
        /// <summary>
        /// 序号
        /// </summary>
        public int seq
        {
            get { return _seq; }
            set
            {
                _seq = value;
                RaisePropertyChanged();
            }
        }
        private int _seq;
        /// <summary>
        /// 快捷键编码
        /// </summary>
        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged();
            }
        }
        private string _code;
        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged();
            }
        }
        private string _name;
        /// <summary>
        /// 启用状态 1 启用 0 不启用
        /// </summary>
        public int openflag
        {
            get { return _openflag; }
            set
            {
                _openflag = value;
                RaisePropertyChanged();
            }
        }
        private int _openflag;
        /// <summary>
        /// 快捷键
        /// </summary>
        public string key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged();
                // keyshow is computed from _key on every read, so this extra notification is what
                // makes a bound label re-read it. Without it the label keeps the old text after
                // the key changes.
                RaisePropertyChanged("keyshow");
            }
        }
        private string _key;
        /// <summary>
        /// 组合键
        /// </summary>
        public string modifierskey
        {
            get { return _modifierskey; }
            set
            {
                _modifierskey = value;
                RaisePropertyChanged();
                // This does the same for modifierskeyshow, which is computed from _modifierskey on
                // each read.
                RaisePropertyChanged("modifierskeyshow");
            }
        }
        private string _modifierskey;
        /// <summary>
        /// 快捷键转换
        /// </summary>
        public string keyshow
        {
            get
            {
                // Null, empty or whitespace keys give "". Any other value must parse as a Key
                // member name, or Enum.Parse throws ArgumentException, and the match is
                // case-sensitive. Example: "NumPad7" parses to Key.NumPad7, which
                // KeyToStringConvert turns into "7". The result overwrites _keyshow on every read.
                _keyshow = string.IsNullOrWhiteSpace(_key) ? "" : KeyToStringConvert((System.Windows.Input.Key)Enum.Parse(typeof(System.Windows.Input.Key), _key));
                return _keyshow;
            }
            set
            {
                // Because the getter recomputes and overwrites _keyshow, a value stored here lasts
                // only until the next read.
                _keyshow = value;
                RaisePropertyChanged();
            }
        }
        private string _keyshow;
        /// <summary>
        /// 组合键转换
        /// </summary>
        public string modifierskeyshow
        {
            get
            {
                // This follows the same rules as keyshow but reads _modifierskey. Example:
                // "LeftCtrl" shows as "LeftCtrl", and "System" shows as "Alt". An unparseable name
                // throws on read.
                _modifierskeyshow = string.IsNullOrWhiteSpace(_modifierskey) ? "" : KeyToStringConvert((System.Windows.Input.Key)Enum.Parse(typeof(System.Windows.Input.Key), _modifierskey));
                return _modifierskeyshow;
            }
            set
            {
                // The getter overwrites this on its next call, so an assigned value is not kept.
                _modifierskeyshow = value;
                RaisePropertyChanged();
            }
        }
        private string _modifierskeyshow;
        /// <summary>
        /// 类型 1系统快捷键，2功能键
        /// </summary>
        public int KeyType
        {
            get { return _KeyType; }
            set
            {
                _KeyType = value;
                RaisePropertyChanged();
            }
        }
        private int _KeyType;
        /// <summary>
        /// 支付方式序号
        /// </summary>
        public int  paywayisort
        {
            get { return _paywayisort; }
            set
            {
                _paywayisort = value;
                RaisePropertyChanged();
            }
        }
        private int _paywayisort;
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string paywaycode
        {
            get { return _paywaycode; }
            set
            {
                _paywaycode = value;
                RaisePropertyChanged();
            }
        }
        private string _paywaycode;
        /// <summary>
        /// 展示用
        /// </summary>
        public string showcombokey
        {
            get {
                // A whitespace-only modifier counts as no modifier, so only the key text is
                // returned. Otherwise the two are joined with "+". Example: modifierskey
                // "LeftCtrl" and key "D1" give "LeftCtrl+1". The getter never reads _showcombokey.
                if (string.IsNullOrWhiteSpace(_modifierskey))
                    return keyshow;
                else
                    return modifierskeyshow + "+" + keyshow; 
            }
            set
            {
                // The value stored here has no effect on what the getter returns.
                _showcombokey = value;
                RaisePropertyChanged();
            }
        }
        private string _showcombokey;
        /// <summary>
        /// 是否默认的快捷键1：默认0不是
        /// </summary>
        public int defflag
        {
            get { return _defflag; }
            set
            {
                _defflag = value;
                RaisePropertyChanged();
            }
        }
        private int _defflag;
        public string payid
        {
            get { return _payid; }
            set
            {
                _payid = value;
                RaisePropertyChanged();
            }
        }
        private string _payid;
        /// <summary>
        /// 支付类型
        /// </summary>
        public int paytype
        {
            get { return _paytype; }
            set
            {
                _paytype = value;
                RaisePropertyChanged();
            }
        }
        private int _paytype;
        /// <summary>
        /// 语音提示类型 1语音提示 2语音播报
        /// </summary>
        public int VoiceTipType
        {
            get { return _VoiceTipType; }
            set
            {
                _VoiceTipType = value;
                RaisePropertyChanged();
            }
        }
        private int _VoiceTipType;

        /// <summary>
        /// 特殊按键转换为正常数字值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string KeyToStringConvert(System.Windows.Input.Key key)
        {
            // Every case below assigns value, and key.ToString() in the default case also returns
            // a string, so the method never returns null.
            string value = string.Empty;

            // The numeric keypad and the main digit row map to the same text, so D1 and NumPad1
            // both show "1". Likewise Add and OemPlus both show "+", Divide and Oem2 show "/",
            // Subtract and OemMinus show "-", and Decimal and OemPeriod show ".". Two different
            // stored keys can therefore display alike.
            switch (key)
            {
                case System.Windows.Input.Key.Divide:
                    value = "/";
                    break;
                case System.Windows.Input.Key.Multiply:
                    value = "*";
                    break;
                case System.Windows.Input.Key.Subtract:
                    value = "-";
                    break;
                case System.Windows.Input.Key.Add:
                    value = "+";
                    break;
                case System.Windows.Input.Key.NumPad7:
                    value = "7";
                    break;
                case System.Windows.Input.Key.NumPad8:
                    value = "8";
                    break;
                case System.Windows.Input.Key.NumPad9:
                    value = "9";
                    break;
                case System.Windows.Input.Key.NumPad4:
                    value = "4";
                    break;
                case System.Windows.Input.Key.NumPad5:
                    value = "5";
                    break;
                case System.Windows.Input.Key.NumPad6:
                    value = "6";
                    break;
                case System.Windows.Input.Key.NumPad1:
                    value = "1";
                    break;
                case System.Windows.Input.Key.NumPad2:
                    value = "2";
                    break;
                case System.Windows.Input.Key.NumPad3:
                    value = "3";
                    break;
                case System.Windows.Input.Key.NumPad0:
                    value = "0";
                    break;
                case System.Windows.Input.Key.Decimal:
                    value = ".";
                    break;
                // Arrow keys are shown as arrow symbols, not as their enum names.
                case System.Windows.Input.Key.Up:
                    value = "↑";
                    break;
                case System.Windows.Input.Key.Down:
                    value = "↓";
                    break;
                case System.Windows.Input.Key.Left:
                    value = "←";
                    break;
                case System.Windows.Input.Key.Right:
                    value = "→";
                    break;
                // The Oem keys are shown as the single characters chosen in these cases, not as
                // enum names such as "Oem5".
                case System.Windows.Input.Key.Oem5:
                    value = "\\";
                    break;
                case System.Windows.Input.Key.OemPlus:
                    value = "+";
                    break;
                case System.Windows.Input.Key.OemMinus:
                    value = "-";
                    break;
                case System.Windows.Input.Key.D0:
                    value = "0";
                    break;
                case System.Windows.Input.Key.D9:
                    value = "9";
                    break;
                case System.Windows.Input.Key.D8:
                    value = "8";
                    break;
                case System.Windows.Input.Key.D7:
                    value = "7";
                    break;
                case System.Windows.Input.Key.D6:
                    value = "6";
                    break;
                case System.Windows.Input.Key.D5:
                    value = "5";
                    break;
                case System.Windows.Input.Key.D4:
                    value = "4";
                    break;
                case System.Windows.Input.Key.D3:
                    value = "3";
                    break;
                case System.Windows.Input.Key.D2:
                    value = "2";
                    break;
                case System.Windows.Input.Key.D1:
                    value = "1";
                    break;
                case System.Windows.Input.Key.Oem3:
                    value = "`";
                    break;
                case System.Windows.Input.Key.Oem4:
                    value = "[";
                    break;
                case System.Windows.Input.Key.Oem6:
                    value = "]";
                    break;
                case System.Windows.Input.Key.Oem1:
                    value = ";";
                    break;
                case System.Windows.Input.Key.Oem7:
                    value = "'";
                    break;
                case System.Windows.Input.Key.OemComma:
                    value = ",";
                    break;
                case System.Windows.Input.Key.OemPeriod:
                    value = ".";
                    break;
                case System.Windows.Input.Key.Oem2:
                    value = "/";
                    break;
                case System.Windows.Input.Key.Tab:
                    value = "Tab";
                    break;
                case System.Windows.Input.Key.Capital:
                    value = "Capslock";
                    break;
                // The modifier keys keep their side in the text, for example "LeftShift" or
                // "RightCtrl", so a left and a right modifier display differently.
                case System.Windows.Input.Key.LeftShift:
                    value = "LeftShift";
                    break;
                case System.Windows.Input.Key.LeftCtrl:
                    value = "LeftCtrl";
                    break;
                // WPF reports Key.System when a key is pressed with Alt held. This case turns that
                // value into the generic "Alt".
                case System.Windows.Input.Key.System:
                    value = "Alt";
                    break;
                case System.Windows.Input.Key.LeftAlt:
                    value = "LeftAlt";
                    break;
                case System.Windows.Input.Key.RightAlt:
                    value = "RightAlt";
                    break;
                // The Apps key is shown as "Menu".
                case System.Windows.Input.Key.Apps:
                    value = "Menu";
                    break;
                case System.Windows.Input.Key.RightCtrl:
                    value = "RightCtrl";
                    break;
                case System.Windows.Input.Key.RightShift:
                    value = "RightShift";
                    break;
                case System.Windows.Input.Key.Space:
                    value = "Space";//空格
                    break;
                default:
                    // Any key not listed falls back to its enum name. For example, Key.F5 gives
                    // "F5" and Key.A gives "A".
                    value = key.ToString();
                    break;
            }

            return value;
        }
    }
}
