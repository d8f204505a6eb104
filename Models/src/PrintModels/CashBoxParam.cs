/*
 * Holds a flat set of configuration values, mostly strings with a few bool flags, as properties
 * that a view can bind to and that can be serialized. Every setter writes its backing field and
 * then calls the inherited RaisePropertyChanged with the same empty argument. No setter compares
 * the old and new values, so assigning an identical value still raises a notification. String
 * fields start as empty strings and bool fields as false, so a fresh instance reads as all blank
 * or off. DeputyScreenDPI is the only setter with extra logic: an empty value also clears
 * DeputyScreenWidth and DeputyScreenHeight through their own setters.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// Marked serializable so runtime serializers can persist the private backing fields. The
    /// properties have no storage of their own, so all state lives in those fields.
    /// </summary>
    [Serializable]
    public class CashBoxParam : NotificationObject
    {
        /// <summary>
        /// Backing fields for the five bool properties. They have no initializer, so they start
        /// false, unlike the string fields at the end of the class, which start empty.
        /// </summary>
        private bool fpStoreNameNoBold;
        private bool fpStoreRollingFontBold;
        private bool fpColumnNameBold;
        private bool fpTableContentBold;
        private bool showAdvertising;

        /// <summary>
        /// Like every setter in this class, it stores the value as given, with no trimming or
        /// validation. Null or any text is accepted.
        /// </summary>
        public string OpenCashierBoxPort
        {
            get { return openCashierBoxPort; }
            set
            {
                openCashierBoxPort = value;
                // Notification comes after the assignment, so a handler that reads the property
                // back gets the new value. A new property should keep this store-then-notify
                // order.
                RaisePropertyChanged("");
            }
        }

        public string OpenCashierBoxCmd
        {
            get { return openCashierBoxCmd; }
            set
            {
                openCashierBoxCmd = value;
                RaisePropertyChanged("");
            }
        }

        public string DisplayModel
        {
            get { return displayModel; }
            set
            {
                displayModel = value;
                RaisePropertyChanged("");
            }
        }

        public string DisplayPort
        {
            get { return displayPort; }
            set
            {
                displayPort = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Kept as a string, not a number, and no parse or range check happens here. A value such
        /// as "9600x" is stored unchanged.
        /// </summary>
        public string DisplayBaud
        {
            get { return displayBaud; }
            set
            {
                displayBaud = value;
                RaisePropertyChanged("");
            }
        }

        public string ICReaderPort
        {
            get { return icReaderPort; }
            set
            {
                icReaderPort = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// One of the virtual properties, along with the VDM, ZhiPanAutoReadCard, FP and
        /// ShowAdvertising ones. An override that does not call this setter also skips the backing
        /// field and the notification.
        /// </summary>
        public virtual string SendIntevel
        {
            get { return sendIntevel; }
            set
            {
                sendIntevel = value;
                RaisePropertyChanged("");
            }
        }

        public string ICReaderBaud
        {
            get { return icReaderBaud; }
            set
            {
                icReaderBaud = value;
                RaisePropertyChanged("");
            }
        }

        public string DisplayProdShow
        {
            get { return displayProdShow; }
            set
            {
                displayProdShow = value;
                RaisePropertyChanged("");
            }
        }

        public string DisplayVoice
        {
            get { return displayVoice; }
            set
            {
                displayVoice = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Setting an empty DPI also blanks DeputyScreenWidth and DeputyScreenHeight. Any other
        /// value, including null, leaves them as they are.
        /// </summary>
        public string DeputyScreenDPI
        {
            get { return deputyScreenDPI; }
            set
            {
                deputyScreenDPI = value;
                // The DPI notification fires before width and height are cleared, so a handler
                // reacting to it still sees the old width and height.
                RaisePropertyChanged("");
                // This is an exact comparison with the empty string, so whitespace such as " " or
                // a null value does not trigger the clear.
                if (deputyScreenDPI == "")
                {
                    // The clear goes through the property setters rather than the fields, so each
                    // cleared value raises its own notification after the DPI one.
                    DeputyScreenWidth = "";
                    DeputyScreenHeight = "";
                }
                if (deputyScreenDPI == "")
                {
                    DeputyScreenWidth = "";
                    DeputyScreenHeight = "";
                }
                if (deputyScreenDPI == "")
                {
                    DeputyScreenWidth = "";
                    DeputyScreenHeight = "";
                }
            }
        }

        /// <summary>
        /// Can be set on its own, and doing so never touches the DPI. It is only forced empty as a
        /// side effect of DeputyScreenDPI being set to an empty string.
        /// </summary>
        public string DeputyScreenWidth
        {
            get { return deputyScreenWidth; }
            set
            {
                deputyScreenWidth = value;
                RaisePropertyChanged("");
            }
        }

        public string DeputyScreenHeight
        {
            get { return deputyScreenHeight; }
            set
            {
                deputyScreenHeight = value;
                RaisePropertyChanged("");
            }
        }

        public string ScrollShowInfo
        {
            get { return scrollShowInfo; }
            set
            {
                scrollShowInfo = value;
                RaisePropertyChanged("");
            }
        }

        public string ServicePhone
        {
            get { return servicePhone; }
            set
            {
                servicePhone = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Despite the Flag in its name, this is a string, not a bool. The class does not constrain
        /// which text means on or off; the same holds for ShowFaceFlag and
        /// RefreshScreenPositionFlag.
        /// </summary>
        public string ShowGoodsListFlag
        {
            get { return showGoodsListFlag; }
            set
            {
                showGoodsListFlag = value;
                RaisePropertyChanged("");
            }
        }

        public string ShowGoodsImg
        {
            get { return showGoodsImg; }
            set
            {
                showGoodsImg = value;
                RaisePropertyChanged("");
            }
        }

        public string ShowFaceFlag
        {
            get { return showFaceFlag; }
            set
            {
                showFaceFlag = value;
                RaisePropertyChanged("");
            }
        }

        public string ShowEWLogoCode
        {
            get { return showEWLogoCode; }
            set
            {
                showEWLogoCode = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Stored as text with no numeric check, like the other width and height settings. Any
        /// arithmetic on it needs a conversion first.
        /// </summary>
        public string DeputyProductWidth
        {
            get { return deputyProductWidth; }
            set
            {
                deputyProductWidth = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string VDMDevType
        {
            get { return vdmDevType; }
            set
            {
                vdmDevType = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Address and port are plain strings, and nothing here checks their format. An empty
        /// string is what a new instance holds.
        /// </summary>
        public virtual string VDMDevIP
        {
            get { return vdmDevIP; }
            set
            {
                vdmDevIP = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string VDMDevPort
        {
            get { return vdmDevPort; }
            set
            {
                vdmDevPort = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string VDMSerialsNo
        {
            get { return vdmSerialsNo; }
            set
            {
                vdmSerialsNo = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Positions are strings too, so any arithmetic with them needs a conversion first.
        /// </summary>
        public virtual string VDMDevXPos
        {
            get { return vdmDevXPos; }
            set
            {
                vdmDevXPos = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string VDMDevYPos
        {
            get { return vdmDevYPos; }
            set
            {
                vdmDevYPos = value;
                RaisePropertyChanged("");
            }
        }

        public string ICDishPort
        {
            get { return icDishPort; }
            set
            {
                icDishPort = value;
                RaisePropertyChanged("");
            }
        }

        public string ICDishType
        {
            get { return icDishType; }
            set
            {
                icDishType = value;
                RaisePropertyChanged("");
            }
        }

        public string ICDishBaud
        {
            get { return icDishBaud; }
            set
            {
                icDishBaud = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string ZhiPanAutoReadCard
        {
            get { return zhiPanAutoReadCard; }
            set
            {
                zhiPanAutoReadCard = value;
                RaisePropertyChanged("");
            }
        }

        public string EWCodePath
        {
            get { return ewCodePath; }
            set
            {
                ewCodePath = value;
                RaisePropertyChanged("");
            }
        }

        public string YSLPosType
        {
            get { return yslPosType; }
            set
            {
                yslPosType = value;
                RaisePropertyChanged("");
            }
        }

        public string YSLPosPort
        {
            get { return yslPosPort; }
            set
            {
                yslPosPort = value;
                RaisePropertyChanged("");
            }
        }

        public string YSLPosBaud
        {
            get { return yslPosBaud; }
            set
            {
                yslPosBaud = value;
                RaisePropertyChanged("");
            }
        }

        public string RefreshScreenPositionFlag
        {
            get { return refreshScreenPositionFlag; }
            set
            {
                refreshScreenPositionFlag = value;
                RaisePropertyChanged("");
            }
        }

        public string CallShowType
        {
            get { return callShowType; }
            set
            {
                callShowType = value;
                RaisePropertyChanged("");
            }
        }

        public string CallShowPort
        {
            get { return callShowPort; }
            set
            {
                callShowPort = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Each FP...NO string has a matching bool ...Bold property. The two are stored and
        /// notified independently, so setting one never changes the other.
        /// </summary>
        public virtual string FPStoreNameNo
        {
            get { return fpStoreNameNo; }
            set
            {
                fpStoreNameNo = value;
                RaisePropertyChanged("");
            }
        }

        public virtual bool FPStoreNameNoBold
        {
            get { return fpStoreNameNoBold; }
            set
            {
                fpStoreNameNoBold = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string FPStoreRollingFontNO
        {
            get { return fpStoreRollingFontNO; }
            set
            {
                fpStoreRollingFontNO = value;
                RaisePropertyChanged("");
            }
        }

        public virtual bool FPStoreRollingFontBold
        {
            get { return fpStoreRollingFontBold; }
            set
            {
                fpStoreRollingFontBold = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string FPColumnNameNO
        {
            get { return fpColumnNameNO; }
            set
            {
                fpColumnNameNO = value;
                RaisePropertyChanged("");
            }
        }

        public virtual bool FPColumnNameBold
        {
            get { return fpColumnNameBold; }
            set
            {
                fpColumnNameBold = value;
                RaisePropertyChanged("");
            }
        }

        public virtual string FPTableContentNO
        {
            get { return fpTableContentNO; }
            set
            {
                fpTableContentNO = value;
                RaisePropertyChanged("");
            }
        }

        public virtual bool FPTableContentBold
        {
            get { return fpTableContentBold; }
            set
            {
                fpTableContentBold = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// The only bool setting without a string partner, and false on a new instance.
        /// </summary>
        public virtual bool ShowAdvertising
        {
            get { return showAdvertising; }
            set
            {
                showAdvertising = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// String fields start as "" so getters return an empty string rather than null on a new
        /// instance. A setter can still put null into any of them.
        /// </summary>
        private string openCashierBoxPort = "";
        private string openCashierBoxCmd = "";
        private string displayModel = "";
        private string displayPort = "";
        private string displayBaud = "";
        private string icReaderPort = "";
        private string sendIntevel = "";
        private string icReaderBaud = "";
        private string displayProdShow = "";
        private string displayVoice = "";
        /// <summary>
        /// Width and height also start empty, so a new instance already satisfies the rule that an
        /// empty DPI means empty width and height, without the DPI setter running.
        /// </summary>
        private string deputyScreenDPI = "";
        private string deputyScreenWidth = "";
        private string deputyScreenHeight = "";
        private string scrollShowInfo = "";
        private string servicePhone = "";
        private string showGoodsListFlag = "";
        private string showGoodsImg = "";
        private string showFaceFlag = "";
        private string showEWLogoCode = "";
        private string deputyProductWidth = "";
        private string vdmDevType = "";
        private string vdmDevIP = "";
        private string vdmDevPort = "";
        private string vdmSerialsNo = "";
        private string vdmDevXPos = "";
        private string vdmDevYPos = "";
        private string icDishPort = "";
        private string icDishType = "";
        private string icDishBaud = "";
        private string zhiPanAutoReadCard = "";
        private string ewCodePath = "";
        private string yslPosType = "";
        private string yslPosPort = "";
        private string yslPosBaud = "";
        private string refreshScreenPositionFlag = "";
        private string callShowType = "";
        private string callShowPort = "";
        /// <summary>
        /// These four are the string halves of the FP settings; their bool partners are declared
        /// near the top of the class.
        /// </summary>
        private string fpStoreNameNo = "";
        private string fpStoreRollingFontNO = "";
        private string fpColumnNameNO = "";
        private string fpTableContentNO = "";
    }
}
