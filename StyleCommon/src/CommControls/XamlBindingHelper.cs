/*
 * Holds display settings for the point-of-sale screens as static fields behind static properties,
 * so any view can bind to one shared value. Nearly every setter stores the value and then raises
 * StaticPropertyChanged with the property's name, which is how WPF learns that a static binding
 * source changed and refreshes bound elements. Init is the entry point. It copies table, ordering
 * and checkout options into the properties, then derives the quick-pay and quick-cook heights from
 * flags. Last, it reads the primary screen width and switches a group of widths and sizes to
 * smaller values on screens 1024 wide or narrower. Values that Init does not touch keep their
 * field defaults.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace StyleCommon.CommControls
{
    /// <summary>
    /// All state here is static, so every view in the process shares the same values, and a change
    /// made from one screen reaches every screen bound to that property.
    /// </summary>
    public class XamlBindingHelper
    {
        #region Static Variables
        //是否1024分辨率的电脑
        private static bool _is1024Screen = false;

        //当前分辨率的宽度
        private static double _screenWidth = 1366;

        //系统风格
        private static int _systemStyle = 1;

        //桌位卡片是否显示用餐人数和操作人员
        private static string _tableShowUser;

        //桌位卡片是否显示开台时间或账单时间
        private static string _tableShowTime;

        //桌位字体大小
        private static string _tableShowFontSize = nameof(Visibility.Visible);

        //桌位列表项的宽度
        private static double _tableListItemWidth = 145;

        //桌位列表项的高度
        private static double _tableListItemHeight = 117;

        //菜品卡片是否显示续打时间 (0,隐藏 1,显示)
        private static string _proCardShowTime = nameof(Visibility.Collapsed);

        //菜品列表项的宽度
        private static double _productListItemWidth = 145;

        //菜品列表项的高度
        private static double _productListItemHeight = 117;

        //菜品字体大小
        private static string _proTableShowFontSize = nameof(Visibility.Visible);

        //门店模式
        private static int _storeModel = 1;
        #endregion

        /// <summary>
        /// WPF binds to static properties by looking for a public static event with exactly this
        /// name and signature. The sender is null because there is no instance, and the event args
        /// carry the property name, so only bindings on that property refresh. Renaming the event
        /// or changing its type would stop updates without any error.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        #region 分辨率设置

        /// <summary>
        /// 是否1024分辨率的电脑
        /// </summary>
        public static bool Is1024Screen
        {
            // False until Init sees a width of 1024 or less; Init only ever sets it to true.
            get { return _is1024Screen; }
            // Unlike the other setters this one raises no StaticPropertyChanged, so a binding
            // picks up a new value only when it reads the property again.
            set { _is1024Screen = value; }
        }

        /// <summary>
        /// 当前分辨率的宽度
        /// </summary>
        public static double ScreenWidth
        {
            get { return _screenWidth; }
            set
            {
                _screenWidth = value;
                // nameof keeps the announced name in step with the property name; a hand-typed
                // string that did not match would leave bindings showing the old value.
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ScreenWidth)));
            }
        } 
        #endregion

        #region 风格设置

        /// <summary>
        /// 系统风格 (0:深蓝色风格 1:天蓝色风格)
        /// </summary>
        public static int SystemStyle
        {
            get { return _systemStyle; }
            set
            {
                _systemStyle = value;
                // Raised even when the new value equals the old one, since no setter here compares
                // before storing.
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SystemStyle)));
            }
        } 
        #endregion

        #region 桌位设置

        /// <summary>
        /// 桌位卡片是否显示用餐人数和操作人员 (0,隐藏 1,显示)
        /// </summary>
        public static string TableCardShowUser
        {
            // Starts null because its field has no initializer, so bound elements see null until
            // Init copies the table option in.
            get { return _tableShowUser; }
            set
            {
                _tableShowUser = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableCardShowUser)));
            }
        }

        /// <summary>
        /// 桌位卡片是否显示开台时间或账单时间 (0,隐藏 1,开台时间 2,账单时间)
        /// </summary>
        public static string TableCardShowTime
        {
            get { return _tableShowTime; }
            set
            {
                _tableShowTime = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableCardShowTime)));
            }
        }

        /// <summary>
        /// 桌位字体大小 (0,大 1,中 2,小)
        /// </summary>
        public static string TableShowFontSize
        {
            // Init replaces the field default, which is the name of a Visibility member produced
            // by nameof, with the table options' string, so bindings receive whatever text those
            // options hold.
            get { return _tableShowFontSize; }
            set
            {
                _tableShowFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableShowFontSize)));
            }
        }

        /// <summary>
        /// 桌位列表项的宽度
        /// </summary>
        public static double TableListItemWidth
        {
            get { return _tableListItemWidth; }
            set
            {
                // No range check: a zero or negative width is stored and announced as is.
                _tableListItemWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableListItemWidth)));
            }
        }

        /// <summary>
        /// 桌位列表项的高度
        /// </summary>
        public static double TableListItemHeight
        {
            get { return _tableListItemHeight; }
            set
            {
                _tableListItemHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableListItemHeight)));
            }
        } 
        #endregion

        #region 菜品设置

        /// <summary>
        /// 菜品卡片是否显示续打时间 (0,隐藏 1,显示)
        /// </summary>
        public static string ProCardShowTime
        {
            // The field default is the Collapsed member name; Init overwrites it from the ordering
            // options.
            get { return _proCardShowTime; }
            set
            {
                _proCardShowTime = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProCardShowTime)));
            }
        }

        /// <summary>
        /// 菜品列表项的宽度
        /// </summary>
        public static double ProductListItemWidth
        {
            get { return _productListItemWidth; }
            set
            {
                _productListItemWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProductListItemWidth)));
            }
        }

        /// <summary>
        /// 菜品列表项的高度
        /// </summary>
        public static double ProductListItemHeight
        {
            get { return _productListItemHeight; }
            set
            {
                _productListItemHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProductListItemHeight)));
            }
        }

        /// <summary>
        /// 菜品字体大小 (0,大 1,中 2,小)
        /// </summary>
        public static string ProTableShowFontSize
        {
            get { return _proTableShowFontSize; }
            set
            {
                _proTableShowFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProTableShowFontSize)));
            }
        } 
        #endregion

        #region 门店模式

        //门店模式
        public static int StoreModel
        {
            // Init does not set it, so it stays at 1 unless some caller assigns it.
            get { return _storeModel; }
            set
            {
                _storeModel = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(StoreModel)));
            }
        } 
        #endregion

        #region TableManageView界面

        //TableManageView左边的宽度
        private static double _tableManageViewLeftWidth = 426;

        //TableManageView文本框宽度
        private static double _tableManageViewInputTextBoxWidth = 300;

        //TableManageView台位区域的高度
        private static double _tableManageViewTableStatusHeight = 50;

        //TableManageView左边的宽度
        public static double TableManageViewLeftWidth
        {
            // Default 426; Init lowers it to 330 on screens 1024 wide or narrower and never raises
            // it back.
            get { return _tableManageViewLeftWidth; }
            set
            {
                _tableManageViewLeftWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableManageViewLeftWidth)));

            }
        }

        public static double TableManageViewInputTextBoxWidth
        {
            get { return _tableManageViewInputTextBoxWidth; }
            set
            {
                // Default 300, lowered to 200 on narrow screens.
                _tableManageViewInputTextBoxWidth = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(TableManageViewInputTextBoxWidth)));

            }
        }

        /// <summary>
        /// TableManageView台位区域的高度
        /// </summary>
        public static double TableManageViewTableStatusHeight
        {
            get { return _tableManageViewTableStatusHeight; }
            set
            {
                // Grows from 50 to 75 on narrow screens rather than shrinking like the widths.
                _tableManageViewTableStatusHeight = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(TableManageViewTableStatusHeight)));

            }
        }

        #endregion


        #region UC_SaleDetailListBox界面

        //SaleDetailListBox商品名称的字体大小
        private static string _saleDetailListBoxProductNameFontSize = nameof(Visibility.Visible);

        //SaleDetailListBox商品金额的字体大小
        private static string _saleDetailListBoxRRAmtFontSize = nameof(Visibility.Visible);

        //SaleDetailListBox商品名称的字体大小
        public static string SaleDetailListBoxProductNameFontSize
        {
            // Holds the name string of a Visibility member, not a number; narrow screens switch it
            // to the Hidden name.
            get { return _saleDetailListBoxProductNameFontSize; }
            set
            {
                _saleDetailListBoxProductNameFontSize = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(SaleDetailListBoxProductNameFontSize)));
            }
        }

        //SaleDetailListBox商品金额的字体大小
        public static string SaleDetailListBoxRRAmtFontSize
        {
            get { return _saleDetailListBoxRRAmtFontSize; }
            set
            {
                // Narrow screens switch it to the Collapsed member name.
                _saleDetailListBoxRRAmtFontSize = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(SaleDetailListBoxRRAmtFontSize)));
            }
        } 
        #endregion

        #region UC_MemberMgmtVipListBox界面

        //MemberMgmtVipListBoxItem的宽度
        private static double _memberMgmtVipListBoxItemWidth = 398;

        //MemberMgmtVipListBoxItem的宽度
        public static double MemberMgmtVipListBoxItemWidth
        {
            get { return _memberMgmtVipListBoxItemWidth; }
            set
            {
                // Default 398; Init lowers it to 304 on narrow screens.
                _memberMgmtVipListBoxItemWidth = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(MemberMgmtVipListBoxItemWidth)));
            }
        }

        #endregion


        #region POSManageView界面

        //VoiceCallManageViewRight的宽度
        private static double _voiceCallManageViewRightWidth = 320;

        //AIPosManageViewLeft的宽度
        private static double _aiPosManageViewLeftWidth = 534;

        //UCSellOutProductList的字体大小
        private static string _ucSellOutProductListFontSize = nameof(Visibility.Visible);

        //POSManageView界面PosManageViewFastPay的高度
        private static double _posManageViewFastPayHeight = 60;

        //POSManageView界面PosManageViewFastMenu类别的字体大小
        private static string _proTypeShowFontSize = nameof(Visibility.Visible);

        //POSManageView界面PosManageViewFastSelectCook的菜品高度
        private static double _posManageViewFastSelectCookHeight = 180;

        //POSManageView界面PosManageViewFastSelectCook的行数
        private static int _posManageViewFastSelectCookRow = 3;

        //POSManageView界面PosManageViewFastSelectCook的列数
        private static int _posManageViewFastSelectCookColumn = 5;

        //VoiceCallManageViewRight的宽度
        public static double VoiceCallManageViewRightWidth
        {
            get { return _voiceCallManageViewRightWidth; }
            set
            {
                // Default 320; Init drops it to 40 on narrow screens.
                _voiceCallManageViewRightWidth = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(VoiceCallManageViewRightWidth)));
            }
        }

        //AIPosManageViewLeft的宽度
        public static double AIPosManageViewLeftWidth
        {
            get { return _aiPosManageViewLeftWidth; }
            set
            {
                // 534 by default, 438 on narrow screens.
                _aiPosManageViewLeftWidth = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(AIPosManageViewLeftWidth)));
            }
        }

        //UCSellOutProductList的字体大小
        public static string UCSellOutProductListFontSize
        {
            get { return _ucSellOutProductListFontSize; }
            set
            {
                // Switched to the Hidden member name on narrow screens.
                _ucSellOutProductListFontSize = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(UCSellOutProductListFontSize)));
            }
        }

        //POSManageView界面PosManageViewFastPay的高度
        public static double PosManageViewFastPayHeight
        {
            get { return _posManageViewFastPayHeight; }
            set
            {
                // Default 60; Init sets 0 when the checkout quick-pay flag is off and otherwise
                // leaves the current value.
                _posManageViewFastPayHeight = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(PosManageViewFastPayHeight)));
            }
        }

        //POSManageView界面PosManageViewFastMenu类别的字体大小
        public static string ProTypeShowFontSize
        {
            get { return _proTypeShowFontSize; }
            set
            {
                _proTypeShowFontSize = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProTypeShowFontSize)));
            }
        }

        //POSManageView界面PosManageViewFastSelectCook的菜品高度
        public static double PosManageViewFastSelectCookHeight
        {
            get { return _posManageViewFastSelectCookHeight; }
            set
            {
                // Derived rather than read from options: Init sets it to rows times 60 when quick
                // cook is on, or 0 when it is off. For example, 3 rows gives 180, which matches
                // the default.
                _posManageViewFastSelectCookHeight = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(PosManageViewFastSelectCookHeight)));
            }
        }

        //POSManageView界面PosManageViewFastSelectCook的行数
        public static int PosManageViewFastSelectCookRow
        {
            get { return _posManageViewFastSelectCookRow; }
            set
            {
                // No check against zero or negative values; Init may store 0 when the row option
                // fails to parse.
                _posManageViewFastSelectCookRow = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(PosManageViewFastSelectCookRow))); ;
            }
        }
        //POSManageView界面PosManageViewFastSelectCook的列数
        public static int PosManageViewFastSelectCookColumn
        {
            get { return _posManageViewFastSelectCookColumn; }
            set
            {
                _posManageViewFastSelectCookColumn = value;
                StaticPropertyChanged?.Invoke(null,
                    new PropertyChangedEventArgs(nameof(PosManageViewFastSelectCookColumn)));
            }
        } 
        #endregion

        #region POSManageView界面数据

        //菜品卡片是否显示操作人员
        private static string _proCardShowOperName;

        //菜品卡片是否显示操作人员
        public static string ProCardShowOperName
        {
            // Null until Init copies the ordering option in, because the field has no initializer.
            get { return _proCardShowOperName; }
            set
            {
                _proCardShowOperName = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProCardShowOperName)));
            }
        }

        #endregion

        /// <summary>
        /// Init does not touch the warn list sizes, so they stay at 145 by 117 unless assigned
        /// elsewhere.
        /// </summary>
        private static double _warnProductListItemWidth = 145;

        //菜品列表项的宽度
        public static double WarnProductListItemWidth
        {
            get { return _warnProductListItemWidth; }
            set
            {
                _warnProductListItemWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(WarnProductListItemWidth)));
            }
        }

        private static double _warnProductListItemHeight = 117;

        //菜品列表项的高度
        public static double WarnProductListItemHeight
        {
            get { return _warnProductListItemHeight; }
            set
            {
                _warnProductListItemHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(WarnProductListItemHeight)));
            }
        }

        #region 初始配置更改数据共享类
        /// <summary>
        /// All three arguments must be non-null, or the first member access on each throws
        /// NullReferenceException. Each assignment goes through the public setter, so every bound
        /// view is notified once per property it binds.
        /// </summary>
        public static void Init(Models.SetModels.TableParamDto tableParamDto, Models.SetModels.OrderDishesParamDto orderDishesParamDto, Models.SetModels.CashRegisterParamDto cashRegisterParamDto)
        {
            TableCardShowUser = tableParamDto.TableCardShowUser;
            TableCardShowTime = tableParamDto.TableCardShowTime;
            TableShowFontSize = tableParamDto.TableShowFontSize;

            //点菜页面的菜显示相关设置
            ProCardShowTime = orderDishesParamDto.ProCardShowTime;
            ProTableShowFontSize = orderDishesParamDto.ProTableShowFontSize;
            ProTypeShowFontSize = orderDishesParamDto.ProTypeShowFontSize;
            ProCardShowOperName = orderDishesParamDto.ProCardShowOperName;

            // The flag is compared as text: the Yes member of YesOrNo is cast to int and
            // formatted, so the option must hold exactly that digit string. Any other text,
            // including null, counts as no.
            if (cashRegisterParamDto.PayAmtShortcutFlag == ((int)Models.EnumHelper.YesOrNo.Yes).ToString())
            {
            }
            else
            {
                // Zero height collapses the quick-pay row; with the flag on, the height keeps
                // whatever it already holds, 60 by default.
                XamlBindingHelper.PosManageViewFastPayHeight = 0;
            }

            // Uses the same text comparison as the quick-pay flag.
            if (orderDishesParamDto.FastSelectCook == ((int)Models.EnumHelper.YesOrNo.Yes).ToString())
            {
                int temp1PosManageViewFastSelectCookRow = 0;
                // TryParse leaves the out value at 0 when the text does not parse, so bad row or
                // column options give 0 rather than an exception.
                int.TryParse(orderDishesParamDto.FastSelectCookRow.ToString(), out temp1PosManageViewFastSelectCookRow);
                int temp2PosManageViewFastSelectCookColumn = 0;
                int.TryParse(orderDishesParamDto.FastSelectCookColumn.ToString(),
                    out temp2PosManageViewFastSelectCookColumn);
                XamlBindingHelper.PosManageViewFastSelectCookRow = temp1PosManageViewFastSelectCookRow;
                XamlBindingHelper.PosManageViewFastSelectCookColumn = temp2PosManageViewFastSelectCookColumn;
                // Each row counts as 60, so 4 rows gives 240; the column count plays no part in
                // the height.
                XamlBindingHelper.PosManageViewFastSelectCookHeight = (temp1PosManageViewFastSelectCookRow * 60);
            }
            else
            {
                // Row and column keep their earlier values here; only the zero height shows that
                // the feature is off.
                XamlBindingHelper.PosManageViewFastSelectCookHeight = 0;
            }

            //如果是一些分辨率为1024*768的笔记本则需要进行调整
            XamlBindingHelper.ScreenWidth = SystemParameters.PrimaryScreenWidth;
            // SystemParameters.PrimaryScreenWidth reports the primary screen only, in
            // device-independent units, so 1024 or less triggers the compact values, while 1366,
            // the default, leaves every field below unchanged. Widths above 1024 restore nothing,
            // so a second Init after a narrow run keeps the smaller sizes.
            if (XamlBindingHelper.ScreenWidth <= 1024)
            {
                XamlBindingHelper.Is1024Screen = true;
                XamlBindingHelper.TableManageViewLeftWidth = 330;
                XamlBindingHelper.TableManageViewInputTextBoxWidth = 200;
                XamlBindingHelper.TableManageViewTableStatusHeight = 75;

                XamlBindingHelper.SaleDetailListBoxProductNameFontSize = nameof(Visibility.Hidden);
                XamlBindingHelper.SaleDetailListBoxRRAmtFontSize = nameof(Visibility.Collapsed);

                XamlBindingHelper.MemberMgmtVipListBoxItemWidth = 304; //305*3=915  平板 尺寸1024*768会有点兼容问题

                XamlBindingHelper.VoiceCallManageViewRightWidth = 40;
                XamlBindingHelper.AIPosManageViewLeftWidth = 438;
                XamlBindingHelper.UCSellOutProductListFontSize = nameof(Visibility.Hidden);
            }
        }
        #endregion
    }
}
