/*
 * Extends TextBox with dependency properties for numeric entry, labels and optional template
 * buttons. Every text change goes through OnTextChanged, which counts calls in _numCode: the first
 * call places the caret or selects all, and the second can replace the loaded text with the first
 * typed characters. When numeric mode is on, an insertion that fails to parse is undone, and
 * TrySetValueInt trims extra fraction digits and clamps the number by writing Value, whose coerce
 * callback rewrites Text. OnApplyTemplate finds the clear, keypad and hand-input buttons by name
 * and wires their clicks.
 */
using StyleCommon.CommControls.HandInput;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UuLxoHU554ru6FJkhXMa;

namespace StyleCommon.CommControls
{
    public class TextBoxEx : TextBox
    {
        /// <summary>
        /// Template parts are cached so OnApplyTemplate can detach the old handler before it looks
        /// the part up again on a template change.
        /// </summary>
        private ButtonBase _btnEmpty;
        private ButtonBase _btnSearch;
        private ButtonBase _btnKeyboard;
        /// <summary>
        /// Defaults to false; this class stores the flag but never reads it.
        /// </summary>
        public static readonly DependencyProperty NotEmptyFlagProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1543300427 ^ -1543301655), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));
        public bool NotEmptyFlag
        {
            get { return (bool)GetValue(NotEmptyFlagProperty); }
            set { SetValue(NotEmptyFlagProperty, value); }
        }

        // 小数位数  
        public static readonly DependencyProperty DecimalProperty =
              DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(1062701075 ^ 1062703461), typeof(ushort), typeof(TextBoxEx));
        /// <summary>
        /// DecimalProperty is registered without metadata, so the default is 0. Any value above 0
        /// switches OnTextChanged into numeric checking even when IsNumeric is false, and
        /// TrySetValueInt keeps at most this many characters after the separator.
        /// </summary>
        [Category("输入设置")]
        [Description("小数位数,0表示不能输入小数")]
        public ushort DecimalPlaces
        {
            get { return (ushort)GetValue(DecimalProperty); }
            set { SetValue(DecimalProperty, value); }
        }
        /// <summary>
        /// No metadata is given, so the default is decimal 0. TrySetValueInt clamps only when
        /// Minimum or Maximum is nonzero, and then it applies both bounds together.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
    DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(780782044 >> 1 ^ 390397306), typeof(decimal), typeof(TextBoxEx));
        [Category("输入设置")]
        [Description("可输入的最大值")]
        [DefaultValue(0)]
        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        /// <summary>
        /// Default 0. With both bounds left at 0 the value is not range-limited at all.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(~875850639 ^ -875852330), typeof(decimal), typeof(TextBoxEx));

        [Category("输入设置")]
        [Description("可输入的最小值")]
        [DefaultValue(0)]
        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        /// <summary>
        /// The coerce callback runs on every set of Value and copies the number into Text with
        /// ToString. Setting Value therefore replaces whatever was typed and raises OnTextChanged
        /// again.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(94296504 ^ 94289920), typeof(decimal), typeof(TextBoxEx),
            new PropertyMetadata(new decimal(0), null, (obj, baseValue) =>
            {
                // Returns the base value unchanged, so coercion never alters the number itself;
                // its only effect is mirroring into Text.
                decimal value = (decimal)baseValue;
                (obj as TextBoxEx).Text = value.ToString();
                return value;
            }));

        [Category("输入设置")]
        [Description("数值")]
        [DefaultValue(0)]
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// EndLabel, Label and WaterMark default to an empty string and are only stored by this
        /// class.
        /// </summary>
        public static readonly DependencyProperty EndLabelProperty =
    DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(397519797 ^ 397521869), typeof(string), typeof(TextBoxEx), new PropertyMetadata("", default(PropertyChangedCallback)));
        public string EndLabel
        {
            get { return (string)GetValue(EndLabelProperty); }
            set { SetValue(EndLabelProperty, value); }
        }


        public static readonly DependencyProperty LabelProperty =
           DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-868445159 ^ -868443295), typeof(string), typeof(TextBoxEx), new PropertyMetadata("", default(PropertyChangedCallback)));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-2106707149 << 6 ^ -1685273786), typeof(string), typeof(TextBoxEx), new PropertyMetadata("", default(PropertyChangedCallback)));
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }
        /// <summary>
        /// 是否显示搜索按钮
        /// </summary>
        public static readonly DependencyProperty ShowSearchButtonProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(893741503 ^ 893743411), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, default(PropertyChangedCallback)));
        /// <summary>
        /// 是否显示搜索按钮
        /// </summary>
        public bool ShowSearchButton
        {
            get { return (bool)GetValue(ShowSearchButtonProperty); }
            set { SetValue(ShowSearchButtonProperty, value); }
        }
        /// <summary>
        /// When true, OnTextChanged stops updating IsHasText, so the flag keeps its last value.
        /// </summary>
        public static readonly DependencyProperty HiddenClearButtonProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(1350282210 ^ 1350283812), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, default(PropertyChangedCallback)));
        public bool HiddenClearButton
        {
            get { return (bool)GetValue(HiddenClearButtonProperty); }
            set { SetValue(HiddenClearButtonProperty, value); }
        }
        /// <summary>
        /// Written by OnTextChanged as true whenever Text holds a non-whitespace character.
        /// </summary>
        public static readonly DependencyProperty IsHasTextProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-232094054 << 5 ^ 1162922668), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, default(PropertyChangedCallback)));
        public bool IsHasText
        {
            get { return (bool)GetValue(IsHasTextProperty); }
            set { SetValue(IsHasTextProperty, value); }
        }

        /// <summary>
        /// 是否只允许输入数字，不设置为普通输入框
        /// </summary>
        public static readonly DependencyProperty IsNumericProperty = DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(893741503 ^ 893744061),
            typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

        /// <summary>
        /// 是否只允许输入数字，不设置为普通输入框
        /// </summary>
        [Description("是否只允许输入数字，不设置为普通输入框")]
        [Category("输入设置")]
        [DefaultValue(false)]
        public bool IsNumeric
        {
            get { return (bool)GetValue(IsNumericProperty); }
            set { SetValue(IsNumericProperty, value); }
        }
        /// <summary>
        /// 是否允许输入负数
        /// </summary>
        public static readonly DependencyProperty AllowNegativeNumbersProperty = DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(1511440569 << 1 ^ -1272079510), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true));

        /// <summary>
        /// 是否允许输入负数
        /// </summary>
        [DefaultValue(true)]
        [Category("输入设置")]
        [Description("是否允许输入负数")]

        public bool AllowNegativeNumbers
        {
            get { return (bool)GetValue(AllowNegativeNumbersProperty); }
            set { SetValue(AllowNegativeNumbersProperty, value); }
        }
        /// <summary>
        /// 是否默认选中所有文字，不设置为默认不选中
        /// </summary>
        public static readonly DependencyProperty SelTextProperty = DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-263865822 ^ -263872410), typeof(bool), typeof(TextBoxEx));
        /// <summary>
        /// 是否默认选中所有文字，不设置为默认不选中
        /// </summary>
        [DefaultValue(false)]
        [Description("是否默认选中所有文字，不设置为默认不选中")]
        [Category("输入设置")]
        public bool SelText
        {
            get { return (bool)GetValue(SelTextProperty); }
            set { SetValue(SelTextProperty, value); }
        }

        /// <summary>
        /// Defaults to false; this class stores it without reading it.
        /// </summary>
        public static readonly DependencyProperty ShowHandInputButtonProperty =
      DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(~-1629614058 ^ 1629615551), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, default(PropertyChangedCallback)));
        public bool ShowHandInputButton
        {
            get { return (bool)GetValue(ShowHandInputButtonProperty); }
            set { SetValue(ShowHandInputButtonProperty, value); }
        }

        /// <summary>
        /// 是否显示键盘按钮
        /// </summary>
        public static readonly DependencyProperty ShowKeyboardButtonProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1543300427 ^ -1543307211), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, default(PropertyChangedCallback)));
        /// <summary>
        /// 是否显示键盘按钮
        /// </summary>
        public bool ShowKeyboardButton
        {
            get { return (bool)GetValue(ShowKeyboardButtonProperty); }
            set { SetValue(ShowKeyboardButtonProperty, value); }
        }


        /// <summary>
        /// 是否显示清除按钮
        /// </summary>
        public static readonly DependencyProperty ShowClearButtonProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(2065217485 << 1 ^ -164530894), typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true, default(PropertyChangedCallback)));
        /// <summary>
        /// 是否显示清除按钮
        /// </summary>
        public bool ShowClearButton
        {
            get { return (bool)GetValue(ShowClearButtonProperty); }
            set { SetValue(ShowClearButtonProperty, value); }
        }



        /// <summary>
        /// When this command is non-null, btn_Keyboard_Click opens no keypad window; the command is
        /// not executed in this class.
        /// </summary>
        public static DependencyProperty KeyboardButtonCommandProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(2137048806 ^ 1713422332 ^ 423650256), typeof(ICommand), typeof(TextBoxEx));
        public ICommand KeyboardButtonCommand
        {
            get { return (ICommand)GetValue(KeyboardButtonCommandProperty); }
            set { SetValue(KeyboardButtonCommandProperty, value); }
        }

        public static readonly DependencyProperty KeyboardButtonCommandParameterProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1138079237 ^ -1138076925), typeof(object), typeof(TextBoxEx), new UIPropertyMetadata((PropertyChangedCallback)(null)));
        public object KeyboardButtonCommandParameter
        {
            get
            {
                return (GetValue(KeyboardButtonCommandParameterProperty));
            }
            set
            {
                SetValue(KeyboardButtonCommandParameterProperty, value);
            }
        }

        /// <summary>
        /// 是否第一次输入数字时，重置默认加载 
        /// </summary>
        public static readonly DependencyProperty InitialReloadProperty = DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(unchecked(-2077579647 + 781346774) ^ -1296231057),
  typeof(bool), typeof(TextBoxEx));

        /// <summary>
        /// 是否第一次输入数字时，重置默认加载 
        /// </summary>
        [DefaultValue(false)]
        [Category("输入设置")]
        [Description("是否第一次输入数字时，重置默认加载")]
        public bool InitialReload
        {
            // Takes effect only on the second OnTextChanged call and only while the attached
            // ReloadValue flag is still false.
            get { return (bool)GetValue(InitialReloadProperty); }
            set { SetValue(InitialReloadProperty, value); }
        }

        /// <summary>
        /// Defaults to true; the GotFocus handler added in the constructor reads it on each focus.
        /// </summary>
        public static readonly DependencyProperty SelectAllWhenFocusProperty = DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(342514137 ^ 342507881),
typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true));
        public bool SelectAllWhenFocus
        {
            get { return (bool)GetValue(SelectAllWhenFocusProperty); }
            set { SetValue(SelectAllWhenFocusProperty, value); }
        }

        /// <summary>
        /// This attached flag records that the InitialReload reset has already happened.
        /// OnTextChanged only ever sets it to true, so the reset runs at most once unless outside
        /// code clears it.
        /// </summary>
        public static readonly DependencyProperty ReloadValueProperty =
       DependencyProperty.RegisterAttached(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(434997628 ^ 434999850), typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(false));

        public static bool GetReloadValue(DependencyObject obj)
        {
            return (bool)obj.GetValue(ReloadValueProperty);
        }

        public static void SetReloadValue(DependencyObject obj, bool value)
        {
            obj.SetValue(ReloadValueProperty, value);
        }

        public static DependencyProperty SearchButtonCommandProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1856064154 ^ -1856066026), typeof(ICommand), typeof(TextBoxEx));
        public ICommand SearchButtonCommand
        {
            get { return (ICommand)GetValue(SearchButtonCommandProperty); }
            set { SetValue(SearchButtonCommandProperty, value); }
        }

        public static readonly DependencyProperty SearchButtonCommandParameterProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-(-1922185928) ^ 1922179410), typeof(object), typeof(TextBoxEx), new UIPropertyMetadata((PropertyChangedCallback)(null)));
        public object SearchButtonCommandParameter
        {
            get { return GetValue(SearchButtonCommandParameterProperty); }
            set { SetValue(SearchButtonCommandParameterProperty, value); }
        }

        public static readonly DependencyProperty SearchButtonCommandTargetProperty =
            DependencyProperty.Register(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1948111527 ^ -1948109169), typeof(IInputElement), typeof(TextBoxEx), new UIPropertyMetadata((PropertyChangedCallback)(null)));
        public IInputElement SearchButtonCommandTarget
        {
            get { return (IInputElement)GetValue(SearchButtonCommandTargetProperty); }
            set { SetValue(SearchButtonCommandTargetProperty, value); }
        }

        /// <summary>
        /// Counts every OnTextChanged call, including nested ones caused by this control's own Text
        /// assignments. It is never reset, so the first-change and second-change steps run once per
        /// instance.
        /// </summary>
        private int _numCode = 0;

        /// <summary>
        /// Points the default style key at this type so a theme style keyed on TextBoxEx supplies
        /// the template and its named buttons.
        /// </summary>
        static TextBoxEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxEx), new FrameworkPropertyMetadata(typeof(TextBoxEx)));
        }

        public TextBoxEx()
        {

            // Selecting all on focus lets the next keystroke overwrite the current content.
            this.GotFocus += (sender, e) =>
            {
                if (SelectAllWhenFocus)
                {
                    this.SelectAll();
                }
            };
        }



        /// <summary>
        /// The order matters: caret placement, then the initial reset, then numeric validation, and
        /// only then the base event and IsHasText. The Text assignments made here re-enter this
        /// method before the outer call finishes.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            _numCode++;
            // The first change is usually the initial text arriving. If there is text, SelText
            // selects all of it and otherwise the caret moves to the end.
            if (_numCode == 1)
            {
                if (this.Text.Length > 0)
                {
                    if (this.SelText)
                    {
                        this.Focus();
                        this.SelectAll();
                    }
                    else
                    {
                        this.SelectionStart = this.Text.Length;
                    }
                }

            }
            // The second change is treated as the first user edit. The method keeps only the
            // AddedLength characters inserted at the change offset. Example: loaded text of 3
            // characters plus 1 typed at the end gives 4; Substring(3, 1) leaves the typed character.
            // The assignment re-enters this method as call 3, so this block does not run again.
            if (InitialReload && !GetReloadValue(this) && _numCode == 2)
            {
                TextChange[] change = new TextChange[e.Changes.Count];
                e.Changes.CopyTo(change, 0);
                int offset = change[0].Offset;
                if (change[0].AddedLength > 0)
                {
                    if (this.Text.Length > change[0].AddedLength)
                    {
                        this.Text = this.Text.Substring(offset, change[0].AddedLength);
                    }
                    SetReloadValue(this, true);
                }
            }

            // Numeric checks run only when characters were added. Deletions always pass, so a user
            // can delete down to any partial text.
            if (IsNumeric || this.DecimalPlaces > 0)
            {
                TextChange[] change = new TextChange[e.Changes.Count];
                e.Changes.CopyTo(change, 0);
                int offset = change[0].Offset;
                if (change[0].AddedLength > 0)
                {
                    double num = 0;

                    // If Text fails double.TryParse (current culture) and lacks the marker string
                    // returned by HS1UNS1yFdJ, the inserted range is removed and the caret returns
                    // to the insertion point. Example: 2 parsed characters plus 1 bad character at
                    // offset 2 gives Remove(2, 1), which restores the first two.
                    if (!string.IsNullOrEmpty(Text) && !double.TryParse(Text, out num) && Text.IndexOf(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1910391437 ^ -1910392257)) < 0)
                    {
                        this.Text = this.Text.Remove(offset, change[0].AddedLength);
                        Select(offset, 0);
                    }
                    else if (!TrySetValueInt())
                    {
                        // TrySetValueInt may already have shortened or replaced Text. The Remove
                        // can then fall outside the string and throw, and the empty catch keeps
                        // the edit as TrySetValueInt left it.
                        try
                        {
                            this.Text = this.Text.Remove(offset, change[0].AddedLength);
                            Select(offset, 0);
                        }
                        catch
                        {
                        }
                    }
                }

            }
            // Raises TextChanged for this outer change after the edits above; the nested Text
            // assignments have already raised their own events.
            base.OnTextChanged(e);
            if (!this.HiddenClearButton)
            {
                // Computed from the final Text after validation, so a rejected insertion does not
                // leave the flag set.
                IsHasText = !string.IsNullOrWhiteSpace(this.Text);
            }
        }
        /// <summary>
        /// 尝试设置为整型数值
        /// </summary>
        /// <returns></returns>
        private bool TrySetValueInt()
        {
            // Returns false only for text equal to the first marker string or when an exception
            // occurs. Every other path returns true, though it may have rewritten Text or Value
            // along the way.
            try
            {
                if (Text.Trim() == string.Empty)
                {
                    // Blank text is accepted as-is, so the field can be emptied without being
                    // forced to a number.
                    return true;
                }
                else if (Text.Trim() == uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-130768858 ^ -130766988))
                {
                    // Text made only of this marker is rejected, and the caller then removes the
                    // insertion.
                    return false;
                }
                else if (Text.Trim() == uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(1050943203 ^ 1050941871))
                {
                    // Text equal to this second marker is accepted without parsing or clamping.
                    return true;
                }
                decimal v;
                // On failure v stays 0 and the range clamp is skipped, so unparsable text is only
                // sign-checked as if it were 0.
                bool parsed = decimal.TryParse(this.Text.Trim(), out v);

                // Truncation needs the separator after index 0, text that does not end with the
                // second marker, and more than DecimalPlaces characters after the separator.
                // Example: DecimalPlaces 2, separator at index 1 in a 5-character text: 1 < 5-1-2
                // = 2, so Text becomes the first 1+2+1 = 4 characters.
                if ((DecimalPlaces > 0)
                    && Text.IndexOf(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(464617997 - -1557892441 ^ 2022508596)) > 0
                    && this.Text.Substring(this.Text.Length - 1) != uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-(-1909270108) ^ 1909268750)
                    && (this.Text.IndexOf(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(1994776048 ^ 1994775202))) < (this.Text.Length - 1 - DecimalPlaces)
                    )
                {
                    // This assignment re-enters OnTextChanged, and the caret is then moved to the
                    // end of the shortened text.
                    this.Text = this.Text.Substring(0, Text.IndexOf(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1820307797 << 2 ^ 1308704254)) + DecimalPlaces + 1);
                    this.SelectionStart = this.Text.Length;

                }
                else if ((DecimalPlaces == 0)
                    && Text.IndexOf(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-2106707149 << 6 ^ -1685271662)) > 0)
                {
                    // With DecimalPlaces 0 (reached only when IsNumeric is true), everything from
                    // the separator onward is dropped. Example: separator at index 3 keeps the
                    // first 3 characters.
                    this.Text = this.Text.Substring(0, Text.IndexOf(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-904316457 ^ -904315259)));
                    this.SelectionStart = this.Text.Length;

                }
                // v was parsed before any truncation above, so the comparison uses the text as it
                // was typed. A number below Minimum is replaced only when negative, since more
                // digits can still raise it: with Minimum 10, "5" stays so that "50" can be typed.
                if (parsed && (this.Minimum != 0 || this.Maximum != 0))
                {
                    if (v < this.Minimum && v < 0)
                    {
                        v = this.Minimum;
                        // Setting Value replaces the typed text with the bound through the coerce
                        // callback.
                        this.Value = v;
                    }
                    else if (v > this.Maximum && this.Maximum >= this.Minimum)
                    {
                        v = this.Maximum;
                        this.Value = v;
                    }
                }
                if (DecimalPlaces > 0 || this.IsNumeric)
                {
                    // The sign check runs after clamping, so a Minimum below zero is still
                    // overridden to 0 when negatives are not allowed.
                    if (!this.AllowNegativeNumbers)
                    {
                        if (v < 0)
                        {
                            // A negative entry becomes 0 through Value, and all of the text is
                            // selected so the next keystroke replaces it.
                            v = 0;
                            this.Value = v;
                            this.SelectionStart = this.Text.Length;
                            this.SelectAll();
                        }
                    }
                }
            }
            catch
            {
                // Any exception resets Value to Minimum, which also rewrites Text. Returning false
                // makes the caller try to remove the insertion inside its own try/catch.
                this.Value = this.Minimum;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each part is detached, looked up again by name and reattached, so re-templating
            // never leaves a handler on an old button. A missing part leaves its field null and
            // that feature inactive.
            base.OnApplyTemplate();
            if (this._btnEmpty != null)
            {
                _btnEmpty.Click -= btn_Empty_Click;
            }
            this._btnEmpty = this.GetTemplateChild(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-(-1909270108) ^ 1909275216)) as ButtonBase;
            if (this._btnEmpty != null)
            {
                _btnEmpty.Click += btn_Empty_Click;
            }
            if (this._btnKeyboard != null)
            {
                this._btnKeyboard.Click -= btn_Keyboard_Click;
            }
            this._btnKeyboard = this.GetTemplateChild(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(472028495 >> 4 ^ 29504876)) as ButtonBase;
            if (this._btnKeyboard != null)
            {
                this._btnKeyboard.Click += btn_Keyboard_Click;
            }
            if (this._btnSearch != null)
            {
                _btnSearch.Click -= _btnSearch_Click;
            }
            this._btnSearch = this.GetTemplateChild(uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(-1570900418 >> 2 ^ -392732195)) as ButtonBase;
            if (this._btnSearch != null)
            {
                _btnSearch.Click += _btnSearch_Click;
            }
        }
        private void btn_Empty_Click(object sender, RoutedEventArgs e)
        {
            // This goes through OnTextChanged with AddedLength 0, so the numeric checks are
            // skipped and IsHasText becomes false.
            this.Text = string.Empty;
        }
        private void btn_Keyboard_Click(object sender, RoutedEventArgs e)
        {
            if (KeyboardButtonCommand == null)
            {
                // The keypad window receives this text box and a string returned by HS1UNS1yFdJ.
                WinNumberKeyBoard kb = new WinNumberKeyBoard(this, uckmQaU5v4A4NbnMAJqu.HS1UNS1yFdJ(205351483 ^ 205350497));
                kb.Show();
            }
        }

        private void _btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The button held in _btnSearch opens a HandInputView for this text box, not
            // SearchButtonCommand.
            StyleCommon.CommControls.HandInput.HandInputView hand = new StyleCommon.CommControls.HandInput.HandInputView(this);
            hand.Show();
        }

    }
}
