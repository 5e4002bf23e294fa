namespace BeldaRia.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BeldaRia.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string register_close_text {
            get {
                return ResourceManager.GetString("register_close_text", resourceCulture);
            }
        }
        
        public static string register_later_text {
            get {
                return ResourceManager.GetString("register_later_text", resourceCulture);
            }
        }
        
        public static string register_now_text {
            get {
                return ResourceManager.GetString("register_now_text", resourceCulture);
            }
        }
        
        public static string register_have_registered_text {
            get {
                return ResourceManager.GetString("register_have_registered_text", resourceCulture);
            }
        }
        
        public static string no_internet_text {
            get {
                return ResourceManager.GetString("no_internet_text", resourceCulture);
            }
        }
        
        public static string ok_text {
            get {
                return ResourceManager.GetString("ok_text", resourceCulture);
            }
        }
    }
}
