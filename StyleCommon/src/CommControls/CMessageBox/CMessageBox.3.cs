/*
 * Builds and shows modal message windows on the application's UI dispatcher, then returns the
 * button result the window recorded. Every Show variant follows the same order: create a
 * CMessageBoxWindow inside a synchronous Dispatcher.Invoke, fill its text, title and ImgeStyle,
 * switch the OK, Cancel, Yes and No buttons and the two message layouts on or off, then call
 * ShowDialog in a second Invoke and read Result once it returns. The tooltip helpers follow the
 * same create, fill and show order with ToolTipWindow, but they use Show, so they return at once
 * with no result. Each call makes a new window, and nothing is kept between calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    /// Holds only static methods and no fields, so callers never create an instance and separate
    /// calls share nothing except the application dispatcher.
    /// </summary>
    public class CMessageBox
    {
        /// <summary>
        /// Plain notice with one OK button, forced on top of other windows. The seconds value, 3 by
        /// default, goes to the window constructor, and warningText fills MessageBoxWarningText.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText,int seconds=3, string warningText="")
        {
            // Null, empty or whitespace-only text opens no window and returns
            // CMessageBoxResult.None, so callers can pass messages without checking them first.
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
                return CMessageBoxResult.None;

            // When the text contains either of two looked-up substrings, the whole message is
            // replaced by a third looked-up string and seconds is reset to 3 whatever the caller
            // passed. For example, a call with seconds 10 whose text matches shows the replacement
            // text with 3. string.Contains is an ordinal, case-sensitive test.
            if (cmessageBoxText.Contains(StringResources.Lookup.HVoiXl7LUPs(~136359317 ^ -136351178)) || cmessageBoxText.Contains(StringResources.Lookup.HVoiXl7LUPs(-394769900 ^ -394761616)))
            {
                cmessageBoxText = StringResources.Lookup.HVoiXl7LUPs(-651643156 ^ -651651434);
                seconds = 3;
            }

            // Starts as null and is assigned inside the lambda. Dispatcher.Invoke runs the lambda
            // synchronously, so the window exists before the following lines use it.
            CMessageBoxWindow messageBoxWindow = null;
            // The constructor gets the caller's seconds and false as its second argument; only
            // BeepShow passes true there.
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(seconds, false)));
            // These setters run on the calling thread, between the two Invoke calls rather than
            // inside either of them.
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxWarningText = warningText;
            // Only OK is shown, and the ordinary message layout is chosen over the inquiry layout.
            messageBoxWindow.OKButtonVisibility = Visibility.Visible;
            messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            messageBoxWindow.InquiryVisibility = Visibility.Collapsed;

            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(-2072822237 + -421465555) ^ 1800679558);
            // Topmost is set on the dispatcher just before ShowDialog. ShowDialog blocks until the
            // window closes, and Invoke keeps the caller waiting for that, so Result below is read
            // only after the window has closed.
            Application.Current.Dispatcher.Invoke((Action)(()=> 
            {
                messageBoxWindow.Topmost = true;
                messageBoxWindow.ShowDialog();
            }));
          
            // Result is whatever the window holds once ShowDialog has returned.
            return messageBoxWindow.Result;
        }

        /// <summary>
        /// Titled notice with one OK button. It passes 0 seconds to the constructor and has no
        /// empty-text check, so blank text still opens a window.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText,string caption)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxTitle = caption;

            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(1547933761 ^ 1547933847);
            messageBoxWindow.OKButtonVisibility = Visibility.Visible;
            messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            messageBoxWindow.InquiryVisibility = Visibility.Collapsed;

            // Because ShowDialog runs inside Invoke, this call blocks the caller until the dialog
            // closes.
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;
        }

        /// <summary>
        /// Titled message that shows an Image supplied by the caller. It uses the inquiry layout
        /// with centred text and an ImgHeight of 74.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption,Image img)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxTitle = caption;

            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-513148858 >> 3 ^ -64143388);
            messageBoxWindow.ImgHeight = 74;
            messageBoxWindow.textAlignment = HorizontalAlignment.Center;

            // The caller's Image is changed in place: stretching is turned off, so the picture
            // keeps its own size, and it is centred both ways.
            img.Stretch = System.Windows.Media.Stretch.None;
            img.VerticalAlignment = VerticalAlignment.Center;
            img.HorizontalAlignment = HorizontalAlignment.Center;

            // The image is added to GM's Children and placed in grid row 1. A WPF element can have
            // only one logical parent, so an Image already held by another panel makes Add throw.
            messageBoxWindow.GM.Children.Add(img);
            Grid.SetRow(img,1);

            messageBoxWindow.OKButtonVisibility = Visibility.Visible;
            messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            // The inquiry layout is shown and the ordinary layout hidden, even though OK is the
            // only button offered.
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            messageBoxWindow.InquiryVisibility = Visibility.Visible;

            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;
        }



        /// <summary>
        /// Payment result screen. IsPaySuccess decides which status text property is filled and
        /// which picture is loaded, and cmessageBoxText, null by default, goes to
        /// PayMessageBoxText. Unlike the other overloads, it does not set OrdinaryMsgVisibility or
        /// InquiryVisibility.
        /// </summary>
        public static CMessageBoxResult Show(string caption,bool IsPaySuccess, string cmessageBoxText = null)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0, false)));

            messageBoxWindow.PayMessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxTitle = caption;

            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(-(949818471)) ^ -949818507);
            messageBoxWindow.textAlignment = HorizontalAlignment.Center;

            // The Image is created here rather than taken from the caller, so unlike the overload
            // above, no caller element is changed or re-parented.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
            messageBoxWindow.ImgHeight = 74;
            Image img = new Image();
            // Success fills IsPayMessageOKBoxText and failure fills IsPayMessageBoxText; each call
            // writes only one of the two. Each branch builds its BitmapImage from a relative URI
            // returned by the lookup.
            if (IsPaySuccess)
            {
                messageBoxWindow.IsPayMessageOKBoxText = StringResources.Lookup.HVoiXl7LUPs(unchecked(1408265616 - 1904390321) ^ -496133031);
                img.Source = new BitmapImage(new Uri(StringResources.Lookup.HVoiXl7LUPs(-218847706 ^ -218855760), UriKind.Relative));
            }
            else
            {
                messageBoxWindow.IsPayMessageBoxText = StringResources.Lookup.HVoiXl7LUPs(1408674597 ^ 1408666159);
                img.Source=new BitmapImage(new Uri(StringResources.Lookup.HVoiXl7LUPs(1355480541 ^ 1355472071), UriKind.Relative));
            }

            // The picture keeps its own size, is centred horizontally, sits at the bottom of row
            // 1, and is lifted 7 device-independent units from that bottom edge.
            img.Stretch = System.Windows.Media.Stretch.None;
            img.VerticalAlignment = VerticalAlignment.Bottom;
            img.HorizontalAlignment = HorizontalAlignment.Center;
            img.Margin = new Thickness(0,0,0,7);

            messageBoxWindow.GM.Children.Add(img);
            Grid.SetRow(img, 1);
            }));

            messageBoxWindow.OKButtonVisibility = Visibility.Visible;
            messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;

            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;
        }




        /// <summary>
        /// Untitled question box whose visible buttons come from CMessageBoxButton, always shown in
        /// the inquiry layout.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxButton CMessageBoxButton)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(1271123575 >> 3 ^ 158890264);
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            messageBoxWindow.InquiryVisibility = Visibility.Visible;
            // Every branch sets all four button visibilities and its own ImgeStyle. The default
            // branch covers any value outside the four named members and shows only OK, like the
            // OK case, with a style of its own.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(1653798409 ^ 1653797467);
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(-983707691 - -1268546631) ^ 284837968);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                // YesNO shows exactly two buttons, Yes and No. OK and Cancel are both collapsed.
                case CMessageBoxButton.YesNO:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(1408674597 ^ 1408675689);
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(580700502 ^ 580701466);
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(892785744 ^ 892784642);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }

            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;

        }

        /// <summary>
        /// Titled question box. Here only the OK branch and the default branch replace ImgeStyle,
        /// so OKCancel, YesNO and YesNoCancel all keep the style set just above. For example,
        /// passing YesNO shows Yes and No with the same style as OKCancel.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxTitle = caption;
            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-1097953694 ^ -1097954770);
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            messageBoxWindow.InquiryVisibility = Visibility.Visible;
            // Each case still sets all four buttons explicitly, so the final button set never
            // depends on the window's starting state.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(-(-1810432829)) ^ 1810433003);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(580700502 ^ 580700544);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }


            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;

        }

        /// <summary>
        /// 信息 询问 弹框 带标题
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, bool topmost)
        {
            // Topmost comes from the caller and is set in the same Invoke that builds the window,
            // so it is in place before any text is filled or the dialog opens.
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => { messageBoxWindow = new CMessageBoxWindow(0, false); messageBoxWindow.Topmost = topmost; }));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxTitle = caption;
            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-1470809244 ^ -1470808280);
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            messageBoxWindow.InquiryVisibility = Visibility.Visible;
            // As in the three-argument overload, only OK and the default branch override the
            // ImgeStyle set above. The other three button sets share that first style.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(-(178785383)) ^ -178785457);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(1281626504 ^ 1281626462);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }


            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;

        }
        /// <summary>
        /// Titled question box with an optional icon override. A null or whitespace caption leaves
        /// MessageBoxTitle unset, so the window keeps the title it starts with.
        /// </summary>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, CMessageBoxImage cMessageBoxImage = CMessageBoxImage.None)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            if (!string.IsNullOrWhiteSpace(caption))
                messageBoxWindow.MessageBoxTitle = caption;
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            messageBoxWindow.InquiryVisibility = Visibility.Visible;
            // Here every branch chooses its own ImgeStyle, unlike the two titled overloads above.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(381638156 ^ 381637214);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(576920044 + -119659045) ^ 457259915);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-1221405520 ^ -1221406468);
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(970294454 - 1138024384) ^ -167731014);
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-1097953694 ^ -1097954768);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }

            // Any cMessageBoxImage other than None replaces the style chosen by the switch. The
            // new ImgeStyle is the enum's underlying integer written as decimal text, not a
            // looked-up string.
            if(cMessageBoxImage != CMessageBoxImage.None)
            {
                messageBoxWindow.ImgeStyle = ((int)cMessageBoxImage).ToString();
            }
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;

        }

        /// <summary>
        /// Titled OK notice in the ordinary layout. The seconds value, 3 by default, goes to the
        /// constructor as in the first overload. A blank caption keeps the window's own title, and
        /// the text is not checked for being empty.
        /// </summary>
        public static CMessageBoxResult ShowOK(string cmessageBoxText, string caption = "", int seconds=3)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(seconds, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            if (!string.IsNullOrWhiteSpace(caption))
                messageBoxWindow.MessageBoxTitle = caption;
            messageBoxWindow.OKButtonVisibility = Visibility.Visible;
            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(unchecked(-(1441233587)) ^ -1441234667);
            messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            messageBoxWindow.InquiryVisibility = Visibility.Collapsed;

            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;
        }

        /// <summary>
        /// Alert notice. It passes 0 seconds and is the only method that passes true as the
        /// constructor's second argument. Blank text returns None without opening a window.
        /// </summary>
        public static CMessageBoxResult BeepShow(string cmessageBoxText)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
                return CMessageBoxResult.None;

            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(0,true)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            // The warning text is set to empty, and Cancel is the only visible button in this box.
            messageBoxWindow.MessageBoxWarningText = "";
            messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
            messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Visible;
            messageBoxWindow.InquiryVisibility = Visibility.Collapsed;

            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-1839604363 ^ 812792904 ^ -1574182421);
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;
        }

        /// <summary>
        /// Titled question box like the three-argument overload, except that the caller's seconds
        /// go to the constructor. The caption is written even when null or empty. Only OK and the
        /// default branch override ImgeStyle.
        /// </summary>
        public static CMessageBoxResult ShowAnswer(string cmessageBoxText, string caption,CMessageBoxButton CMessageBoxButton, int seconds)
        {
            CMessageBoxWindow messageBoxWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow = new CMessageBoxWindow(seconds, false)));
            messageBoxWindow.MessageBoxText = cmessageBoxText;
            messageBoxWindow.MessageBoxTitle = caption;
            messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(132043692 >> 4 ^ 8251766);
            messageBoxWindow.OrdinaryMsgVisibility = Visibility.Collapsed;
            messageBoxWindow.InquiryVisibility = Visibility.Visible;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-603321362 << 4 ^ -1063207370);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.OKCancel:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNO:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
                case CMessageBoxButton.YesNoCancel:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    messageBoxWindow.OKButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    messageBoxWindow.OKButtonVisibility = Visibility.Visible;
                    messageBoxWindow.ImgeStyle = StringResources.Lookup.HVoiXl7LUPs(-1042612470 ^ -1042612260);
                    messageBoxWindow.YesButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.NoButtonVisibility = Visibility.Collapsed;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Collapsed;
                    break;
            }
            // As in the other overloads, the caller waits here until the dialog closes.
            Application.Current.Dispatcher.Invoke((Action)(() => messageBoxWindow.ShowDialog()));
            return messageBoxWindow.Result;

        }

        /// <summary>
        /// Shows a tooltip window tied to a Control. It calls Show rather than ShowDialog, so the
        /// method returns as soon as the window opens and gives back no result. Blank text returns
        /// without creating a window.
        /// </summary>
        public static void ToopTipShow(Control control,string cmessageBoxText)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
                return ;

            ToolTipWindow tooltipWindow= null;
            // The window is built and its txtTips text set on the dispatcher. Its target is then
            // set on the calling thread before a second Invoke shows it.
            Application.Current.Dispatcher.Invoke((Action)(() => { tooltipWindow = new ToolTipWindow(); tooltipWindow.txtTips.Text = cmessageBoxText; }));
            // Only _control is filled here; the TextBlock overload fills _textBlock instead, so
            // each tooltip from these helpers has exactly one of the two set.
            tooltipWindow._control = control;
            Application.Current.Dispatcher.Invoke((Action)(() => tooltipWindow.Show()));
        }

        /// <summary>
        /// TextBlock derives from FrameworkElement, not Control, so it needs this separate
        /// overload. The target goes to _textBlock, and everything else matches the overload above.
        /// </summary>
        public static void ToopTipShow(TextBlock control, string cmessageBoxText)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
                return;

            ToolTipWindow tooltipWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => { tooltipWindow = new ToolTipWindow(); tooltipWindow.txtTips.Text = cmessageBoxText; }));
            tooltipWindow._textBlock = control;
            Application.Current.Dispatcher.Invoke((Action)(() => tooltipWindow.Show()));
        }

        /// <summary>
        /// Small tip window that receives only the text and seconds, 1 by default, through its
        /// constructor. ShowDialog inside Invoke keeps the caller waiting until the tip closes, yet
        /// the method returns nothing, and blank text is not rejected.
        /// </summary>
        public static void ShowOKTips(string cmessageBoxText, int seconds = 1)
        {
            CMessageBoxWindowTips tipWindow = null;
            Application.Current.Dispatcher.Invoke((Action)(() => tipWindow = new CMessageBoxWindowTips(seconds)));
            tipWindow.MessageBoxText = cmessageBoxText;
            Application.Current.Dispatcher.Invoke((Action)(() => tipWindow.ShowDialog()));
        }
    }
}
