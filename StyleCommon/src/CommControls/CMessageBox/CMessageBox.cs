/*
 * Static entry points that build a CMessageBoxWindow, CMessageBoxWindowTips or ToolTipWindow,
 * configure it and show it. Every method follows the same order: construct the window inside
 * Application.Current.Dispatcher.Invoke, set its text, title, style code and button visibilities,
 * then call ShowDialog (or Show for tooltips) inside a second Invoke. Invoke is synchronous, so
 * the captured local is assigned before the next line uses it. For modal windows the method
 * returns the window's Result only after the window closes. No state is kept between calls; each
 * call creates a new window, and the overloads differ mainly in which style code string each
 * button set receives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing and can be made in any
    /// order.
    /// </summary>
    public class CMessageBox
    {
        /// <summary>
        /// Shows an OK-only notice on top of other windows. The seconds value goes to the window
        /// constructor, and warningText goes to MessageBoxWarningText. Called with one string, this
        /// is the overload chosen, so seconds is 3 and the warning is empty.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, int seconds = 3,string warningText="")
        {
            // Null, empty or whitespace text returns CMessageBoxResult.None before any window is
            // created, so callers get None without the user seeing anything.
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }
            // Text that contains either of the two connection-error phrases is replaced by a fixed
            // check-your-network message. Seconds is forced back to 3 even if the caller passed
            // another value, for example 10.
            if (cmessageBoxText.Contains("网络无法访问") || cmessageBoxText.Contains("数据库连接"))
            {
                cmessageBoxText = "请检查您的网络！";
                seconds = 3;
            }
            // Left null here and assigned inside the dispatcher lambda, which captures this local.
            CMessageBoxWindow Xmsgbox = null;            
            // Invoke runs the constructor on the UI thread and blocks until it finishes, so
            // Xmsgbox is non-null on the next line.
            Application.Current.Dispatcher.Invoke(new Action(() =>
             {
                 Xmsgbox = new CMessageBoxWindow(seconds, false);
             }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxWarningText = warningText;
            // Only OK is shown, and the ordinary message panel is used instead of the inquiry
            // panel.
            Xmsgbox.OKButtonVisibility = Visibility.Visible;
            Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
            Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
            Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Visible;
            Xmsgbox.InquiryVisibility = Visibility.Collapsed;
            // Style codes are plain strings handed to ImgeStyle; this class never compares them.
            Xmsgbox.ImgeStyle = "2";
            // Topmost is set in the same dispatcher call, just before ShowDialog. ShowDialog
            // blocks until the window closes, so the Result read below is the final one.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.Topmost = true;
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// With two string arguments this overload is chosen over the one above, whose second
        /// parameter is an int. It passes 0 seconds to the window and shows an OK-only ordinary
        /// message with the caption as the title. Unlike the overload above, it has no blank-text
        /// check and does not set Topmost.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            Xmsgbox.ImgeStyle = "2";
            Xmsgbox.OKButtonVisibility = Visibility.Visible;
            Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
            Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
            Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Visible;
            Xmsgbox.InquiryVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Shows a caller-supplied Image in row 1 of the window's GM grid, above a single OK
        /// button. The Image object itself is changed (Stretch and alignments) and added as a
        /// child. WPF throws if an element that already has a parent panel is added again, so pass
        /// a fresh Image. A null img throws at the first property set.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, Image img)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            // Uses style "1", an ImgHeight of 74 and the inquiry panel. This is the reverse of the
            // panel choice in the two-string overload.
            Xmsgbox.ImgeStyle = "1";
            Xmsgbox.textAlignment = HorizontalAlignment.Center;//设置文字居中
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ImgHeight = 74;
                img.Stretch = Stretch.None;
                img.VerticalAlignment = VerticalAlignment.Center;
                img.HorizontalAlignment = HorizontalAlignment.Center;
                Xmsgbox.GM.Children.Add(img);
                // SetRow can follow Add because the row is an attached property that the grid reads
                // during layout.
                Grid.SetRow(img, 1);
            }));
            Xmsgbox.OKButtonVisibility = Visibility.Visible;
            Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
            Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
            Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Payment result dialog. The caption becomes the title, and the optional text goes to
        /// PayMessageBoxText, where it may stay null. The style is always "3" and the image height
        /// 74. Calls such as Show("title", true) land here because the second argument is a bool.
        /// </summary>
        public static CMessageBoxResult Show(string caption, bool IsPaySuccess, string cmessageBoxText = null)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
            }));
            Xmsgbox.PayMessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            Xmsgbox.ImgeStyle = "3";
            Xmsgbox.textAlignment = HorizontalAlignment.Center;//设置文字居中
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ImgHeight = 74;
                Image img = new Image();
                // Success and failure differ only in the image file and in which button-text property
                // receives a label. The other property is left untouched.
                if (IsPaySuccess)
                {
                    Xmsgbox.IsPayMessageOKBoxText = "完  成";
                    // The image is loaded from a relative URI, so it depends on where that path
                    // resolves at run time.
                    img.Source = new BitmapImage(new Uri("../../Images/支付成功.png", UriKind.Relative));
                }
                else
                {
                    Xmsgbox.IsPayMessageBoxText = "重新收款";
                    img.Source = new BitmapImage(new Uri("../../Images/支付失败.png", UriKind.Relative));
                }
                img.Stretch = Stretch.None;
                // The picture sits at the bottom of row 1, centred, with a 7-unit bottom margin.
                img.VerticalAlignment = VerticalAlignment.Bottom;
                img.HorizontalAlignment = HorizontalAlignment.Center;
                img.Margin = new Thickness(0, 0, 0, 7);
                Xmsgbox.GM.Children.Add(img);
                Grid.SetRow(img, 1);
            }));
            // The message panel visibilities are not set here, so they keep whatever value the
            // window already holds.
            Xmsgbox.OKButtonVisibility = Visibility.Visible;
            Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
            Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
            Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Style starts at "4", but every branch in this overload overwrites it: OK gives "1",
        /// OKCancel and the default give "2", and YesNO and YesNoCancel give "3". No caption is
        /// set.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxButton CMessageBoxButton)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.ImgeStyle = "4";
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            // Each case sets all four button visibilities, so no button keeps a value from the
            // window's own state. For example, OKCancel yields OK and Cancel visible, Yes and No
            // collapsed, and style "2".
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    Xmsgbox.ImgeStyle = "1";
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "3";
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "3";
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    break;
                // Any value outside the four named cases falls back to a single OK button with
                // style "2".
                default:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Three-argument calls resolve here and not to the overload with the optional image
        /// parameter, because C# prefers the candidate that needs no default arguments. In this
        /// mapping only OK ("1") and the default ("2") replace the preset "4". OKCancel, YesNO and
        /// YesNoCancel keep "4".
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            Xmsgbox.ImgeStyle = "4";
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            // For example, YesNoCancel here leaves style "4" with Yes, No and Cancel visible and
            // OK collapsed.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "1";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Uses the same button and style mapping as the three-argument caption overload, plus a
        /// topmost flag.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton,bool topmost)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
                // Topmost is applied on the UI thread right after construction, so it is in place
                // before ShowDialog runs.
                Xmsgbox.Topmost = topmost;
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            Xmsgbox.ImgeStyle = "4";
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "1";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// The caption is optional in effect, and every named button case sets its own style: OK
        /// "1", OKCancel "2", YesNO and YesNoCancel "3", and the default "2". The image argument
        /// can then replace that style. A call with exactly three arguments never reaches this
        /// overload.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, CMessageBoxImage cMessageBoxImage = CMessageBoxImage.None)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            // A null, empty or whitespace caption leaves MessageBoxTitle unchanged instead of
            // clearing it.
            if (!string.IsNullOrWhiteSpace(caption))
            {
                Xmsgbox.MessageBoxTitle = caption;
            }
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "1";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "3";
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "3";
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            // A non-zero underlying enum value overrides the button-based style with its number
            // written as text. For example, a member whose value is 5 gives "5". A zero value
            // keeps the switch's choice.
            if (cMessageBoxImage != 0)
            {
                Xmsgbox.ImgeStyle = ((int)cMessageBoxImage).ToString();
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// OK-only ordinary message whose seconds value (default 3) is passed to the window. A
        /// blank caption is ignored rather than written into the title.
        /// </summary>
        public static CMessageBoxResult ShowOK(string cmessageBoxText, string caption = "", int seconds = 3)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(seconds, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            if (!string.IsNullOrWhiteSpace(caption))
            {
                Xmsgbox.MessageBoxTitle = caption;
            }
            Xmsgbox.OKButtonVisibility = Visibility.Visible;
            Xmsgbox.ImgeStyle = "2";
            Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
            Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
            Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Visible;
            Xmsgbox.InquiryVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Constructs the window with isbeep set and 0 seconds, then shows only the Cancel button
        /// with style "5". Blank text returns None before any window is created.
        /// </summary>
        public static CMessageBoxResult BeepShow(string cmessageBoxText)
        {
            CMessageBoxWindow Xmsgbox = null;
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(0, isbeep: true);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            // The warning text is cleared explicitly, so no warning line carries over from the
            // window's own value.
            Xmsgbox.MessageBoxWarningText = "";
            Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
            Xmsgbox.CancelButtonVisibility = Visibility.Visible;
            Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
            Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Visible;
            Xmsgbox.InquiryVisibility = Visibility.Collapsed;
            Xmsgbox.ImgeStyle = "5";
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Same configuration as the three-argument caption overload, but seconds is passed to the
        /// window instead of 0. OKCancel, YesNO and YesNoCancel keep style "4".
        /// </summary>
        public static CMessageBoxResult ShowAnswer(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, int seconds)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(seconds, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            Xmsgbox.ImgeStyle = "4";
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "1";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }
        /// <summary>
        /// Non-modal: Show returns at once, so this method neither waits nor returns a result.
        /// Blank text shows nothing. The target control is stored in the tooltip's _control field,
        /// and nothing here keeps a reference to the tooltip window.
        /// </summary>
        public static void ToopTipShow(Control control, string cmessageBoxText)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return;
            }
            ToolTipWindow tooltip = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tooltip = new ToolTipWindow();
            }));
            // The text is set on the UI thread and the target is assigned, after construction and
            // before Show.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tooltip.txtTips.Text = cmessageBoxText;
            }));
            tooltip._control = control;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tooltip.Show();
            }));
        }

        /// <summary>
        /// TextBlock does not derive from Control, so it needs its own overload, and its target
        /// goes to _textBlock instead of _control. Otherwise this matches the Control version.
        /// </summary>
        public static void ToopTipShow(TextBlock control, string cmessageBoxText)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return;
            }
            ToolTipWindow tooltip = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tooltip = new ToolTipWindow();
            }));
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tooltip.txtTips.Text = cmessageBoxText;
            }));
            tooltip._textBlock = control;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tooltip.Show();
            }));
        }

        /// <summary>
        /// Shows a short tip in CMessageBoxWindowTips, with seconds (default 1) passed to its
        /// constructor. ShowDialog still blocks the caller until the tip closes, but no result is
        /// returned. The text is shown as given, with no blank check.
        /// </summary>
        public static void ShowOKTips(string cmessageBoxText, int seconds = 1)
        {
            CMessageBoxWindowTips Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindowTips(seconds);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
        }

		#region 自主配置所属出库机弹窗
		/// <summary>
		/// Single OK button with ShowSpecOkButtonText set, style "4", the ordinary message panel
		/// and 0 seconds. The result is returned like the other modal overloads.
		/// </summary>
		public static CMessageBoxResult ShowRepManage(string cmessageBoxText, string caption)
		{
			CMessageBoxWindow Xmsgbox = null;
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				Xmsgbox = new CMessageBoxWindow(0, false);
			}));
			Xmsgbox.MessageBoxText = cmessageBoxText;
			Xmsgbox.MessageBoxTitle = caption;
			Xmsgbox.ImgeStyle = "4";
			Xmsgbox.OKButtonVisibility = Visibility.Visible;
			Xmsgbox.ShowSpecOkButtonText = true;
			Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
			Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
			Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
			Xmsgbox.OrdinaryMsgVisibility = Visibility.Visible;
			Xmsgbox.InquiryVisibility = Visibility.Collapsed;
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				Xmsgbox.ShowDialog();
			}));
			return Xmsgbox.Result;
		}
		#endregion

        /// <summary>
        /// The body matches ShowAnswer. A call whose fourth argument is an int binds here. Even a
        /// literal 0, which C# could convert to CMessageBoxImage, binds here, because int to int is
        /// the better conversion.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, int seconds)
        {
            CMessageBoxWindow Xmsgbox = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox = new CMessageBoxWindow(seconds, false);
            }));
            Xmsgbox.MessageBoxText = cmessageBoxText;
            Xmsgbox.MessageBoxTitle = caption;
            Xmsgbox.ImgeStyle = "4";
            Xmsgbox.OrdinaryMsgVisibility = Visibility.Collapsed;
            Xmsgbox.InquiryVisibility = Visibility.Visible;
            // As in ShowAnswer, only OK ("1") and the default ("2") change the preset "4". For
            // example, YesNO with seconds 5 shows Yes and No, keeps style "4", and passes 5 to the
            // window.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "1";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    Xmsgbox.YesButtonVisibility = Visibility.Visible;
                    Xmsgbox.NoButtonVisibility = Visibility.Visible;
                    Xmsgbox.CancelButtonVisibility = Visibility.Visible;
                    Xmsgbox.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    Xmsgbox.OKButtonVisibility = Visibility.Visible;
                    Xmsgbox.ImgeStyle = "2";
                    Xmsgbox.YesButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.NoButtonVisibility = Visibility.Collapsed;
                    Xmsgbox.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Xmsgbox.ShowDialog();
            }));
            return Xmsgbox.Result;
        }

        /// <summary>
        /// The forms the program's views call with an icon: the same boxes as Show(text) and
        /// ShowOK; the icon itself is not drawn.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxIcon icon)
        {
            return Show(cmessageBoxText);
        }

        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxIcon icon, string warningText)
        {
            return Show(cmessageBoxText, 3, warningText);
        }

        public static CMessageBoxResult ShowOK(string cmessageBoxText, string caption, CMessageBoxIcon icon)
        {
            return ShowOK(cmessageBoxText, caption);
        }

        public static CMessageBoxResult ShowOK(string cmessageBoxText, CMessageBoxIcon icon, int seconds)
        {
            return ShowOK(cmessageBoxText, "", seconds);
        }
    }
}
