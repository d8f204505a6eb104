/*
 * Extends the WPF TextBox with an optional numeric mode and template buttons for clearing,
 * searching, an on-screen number keyboard and handwriting input. Every text change passes through
 * OnTextChanged. On the first change it places the caret, and on the second it may replace the
 * loaded text once when InitialReload is set. In numeric mode it then removes just-inserted
 * characters if the text stops parsing or fails ValidateNumericText. ValidateNumericText trims
 * extra decimals and clamps by writing Value, and Value's coerce callback writes Text back, which
 * re-enters OnTextChanged. OnApplyTemplate finds the template buttons by PART_ names and wires
 * them to click handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using StyleCommon.CommControls.HandInput;
namespace StyleCommon.CommControls
{
	public class TextBoxEx : TextBox
	{
		/// <summary>
		/// These are template parts looked up in OnApplyTemplate; each stays null when the template
		/// lacks the part or it is not a ButtonBase, and its click handler is then never attached.
		/// </summary>
		private ButtonBase clearButton;

		private ButtonBase keyboardButton;

		private ButtonBase handInputButton;

		public static readonly DependencyProperty NotEmptyFlagProperty = DependencyProperty.Register("\uE001êJÕâmymÌñQ¹BÊÊ×§fÖª×¯íÕÇf×¤WßªÎý\"\u0002-4;/°2`Ó;Ö?Ä6È>4<ã2åKæ4Õe½ÉØÑ.ûÝ", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		/// <summary>
		/// This is registered without metadata, so DecimalPlaces defaults to 0, which
		/// ValidateNumericText treats as whole numbers only.
		/// </summary>
		public static readonly DependencyProperty DecimalProperty = DependencyProperty.Register("\uE005PåHÇöüãôèå¼¼Ò¿¾Ü¸Üú¹ã»ÈøæññÏ¬÷ØÐÐÍÝîY9d<á1Ì8", typeof(ushort), typeof(TextBoxEx));

		/// <summary>
		/// Maximum and Minimum both default to 0m, and ValidateNumericText clamps only when at
		/// least one of them is non-zero.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("\uE003Pá@Æññ÷ûøïÕ¿æäÚÐÄÂ»êË¼µÏïèÚîÒ½¾àÕØ×öÖÛ1h×o½éQ", typeof(decimal), typeof(TextBoxEx));

		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("\uE005NàHÌ°°¨®¨´¨©««Á£ÁäÂÊÙÞÅÿÚÿã¨¹Ó´³èJ<Dé/<f E(°1¯/Û4¤", typeof(decimal), typeof(TextBoxEx));

		/// <summary>
		/// CoerceValue runs on each Value write and mirrors the number into Text, so setting Value
		/// replaces whatever the user typed.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("\uE002XÜJÛèÚøýöíÔÕÆÈÅßäÕžÄÁ·¯Ê¸°©¹·ÎÇ×Î×ÊÍÉÁÛ°æàèòð>qPªËý", typeof(decimal), typeof(TextBoxEx), new PropertyMetadata(0m, null, CoerceValue));

		public static readonly DependencyProperty EndLabelProperty = DependencyProperty.Register("\uE003BìEÈ¼Ö°¸ÃµÓ³âíÏãÇäÝøÐÏ²«°§ÑÖÙëòòÑÌÚD<HºïÀ¯⬽ñòõñô°÷·", typeof(string), typeof(TextBoxEx), new PropertyMetadata(""));

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("\uE005ZðNò÷þúìÏþåøåöò¯Ø÷õÇìÎöËñèú½«²²ÿÊß°ÕÌ¶§º·°/Ûû>1úÊ<", typeof(string), typeof(TextBoxEx), new PropertyMetadata(""));

		public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("\uE002DýIéíêø¥¦¡ãçÛÜ§ÝÝñøõøøöøÿðÕÌØðëË¿³Õ¼ÊÈ¿¯ÙëÎÆ¼º_\të", typeof(string), typeof(TextBoxEx), new PropertyMetadata(""));

		public static readonly DependencyProperty ShowSearchButtonProperty = DependencyProperty.Register("\uE004Zå@ëôïÉÇáûðßÒ¿ä{}wíü±¸±ãê¡±Î©ÎàÌÿÐåÙzddì,úÍÞé%(", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		public static readonly DependencyProperty HiddenClearButtonProperty = DependencyProperty.Register("\uE004KóIèêéÆÄë÷æàð½Ý÷Þí°õõîðòëèÞÇÙðó¨¼Ñ¶8èÜúõã÷>@87<1?=K5c1væ", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		public static readonly DependencyProperty IsHasTextProperty = DependencyProperty.Register("\uE000Zæ[ÜÜÞÍÝÎÈÏ×Ýô÷éó¯¾Í¤§ê©µÜ¥¯¿½«ÐÜÝÐÎÆÈÂô°/×7È8¨4«1q", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		public static readonly DependencyProperty IsNumericProperty = DependencyProperty.Register("\uE000DöNØÚÚÙÃàÝÅìõÖãÒÖÈñÒñÓæ»¸½¦¿°èá¡«©8×)fÃÈä8<5Á<7NÈc^cñ5rt", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		public static readonly DependencyProperty AllowNegativeNumbersProperty = DependencyProperty.Register("\uE001}À±uË½ÄÑ®NÐ¥ÆçÆÐÆÄÃÔÑÎàïàòéüÏå¸·¢®ôëLÜÓ¬Xûÿ1û³ÿÿõ!Ài", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true));

		public static readonly DependencyProperty SelTextProperty = DependencyProperty.Register("\uE003GBªÊêýÑÊËÿÓÈÍé»ý÷ÜàúÙûïýÿÓ¤½Ñ±ÇË¿»-==ÖõôwÝß]8=3ð¾Åæ²äfd", typeof(bool), typeof(TextBoxEx));

		public static readonly DependencyProperty ShowHandInputButtonProperty = DependencyProperty.Register("\uE003eÀVâìÅúíùÖÛÛÇÌøöÊÈ¾ÍÑ¢¾ÕÃ°÷³»¤®¹Ë½ËÊàû.EG?@,|4üÄõîð", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		public static readonly DependencyProperty ShowKeyboardButtonProperty = DependencyProperty.Register("\uE002Gy¡¥ÛûøÿïèÕÔæßÏÇÏ»¾Î¾÷ìÜäïôñêà£©äíÄ¼Ì¼ÆÞË(HÞz\n*+ââêÉÔ=", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));

		public static DependencyProperty KeyboardButtonCommandProperty = DependencyProperty.Register("\uE002XÜJÝïÞ÷ðýÐÕÉÀ¾·ÀÇáá±Ó®­ÏÔÃ´ÍÑ®¨¯¤Õ¿¯òðãÙöìþìéñwýô÷Wæ»", typeof(ICommand), typeof(TextBoxEx));

		public static readonly DependencyProperty KeyboardButtonCommandParameterProperty = DependencyProperty.Register("\uE000Zì\\åòñ÷õðÊýîûØßÛìÂÈ¨²­§µÍËÚǾ¼«ËÎô®Ô©ÊݲCõÀÿø·üÑ?#»0í³", typeof(object), typeof(TextBoxEx), new UIPropertyMetadata(null));

		public static readonly DependencyProperty InitialReloadProperty = DependencyProperty.Register("IYIìÝñ¦üÊÝÜÝÚàýñLÐÍÓÏÍÌÐÑÓÒÖÕÚÙØÇÆÅÄÃÂÁÀ¿¾½¼ÛÚÙØ×ÖÕÔÓÒÑåçÍÊÉÈÇÆÅÄÃÂÁÀ¿®­¬«ª©¨§¦¥¤£¢¡ ¿©¨", typeof(bool), typeof(TextBoxEx));

		/// <summary>
		/// This defaults to true, so focusing selects all text unless it is turned off; it is
		/// separate from SelText, which acts only on the first text change.
		/// </summary>
		public static readonly DependencyProperty SelectAllWhenFocusProperty = DependencyProperty.Register("IYIìÝñ¦üÊÝÜÝÚàýñ¥¤£¢¡ ¿¾½¼ÛÚÚÙØ×ÖÕÔÓÒâÈºÇÆÊÉÈÇÆÅÄÃÂÁÀ¿¾½¼\u009b­¬", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true));

		/// <summary>
		/// This attached bool is used on each instance as the one-shot flag that OnTextChanged sets
		/// once the InitialReload replacement has happened.
		/// </summary>
		public static readonly DependencyProperty ReloadValueProperty = DependencyProperty.RegisterAttached("IYIìÝñ¦üÊÝÜÝÚàýñæäêçÛÜÛÚÙØ°Í­ÍÌË®ØÊ×Ë®ÍÉÈÇÆÅÄÃÂÁ¿", typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(false));

		public static DependencyProperty SearchButtonCommandProperty = DependencyProperty.Register("]v]]cÚö¥³¸¥µ·²¨¯®À³²·ÚÏÛÜÎÃ©¾ã¸²¡©¨¹§ÇÆÒ¶®­¬", typeof(ICommand), typeof(TextBoxEx));

		public static readonly DependencyProperty SearchButtonCommandParameterProperty = DependencyProperty.Register("]v]]cÚö¥³¸¥µ·²¨¯®ÌªÓ©úógõûf¾èÎé°Ù±bÓÚºÓ¨âÝC»»~XYt»Î±ó¿ÌÌòÆ", typeof(object), typeof(TextBoxEx), new UIPropertyMetadata(null));

		public static readonly DependencyProperty SearchButtonCommandTargetProperty = DependencyProperty.Register("]v]]cÚö¥³¸¥µ·²¨¯®ÇÑ¾§«À¿Ò¨²¡¨ÈÁÀ¿®­¬×Ú¦ÕÔÓÒÑåçÍÊÉÈ", typeof(IInputElement), typeof(TextBoxEx), new UIPropertyMetadata(null));

		/// <summary>
		/// This counts every OnTextChanged call on this instance, including code-made and
		/// re-entrant changes, and never resets; the first-change and InitialReload logic key off
		/// its values 1 and 2.
		/// </summary>
		private int textChangedCount;

		public bool NotEmptyFlag
		{
			get
			{
				return (bool)GetValue(NotEmptyFlagProperty);
			}
			set
			{
				SetValue(NotEmptyFlagProperty, value);
			}
		}

		[Category("输入设置")]
		[Description("小数位数,0表示不能输入小数")]
		public ushort DecimalPlaces
		{
			get
			{
				return (ushort)GetValue(DecimalProperty);
			}
			set
			{
				SetValue(DecimalProperty, value);
			}
		}

		[DefaultValue(0)]
		[Category("输入设置")]
		[Description("可输入的最大值")]
		public decimal Maximum
		{
			get
			{
				return (decimal)GetValue(MaximumProperty);
			}
			set
			{
				SetValue(MaximumProperty, value);
			}
		}

		[Description("可输入的最小值")]
		[DefaultValue(0)]
		[Category("输入设置")]
		public decimal Minimum
		{
			get
			{
				return (decimal)GetValue(MinimumProperty);
			}
			set
			{
				SetValue(MinimumProperty, value);
			}
		}

		[Category("输入设置")]
		[DefaultValue(0)]
		[Description("数值")]
		public decimal Value
		{
			get
			{
				return (decimal)GetValue(ValueProperty);
			}
			set
			{
				SetValue(ValueProperty, value);
			}
		}

		/// <summary>
		/// This returns baseValue unchanged, so no range check happens here; its only effect is to
		/// write value.ToString() into Text (100m gives "100"), which raises OnTextChanged again.
		/// </summary>
		private static object CoerceValue(DependencyObject o, object baseValue)
		{
			decimal value = (decimal)baseValue;
			((TextBoxEx)o).Text = value.ToString();
			return value;
		}

		public string EndLabel
		{
			get
			{
				return (string)GetValue(EndLabelProperty);
			}
			set
			{
				SetValue(EndLabelProperty, value);
			}
		}

		public string Label
		{
			get
			{
				return (string)GetValue(LabelProperty);
			}
			set
			{
				SetValue(LabelProperty, value);
			}
		}

		public string WaterMark
		{
			get
			{
				return (string)GetValue(WaterMarkProperty);
			}
			set
			{
				SetValue(WaterMarkProperty, value);
			}
		}

		public bool ShowSearchButton
		{
			get
			{
				return (bool)GetValue(ShowSearchButtonProperty);
			}
			set
			{
				SetValue(ShowSearchButtonProperty, value);
			}
		}

		public bool HiddenClearButton
		{
			get
			{
				return (bool)GetValue(HiddenClearButtonProperty);
			}
			set
			{
				SetValue(HiddenClearButtonProperty, value);
			}
		}

		public bool IsHasText
		{
			get
			{
				return (bool)GetValue(IsHasTextProperty);
			}
			set
			{
				SetValue(IsHasTextProperty, value);
			}
		}

		[DefaultValue(false)]
		[Category("输入设置")]
		[Description("是否只允许输入数字，不设置为普通输入框")]
		public bool IsNumeric
		{
			get
			{
				return (bool)GetValue(IsNumericProperty);
			}
			set
			{
				SetValue(IsNumericProperty, value);
			}
		}

		[DefaultValue(true)]
		[Category("输入设置")]
		[Description("是否允许输入负数")]
		public bool AllowNegativeNumbers
		{
			get
			{
				return (bool)GetValue(AllowNegativeNumbersProperty);
			}
			set
			{
				SetValue(AllowNegativeNumbersProperty, value);
			}
		}

		[Description("是否默认选中所有文字，不设置为默认不选中")]
		[DefaultValue(false)]
		[Category("输入设置")]
		public bool SelText
		{
			get
			{
				return (bool)GetValue(SelTextProperty);
			}
			set
			{
				SetValue(SelTextProperty, value);
			}
		}

		public bool ShowHandInputButton
		{
			get
			{
				return (bool)GetValue(ShowHandInputButtonProperty);
			}
			set
			{
				SetValue(ShowHandInputButtonProperty, value);
			}
		}

		public bool ShowKeyboardButton
		{
			get
			{
				return (bool)GetValue(ShowKeyboardButtonProperty);
			}
			set
			{
				SetValue(ShowKeyboardButtonProperty, value);
			}
		}

		public ICommand KeyboardButtonCommand
		{
			get
			{
				return (ICommand)GetValue(KeyboardButtonCommandProperty);
			}
			set
			{
				SetValue(KeyboardButtonCommandProperty, value);
			}
		}

		public object KeyboardButtonCommandParameter
		{
			get
			{
				return GetValue(KeyboardButtonCommandParameterProperty);
			}
			set
			{
				SetValue(KeyboardButtonCommandParameterProperty, value);
			}
		}

		[Description("是否第一次输入数字时，重置默认加载")]
		[DefaultValue(false)]
		[Category("输入设置")]
		public bool InitialReload
		{
			get
			{
				return (bool)GetValue(InitialReloadProperty);
			}
			set
			{
				SetValue(InitialReloadProperty, value);
			}
		}

		public bool SelectAllWhenFocus
		{
			get
			{
				return (bool)GetValue(SelectAllWhenFocusProperty);
			}
			set
			{
				SetValue(SelectAllWhenFocusProperty, value);
			}
		}

		public static bool GetReloadValue(DependencyObject obj)
		{
			return (bool)obj.GetValue(ReloadValueProperty);
		}

		public static void SetReloadValue(DependencyObject obj, bool value)
		{
			obj.SetValue(ReloadValueProperty, value);
		}

		public ICommand SearchButtonCommand
		{
			get
			{
				return (ICommand)GetValue(SearchButtonCommandProperty);
			}
			set
			{
				SetValue(SearchButtonCommandProperty, value);
			}
		}

		public object SearchButtonCommandParameter
		{
			get
			{
				return GetValue(SearchButtonCommandParameterProperty);
			}
			set
			{
				SetValue(SearchButtonCommandParameterProperty, value);
			}
		}

		public IInputElement SearchButtonCommandTarget
		{
			get
			{
				return (IInputElement)GetValue(SearchButtonCommandTargetProperty);
			}
			set
			{
				SetValue(SearchButtonCommandTargetProperty, value);
			}
		}

		/// <summary>
		/// This points the default style key at TextBoxEx, so WPF looks up a style keyed to this
		/// type instead of the plain TextBox style.
		/// </summary>
		static TextBoxEx()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxEx), new FrameworkPropertyMetadata(typeof(TextBoxEx)));
		}

		public TextBoxEx()
		{
			base.GotFocus += new RoutedEventHandler(TextBoxEx_GotFocus);
		}

		/// <summary>
		/// Selecting all on focus lets the next keystroke overwrite the current contents.
		/// </summary>
		private void TextBoxEx_GotFocus(object sender, RoutedEventArgs e)
		{
			if (SelectAllWhenFocus)
			{
				SelectAll();
			}
		}

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			textChangedCount++;
			// Only the first change acts here: if it leaves text, the box focuses and selects all
			// when SelText is set, or otherwise moves the caret to the end; if that change leaves
			// Text empty, neither happens on this instance.
			if (textChangedCount == 1 && Text.Length > 0)
			{
				if (SelText)
				{
					Focus();
					SelectAll();
				}
				else
				{
					base.SelectionStart = Text.Length;
				}
			}
			// On the second change, with InitialReload on and the flag unset, Text is cut to the
			// AddedLength characters inserted at the change offset. For example, loaded "10" plus
			// a typed "5" at the start gives "510", so Substring(0, 1) leaves "5". A deletion as
			// the second change leaves the flag unset, and because the count has then passed 2,
			// the replacement never happens later.
			if (InitialReload && !GetReloadValue(this) && textChangedCount == 2)
			{
				TextChange[] changes = new TextChange[e.Changes.Count];
				e.Changes.CopyTo(changes, 0);
				if (changes[0].AddedLength > 0)
				{
					if (Text.Length > changes[0].AddedLength)
					{
						Text = Text.Substring(changes[0].Offset, changes[0].AddedLength);
					}
					SetReloadValue(this, value: true);
				}
			}
			// Numeric filtering runs when IsNumeric is set or decimals are allowed; it looks only
			// at the first entry of e.Changes and only at insertions, so deletions pass through.
			if (IsNumeric || DecimalPlaces > 0)
			{
				TextChange[] changes = new TextChange[e.Changes.Count];
				e.Changes.CopyTo(changes, 0);
				int changeOffset = changes[0].Offset;
				if (changes[0].AddedLength > 0)
				{
					double parsed = 0d;
					// Non-empty text that does not parse as a double and does not contain the
					// literal below is rejected: the inserted span is removed and the caret goes
					// to where it began. For example, "12" plus a typed "a" gives "12a", and
					// Remove(2, 1) restores "12" with the caret at 2.
					if (!string.IsNullOrEmpty(Text) && !double.TryParse(Text, out parsed) && Text.IndexOf("Æķǰ'üöë+'Âýú9é÷*õÇÉïçȯ2,3ö!ÏÌÍÎÏèçúé-8&.ï± ·Ê-°") < 0)
					{
						Text = Text.Remove(changeOffset, changes[0].AddedLength);
						Select(changeOffset, 0);
					}
					else if (!ValidateNumericText())
					{
						// This is reached when ValidateNumericText returned false, after it may
						// already have rewritten Text through Value; the catch covers a span that
						// no longer fits the rewritten Text.
						try
						{
							Text = Text.Remove(changeOffset, changes[0].AddedLength);
							Select(changeOffset, 0);
						}
						catch
						{
						}
					}
				}
			}
			// TextChanged subscribers are raised after the filtering above, so the Text they read
			// already reflects any removal or clamping.
			base.OnTextChanged(e);
			// IsHasText is refreshed only while the clear button is not hidden, and
			// whitespace-only text counts as empty.
			if (!HiddenClearButton)
			{
				IsHasText = !string.IsNullOrWhiteSpace(Text);
			}
		}

		/// <summary>
		/// This returns true to keep the insertion and false to have OnTextChanged remove it, and
		/// it may rewrite Text along the way. A lone "-" is accepted so a negative number can be
		/// started, while a lone "+" is refused.
		/// </summary>
		private bool ValidateNumericText()
		{
			try
			{
				if (Text.Trim() == string.Empty)
				{
					return true;
				}
				if (Text.Trim() == "+")
				{
					return false;
				}
				if (Text.Trim() == "-")
				{
					return true;
				}
				// A failed parse leaves result at 0 and skips the range clamp; result is taken
				// before the decimal trimming below, so clamping sees the untrimmed number.
				bool parsed = decimal.TryParse(Text.Trim(), out var result);
				// Extra decimals are cut, not rounded. With DecimalPlaces 2, "3.14159" has its
				// point at index 1 and 1 < 7 - 1 - 2, so Text becomes its first 1 + 2 + 1
				// characters, "3.14". A trailing point or a point at index 0 is left alone.
				if (DecimalPlaces > 0 && Text.IndexOf(".") > 0 && Text.Substring(Text.Length - 1) != "." && Text.IndexOf(".") < Text.Length - 1 - DecimalPlaces)
				{
					Text = Text.Substring(0, Text.IndexOf(".") + DecimalPlaces + 1);
					base.SelectionStart = Text.Length;
				}
				else if (DecimalPlaces == 0 && Text.IndexOf(".") > 0)
				{
					// With DecimalPlaces 0, the point and everything after it are dropped, so
					// "12.5" becomes "12".
					Text = Text.Substring(0, Text.IndexOf("."));
					base.SelectionStart = Text.Length;
				}
				// Both limits at 0 mean no range. Otherwise an out-of-range number is replaced by
				// the limit through Value, which CoerceValue writes into Text; with Minimum 0 and
				// Maximum 100, typing "150" leaves Text as "100". A number below Minimum is replaced
				// only when negative, since more digits can still raise it: with Minimum 10, "5" stays
				// so that "50" can be typed.
				if (parsed && (!(Minimum == 0m) || !(Maximum == 0m)))
				{
					if (result < Minimum && result < 0m)
					{
						result = Minimum;
						Value = result;
					}
					else if (result > Maximum && Maximum >= Minimum)
					{
						result = Maximum;
						Value = result;
					}
				}
				// When negatives are blocked, a negative result becomes 0 through Value, and all
				// text is selected so the next keystroke replaces it.
				if ((DecimalPlaces > 0 || IsNumeric) && !AllowNegativeNumbers && result < 0m)
				{
					result = 0m;
					Value = result;
					base.SelectionStart = Text.Length;
					SelectAll();
				}
			}
			catch
			{
				// Any exception resets Value, and with it Text, to Minimum and reports failure to
				// the caller.
				Value = Minimum;
				return false;
			}
			return true;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Handlers are detached from the previous template's buttons before the new ones are
			// looked up, so applying a template again does not leave duplicate subscriptions.
			if (clearButton != null)
			{
				clearButton.Click -= new RoutedEventHandler(ClearButton_Click);
			}
			clearButton = GetTemplateChild("PART_ClearButton") as ButtonBase;
			if (clearButton != null)
			{
				clearButton.Click += new RoutedEventHandler(ClearButton_Click);
			}
			if (keyboardButton != null)
			{
				keyboardButton.Click -= new RoutedEventHandler(KeyboardButton_Click);
			}
			keyboardButton = GetTemplateChild("PART_KeyboardButton") as ButtonBase;
			if (keyboardButton != null)
			{
				keyboardButton.Click += new RoutedEventHandler(KeyboardButton_Click);
			}
			if (handInputButton != null)
			{
				handInputButton.Click -= new RoutedEventHandler(HandInputButton_Click);
			}
			handInputButton = GetTemplateChild("PART_HandInputButton") as ButtonBase;
			if (handInputButton != null)
			{
				handInputButton.Click += new RoutedEventHandler(HandInputButton_Click);
			}
		}

		/// <summary>
		/// Clearing goes through OnTextChanged like any edit; with nothing added, the numeric
		/// checks are skipped, and unless HiddenClearButton is set, IsHasText turns false.
		/// </summary>
		private void ClearButton_Click(object sender, RoutedEventArgs e)
		{
			Text = string.Empty;
		}

		private void KeyboardButton_Click(object sender, RoutedEventArgs e)
		{
			// The keyboard window opens only when KeyboardButtonCommand is null, and this box is
			// passed to it; when a command is set, this handler does nothing.
			if (KeyboardButtonCommand == null)
			{
				WinNumberKeyBoard winNumberKeyBoard = new WinNumberKeyBoard(this, "æÏÿåÖìÉÎÂ××ÉÆúË¹ž²ýæäùéûÿø¬å¯ËÏÝÝÎõÝïÙùûëèåæè");
				winNumberKeyBoard.Show();
			}
		}

		private void HandInputButton_Click(object sender, RoutedEventArgs e)
		{
			// Each click creates a new HandInputView for this box and calls Show on it.
			HandInputView handInputView = new HandInputView(this);
			handInputView.Show();
		}
	}
}
