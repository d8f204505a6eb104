/*
 * Holds terminal settings in two bindable classes: CashBoxParam covers the drawer, customer and
 * secondary displays, card readers, member screen, dish board, bank card terminal, pager and
 * receipt fonts, and ElecPrnParam covers the label scale printer. Each property pairs a private
 * field with a setter that stores the value and then calls RaisePropertyChanged with the
 * property's own name, so bound views re-read it. No setter validates the value or compares it
 * with the old one. Ports, baud rates, codes and on/off flags are all kept as strings, so code
 * that reads them must parse them. DeputyScreenDPI is the only setter with a side effect, because
 * it also writes the secondary screen width and height.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    ///     钱箱参数类
    /// </summary>
    [Serializable]
    public class CashBoxParam : NotificationObject
    {
        /// <summary>
        ///     钱箱使用的端口
        /// </summary>
        public string OpenCashierBoxPort
        {
            // Starts as "COM1" from the field initializer. The setter accepts any string,
            // including null or empty, and stores it unchecked.
            get => _openCashierBoxPort;
            set
            {
                // The field is stored before the notification, so a bound view that reads the
                // property inside its change handler gets the new value; every setter in this file
                // keeps this order.
                _openCashierBoxPort = value;
                RaisePropertyChanged(nameof(OpenCashierBoxPort));
            }
        }

        /// <summary>
        ///     钱箱控制指令
        /// </summary>
        public string OpenCashierBoxCmd
        {
            // Starts with a fixed command string from the field initializer. It is kept as text,
            // and nothing in this class parses, validates or sends it.
            get => _openCashierBoxCmd;
            set
            {
                _openCashierBoxCmd = value;
                RaisePropertyChanged(nameof(OpenCashierBoxCmd));
            }
        }

        /// <summary>
        ///     显示器型号(config.ini文件中的“ScrollDisPlayModel”)
        ///     1：通用
        ///     2：USB
        /// </summary>
        public string DisplayModel
        {
            // Defaults to "2". Any string is accepted, and a code outside the documented ones is
            // stored as it is.
            get => _displayModel;
            set
            {
                _displayModel = value;
                RaisePropertyChanged(nameof(DisplayModel));
            }
        }

        /// <summary>
        ///     显示器端口(config.ini文件中的“ScrollDisPlayPort”)
        /// </summary>
        public string DisplayPort
        {
            // Defaults to "COM2", so by default the customer display and the cash drawer port
            // ("COM1") differ.
            get => _displayPort;
            set
            {
                _displayPort = value;
                RaisePropertyChanged(nameof(DisplayPort));
            }
        }

        /// <summary>
        ///     显示器波特率(config.ini文件中的“ScrollDisPlaybaud”)
        /// </summary>
        public string DisplayBaud
        {
            // Baud rate kept as text, defaulting to "19200". A consumer must convert it to a
            // number and handle text that is not numeric.
            get => _displayBaud;
            set
            {
                _displayBaud = value;
                RaisePropertyChanged(nameof(DisplayBaud));
            }
        }

        /// <summary>
        ///     IC读卡器类型(config.ini文件中的“ICReaderPort”)
        /// </summary>
        public string ICReaderPort
        {
            // Defaults to "2". The code treats it only as an opaque string.
            get => _icReaderPort;
            set
            {
                _icReaderPort = value;
                RaisePropertyChanged(nameof(ICReaderPort));
            }
        }

        /// <summary>
        ///     显示间隔
        /// </summary>
        public virtual string SendIntevel
        {
            // Virtual, so a derived class can replace the accessors. An override that skips
            // RaisePropertyChanged leaves bound views showing a stale value. Defaults to "5".
            get => _sendIntevel;
            set
            {
                _sendIntevel = value;
                RaisePropertyChanged(nameof(SendIntevel));
            }
        }

        /// <summary>
        ///     IC读卡器波特率(config.ini文件中的“ICReaderBaud”)
        /// </summary>
        public string ICReaderBaud
        {
            // Defaults to "2" and is kept as text like the other baud settings.
            get => _icReaderBaud;
            set
            {
                _icReaderBaud = value;
                RaisePropertyChanged(nameof(ICReaderBaud));
            }
        }

        /// <summary>
        ///     是否显示商品信息(config.ini文件中的“ScrollDisPlayProdShow”)
        /// </summary>
        public string DisplayProdShow
        {
            // On/off flag kept as text, defaulting to "1".
            get => _displayProdShow;
            set
            {
                _displayProdShow = value;
                RaisePropertyChanged(nameof(DisplayProdShow));
            }
        }

        /// <summary>
        ///     客户屏语音开关(config.ini文件中的“ScrollDisPlayVoice”)
        /// </summary>
        public string DisplayVoice
        {
            // Defaults to "1".
            get => _displayVoice;
            set
            {
                _displayVoice = value;
                RaisePropertyChanged(nameof(DisplayVoice));
            }
        }

        /// <summary>
        ///     副屏幕分辨率
        ///     1：不显示
        ///     2：显示800*600分辨率
        ///     3：显示1024*800分辨率
        ///     4：显示1280*1024分辨率
        /// </summary>
        public string DeputyScreenDPI
        {
            // Defaults to "2" through the field initializer, which does not run this setter. A new
            // object therefore reports DPI "2" while DeputyScreenWidth and DeputyScreenHeight are
            // still empty, until DeputyScreenDPI is assigned.
            get => _deputyScreenDpi;
            set
            {
                _deputyScreenDpi = value;

                // This notification goes out before the width and height change, so a handler
                // listening for DeputyScreenDPI alone still reads the previous size. The two size
                // setters then raise their own notifications.
                RaisePropertyChanged(nameof(DeputyScreenDPI));

                // Maps the code to a size. For example, setting "4" writes "1280" and "1024" and
                // raises three notifications in total. Any other value, such as "1", null or an
                // unknown code, matches no case and leaves the last width and height unchanged.
                switch (_deputyScreenDpi)
                {
                    case "2":
                        // Assigning through the public setters instead of the fields is what makes
                        // each dimension notify its own bindings.
                        DeputyScreenWidth = "800";
                        DeputyScreenHeight = "600";
                        break;
                    // Code "3" writes width "1024" and height "800".
                    case "3":
                        DeputyScreenWidth = "1024";
                        DeputyScreenHeight = "800";
                        break;
                    case "4":
                        DeputyScreenWidth = "1280";
                        DeputyScreenHeight = "1024";
                        break;
                }
            }
        }

        /// <summary>
        ///     副屏幕宽度
        /// </summary>
        public string DeputyScreenWidth
        {
            // Can also be set directly. A later assignment of "2", "3" or "4" to DeputyScreenDPI
            // overwrites whatever was set here.
            get => _deputyScreenWidth;
            set
            {
                _deputyScreenWidth = value;
                RaisePropertyChanged(nameof(DeputyScreenWidth));
            }
        }

        /// <summary>
        ///     副屏幕高度
        /// </summary>
        public string DeputyScreenHeight
        {
            // Starts as an empty string, and the DPI setter overwrites it in the same way as the
            // width.
            get => _deputyScreenHeight;
            set
            {
                _deputyScreenHeight = value;
                RaisePropertyChanged(nameof(DeputyScreenHeight));
            }
        }

        /// <summary>
        ///     滚屏信息
        /// </summary>
        public string ScrollShowInfo
        {
            // Starts with a fixed welcome text from the field initializer and accepts any text,
            // with no length limit here.
            get => _scrollShowInfo;
            set
            {
                _scrollShowInfo = value;
                RaisePropertyChanged(nameof(ScrollShowInfo));
            }
        }

        /// <summary>
        ///     技术服务电话
        /// </summary>
        public string ServicePhone
        {
            // Starts with placeholder text rather than a number, and no phone format is enforced.
            get => _servicePhone;
            set
            {
                _servicePhone = value;
                RaisePropertyChanged(nameof(ServicePhone));
            }
        }

        /// <summary>
        ///     是否用副屏显示结账商品清单
        /// </summary>
        public string ShowGoodsListFlag
        {
            // Flag kept as text, defaulting to "0".
            get => _showGoodsListFlag;
            set
            {
                _showGoodsListFlag = value;
                RaisePropertyChanged(nameof(ShowGoodsListFlag));
            }
        }

        /// <summary>
        ///     显示商品图片
        /// </summary>
        public string ShowGoodsImg
        {
            // Defaults to "0".
            get => _showGoodsImg;
            set
            {
                _showGoodsImg = value;
                RaisePropertyChanged(nameof(ShowGoodsImg));
            }
        }

        /// <summary>
        ///     是否显示人脸 1：显示 0：不显示
        /// </summary>
        public string ShowFaceFlag
        {
            // Only "1" and "0" are described, but the setter stores any string. Defaults to "0".
            get => _showFaceFlag;
            set
            {
                _showFaceFlag = value;
                RaisePropertyChanged(nameof(ShowFaceFlag));
            }
        }

        /// <summary>
        ///     是否显示店laogo和二维码
        /// </summary>
        public string ShowEWLogoCode
        {
            // Defaults to "0".
            get => _showEWLogoCode;
            set
            {
                _showEWLogoCode = value;
                RaisePropertyChanged(nameof(ShowEWLogoCode));
            }
        }

        /// <summary>
        ///     副屏商品图片宽度
        /// </summary>
        public string DeputyProductWidth
        {
            // Image width kept as text, defaulting to "90". A consumer must convert it before
            // using it as a size.
            get => _deputyProductWidth;
            set
            {
                _deputyProductWidth = value;
                RaisePropertyChanged(nameof(DeputyProductWidth));
            }
        }

        /// <summary>
        ///     会员屏设备型号
        /// </summary>
        public virtual string VDMDevType
        {
            // The member screen settings from here through VDMDevYPos are all virtual. All default
            // to "0" except VDMSerialsNo, which starts empty.
            get => _vdmDevType;
            set
            {
                _vdmDevType = value;
                RaisePropertyChanged(nameof(VDMDevType));
            }
        }

        /// <summary>
        ///     会员屏设备IP
        /// </summary>
        public virtual string VDMDevIP
        {
            // The address is kept as a string with no format check, and defaults to "0".
            get => _vdmDevIp;
            set
            {
                _vdmDevIp = value;
                RaisePropertyChanged(nameof(VDMDevIP));
            }
        }

        /// <summary>
        ///     会员屏设备串口
        /// </summary>
        public virtual string VDMDevPort
        {
            // Defaults to "0".
            get => _vdmDevPort;
            set
            {
                _vdmDevPort = value;
                RaisePropertyChanged(nameof(VDMDevPort));
            }
        }

        /// <summary>
        ///     会员屏设备序列号
        /// </summary>
        public virtual string VDMSerialsNo
        {
            // Starts as an empty string.
            get => _vdmSerialsNo;
            set
            {
                _vdmSerialsNo = value;
                RaisePropertyChanged(nameof(VDMSerialsNo));
            }
        }

        /// <summary>
        ///     会员屏指示灯x坐标
        /// </summary>
        public virtual string VDMDevXPos
        {
            // Coordinates are stored as strings, defaulting to "0", and are not converted to
            // numbers here.
            get => _vdmDevXPos;
            set
            {
                _vdmDevXPos = value;
                RaisePropertyChanged(nameof(VDMDevXPos));
            }
        }

        /// <summary>
        ///     会员屏指示灯Y坐标
        /// </summary>
        public virtual string VDMDevYPos
        {
            // Defaults to "0", like the X coordinate.
            get => _vdmDevYPos;
            set
            {
                _vdmDevYPos = value;
                RaisePropertyChanged(nameof(VDMDevYPos));
            }
        }

        /// <summary>
        ///     智能菜板端口
        /// </summary>
        public string ICDishPort
        {
            // Dish board port, type and baud rate all default to "0".
            get => _icDishPort;
            set
            {
                _icDishPort = value;
                RaisePropertyChanged(nameof(ICDishPort));
            }
        }

        /// <summary>
        ///     智能菜板类型
        /// </summary>
        public string ICDishType
        {
            get => _icDishType;
            set
            {
                _icDishType = value;
                RaisePropertyChanged(nameof(ICDishType));
            }
        }

        /// <summary>
        ///     智能菜板波特率
        /// </summary>
        public string ICDishBaud
        {
            get => _icDishBaud;
            set
            {
                _icDishBaud = value;
                RaisePropertyChanged(nameof(ICDishBaud));
            }
        }

        /// <summary>
        ///     收款员屏读卡按钮 0:不自动启动 1:自动启动
        /// </summary>
        public virtual string ZhiPanAutoReadCard
        {
            // Virtual. The described values are "0" and "1", but any string is stored. Defaults to
            // "0".
            get => _zhiPanAutoReadCard;
            set
            {
                _zhiPanAutoReadCard = value;
                RaisePropertyChanged(nameof(ZhiPanAutoReadCard));
            }
        }

        /// <summary>
        ///     二维码路径
        /// </summary>
        public string EWCodePath
        {
            // The path is stored as given and defaults to empty. Nothing here checks that a file
            // exists at it.
            get => _ewCodePath;
            set
            {
                _ewCodePath = value;
                RaisePropertyChanged(nameof(EWCodePath));
            }
        }

        /// <summary>
        ///     银商联POS机类型
        /// </summary>
        public string YSLPosType
        {
            // Bank card terminal type, port and baud rate all default to "0" and are stored
            // unchecked.
            get => _ysLPosType;
            set
            {
                _ysLPosType = value;
                RaisePropertyChanged(nameof(YSLPosType));
            }
        }

        /// <summary>
        ///     银商联POS机端口
        /// </summary>
        public string YSLPosPort
        {
            get => _ysLPosPort;
            set
            {
                _ysLPosPort = value;
                RaisePropertyChanged(nameof(YSLPosPort));
            }
        }

        /// <summary>
        ///     银商联POS机波特率
        /// </summary>
        public string YSLPosBaud
        {
            get => _ysLPosBaud;
            set
            {
                _ysLPosBaud = value;
                RaisePropertyChanged(nameof(YSLPosBaud));
            }
        }

        /// <summary>
        ///     屏幕刷新提醒 1：有刷新提醒 空：无
        /// </summary>
        public string RefreshScreenPositionFlag
        {
            // Defaults to "0". The setter stores any string, including empty.
            get => _refreshScreenPositionFlag;
            set
            {
                _refreshScreenPositionFlag = value;
                RaisePropertyChanged(nameof(RefreshScreenPositionFlag));
            }
        }

        /// <summary>
        ///     呼叫器类型
        /// </summary>
        public string CallShowType
        {
            // Pager type defaults to "0".
            get => _callShowType;
            set
            {
                _callShowType = value;
                RaisePropertyChanged(nameof(CallShowType));
            }
        }

        /// <summary>
        ///     呼叫器端口
        /// </summary>
        public string CallShowPort
        {
            // Pager port defaults to "COM1".
            get => _callShowPort;
            set
            {
                _callShowPort = value;
                RaisePropertyChanged(nameof(CallShowPort));
            }
        }

        /// <summary>
        ///     小票头部字体型号
        /// </summary>
        public virtual string FPStoreNameNo
        {
            // The receipt font settings pair a font number kept as text with a bool bold flag, and
            // all of them are virtual. The header font defaults to "3" and is not bold.
            get => _fpStoreNameNo;
            set
            {
                _fpStoreNameNo = value;
                RaisePropertyChanged(nameof(FPStoreNameNo));
            }
        }

        /// <summary>
        ///     小票头部字体加粗
        /// </summary>
        public virtual bool FPStoreNameNoBold
        {
            // The bool properties use the same store-then-notify pattern as the string ones.
            get => _fpStoreNameNoBold;
            set
            {
                _fpStoreNameNoBold = value;
                RaisePropertyChanged(nameof(FPStoreNameNoBold));
            }
        }

        /// <summary>
        ///     小票店名字体型号
        /// </summary>
        public virtual string FPStoreRollingFontNO
        {
            // Defaults to "1", not bold.
            get => _fpStoreRollingFontNo;
            set
            {
                _fpStoreRollingFontNo = value;
                RaisePropertyChanged(nameof(FPStoreRollingFontNO));
            }
        }

        /// <summary>
        ///     小票店名字体加粗
        /// </summary>
        public virtual bool FPStoreRollingFontBold
        {
            get => _fpStoreRollingFontBold;
            set
            {
                _fpStoreRollingFontBold = value;
                RaisePropertyChanged(nameof(FPStoreRollingFontBold));
            }
        }

        /// <summary>
        ///     栏目字体型号
        /// </summary>
        public virtual string FPColumnNameNO
        {
            // Defaults to "2", not bold.
            get => _fpColumnNameNo;
            set
            {
                _fpColumnNameNo = value;
                RaisePropertyChanged(nameof(FPColumnNameNO));
            }
        }

        /// <summary>
        ///     栏目字体加粗
        /// </summary>
        public virtual bool FPColumnNameBold
        {
            get => _fpColumnNameBold;
            set
            {
                _fpColumnNameBold = value;
                RaisePropertyChanged(nameof(FPColumnNameBold));
            }
        }

        /// <summary>
        ///     表格内容字体型号
        /// </summary>
        public virtual string FPTableContentNO
        {
            // Defaults to "2", not bold.
            get => _fpTableContentNo;
            set
            {
                _fpTableContentNo = value;
                RaisePropertyChanged(nameof(FPTableContentNO));
            }
        }

        /// <summary>
        ///     表格内容字体加粗
        /// </summary>
        public virtual bool FPTableContentBold
        {
            get => _fpTableContentBold;
            set
            {
                _fpTableContentBold = value;
                RaisePropertyChanged(nameof(FPTableContentBold));
            }
        }

        /// <summary>
        ///     显示广告
        /// </summary>
        public virtual bool ShowAdvertising
        {
            // Bool flag, defaulting to false. It is virtual like the receipt font members.
            get => _showAdvertising;
            set
            {
                _showAdvertising = value;
                RaisePropertyChanged(nameof(ShowAdvertising));
            }
        }

        /// <summary>
        ///     钱箱使用的端口
        /// </summary>
        private string _openCashierBoxPort = "COM1";

        /// <summary>
        ///     钱箱控制指令
        /// </summary>
        private string _openCashierBoxCmd = "1B701B7019FA";

        /// <summary>
        ///     显示器型号(config.ini文件中的“ScrollDisPlayModel”)
        ///     1：通用
        ///     2：USB屏
        ///     3.LED
        ///     4.小乔
        /// </summary>
        private string _displayModel = "2";

        /// <summary>
        ///     显示器端口(config.ini文件中的“ScrollDisPlayPort”)
        /// </summary>
        private string _displayPort = "COM2";

        /// <summary>
        ///     显示器波特率(config.ini文件中的“ScrollDisPlaybaud”)
        /// </summary>
        private string _displayBaud = "19200";

        /// <summary>
        ///     IC读卡器类型(config.ini文件中的“ICReaderPort”)
        /// </summary>
        private string _icReaderPort = "2";

        /// <summary>
        ///     显示间隔
        /// </summary>
        private string _sendIntevel = "5";

        /// <summary>
        ///     IC读卡器波特率(config.ini文件中的“ICReaderBaud”)
        /// </summary>
        private string _icReaderBaud = "2";

        /// <summary>
        ///     是否显示商品信息(config.ini文件中的“ScrollDisPlayProdShow”)
        /// </summary>
        private string _displayProdShow = "1";

        /// <summary>
        ///     客户屏语音开关(config.ini文件中的“ScrollDisPlayVoice”)
        /// </summary>
        private string _displayVoice = "1";

        /// <summary>
        ///     副屏幕分辨率
        ///     1：不显示
        ///     2：显示800*600分辨率
        ///     3：显示1024*800分辨率
        ///     4：显示1280*1024分辨率
        /// </summary>
        private string _deputyScreenDpi = "2";

        /// <summary>
        ///     副屏幕宽度
        /// </summary>
        private string _deputyScreenWidth = "";

        /// <summary>
        ///     副屏幕高度
        /// </summary>
        private string _deputyScreenHeight = "";

        /// <summary>
        ///     滚屏信息
        /// </summary>
        private string _scrollShowInfo = "欢迎使用卓道餐饮解决方案！";

        /// <summary>
        ///     技术服务电话
        /// </summary>
        private string _servicePhone = "请联系公司";

        /// <summary>
        ///     是否用副屏显示结账商品清单
        /// </summary>
        private string _showGoodsListFlag = "0";

        /// <summary>
        ///     显示商品图片
        /// </summary>
        private string _showGoodsImg = "0";

        /// <summary>
        ///     是否显示人脸 1：显示 0：不显示
        /// </summary>
        private string _showFaceFlag = "0";

        /// <summary>
        ///     是否显示店laogo和二维码
        /// </summary>
        private string _showEWLogoCode = "0";

        /// <summary>
        ///     副屏商品图片宽度
        /// </summary>
        private string _deputyProductWidth = "90";

        /// <summary>
        ///     会员屏设备型号
        /// </summary>
        private string _vdmDevType = "0";

        /// <summary>
        ///     会员屏设备IP
        /// </summary>
        private string _vdmDevIp = "0";

        /// <summary>
        ///     会员屏设备串口
        /// </summary>
        private string _vdmDevPort = "0";

        /// <summary>
        ///     会员屏设备序列号
        /// </summary>
        private string _vdmSerialsNo = "";

        /// <summary>
        ///     会员屏指示灯x坐标
        /// </summary>
        private string _vdmDevXPos = "0";

        /// <summary>
        ///     会员屏指示灯Y坐标
        /// </summary>
        private string _vdmDevYPos = "0";

        /// <summary>
        ///     智能菜板端口
        /// </summary>
        private string _icDishPort = "0";

        /// <summary>
        ///     智能菜板类型
        /// </summary>
        private string _icDishType = "0";

        /// <summary>
        ///     智能菜板波特率
        /// </summary>
        private string _icDishBaud = "0";

        /// <summary>
        ///     收款员屏读卡按钮 0:不自动启动 1:自动启动
        /// </summary>
        private string _zhiPanAutoReadCard = "0";

        /// <summary>
        ///     二维码路径
        /// </summary>
        private string _ewCodePath = "";

        /// <summary>
        ///     银商联POS机类型
        /// </summary>
        private string _ysLPosType = "0";

        /// <summary>
        ///     银商联POS机端口
        /// </summary>
        private string _ysLPosPort = "0";

        /// <summary>
        ///     银商联POS机波特率
        /// </summary>
        private string _ysLPosBaud = "0";

        /// <summary>
        ///     屏幕刷新提醒 1：有刷新提醒 空：无
        /// </summary>
        private string _refreshScreenPositionFlag = "0";

        /// <summary>
        ///     呼叫器类型
        /// </summary>
        private string _callShowType = "0";

        /// <summary>
        ///     呼叫器端口
        /// </summary>
        private string _callShowPort = "COM1";

        #region 小票设置

        /// <summary>
        ///     小票头部字体型号
        /// </summary>
        private string _fpStoreNameNo = "3";

        /// <summary>
        ///     小票头部字体加粗
        /// </summary>
        private bool _fpStoreNameNoBold = false;

        /// <summary>
        ///     小票店名字体型号
        /// </summary>
        private string _fpStoreRollingFontNo = "1";

        /// <summary>
        ///     小票店名字体加粗
        /// </summary>
        private bool _fpStoreRollingFontBold = false;

        /// <summary>
        ///     栏目字体型号
        /// </summary>
        private string _fpColumnNameNo = "2";

        /// <summary>
        ///     栏目字体加粗
        /// </summary>
        private bool _fpColumnNameBold = false;

        /// <summary>
        ///     表格内容字体型号
        /// </summary>
        private string _fpTableContentNo = "2";

        /// <summary>
        ///     表格内容字体加粗
        /// </summary>
        private bool _fpTableContentBold = false;

        /// <summary>
        ///     显示广告
        /// </summary>
        private bool _showAdvertising = false;

        #endregion
    }

    /// <summary>
    ///     电子打印参数
    /// </summary>
    [Serializable]
    public class ElecPrnParam : NotificationObject
    {
        /// <summary>
        ///     打印机名称
        /// </summary>
        public string PrnName
        {
            // Uses the same store-then-notify pattern as CashBoxParam. All five settings start as
            // empty strings, not null.
            get => _prnName;
            set
            {
                _prnName = value;
                RaisePropertyChanged(nameof(PrnName));
            }
        }

        /// <summary>
        ///     端口
        /// </summary>
        public string PrnPort
        {
            // Port kept as text, empty by default.
            get => _prnPort;
            set
            {
                _prnPort = value;
                RaisePropertyChanged(nameof(PrnPort));
            }
        }

        /// <summary>
        ///     随机报表名称
        /// </summary>
        public string PrnLabelRepName
        {
            // Starts empty.
            get => _prnLabelRepName;
            set
            {
                _prnLabelRepName = value;
                RaisePropertyChanged(nameof(PrnLabelRepName));
            }
        }

        /// <summary>
        ///     自动登录电子秤程序
        /// </summary>
        public string AutoLoginElecPrnExe
        {
            // Stored as a plain string. Nothing in this class launches, resolves or checks it.
            get => _autoLoginElecPrnExe;
            set
            {
                _autoLoginElecPrnExe = value;
                RaisePropertyChanged(nameof(AutoLoginElecPrnExe));
            }
        }

        /// <summary>
        ///     电子秤模板编号
        /// </summary>
        public string PrnWeightLabelModeID
        {
            // Template number kept as text, empty by default. A consumer must convert it if it
            // needs a number.
            get => _prnWeightLabelModeID;
            set
            {
                _prnWeightLabelModeID = value;
                RaisePropertyChanged(nameof(PrnWeightLabelModeID));
            }
        }

        /// <summary>
        ///     打印机名称
        /// </summary>
        private string _prnName = "";

        /// <summary>
        ///     端口
        /// </summary>
        private string _prnPort = "";

        /// <summary>
        ///     随机报表名称
        /// </summary>
        private string _prnLabelRepName = "";

        /// <summary>
        ///     自动登录电子秤程序
        /// </summary>
        private string _autoLoginElecPrnExe = "";

        /// <summary>
        ///     电子秤模板编号
        /// </summary>
        private string _prnWeightLabelModeID = "";
    }
}
