/*
 * Runs the point-of-sale screen that turns camera-based AI recognition results into order lines.
 * Init builds the view model. A background task then starts the AI service, checks chip
 * activation, subscribes to match results and downloads product and study data. Each match result
 * rebuilds the view model's food list, shows the returned frame and draws one marker per target
 * over it. Once the same code list repeats, the order is replaced with those products. The scale
 * fields are set whenever a frame is shown and map camera pixel coordinates onto the displayed
 * image, while two on-screen keyboards feed the search boxes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.IO;
using DravaTro.ViewModel.PosManage;
using ComBusinessLayer.BaseBusiness;
using StyleCommon.BaseControls;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls;
using System.Linq.Expressions;
using Models.DtoModels;
using ComBusinessLayer.AIBusiness.Evdaren;
using Newtonsoft.Json;
using System.Drawing;
using System.Collections.Concurrent;
using ComBusinessLayer.AIBusiness;
using Models.DtoModels.AIModels;
using DravaTro.ViewModelHelper;
using Google.Protobuf;
using EvdaRen.ZalvaVel;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using StyleCommon.CommControls.KeyBoard;

namespace DravaTro.View.PosManage
{
    public partial class AIPosManageView : BaseUserControl
    {
        /// <summary>
        /// Created in Init. Every handler here reads it, so Init must run before any AI result or
        /// key event arrives.
        /// </summary>
        private PosManageViewModel _viewModel = null;

        /// <summary>
        /// Camera pixels per displayed pixel, set by DispImgScale and divided into target boxes by
        /// DispPositionScale. Zero until the first frame is shown.
        /// </summary>
        private double _widthScale = 0;
        private double _heightScale = 0;

        /// <summary>
        /// Size of the last shown camera frame. A zero side makes DispImgScale fall back to filling
        /// gridRes.
        /// </summary>
        private System.Drawing.Size _cameraSize = new System.Drawing.Size(0, 0);

        public AIPosManageView()
        {
            InitializeComponent();

            #region 添加键盘
            // Both keyboards share the same handlers, so typing on either refreshes the product
            // list and closing either hides every keyboard popup.
            this.keyboard.RegisterTextBox(this.txtInput);
            this.keyboard.ButtonClick += KeyboardButtonClick;
            this.keyboard.CloseButtonClick += CloseKeyBoard;

            this.keyboardStudy.RegisterTextBox(this.txtStudyInput);
            this.keyboardStudy.ButtonClick += KeyboardButtonClick;
            this.keyboardStudy.CloseButtonClick += CloseKeyBoard;
            #endregion
        }

        private void _viewModel_actDetailShowLastPage()
        {
            this.ucTableProducts.ShowLastPage();
        }

        public void Init(Window ownerWindow)
        {
            // A ProductShowType of exactly "1" selects the weight item style for the product list;
            // any other value, null included, selects the PLU style.
            if (CommBusiness.orderDishesParam.ProductShowType == "1")
            {
                this.lbProduct.Style = (Style)this.FindResource("ListBoxWeightStyle");
            }
            else
            {
                this.lbProduct.Style = (Style)this.FindResource("ListBoxPluStyle");
            }


            //模型赋值
            this.DataContext = _viewModel = new PosManageViewModel(this.GoBack, null);
            _viewModel.OwnerWindow = ownerWindow;

            // Gives the view model a way to page ucTableProducts to its last page.
            _viewModel._actDetailShowLastPage = _viewModel_actDetailShowLastPage;

            // Study mode controls stay visible only when StudyModeFlag is exactly 1.
            if (CommBusiness.aiPosParam.StudyModeFlag != 1)
            {
                _viewModel.AIStudyModeVisility = Visibility.Collapsed;
            }

            if (!UserAuthManageHelper.CheckMenuAuthOnly(menu_id.AIStudyFoodId))
            {
                btnClearALLStudyData.Visibility = Visibility.Collapsed;
            }

          

            // Starting the AI service happens off the UI thread. Its results are applied through
            // Dispatcher.Invoke because they touch txtTime and the view model.
            Task.Run(() =>
            {
                Models.DtoModels.BusinessResult businessResult = null;
                businessResult = AIFoodBusiness.Run();

                // Invoke blocks this task until the UI work ends, so IsActive is already set when
                // the check after this block runs.
                this.Dispatcher.Invoke(() =>
                {
                    if (businessResult.Success)
                    {
                        AIFoodBusiness.GetDeviceInfo();
                        AIFoodBusiness.GetVersion();

                        if (!string.IsNullOrWhiteSpace(AIFoodBusiness.aiSDKInfo.sdkversion))
                        {
                            this._viewModel.AISDKVersion = AIFoodBusiness.aiSDKInfo.sdkversion;
                        }


                        // When activation fails, IsActive becomes false and the camera number and
                        // message go to txtTime. The early return skips subscribing to match
                        // results.
                        Models.DtoModels.BusinessResult resultState = AIFoodBusiness.GetActivateState(); //检查芯片激活状态
                        if (resultState.Success)
                        {
                            AIFoodBusiness.IsActive = true;
                        }
                        else
                        {
                            AIFoodBusiness.IsActive = false;
                            this.txtTime.Text = "相机[" + CommBusiness.RunningConfig.Camera_USB_Number + "]激活:" + resultState.Message;
                            return;
                        }

                        // Match results are subscribed only on the EVDAREN platform; on other
                        // platforms this view receives no OnAiMatchResult calls.
                        if (AIFoodBusiness.enumAIPlatform == EnumAIPlatform.PLATFORM_EVDAREN)
                        {
                            this.EvdarenListenAiMatch();
                        }

                    }
                    else
                    {
                        this.txtTime.Text = "相机[" + CommBusiness.RunningConfig.Camera_USB_Number + "]初始化:" + businessResult.Message;
                    }

                });


                // Back on the worker thread, PLUs are downloaded and study data imported only
                // after activation succeeded.
                if (AIFoodBusiness.IsActive)
                {
                    AIFoodBusiness.DownPlu();
                    AIFoodBusiness.ImportStudyData();
                }

            });


        }

        public void GoBack()
        {
            NavigationService.GetNavigationService(this).GoBack();
        }


    

     

        /// <summary>
        /// Fixes gridRes at its laid-out size so DispImgScale works with concrete Width and Height
        /// values instead of automatic sizing.
        /// </summary>
        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            gridRes.Width = gridRes.ActualWidth;
            gridRes.Height = gridRes.ActualHeight;
        }

        #region YoYo监听识别结果


        private void EvdarenListenAiMatch()
        {
            // Registers OnAiMatchResult as the callback for match results sent over the gRPC
            // channel.
            AIFoodBusiness.EvdaRenAI.aiGrpc.ListenAiMatchResult(OnAiMatchResult);
        }

        /// <summary>
        /// 接收识别结果
        /// </summary>
        /// <param name="reply"></param>
        /// <returns></returns>
        private bool OnAiMatchResult(ListenAiMatchResultReply reply)
        {
            // Any exception is logged and swallowed, and true is returned in every case.
            try
            {
                // Null or failed replies change nothing on screen and are logged only when
                // AILogFlag is 1.
                if (reply == null || reply.Status == null)
                {
                    if (CommBusiness.aiPosParam.AILogFlag == 1)
                    {
                        Log4NetService.NotesToFile("AI识别结果为空");
                    }
                }
                else if (reply.Status.Code != StatusCode.Success)
                {
                    if (CommBusiness.aiPosParam.AILogFlag == 1)
                    {
                        Log4NetService.NotesToFile("AI识别失败：" + reply.Status.Msg);
                    }
                }
                else
                {
                    // The list is rebuilt from each successful reply, so targets from the previous
                    // frame do not carry over.
                    _viewModel.AIFoodsList.Clear();
                    if (CommBusiness.aiPosParam.AILogFlag == 1)
                    {
                        Log4NetService.NotesToFile(string.Format("AI识别结果：{0} 识别ID：{1} 目标：{2}", reply.Status.Msg, reply.Id, JsonConvert.SerializeObject(reply.TargetList)));
                    }

                    foreach (TargetInfo target in reply.TargetList)
                    {
                        // Each target starts selected and keeps both its own id and the reply id.
                        AIFoods foods = new AIFoods
                        {
                            X = target.X,
                            Y = target.Y,
                            Width = target.Width,
                            Height = target.Height,
                            FoodsSelect = true,
                            TargetID = target.Id,
                            AiMatchID = reply.Id
                        };

                        // Only the first PLU candidate is used. A target without candidates keeps
                        // no code and no product.
                        if (target.PluList.Count > 0)
                        {
                            foods.FoodsCode = target.PluList[0].Code.ToString();
                            foods.FoodsName = target.PluList[0].Name.ToString();
                        }

                        // The price and product come from a barcode lookup of that code. An
                        // unknown code leaves productDto null, and the item is still added to the
                        // list.
                        if (!string.IsNullOrWhiteSpace(foods.FoodsCode))
                        {
                            t_bi_productDto product = _viewModel.productBusiness.QueryProductByBarcode(foods.FoodsCode);
                            if (product != null)
                            {
                                foods.FoodsPrice = (double)product.sellprice;
                                foods.productDto = product;
                            }
                        }

                        _viewModel.AIFoodsList.Add(foods);
                    }

                    // OnLoad caching reads the whole stream before EndInit returns, which is why
                    // the stream can be disposed right after ShowImage.
                    using (Stream stream = new MemoryStream(reply.Image.ToByteArray()))
                    {
                        ShowImage(stream, true);
                    }

                    // Markers are drawn after ShowImage because their positions depend on the
                    // scales that ShowImage has just set.
                    ImageRefresh();

                    AddFoods();
                }
            }
            catch (Exception exp)
            {
                Log4NetService.NotesToFile(exp.Message);
            }
            return true;
        }


        /// <summary>
        /// Debounces recognition by changing the order only after the same comma-joined code list
        /// has been seen repeatedly. Nothing happens unless AIOperType is zero.
        /// </summary>
        private void AddFoods()
        {
            if (_viewModel.AIOperType != 0)
            {
                return;
            }
            lock (_viewModel.AIFoodsList)
            {
                try
                {
                    // Target order matters. For example, codes A, B and a blank join to "A,B,",
                    // and B,A counts as a different list from A,B.
                    string newCode = string.Join(",", _viewModel.AIFoodsList.Select(s => s.FoodsCode));

                    //确认列表是否更新
                    if (!newCode.Equals(_viewModel.LastReturnFoodsCode))
                    {
                        _viewModel.LastReturnFoodsCode = newCode;
                        _viewModel.AICounter = 0;
                    }
                    else
                    {
                        _viewModel.AICounter++;
                    }


                    // Trace: a new list sets the counter to 0, and the next three identical
                    // replies raise it to 1, 2 and 3. So the fourth identical reply in a row acts
                    // and resets the counter.
                    if (_viewModel.AICounter >= 3)
                    {
                        _viewModel.AICounter = 0;
                        //清空点单机屏幕
                        if (string.IsNullOrWhiteSpace(newCode))
                        {
                            // A stable empty result clears any existing order and forgets the last
                            // added list, so the next real list will be added.
                            if (_viewModel.DetailList.Count > 0)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                  _viewModel.DeleteALL();
                                });
                            }
                            _viewModel.LastAddFoodsCode = "";
                        }
                        else if (!newCode.Equals(_viewModel.LastAddFoodsCode))
                        {
                            // A stable list that differs from the last added one replaces the
                            // whole order. A stable list equal to it does nothing, so repeated
                            // replies do not add the same products twice.
                            _viewModel.LastAddFoodsCode = newCode;
                            //清空点单机屏幕
                            if (_viewModel.DetailList.Count > 0)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                  _viewModel.DeleteALL();
                                });
                            }

                            // Messages returned by AddAIProduct for each item are concatenated and
                            // shown together in one message box.
                            string errorMsg = "";
                            foreach (var item in _viewModel.AIFoodsList)
                            {
                                errorMsg += _viewModel.AddAIProduct(item.productDto);
                            }

                            // Products are added on the calling thread, but switching the selected
                            // detail line is marshalled to the dispatcher.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                //切换点单机菜品为新增识菜品
                                _viewModel.ActionDetailSwitchToNewChecked();

                            });

                            if (!string.IsNullOrWhiteSpace(errorMsg))
                            {
                                CMessageBox.Show(errorMsg);
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // A failure resets all three tracking values, so the next reply starts the
                    // debounce from scratch.
                    Log4NetService.NotesToFile(exp.Message);
                    _viewModel.LastReturnFoodsCode = "";
                    _viewModel.LastAddFoodsCode = "";
                    _viewModel.AICounter = 0;
                }
            }
        }

        /// <summary>
        /// 是否已经交付  目的是防止跨线程操作图片
        /// </summary>
        /// <param name="bSource"></param>
        /// <param name="delived"></param>
        private void ShowImage(Stream bSource, bool delived = false)
        {
            // When delived is true, decoding and display are marshalled onto the UI thread. When
            // false, the same work runs on the calling thread, which must then be the UI thread.
            if (delived)
            {
                this.Dispatcher.Invoke((Action)delegate ()
                {
                    var img = new System.Windows.Media.Imaging.BitmapImage();
                    img.BeginInit();
                    img.StreamSource = bSource;
                    img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    img.EndInit();
                    // The frame size is recorded before DispImgScale runs, since it needs the
                    // frame's aspect ratio.
                    _cameraSize = new System.Drawing.Size((int)img.Width, (int)img.Height);
                    cameraImage.Source = img;
                    DispImgScale();
                });
                return;
            }

            var img2 = new System.Windows.Media.Imaging.BitmapImage();
            img2.BeginInit();
            img2.StreamSource = bSource;
            img2.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            img2.EndInit();
            _cameraSize = new System.Drawing.Size((int)img2.Width, (int)img2.Height);
            cameraImage.Source = img2;
            DispImgScale();
        }

        /// <summary>
        /// 刷新图片
        /// </summary>
        private void ImageRefresh()
        {
            // Invoke blocks the caller until the markers are drawn.
            this.Dispatcher.Invoke(new ImageRefresh2Handler(ImageRefresh2));
        }

        /// <summary>
        /// 在画面上标记识别结果
        /// </summary>
        private void ImageRefresh2()
        {
            // Hides the placeholder image once the first result is drawn.
            if (cameraDefImage.Visibility == Visibility.Visible)
            {
                cameraDefImage.Visibility = Visibility.Collapsed;
            }

            // Takes the same lock as AddFoods and redraws every marker from an empty canvas.
            lock (_viewModel.AIFoodsList)
            {
                cameraArea.Children.Clear();
                foreach (var item in _viewModel.AIFoodsList)
                {
                    MarkLine markLine = new MarkLine();
                    AIPosition position = DispPositionScale(item.X, item.Y, item.Width, item.Height);
                    markLine.MWidth = position.w;
                    markLine.MHeight = position.h;
                    markLine.MX = position.x;
                    markLine.MY = position.y;
                    markLine.foods = item;
                    // BtnType is 1 in MODIFY mode and 0 otherwise.
                    markLine.BtnType = _viewModel.AIOperType == AIOperType.MODIFY ? 1 : 0;
                    markLine.DataPoints = new PointCollection { new System.Windows.Point(position.x, position.y) };
                    cameraArea.Children.Add(markLine);
                }
            }
        }

        /// <summary>
        /// 界面空间的等比例 调整
        /// </summary>
        private void DispImgScale()
        {
            //图片的实际宽 与 实际高
            if ((_cameraSize.Width <= 0) || (_cameraSize.Height <= 0))
            {
                // Without a known frame size, the image simply takes the size of gridRes.
                cameraImage.RenderSize = new System.Windows.Size(gridRes.Width, gridRes.Height);
            }
            else
            {
                // Example: a 1280x720 frame in an 800x600 grid gives a ratio of 1.78 and a height
                // of 450, which fits, so the top margin is 75. In an 800x400 grid the height is
                // capped at 400, the width becomes 711 and the left margin is 44.
                double imgScale = ((double)_cameraSize.Width) / ((double)_cameraSize.Height);

                //按画面输出宽度，设定输出高度
                double new_w = gridRes.Width;
                double new_h = new_w / imgScale;
                Console.WriteLine("等比1：new_w={0} new_h={1} scale={2}", new_w, new_h, imgScale);

                if (new_h > gridRes.Height)
                {
                    //error 按画面输出高度，设定输出宽度
                    new_h = gridRes.Height;
                    new_w = new_h * imgScale;
                    Console.WriteLine("等比2：new_w={0} new_h={1} scale={2}", new_w, new_h, imgScale);
                }
                cameraArea.RenderSize = cameraImage.RenderSize = new System.Windows.Size(new_w, new_h);
                // The image and the overlay canvas get the same size and margin, so marker
                // coordinates line up with the picture.
                cameraImage.Margin = cameraArea.Margin = new Thickness { Top = (gridRes.Height - new_h) / 2, Left = (gridRes.Width - new_w) / 2 };
            }

            // Example: 1280 pixels shown 800 wide gives a horizontal scale of 1.6.
            _widthScale = _cameraSize.Width / cameraImage.RenderSize.Width;
            _heightScale = _cameraSize.Height / cameraImage.RenderSize.Height;
        }


        /// <summary>
        /// Divides each camera-pixel value by its scale and truncates the result. For example, x =
        /// 320 at a scale of 1.6 becomes 200.
        /// </summary>
        private AIPosition DispPositionScale(int x, int y, int width, int height)
        {
            return new AIPosition
            {
                x = ((int)(x / _widthScale)),
                y = ((int)(y / _heightScale)),
                w = ((int)(width / _widthScale)),
                h = ((int)(height / _heightScale))
            };
        }
        private delegate void ImageRefresh2Handler();

        #endregion

        #region 输入及搜索 处理

        /// <summary>
        /// 键盘输入完成时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // In study mode, Enter sends the trimmed, non-blank input to CalulateBarcode and
            // clears the box. In every mode the product list is refreshed afterwards.
            if (Key.Enter == e.Key)
            {
                if (_viewModel.AIOperType == AIOperType.STUDY)
                {
                    //刷新网格
                    var result = _viewModel.InputCode.Trim();
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        _viewModel.InputCode = "";
                        e.Handled = true;
                        _viewModel.CalulateBarcode(result);
                    }
                }
                _viewModel.RefreshProductList();
            }
        }

        //改变值时  商品中心过滤检索结果
        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // The up and down arrows skip the refresh; every other key re-filters the list.
            switch (e.Key)
            {
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    _viewModel.RefreshProductList();
                    break;
            }
        }

        //关闭参考键盘
        private void CloseKeyBoard()
        {

            // Closes all three keyboard popups, whichever keyboard raised the event.
            _viewModel.ShowKbPopup = false;
            _viewModel.ShowAIKbPopup = false;
            _viewModel.ShowAIStudyKbPopup = false;
            popKeyboard.IsOpen = false;
        }

        //键盘按键时 刷新商品列表
        public void KeyboardButtonClick()
        {
            _viewModel.RefreshProductList();
        }
        #endregion
    }
}
