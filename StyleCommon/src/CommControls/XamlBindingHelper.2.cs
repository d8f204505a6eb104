/*
 * Holds display values as static properties that XAML binds to, and fills them from store settings
 * at startup. Every setter except Is1024Screen stores the value and raises StaticPropertyChanged
 * with the property name, which is the static-event pattern WPF 4.5 bindings listen to, so bound
 * views refresh when a value changes. Init copies card and font-size settings from the table and
 * ordering DTOs. It collapses the fast-pay row unless the cash-register flag says to show it. On a
 * primary screen no wider than 1024 it swaps in smaller widths, heights and font sizes.
 */
using System;
using System.ComponentModel;

namespace StyleCommon.CommControls
{
    public class XamlBindingHelper
    {
        /// <summary>
        /// Each DTO is dereferenced without a check, so a null argument throws
        /// NullReferenceException, and any value after that point is not applied. Values here only
        /// move toward the compact or hidden state and are never reset to their defaults. A second
        /// call on a wider screen, or with the shortcut flag turned on, leaves earlier reductions
        /// in place.
        /// </summary>
        public static void Init(Models.SetModels.TableParamDto tableParamDto, 
            Models.SetModels.OrderDishesParamDto orderDishesParamDto,
            Models.SetModels.CashRegisterParamDto cashRegisterParamDto)
        {
            // DTO values replace the field defaults as they are, so a null TableShowFontSize in
            // the settings replaces the default "2" with null.
            TableCardShowUser = tableParamDto.TableCardShowUser;
            TableCardShowTime = tableParamDto.TableCardShowTime;
            TableShowFontSize = tableParamDto.TableShowFontSize;

            ProCardShowTime = orderDishesParamDto.ProCardShowTime;
            ProTableShowFontSize = orderDishesParamDto.ProTableShowFontSize;
            ProTypeShowFontSize = orderDishesParamDto.ProTypeShowFontSize;
            //快捷付款
            if (cashRegisterParamDto.PayAmtShortcutFlag != (int)ModelEnum.Enum_PayAmtShortcutFlag.显示)
            { PosManageViewFastPayHeight = 0; }

            // PrimaryScreenWidth is in device-independent units, so on a scaled display this is
            // the logical width, not the pixel count; only the primary monitor is considered.
            // Assigning through the property also notifies bindings of the new width.
            ScreenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            // Example: a 1366-wide screen keeps the defaults (left panel 426, input box 300), and
            // 1280 also keeps them because there is no intermediate step. A 1024-wide screen takes
            // the values below, so the left panel becomes 330.
            if (ScreenWidth <= 1024)
            {
                // Its setter raises no notification, so a binding that read this flag before Init
                // does not see it change to true.
                Is1024Screen = true;
                TableManageViewLeftWidth = 330;
                TableManageViewInputTextBoxWidth = 200;
                TableManageViewTableStatusHeight = 75;
                // These font sizes are strings, matching the string-typed properties they replace.
                SaleDetailListBoxProductNameFontSize = "15";
                SaleDetailListBoxRRAmtFontSize = "16";
                MemberMgmtVipListBoxItemWidth = 304;
                VoiceCallManageViewRightWidth = 40;
                AIPosManageViewLeftWidth = 438;
                UCSellOutProductListFontSize = "13";
            }
        }

        static bool _Is1024Screen = false;
        public static bool Is1024Screen
        {
            get
            {
                return _Is1024Screen;
            }

            set
            {
                _Is1024Screen = value;
            }
        }

