/*
 * Runs the camera checkout screen: it starts the dish recognition service, draws a box over each
 * recognised dish on the live frame and turns stable recognition results into order lines. Init
 * builds the PosManageViewModel and starts the service on a background task, which then calls
 * ShowEvdaRenMatchReply off the UI thread for each result. Each reply refills m_mypm.AIFoodsList and
 * draws the boxes and the frame through the Dispatcher. It then hands over to AddFoodToListView,
 * which changes the order only after the same set of codes has repeated. GetRatio and
 * ScreenPToPreP share the frame size and scale fields, and the focus timer and Enter handler
 * branch on m_mypm.AIOperType.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using StyleCommon;
using StyleCommon.BaseControls;
using Models;
using Models.DtoModels;
using ComBusinessLayer;
using ComBusinessLayer.IBaseBusiness;
using DravaTro.ViewModel.PosManage;
using StyleCommon.CommControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModelHelper;
using System.IO;
using Newtonsoft.Json;
using log4net;
using SeviceLayer;
using Models.DtoModels.AIModels;
using ComBusinessLayer.AIBusiness;
using static ComBusinessLayer.AIBusiness.Evdaren.AiGrpc;
using StyleCommon.CommControls.CMessageBox;
using EvdaRen.ZalvaVel;
using System.Windows.Threading;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// AIPosManageView.xaml 的交互逻辑
    /// </summary>
    public partial class AIPosManageView : BaseUserControl
    {
        /// <summary>
        /// View model created in Init and also set as DataContext. Every handler below reads it, so
        /// none of them may run before Init.
        /// </summary>
        PosManageViewModel m_mypm = null;
        /// <summary>
        /// 放大倍数
        /// </summary>
        private double _multiWidh = 0.0;
        /// <summary>
        /// 放大倍数
        /// </summary>
        private double _multiHeight = 0.0;

        /// <summary>
        /// Fires every 3 seconds from construction onward and moves focus back to the input box of
        /// the current mode, so typed or scanned codes land in the right box.
        /// </summary>
        public DispatcherTimer focusTimer = new DispatcherTimer();

        /// <summary>
        /// Used only to sort codes entered in automatic mode into order and payment codes.
        /// </summary>
        private IBarCodeBusiness barcodeBusiness = new BarCodeBusiness();
        /// <summary>
        /// Pixel size of the last camera frame. It stays 0x0 until the first frame is shown, and
        /// GetRatio checks for that case.
        /// </summary>
        private System.Drawing.Size m_preImgSize = new System.Drawing.Size(0, 0);
        /// <summary>
        /// Each on-screen keyboard is tied to its own text box. The AI keyboard gets only the close
        /// handler and no button-click handler.
        /// </summary>
        public AIPosManageView()
        {
            InitializeComponent();

            keyboard.RegisterTextBox(this.txtInput);
            // KeyboardButtonClick has an empty body, so a key press only does what the keyboard
            // does to its registered text box.
            keyboard.ButtonClick += new StyleCommon.CommControls.KeyBoard.ALLKeyBoard.KeyboardAllButtonClickHander(this.KeyboardButtonClick);
            keyboard.CloseButtonClick += new StyleCommon.CommControls.KeyBoard.ALLKeyBoard.closeKeyboardAllCtlHander(this.CloseKeyboard);

            //初始化学习时的键盘
            keyboardStudy.RegisterTextBox(this.txtStudyInput);
            keyboardStudy.ButtonClick += new StyleCommon.CommControls.KeyBoard.ALLKeyBoard.KeyboardAllButtonClickHander(this.KeyboardButtonClick);
            keyboardStudy.CloseButtonClick += new StyleCommon.CommControls.KeyBoard.ALLKeyBoard.closeKeyboardAllCtlHander(this.CloseKeyboard);

            //初始化AI识别时的键盘
            keyboardAI.RegisterTextBox(this.txtInputAI);
            keyboardAI.CloseButtonClick += new StyleCommon.CommControls.KeyBoard.ALLKeyBoard.closeKeyboardAllCtlHander(this.CloseKeyboard);

            // Tick runs on the UI thread because this is a DispatcherTimer, so txtInputFocus can
            // touch the controls directly.
            focusTimer.Tick += FocusTimer_Tick;
            focusTimer.Interval = new TimeSpan(0, 0, 3);
            focusTimer.Start();
        }

        /// <summary>
        /// Handed to the view model as _actDetailShowLastPage, and it pages the product table to
        /// its last page.
        /// </summary>
        private void ShowFirstPage()
        {
            ucTableProducts.ShowLastPage();
        }

        /// <summary>
        /// Must be called once before the view is used, with the window the view model should treat
        /// as its owner.
        /// </summary>
        public void Init(Window ownerWindow)
        {
            

            // ProductShowType "1" picks the "crosWrap" list style and any other value picks
            // "verWrap". FindResource throws if the key cannot be found.
            if (CommBusiness.orderDishesParam.ProductShowType == "1")
            {
                lbProduct.Style = (Style)this.FindResource("crosWrap");
            }
            else
            {
                lbProduct.Style = (Style)this.FindResource("verWrap");
            }

            // The view model gets GoBack as a callback, so it can leave the screen without a
            // reference to the view.
            this.DataContext = m_mypm = new PosManageViewModel(() => { this.GoBack(); });

            m_mypm.OwnerWindow = ownerWindow;
            m_mypm._actDetailShowLastPage = ShowFirstPage;
            m_mypm._actionTxtFocus = this.txtInputFocus;
            // Study mode stays visible only when StudyModeFlag is exactly 1.
            if (CommBusiness.aiPosParam.StudyModeFlag != 1)
            {
                //需要权限控制onlyforyoyo
                m_mypm.AIStudyModeVisility = Visibility.Collapsed;
            }

            // The clear-study-data button is hidden for users without the "MenuDiningpCls" menu
            // right.
            if (!UserAuthManageHelper.CheckMenuAuthOnly("MenuDiningpCls"))
            {
                btnClearALLStudyData.Visibility = Visibility.Collapsed;
            }


            // The service calls back into ShowEvdaRenMatchReply for each recognition result, and this
            // happens on a non-UI thread.
            DelegateAIFoodFunc callBack = new DelegateAIFoodFunc();
            callBack.showEvdaRenMatchReplyFunc = new ListenAiMatchResultFunc(ShowEvdaRenMatchReply);


            // Startup runs on a worker task so that starting the service does not block the
            // screen. Dispatcher.Invoke is synchronous, so IsActive has been set on the UI thread
            // before the check below reads it.
            System.Threading.Tasks.Task.Run(() =>
            {
                BusinessResult result = AIFoodBusiness.Run(callBack);
                this.Dispatcher.Invoke(() =>
                {
                    if (result.Success == true)
                    {
                        AIFoodBusiness.GetDeviceInfo();
                        AIFoodBusiness.GetVersion();
                        if (!string.IsNullOrWhiteSpace(AIFoodBusiness.aiSDKInfo.sdkversion))
                        {
                            m_mypm.AISDKVersion = AIFoodBusiness.aiSDKInfo.sdkversion;
                        }
                        // A failed activation check leaves the service running but marks it
                        // inactive and shows the reason in txtTime.
                        var aiActResult = AIFoodBusiness.GetActivateState();
                        if (aiActResult.Success == false)
                        {
                            AIFoodBusiness.IsActive = false;
                            txtTime.Text = "授权信息异常——" + aiActResult.Message;
                        }
                        else
                        {
                            AIFoodBusiness.IsActive = true;
                        }
                    }
                    else
                    {
                        txtTime.Text = "授权信息异常——" + result.Message;
                    }
                });// 保证ShowEvdaRenMatchReply可以正常访问UI线程
                // The product list download and the import of study data happen only when
                // activation succeeded, and both still run on the worker task.
                if (AIFoodBusiness.IsActive == true)
                {
                    AIFoodBusiness.DownPlu();
                    AIFoodBusiness.ImportStudyData();
                }
            });
        }

        //返回
        public void GoBack()
        {
            // Uses the navigation service of the frame that hosts this control.
            NavigationService navSvc = NavigationService.GetNavigationService(this);
            navSvc.GoBack();
        }

        /// <summary>
        /// Fixing Width and Height to the measured size matters because otherwise gridRes.Width is
        /// NaN. GetRatio does its fitting arithmetic on these two values.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            gridRes.Width = gridRes.ActualWidth;
            gridRes.Height = gridRes.ActualHeight;
            txtInputFocus();
        }

        private void FocusTimer_Tick(object sender, EventArgs e)
        {
            txtInputFocus();
        }

        /// <summary>
        /// Mode 1 (manual) focuses txtInput, mode 2 (study) focuses txtStudyInput, and any other
        /// mode focuses txtInputAI. Focus errors are swallowed, so a failed attempt is simply
        /// retried on the next tick.
        /// </summary>
        public void txtInputFocus()
        {
            if (m_mypm.AIOperType == 1)
            {
                try
                {
                    if (!txtInput.IsFocused)
                    {
                        txtInput.Focus();
                    }
                }
                catch { }
            }
            else if (m_mypm.AIOperType == 2)
            {
                try
                {
                    if (!txtStudyInput.IsFocused)
                    {
                        txtStudyInput.Focus();
                    }
                }
                catch { }
            }
            else
            {
                try
                {
                    if (!txtInputAI.IsFocused)
                    {
                        txtInputAI.Focus();
                    }
                }
                catch { }
            }
        }

        public void RefreshFastFood()
        {
            m_mypm.RefreshFastFood();
        }

        /// <summary>
        /// Always returns true. Null or failed replies change nothing on screen and are logged only
        /// when AILogFlag is 1. Any exception is logged and swallowed, so one bad reply does not
        /// stop later callbacks.
        /// </summary>
        private bool ShowEvdaRenMatchReply(ListenAiMatchResultReply reply)
        {
            try
            {
                if (reply == null || reply.Status == null)
                {
                    if (CommBusiness.aiPosParam.AILogFlag == 1)
                    {
                        Log4NetService.NotesToFile("返回AI食物识别结果失败。");
                    }
                }
                else if (reply.Status.Code != StatusCode.Success)
                {
                    if (CommBusiness.aiPosParam.AILogFlag == 1)
                    {
                        Log4NetService.NotesToFile("AI食物识别失败:" + reply.Status.Msg);
                    }
                }
                else
                {
                    // Each successful reply replaces the whole list, so the list always holds
                    // exactly the dishes of the latest frame.
                    this.m_mypm.AIFoodsList.Clear();
                    if (CommBusiness.aiPosParam.AILogFlag == 1) { Log4NetService.NotesToFile(String.Format("成功, Msg:{0}, Id:{1}, foods:{2}", reply.Status.Msg, reply.Id, JsonConvert.SerializeObject(reply.TargetList))); }
                    int index = 0;
                    foreach (var target in reply.TargetList)
                    {
                        Models.DtoModels.AIModels.AIFoods item = new Models.DtoModels.AIModels.AIFoods()
                        {
                            X = target.X,
                            Y = target.Y,
                            Width = target.Width,
                            Height = target.Height,
                            FoodsSelect = true,
                            TargetID = target.Id,
                            AiMatchID = reply.Id,
                        };

                        // Only the first candidate product of each target is used. A target with
                        // no candidates skips the lookup below whenever its FoodsCode is blank.
                        if (target.PluList.Count > 0)
                        {
                            item.FoodsCode = target.PluList[0].Code.ToString();
                            item.FoodsName = target.PluList[0].Name.ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(item.FoodsCode))
                        {
                            // The code is looked up as a barcode. When no product matches,
                            // FoodsPrice and productDto stay unset but the item is still listed
                            // and boxed.
                            var productItem = this.m_mypm.productBusiness.QueryProductByBarcode(item.FoodsCode);
                            if (productItem != null)
                            {
                                item.FoodsPrice = Convert.ToDouble(productItem.sellprice);
                                item.productDto = productItem;
                            }
                        }
                        this.m_mypm.AIFoodsList.Add(item);
                        ++index;
                    }
                    // The stream can be disposed right after ShowImg because
                    // BitmapCacheOption.OnLoad reads the whole image during EndInit.
                    using (Stream imgStream = new MemoryStream(reply.Image.ToByteArray()))
                    {
                        ShowImg(imgStream, true);
                    }
                    // The boxes are drawn after ShowImg runs GetRatio, so they use this frame's factors.
                    ShowImgAreasInCamera();


                    AddFoodToListView();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
            }
            return true;
        }
        /// <summary>
        /// Works only in automatic mode (AIOperType 0). It changes the order only after four
        /// replies in a row carry the same code string. Example: replies "A,B", "A,B", "A,B", "A,B"
        /// move AICounter through 0, 1, 2, 3, and only the fourth reply acts.
        /// </summary>
        private void AddFoodToListView()    //onlyforyoyo
        {
            if (m_mypm.AIOperType != 0)
            {
                return;
            }

            // Takes the same lock as ShowImgAreasInCamera, which reads this list on the UI thread.
            lock (this.m_mypm.AIFoodsList)
            {
                try
                {
                    // Codes keep the order of the reply, and blank codes become empty entries, as
                    // in "A,,B". A change in order therefore counts as a new result.
                    string curFoodCodes = String.Join(",", m_mypm.AIFoodsList.Select(s => s.FoodsCode));
                    if (!curFoodCodes.Equals(m_mypm.LastReturnFoodsCode))
                    {
                        m_mypm.LastReturnFoodsCode = curFoodCodes;
                        m_mypm.AICounter = 0;
                    }
                    else
                    {
                        m_mypm.AICounter++;
                    }
                    if (m_mypm.AICounter >= 3)
                    {
                        m_mypm.AICounter = 0;
                        // A stable empty tray clears the order and forgets the last added set, so
                        // putting the same dishes back adds them again.
                        if (string.IsNullOrWhiteSpace(curFoodCodes))
                        {
                            if (m_mypm.DetailList.Count > 0)
                            {
                                Application.Current.Dispatcher.Invoke(
                                () =>
                                {
                                    m_mypm.DeleteALL(true);
                                });
                            }
                            m_mypm.LastAddFoodsCode = "";
                        }
                        else if (!curFoodCodes.Equals(m_mypm.LastAddFoodsCode))
                        {
                            m_mypm.LastAddFoodsCode = curFoodCodes;
                            if (m_mypm.DetailList.Count > 0)
                            {
                                Application.Current.Dispatcher.Invoke(
                                () =>
                                {
                                    m_mypm.DeleteALL(true);
                                });
                            }
                            // For lines with AiAppendLockFlag 1 that are still present after
                            // DeleteALL, the next append number goes past the highest one in use.
                            // Example: numbers 2 and 5 give 6.
                            if (m_mypm.DetailList.Any(c => c.AiAppendLockFlag == 1))
                            {
                                m_mypm.MaxAiAppendSeqNo = m_mypm.DetailList.Max(c => c.AiAppendSeqNo) + 1;
                            }
                            string addFoodsMsg = "";
                            int foodSeq = 0;
                            // Items are numbered 1..n in reply order before they are added. Any
                            // message that AddAIProduct returns is collected and shown once, in a
                            // single box.
                            foreach (var item in m_mypm.AIFoodsList)
                            {
                                foodSeq++;
                                item.seq = foodSeq;
                                addFoodsMsg += this.m_mypm.AddAIProduct(item);
                            }

                            Application.Current.Dispatcher.Invoke(
                            () =>
                            {
                                m_mypm.ActionDetailSwitchToNewChecked();
                            });

                            if (!string.IsNullOrWhiteSpace(addFoodsMsg))
                            {
                                CMessageBox.Show(addFoodsMsg);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile(ex.Message);
                    m_mypm.LastReturnFoodsCode = "";
                    m_mypm.LastAddFoodsCode = "";
                    m_mypm.AICounter = 0;

                }
            }
        }

        private delegate void ShowImgDelegate();    // 委托的定义
        /// <summary>
        /// When isOutThread is true, the same steps are marshalled onto the UI thread. In both
        /// branches the frame size is recorded before GetRatio, which needs it.
        /// </summary>
        private void ShowImg(Stream stream, bool isOutThread = false)
        {
            if (isOutThread == true)
            {
                this.Dispatcher.Invoke(
                    new ShowImgDelegate(
                        () =>
                        {
                            BitmapImage logo = new BitmapImage();
                            logo.BeginInit();
                            logo.StreamSource = stream;
                            logo.CacheOption = BitmapCacheOption.OnLoad;
                            logo.EndInit();
                            m_preImgSize = new System.Drawing.Size((int)logo.Width, (int)logo.Height);
                            cameraImage.Source = logo;
                            GetRatio();
                        }
                    )
                );
            }
            else
            {
                BitmapImage logo = new BitmapImage();
                logo.BeginInit();
                logo.StreamSource = stream;
                logo.CacheOption = BitmapCacheOption.OnLoad;
                logo.EndInit();
                m_preImgSize = new System.Drawing.Size((int)logo.Width, (int)logo.Height);
                cameraImage.Source = logo;
                GetRatio();
            }
        }
        private delegate void ShowEvdaRenImgRstDelegate();    // 委托的定义
        /// <summary>
        /// Rebuilds every box from the current list on the UI thread and hides the placeholder
        /// picture once the first result arrives. Boxes get BtnType 1 in study mode and 0
        /// otherwise.
        /// </summary>
        private void ShowImgAreasInCamera()
        {
            this.Dispatcher.Invoke(
                new ShowEvdaRenImgRstDelegate(
                    () =>
                    {
                        if (cameraDefImage.Visibility == Visibility.Visible)
                        {
                            cameraDefImage.Visibility = Visibility.Collapsed;
                        }

                        lock (this.m_mypm.AIFoodsList)
                        {
                            this.cameraArea.Children.Clear();
                            foreach (AIFoods item in this.m_mypm.AIFoodsList)
                            {
                                MarkLine markline = new MarkLine();
                                var rat = ScreenPToPreP(item.X, item.Y, item.Width, item.Height);
                                markline.MWidth = rat.w;
                                markline.MHeight = rat.h;
                                markline.MX = rat.x;
                                markline.MY = rat.y;
                                markline.foods = item;
                                if (m_mypm.AIOperType == 2)
                                {
                                    markline.BtnType = 1;
                                }
                                else
                                {
                                    markline.BtnType = 0;
                                }
                                // DataPoints holds only the top-left corner of the box in display
                                // coordinates.
                                markline.DataPoints = new System.Windows.Media.PointCollection()
                                {
                                    new System.Windows.Point(rat.x, rat.y),
                                };
                                this.cameraArea.Children.Add(markline);
                            }
                        }
                    }
                )
            );
        }

        /// <summary>
        /// Fits the frame inside gridRes while keeping its aspect ratio, centres it, and sizes
        /// cameraArea the same way so the boxes line up. Example: a 1280x720 frame in an 800x600
        /// grid becomes 800x450 with a top margin of 75 and a scale of 1.6 on both axes.
        /// </summary>
        private void GetRatio()
        {
            if (m_preImgSize.Width <= 0 || m_preImgSize.Height <= 0)
            {
                // With no frame size yet, the image takes the whole grid and both scale factors
                // come out as 0.
                this.cameraImage.RenderSize = new Size(this.gridRes.Width, this.gridRes.Height);
            }
            else
            {
                double imgRatio = (double)m_preImgSize.Width / m_preImgSize.Height;
                double camRatio_W = this.gridRes.Width;
                double camRatio_H = camRatio_W / imgRatio;
                Console.WriteLine("相机实际显示大小：{0}x{1}， 图片预览区域大小：{2}", camRatio_W, camRatio_H, imgRatio);
                // A frame taller than the grid's proportions is limited by height instead.
                // Example: 480x640 in 800x600 gives 450x600 and a left margin of 175.
                if (camRatio_H > this.gridRes.Height)
                {
                    camRatio_H = this.gridRes.Height;
                    camRatio_W = camRatio_H * imgRatio;
                    Console.WriteLine("相机实际显示大小：{0}x{1}， 图片预览区域大小：{2}", camRatio_W, camRatio_H, imgRatio);
                }
                this.cameraArea.RenderSize = this.cameraImage.RenderSize = new Size(camRatio_W, camRatio_H);
                this.cameraArea.Margin = this.cameraImage.Margin = new Thickness()
                {
                    Top = (this.gridRes.Height - camRatio_H) / 2.0,
                    Left = (this.gridRes.Width - camRatio_W) / 2.0,
                };
            }
            _multiWidh = m_preImgSize.Width / (double)this.cameraImage.RenderSize.Width;
            _multiHeight = m_preImgSize.Height / (double)this.cameraImage.RenderSize.Height;
        }

        /// <summary>
        /// Turns frame pixel coordinates into display coordinates by dividing by the scale factors,
        /// and the int cast truncates. Example: x 320 at scale 1.6 gives 200.
        /// </summary>
        private AIPosition ScreenPToPreP(int x, int y, int w, int h)
        {
            return new AIPosition
            {
                x = (int)(x / this._multiWidh),
                y = (int)(y / this._multiHeight),
                w = (int)(w / this._multiWidh),
                h = (int)(h / this._multiHeight),
            };
        }

        /// <summary>
        /// Every key falls through to break, so key-up events are left unchanged.
        /// </summary>
        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    {
                        break;
                    }
                case Key.Down:
                    {
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        #region 键盘处理

        /// <summary>
        /// Clears all four popup flags in the view model but closes only popKeyboard directly.
        /// </summary>
        private void CloseKeyboard()
        {
            m_mypm.ShowKbPopup = false;
            m_mypm.ShowAIKbPopup = false;
            m_mypm.ShowAIStudyKbPopup = false;
            m_mypm.ShowAIMatchKbPopup = false;
            popKeyboard.IsOpen = false;
        }

        public void KeyboardButtonClick()
        {
        }
        /// <summary>
        /// Shared by all three input boxes. It reads the view model's InputCode rather than the
        /// sender's text, and acts only on Enter with a non-blank code. In study mode (2), Enter
        /// does nothing and the code stays in the box.
        /// </summary>
        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (m_mypm.AIOperType == 1)
                {
                    //手工识别
                    string inputCode = m_mypm.InputCode.Trim();
                    if (!string.IsNullOrWhiteSpace(inputCode))
                    {
                        m_mypm.InputCode = "";
                        e.Handled = true;
                        m_mypm.CalulateBarcode(inputCode);
                    }
                }
                else if (m_mypm.AIOperType == 0)
                {
                    //自动识别
                    string inputCode = m_mypm.InputCode.Trim();
                    // In automatic mode, only codes classified as product or pay codes are processed.
                    // Any other code is cleared and marked handled without further effect.
                    if (!string.IsNullOrWhiteSpace(inputCode))
                    {
                        m_mypm.InputCode = "";
                        e.Handled = true;
                        EnumBarcode barcodeType = this.barcodeBusiness.GetCodeType(inputCode);
                        if (barcodeType == EnumBarcode.ProductCode)
                        {
                            m_mypm.CalulateBarcode(inputCode);
                        }
                        else if (barcodeType == EnumBarcode.PayCode)
                        {
                            m_mypm.CalulateBarcode(inputCode);
                        }
                    }
                }
            }
        }

        #endregion

    }
}
