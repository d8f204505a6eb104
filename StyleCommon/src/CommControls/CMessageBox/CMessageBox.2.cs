/*
 * Builds and shows the app's dialog windows through static methods. Each method creates a
 * CMessageBoxWindow or a tip window on the application dispatcher, fills in text, an icon key and
 * button visibilities, then shows it and returns the window's Result. Every method follows the
 * same order: construct inside one Dispatcher.Invoke, assign properties, then call ShowDialog
 * inside a second Dispatcher.Invoke. The caller therefore blocks until the window closes, and
 * Result is read only after that. The overloads differ in which of the OK, Cancel, Yes and No
 * buttons are visible, which key goes into ImgeStyle, whether the ordinary or inquiry message area
 * shows, and what seconds value the window constructor gets. The tooltip methods use a non-modal
 * Show instead and return at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    /// 实现类似MessageBox的MessageBox
    /// </summary>
    public class CMessageBox
    {
        #region 3秒窗口
        /// <summary>
        /// Shows an OK-only ordinary message, passes a seconds value to the window, adds an
        /// optional warning line and forces the window topmost. A call with just one string binds
        /// here, because the two-string overload requires a second argument.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, int seconds = 3, string warningText = "")
        {
            // Null, empty or whitespace-only text opens nothing and returns None, so a None result
            // can mean nothing was displayed as well as no choice made.
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }
            // If either of these two bracketed service-error markers appears anywhere in the text,
            // the whole message is replaced with a fixed server-no-response notice. Seconds is
            // also reset to 3 whatever the caller passed; for example, a call with seconds 10
            // still ends up with 3.
            if (cmessageBoxText.Contains("[获取服务数据错误!]") || cmessageBoxText.Contains("[服务未使用!]"))
            {
                cmessageBoxText = "服务器无响应,请稍后重试";
                seconds = 3;
            }
            // Declared outside the lambda so that the instance created on the dispatcher thread is
            // still reachable after Invoke returns. Invoke is synchronous, so the variable is
            // assigned before the next statement runs.
            CMessageBoxWindow cmessageBoxWindow = null;
            // The window is constructed on the application's dispatcher thread because a WPF
            // window belongs to the thread that creates it, and the ShowDialog call below must run
            // on that same thread.
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(seconds, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxWarningText = warningText;

            // Only the OK button and the ordinary message area are made visible. The inquiry area
            // and the other three buttons are collapsed explicitly, so nothing depends on the
            // window's starting values.
            cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            cmessageBoxWindow.InquiryVisibility = Visibility.Collapsed;


            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            // Topmost is set immediately before ShowDialog on the dispatcher. ShowDialog blocks
            // inside this Invoke until the window closes, so the Result read below reflects how it
            // closed.
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.Topmost = true;
                cmessageBoxWindow.ShowDialog();
            }));
            // Returned exactly as the window stored it when it closed; this method does not map or
            // check it.
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 普通窗口
        /// <summary>
        /// Plain titled message with one OK button and the ordinary message area. Zero is passed as
        /// the seconds argument, where the overload above passes a caller-chosen count.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            cmessageBoxWindow.InquiryVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 关闭会话图片
        /// <summary>
        /// Shows a titled message with a caller-supplied picture in row 1 of the window's GM grid
        /// and the inquiry area visible. The Image is changed in place: its Stretch and alignments
        /// are overwritten before it is added.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, Image img)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                // The img argument must not be null, since its properties are dereferenced further
                // down. Because a WPF element can have only one parent panel, an Image already
                // placed in another panel makes Children.Add throw.
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            // ImgHeight 74 together with centered text is the same layout setting the payment
            // overload uses for its picture.
            cmessageBoxWindow.textAlignment = HorizontalAlignment.Center;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ImgHeight = 74;
                img.Stretch = Stretch.None;
                img.VerticalAlignment = VerticalAlignment.Center;
                img.HorizontalAlignment = HorizontalAlignment.Center;
                cmessageBoxWindow.GM.Children.Add(img);
                // Grid.Row is an attached property, so setting it after the Add still moves the image
                // into the second row of GM.
                Grid.SetRow(img, 1);
            }));
            cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            cmessageBoxWindow.InquiryVisibility = Visibility.Visible;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 支付成功窗口
        /// <summary>
        /// Unlike the other Show overloads, the first string here is the caption, and the message
        /// text is the optional third argument, which may stay null. IsPaySuccess selects both the
        /// status text property and the picture file.
        /// </summary>
        public static CMessageBoxResult Show(string caption, bool IsPaySuccess, string cmessageBoxText = null)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.PayMessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            cmessageBoxWindow.textAlignment = HorizontalAlignment.Center;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
            cmessageBoxWindow.ImgHeight = 74;
            Image img = new Image();
            // Success fills IsPayMessageOKBoxText and failure fills IsPayMessageBoxText, so this
            // method never sets both status fields on the same window.
            if (IsPaySuccess)
            {
                cmessageBoxWindow.IsPayMessageOKBoxText = "已完成支付";
                // Relative pack URI that resolves inside the StyleCommon assembly, at the same
                // folder path as this source file. money.png is used for success and fail.png for
                // failure.
                img.Source = new BitmapImage(new System.Uri("/StyleCommon;component/commom/CommControls/CMessageBox/money.png", System.UriKind.Relative));
            }
            else
            {
                cmessageBoxWindow.IsPayMessageBoxText = "未完成支付";
                img.Source = new BitmapImage(new System.Uri("/StyleCommon;component/commom/CommControls/CMessageBox/fail.png", System.UriKind.Relative));
            }
            img.Stretch = Stretch.None;
            // Bottom alignment plus a 7-unit bottom margin places the picture just above the lower
            // edge of row 1, rather than centering it as the caller-image overload does.
            img.VerticalAlignment = VerticalAlignment.Bottom;
            img.HorizontalAlignment = HorizontalAlignment.Center;
            img.Margin = new Thickness(0, 0, 0, 7);
            cmessageBoxWindow.GM.Children.Add(img);
            Grid.SetRow(img, 1);
            }));
            // Only button visibility is set here. OrdinaryMsgVisibility and InquiryVisibility keep
            // whatever values the window starts with.
            cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 确定窗口
        /// <summary>
        /// Untitled prompt whose buttons come from CMessageBoxButton. The inquiry area is always
        /// used instead of the ordinary one.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxButton CMessageBoxButton)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            cmessageBoxWindow.InquiryVisibility = Visibility.Visible;
            // Each case sets all four button visibilities explicitly, so the result never depends
            // on the window's defaults. OK and unknown values show only OK with icon_tishi.
            // OKCancel, YesNO and YesNoCancel switch the key to icon_wenhao. A value outside the
            // named members, such as one cast from an int, falls to default and behaves like OK.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_wenhao";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_wenhao";
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_wenhao";
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 带标题确定窗口
        /// <summary>
        /// Titled version of the button prompt. A call with exactly three arguments binds here
        /// rather than to the overload with the optional CMessageBoxImage, because C# prefers the
        /// candidate that needs no default arguments filled in.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            cmessageBoxWindow.InquiryVisibility = Visibility.Visible;
            // In this overload no case writes icon_wenhao, so the key stays icon_tishi for every
            // button set. OK and default only reassign the same key.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }

        /// <summary>
        /// Same as the titled button prompt, plus a Topmost flag. It is set inside the constructing
        /// Invoke, on the dispatcher thread, before any other property, so it is already in place
        /// when ShowDialog runs.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton,bool topmost)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
                cmessageBoxWindow.Topmost = topmost;
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            cmessageBoxWindow.InquiryVisibility = Visibility.Visible;
            // Here the OK case uses icon_wenhao while default uses icon_tishi. OKCancel, YesNO and
            // YesNoCancel keep the icon_tishi key set above.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_wenhao";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 可以自定义
        /// <summary>
        /// 可以使用自定义(<paramref name="cMessageBoxImage"/>)是在上面的前面+“!”
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, CMessageBoxImage cMessageBoxImage = CMessageBoxImage.None)
        {
            // Chooses buttons and a per-button icon key as the titled overload does. Then, when
            // cMessageBoxImage is not None, it replaces that key with the enum's numeric value
            // written as text.
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            // A null or blank caption leaves MessageBoxTitle unassigned, so the window keeps its
            // own title value.
            if (!string.IsNullOrWhiteSpace(caption))
            {
                cmessageBoxWindow.MessageBoxTitle = caption;
            }
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            cmessageBoxWindow.InquiryVisibility = Visibility.Visible;
            // OK, OKCancel and default map to icon_tishi, and the two Yes/No sets map to
            // icon_wenhao, before any custom image is applied.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_wenhao";
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_wenhao";
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            // Runs after the switch, so a non-None image always wins over the key chosen for the
            // button set. For example, an enum member whose numeric value is 3 gives the key "3".
            if (cMessageBoxImage != CMessageBoxImage.None)
            {
                cmessageBoxWindow.ImgeStyle = ((int)cMessageBoxImage).ToString();
            }
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 关闭会话3秒
        /// <summary>
        /// OK-only ordinary message that passes seconds (default 3) to the window. Unlike the first
        /// Show overload, it does not reject blank text, does not rewrite the service-error markers
        /// and does not set Topmost.
        /// </summary>
        public static CMessageBoxResult ShowOK(string cmessageBoxText, string caption = "", int seconds = 3)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(seconds, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            // Same caption rule as the custom overload: a blank caption keeps the window's own
            // title.
            if (!string.IsNullOrWhiteSpace(caption))
            {
                cmessageBoxWindow.MessageBoxTitle = caption;
            }
            cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            cmessageBoxWindow.InquiryVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region BeepShow
        /// <summary>
        /// Alert variant that passes true as the window's second constructor argument; it is the
        /// only method here that does so. Blank text returns None without creating a window.
        /// </summary>
        public static CMessageBoxResult BeepShow(string cmessageBoxText)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, true);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            // The warning line is cleared explicitly. Cancel is the only visible button, and the
            // ordinary message area is used.
            cmessageBoxWindow.MessageBoxWarningText = "";
            cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            cmessageBoxWindow.InquiryVisibility = Visibility.Collapsed;

            cmessageBoxWindow.ImgeStyle = "icon_tishi";
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 带标题确定窗口
        /// <summary>
        /// Titled button prompt that also forwards a seconds value to the window. The key starts as
        /// icon_wenhao, which OKCancel, YesNO and YesNoCancel keep, while OK and unknown values
        /// switch to icon_tishi.
        /// </summary>
        public static CMessageBoxResult ShowAnswer(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, int seconds)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(seconds, false);
            }));
            // Caption is assigned unconditionally here, so a null or empty caption is written to
            // MessageBoxTitle as given.
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_wenhao";
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            cmessageBoxWindow.InquiryVisibility = Visibility.Visible;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    cmessageBoxWindow.ImgeStyle = "icon_tishi";
                    cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }
        #endregion

        #region 提示
        /// <summary>
        /// 不参与模态框
        /// </summary>
        public static void ToopTipShow(Control control, string cmessageBoxText)
        {
            // Blank text returns before any tooltip window is created.
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return;
            }
            // Builds a ToolTipWindow on the dispatcher, puts the text into txtTips and records the
            // target in _control. It then opens the window with the non-modal Show, so this method
            // returns without waiting and yields no result.
            ToolTipWindow ttl = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                ttl = new ToolTipWindow();
            }));
            Application.Current.Dispatcher.Invoke((System.Action)(() => ttl.txtTips.Text = cmessageBoxText));
            // Only _control is set; _textBlock is left untouched. The TextBlock overload below
            // does the reverse.
            ttl._control = control;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                ttl.Show();
            }));
        }
        /// <summary>
        /// 不参与模态框
        /// </summary>
        public static void ToopTipShow(TextBlock control, string cmessageBoxText)
        {
            // TextBlock does not derive from Control in WPF, so it needs this separate overload,
            // which stores the target in _textBlock instead.
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return;
            }
            ToolTipWindow ttl = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                ttl = new ToolTipWindow();
            }));
            Application.Current.Dispatcher.Invoke((System.Action)(() => ttl.txtTips.Text = cmessageBoxText));
            ttl._textBlock = control;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                ttl.Show();
            }));
        }
        #endregion


        #region 居在界面后面的底下
        /// <summary>
        /// Short notice window that receives a seconds value, default 1. It is opened with
        /// ShowDialog, so the caller blocks until it closes, and nothing is returned. The text is
        /// not checked, so a blank message still opens a window.
        /// </summary>
        public static void ShowOKTips(string cmessageBoxText, int seconds = 1)
        {
            CMessageBoxWindowTips CMessageBoxWindowTips = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                CMessageBoxWindowTips = new CMessageBoxWindowTips(seconds);
            }));
            CMessageBoxWindowTips.MessageBoxText = cmessageBoxText;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                CMessageBoxWindowTips.ShowDialog();
            }));
        }
        #endregion
        /// <summary>
        /// Ordinary OK-only message using the icon_win key, with ShowSpecOkButtonText set to true.
        /// It is the only method here that sets that flag; otherwise it matches the plain titled
        /// message.
        /// </summary>
        public static CMessageBoxResult ShowRepManage(string cmessageBoxText, string caption)
        {
            CMessageBoxWindow cmessageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow = new CMessageBoxWindow(0, false);
            }));
            cmessageBoxWindow.MessageBoxText = cmessageBoxText;
            cmessageBoxWindow.MessageBoxTitle = caption;
            cmessageBoxWindow.ImgeStyle = "icon_win";
            cmessageBoxWindow.OKButtonVisibility = Visibility.Visible;
            cmessageBoxWindow.ShowSpecOkButtonText = true;
            cmessageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            cmessageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            cmessageBoxWindow.InquiryVisibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                cmessageBoxWindow.ShowDialog();
            }));
            return cmessageBoxWindow.Result;
        }

    }

}
