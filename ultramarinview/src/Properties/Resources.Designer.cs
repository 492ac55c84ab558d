namespace ultramarinview.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ultramarinview.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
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
        internal static string first_xsl_cii_xr {
            get {
                return ResourceManager.GetString("first_xsl_cii_xr", resourceCulture);
            }
        }
        internal static string first_xsl_ubl_invoice_xr {
            get {
                return ResourceManager.GetString("first_xsl_ubl_invoice_xr", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Home_32x {
            get {
                object obj = ResourceManager.GetObject("Home_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string intermediate_xsl_2_html_late_substitution {
            get {
                return ResourceManager.GetString("intermediate_xsl_2_html_late_substitution", resourceCulture);
            }
        }
        internal static string Lizenz_KOSIT_Visualisierung {
            get {
                return ResourceManager.GetString("Lizenz_KOSIT_Visualisierung", resourceCulture);
            }
        }
        internal static string Lizenz_Microsoft_VS_2017_Icon_Gallery {
            get {
                return ResourceManager.GetString("Lizenz_Microsoft_VS_2017_Icon_Gallery", resourceCulture);
            }
        }
        internal static string Lizenz_Saxon_HE {
            get {
                return ResourceManager.GetString("Lizenz_Saxon_HE", resourceCulture);
            }
        }
        internal static string Lizenz_Ultramarinviewer {
            get {
                return ResourceManager.GetString("Lizenz_Ultramarinviewer", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Next_32x {
            get {
                object obj = ResourceManager.GetObject("Next_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap OpenfileDialog_32x {
            get {
                object obj = ResourceManager.GetObject("OpenfileDialog_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Previous_32x {
            get {
                object obj = ResourceManager.GetObject("Previous_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Question_32x {
            get {
                object obj = ResourceManager.GetObject("Question_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Icon ultramarin {
            get {
                object obj = ResourceManager.GetObject("ultramarin", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static string Ultramarinviewer_Handbuch {
            get {
                return ResourceManager.GetString("Ultramarinviewer_Handbuch", resourceCulture);
            }
        }
        internal static string ultramarinviewerlicense {
            get {
                return ResourceManager.GetString("ultramarinviewerlicense", resourceCulture);
            }
        }
        internal static string xrechnung_viewer_css {
            get {
                return ResourceManager.GetString("xrechnung_viewer_css", resourceCulture);
            }
        }
        internal static string xrechnung_viewer_js {
            get {
                return ResourceManager.GetString("xrechnung_viewer_js", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap ZoomIn_32x {
            get {
                object obj = ResourceManager.GetObject("ZoomIn_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap ZoomOut_32x {
            get {
                object obj = ResourceManager.GetObject("ZoomOut_32x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
