namespace ProcessingFramework.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ProcessingFramework.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string strRootFolderNotSet {
            get {
                return ResourceManager.GetString("strRootFolderNotSet", resourceCulture);
            }
        }
        
        internal static string strRootFoolderNotExists {
            get {
                return ResourceManager.GetString("strRootFoolderNotExists", resourceCulture);
            }
        }
        
        internal static string strUnknownErr {
            get {
                return ResourceManager.GetString("strUnknownErr", resourceCulture);
            }
        }
        
        internal static string strParallelProcessingAlreadyStarted {
            get {
                return ResourceManager.GetString("strParallelProcessingAlreadyStarted", resourceCulture);
            }
        }
        
        internal static string strParallelProcessingNotStarted {
            get {
                return ResourceManager.GetString("strParallelProcessingNotStarted", resourceCulture);
            }
        }
        
        internal static string strTimeoutSmall {
            get {
                return ResourceManager.GetString("strTimeoutSmall", resourceCulture);
            }
        }
        
        internal static string strSvcNameshouldBeSet {
            get {
                return ResourceManager.GetString("strSvcNameshouldBeSet", resourceCulture);
            }
        }
        
        internal static string strErrAccountName {
            get {
                return ResourceManager.GetString("strErrAccountName", resourceCulture);
            }
        }
        
        internal static string strErrOpenPolicy {
            get {
                return ResourceManager.GetString("strErrOpenPolicy", resourceCulture);
            }
        }
        
        internal static string strErrAddingAccount {
            get {
                return ResourceManager.GetString("strErrAddingAccount", resourceCulture);
            }
        }
    }
}
