namespace DravaTro.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DravaTro.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    
        internal static string str_input_order_no {
            get {
                return ResourceManager.GetString("str_input_order_no", resourceCulture);
            }
        }
        
        internal static string str_input_preferential_no {
            get {
                return ResourceManager.GetString("str_input_preferential_no", resourceCulture);
            }
        }
        
        internal static string str_input_voucher_number {
            get {
                return ResourceManager.GetString("str_input_voucher_number", resourceCulture);
            }
        }
        
        internal static string str_input_preferential_amount {
            get {
                return ResourceManager.GetString("str_input_preferential_amount", resourceCulture);
            }
        }
        
        internal static string str_input_please_input_preferential_amount {
            get {
                return ResourceManager.GetString("str_input_please_input_preferential_amount", resourceCulture);
            }
        }
    }
}
