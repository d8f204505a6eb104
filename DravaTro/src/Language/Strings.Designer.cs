/*
 * Strongly typed access to Strings.resx: the texts that the views name as
 * DravaTro.Language.Strings.* (LoginSelectMerchantViewModel).
 */
namespace DravaTro.Language
{
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DravaTro.Language.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string MerchantList
        {
            get { return ResourceManager.GetString("MerchantList", Culture); }
        }
    }
}
