/*
 * Strongly typed access to MngPosSpecList.resx: the host-setting and input-prompt texts that
 * LocalHostSettingView and InputDataValueView name as DravaTro.SpecialLanguageMsg.MngPosSpecList.*.
 */
namespace DravaTro.SpecialLanguageMsg
{
    public class MngPosSpecList
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DravaTro.SpecialLanguageMsg.MngPosSpecList", typeof(MngPosSpecList).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string HostSettingCaption
        {
            get { return ResourceManager.GetString("HostSettingCaption", Culture); }
        }

        public static string HostSettingMsg01
        {
            get { return ResourceManager.GetString("HostSettingMsg01", Culture); }
        }

        public static string HostSettingMsg02
        {
            get { return ResourceManager.GetString("HostSettingMsg02", Culture); }
        }

        public static string HostSettingMsg03
        {
            get { return ResourceManager.GetString("HostSettingMsg03", Culture); }
        }

        public static string HostSettingMsg04
        {
            get { return ResourceManager.GetString("HostSettingMsg04", Culture); }
        }

        public static string HostSettingMsg05
        {
            get { return ResourceManager.GetString("HostSettingMsg05", Culture); }
        }

        public static string HostSettingMsg06
        {
            get { return ResourceManager.GetString("HostSettingMsg06", Culture); }
        }

        public static string ETMsgEntPassword
        {
            get { return ResourceManager.GetString("ETMsgEntPassword", Culture); }
        }

        public static string ETMsgEntPasswordWarning
        {
            get { return ResourceManager.GetString("ETMsgEntPasswordWarning", Culture); }
        }
    }
}
