namespace LEDBarController.Properties {
    /// <summary>
    ///   一個強型別的資源類別，用以尋找當地語系的字串等等。
    /// </summary>
    // 這個類別是自動產生的，利用 StronglyTypedResourceBuilder 類別
    // 透過像是 ResGen 或 Visual Studio 這類工具。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取過的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LEDBarController.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 內容，對
        ///   所有資源查閱執行 ResourceManager。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   類似 (圖示) 的 System.Drawing.Bitmap 類型。
        /// </summary>
        internal static System.Drawing.Bitmap gradientColor {
            get {
                object obj = ResourceManager.GetObject("gradientColor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   類似 (圖示) 的 System.Drawing.Bitmap 類型。
        /// </summary>
        internal static System.Drawing.Bitmap gree {
            get {
                object obj = ResourceManager.GetObject("gree", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   類似 (圖示) 的 System.Drawing.Bitmap 類型。
        /// </summary>
        internal static System.Drawing.Bitmap led__1 {
            get {
                object obj = ResourceManager.GetObject("led__1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