        /// <summary>
        /// 1366 is only what is seen before Init reads the real screen width.
        /// </summary>
        static double _ScreenWidth = 1366;
        public static double ScreenWidth
        {
            get
            {
                return _ScreenWidth;
            }

            set
            {
                _ScreenWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ScreenWidth)));
            }
        }

        /// <summary>
        /// Static bindings subscribe to this event, and WPF finds it by this exact name and
        /// EventHandler&lt;PropertyChangedEventArgs&gt; signature. Renaming it or changing its type
        /// stops every static binding here from refreshing. The sender passed is always null.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;


        /// <summary>
        /// 系统皮肤
        /// </summary>
        static int _SystemStyle = 1;
        /// <summary>
        /// Not set by Init; it stays 1 unless other code assigns it.
        /// </summary>
        public static int SystemStyle
        {
            get
            {
                return _SystemStyle;
            }

            set
            {
                _SystemStyle = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SystemStyle)));
            }
        }

        /// <summary>
        /// 显示餐位上的用户名
        /// </summary>
        static string _TableCardShowUser;
        public static string TableCardShowUser
        {
            get
            {
                return _TableCardShowUser;
            }

            set
            {
                _TableCardShowUser = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableCardShowUser)));
            }
        }

        /// <summary>
        /// 餐位信息卡中是否显示时间
        /// </summary>
        static string _TableCardShowTime;
        public static string TableCardShowTime
        {
            get
            {
                return _TableCardShowTime;
            }

            set
            {
                _TableCardShowTime = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableCardShowTime)));
            }
        }

        /// <summary>
        /// "0：特小；1：小；2：中（默认）；3：大；4：特大"
        /// </summary>
        static string _TableShowFontSize = "2";
        /// <summary>
        /// Holds the text of a size code rather than a point size, and Init replaces it with the
        /// table settings value.
        /// </summary>
        public static string TableShowFontSize
        {
            get
            {
                return _TableShowFontSize;
            }

            set
            {
                _TableShowFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableShowFontSize)));
            }
        }

        /// <summary>
        /// Table card size. Init touches neither this nor the height, so they stay 145 by 117
        /// unless set elsewhere.
        /// </summary>
        static double _TableListItemWidth = 145;
        public static double TableListItemWidth
        {
            get
            {
                return _TableListItemWidth;
            }
            set
            {
                _TableListItemWidth = value;
                // This setter names the property with a string literal, which must match the
                // property name exactly or bound views never refresh; the same holds for every
                // setter below that uses a literal.
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("TableListItemWidth"));
            }
        }

        static double _TableListItemHeight = 117;
        public static double TableListItemHeight
        {
            get
            {
                return _TableListItemHeight;
            }

            set
            {
                _TableListItemHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("TableListItemHeight"));
            }
        }

        /// <summary>
        /// 产品信息卡中是否显示时间
        /// </summary>
        static string _ProCardShowTime = Models.CommonModels.hideFlag;
        /// <summary>
        /// Starts as CommonModels.hideFlag and is replaced by the ordering settings in Init.
        /// </summary>
        public static string ProCardShowTime
        {
            get
            {
                return _ProCardShowTime;
            }

            set
            {
                _ProCardShowTime = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProCardShowTime)));
            }
        }

        /// <summary>
        /// Product cards share the table card defaults of 145 by 117, and Init does not set them.
        /// </summary>
        static double _ProductListItemWidth = 145;
        public static double ProductListItemWidth
        {
            get
            {
                return _ProductListItemWidth;
            }
            set
            {
                _ProductListItemWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("ProductListItemWidth"));
            }
        }

        static double _ProductListItemHeight = 117;
        public static double ProductListItemHeight
        {
            get
            {
                return _ProductListItemHeight;
            }

            set
            {
                _ProductListItemHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("ProductListItemHeight"));
            }
        }

        //“0：特小；1：小；2：中（默认）；3：大；4：特大
        static string _ProTableShowFontSize = "2";
        public static string ProTableShowFontSize
        {
            get
            {
                return _ProTableShowFontSize;
            }
            set
            {
                _ProTableShowFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProTableShowFontSize)));
            }
        }

        /// <summary>
        /// 门店类型 1:餐饮 2：零售
        /// </summary>
        static int _StoreModel = 1;
        /// <summary>
        /// Not set by Init; it stays 1 unless other code assigns it.
        /// </summary>
        public static int StoreModel
        {
            get
            {
                return _StoreModel;
            }

            set
            {
                _StoreModel = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(StoreModel)));
            }
        }

        /// <summary>
        /// The defaults from here down to UCSellOutProductListFontSize describe the wide-screen
        /// layout. Init overwrites each one when the screen is 1024 wide or less; for example, 426
        /// becomes 330.
        /// </summary>
        static double _TableManageViewLeftWidth = 426;
        public static double TableManageViewLeftWidth
        {
            get
            {
                return _TableManageViewLeftWidth;
            }
            set
            {
                _TableManageViewLeftWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("TableManageViewLeftWidth"));
            }
        }
        static double _TableManageViewInputTextBoxWidth = 300;
        public static double TableManageViewInputTextBoxWidth
        {
            get
            {
                return _TableManageViewInputTextBoxWidth;
            }
            set
            {
                _TableManageViewInputTextBoxWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("TableManageViewInputTextBoxWidth"));
            }
        }
        /// <summary>
        /// This is the one value that grows on small screens: Init raises it from 50 to 75.
        /// </summary>
        static double _TableManageViewTableStatusHeight = 50;
        public static double TableManageViewTableStatusHeight
        {
            get
            {
                return _TableManageViewTableStatusHeight;
            }
            set
            {
                _TableManageViewTableStatusHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("TableManageViewTableStatusHeight"));
            }
        }

        /// <summary>
        /// Init drops this to "15" and the amount font to "16" on small screens.
        /// </summary>
        static string _SaleDetailListBoxProductNameFontSize = "17";
        public static string SaleDetailListBoxProductNameFontSize
        {
            get
            {
                return _SaleDetailListBoxProductNameFontSize;
            }
            set
            {
                _SaleDetailListBoxProductNameFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SaleDetailListBoxProductNameFontSize)));
            }
        }

        static string _SaleDetailListBoxRRAmtFontSize = "17";
        public static string SaleDetailListBoxRRAmtFontSize
        {
            get
            {
                return _SaleDetailListBoxRRAmtFontSize;
            }
            set
            {
                _SaleDetailListBoxRRAmtFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SaleDetailListBoxRRAmtFontSize)));
            }
        }

        /// <summary>
        /// Init narrows this from 398 to 304 on small screens.
        /// </summary>
        static double _MemberMgmtVipListBoxItemWidth = 398;
        public static double MemberMgmtVipListBoxItemWidth
        {
            get
            {
                return _MemberMgmtVipListBoxItemWidth;
            }
            set
            {
                _MemberMgmtVipListBoxItemWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("MemberMgmtVipListBoxItemWidth"));
            }
        }
        /// <summary>
        /// Init shrinks this from 320 to 40 on small screens, the largest cut it makes.
        /// </summary>
        static double _VoiceCallManageViewRightWidth = 320;
        public static double VoiceCallManageViewRightWidth
        {
            get
            {
                return _VoiceCallManageViewRightWidth;
            }
            set
            {
                _VoiceCallManageViewRightWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("VoiceCallManageViewRightWidth"));
            }
        }
        /// <summary>
        /// Init narrows this from 534 to 438 on small screens.
        /// </summary>
        static double _AIPosManageViewLeftWidth = 534;
        public static double AIPosManageViewLeftWidth
        {
            get
            {
                return _AIPosManageViewLeftWidth;
            }
            set
            {
                _AIPosManageViewLeftWidth = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("AIPosManageViewLeftWidth"));
            }
        }
        static string _UCSellOutProductListFontSize = "15";
        public static string UCSellOutProductListFontSize
        {
            get
            {
                return _UCSellOutProductListFontSize;
            }
            set
            {
                _UCSellOutProductListFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(UCSellOutProductListFontSize)));
            }
        }

        /// <summary>
        /// Stays 60 unless Init sees a PayAmtShortcutFlag other than the 显示 value; it then becomes
        /// 0, which gives the fast-pay row no height. Init never sets it back to 60.
        /// </summary>
        static double _PosManageViewFastPayHeight = 60;
        public static double PosManageViewFastPayHeight
        {
            get
            {
                return _PosManageViewFastPayHeight;
            }
            set
            {
                _PosManageViewFastPayHeight = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("PosManageViewFastPayHeight"));
            }
        }

        //"0：特小；1：小；2：中（默认）；3：大；4：特大"
        static string _ProTypeShowFontSize = "2";
        /// <summary>
        /// Replaced by the ordering settings in Init along with ProTableShowFontSize.
        /// </summary>
        public static string ProTypeShowFontSize
        {
            get
            {
                return _ProTypeShowFontSize;
            }
            set
            {
                _ProTypeShowFontSize = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProTypeShowFontSize)));
            }
        }
    }
}
