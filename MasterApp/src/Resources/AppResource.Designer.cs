namespace MasterApp.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///    Klasse für stark typisierte Ressourcenverweise.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResource {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResource() {
        }
        
        /// <summary>
        ///    Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MasterApp.Resources.AppResource", typeof(AppResource).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///    Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///    Ressourcenzuordnungslookups, die diese stark typisierte Ressourcenklasse verwenden.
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
        
        internal static string TEST {
            get {
                return ResourceManager.GetString("TEST", resourceCulture);
            }
        }
        
        internal static string Err_no_access {
            get {
                return ResourceManager.GetString("Err_no_access", resourceCulture);
            }
        }
        
        internal static string Err_no_internet_connection_needed {
            get {
                return ResourceManager.GetString("Err_no_internet_connection_needed", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }
        
        internal static string Switch_light_on {
            get {
                return ResourceManager.GetString("Switch_light_on", resourceCulture);
            }
        }
        
        internal static string Abort {
            get {
                return ResourceManager.GetString("Abort", resourceCulture);
            }
        }
        
        internal static string Switch_Light {
            get {
                return ResourceManager.GetString("Switch_Light", resourceCulture);
            }
        }
        
        internal static string Legal_Title {
            get {
                return ResourceManager.GetString("Legal_Title", resourceCulture);
            }
        }
        
        internal static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        internal static string save {
            get {
                return ResourceManager.GetString("save", resourceCulture);
            }
        }

        internal static string logout {
            get {
                return ResourceManager.GetString("logout", resourceCulture);
            }
        }
        
        internal static string login_success {
            get {
                return ResourceManager.GetString("login_success", resourceCulture);
            }
        }
        
        internal static string login_failed {
            get {
                return ResourceManager.GetString("login_failed", resourceCulture);
            }
        }
        
        internal static string settings_text {
            get {
                return ResourceManager.GetString("settings_text", resourceCulture);
            }
        }
        
        internal static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }

        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string OK{
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        internal static string Logged_in_other {
            get {
                return ResourceManager.GetString("Logged_in_other", resourceCulture);
            }
        }

        internal static string Log_in_again {
            get {
                return ResourceManager.GetString("Log_in_again", resourceCulture);
            }
        }

        internal static string Logout_complete {
            get {
                return ResourceManager.GetString("Logout_complete", resourceCulture);
            }
        }

        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        internal static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }

        internal static string Err_hide_message {
            get {
                return ResourceManager.GetString("Err_hide_message", resourceCulture);
            }
        }

        internal static string Info_WLAN_back {
            get {
                return ResourceManager.GetString("Info_WLAN_back", resourceCulture);
            }
        }

        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
    }
}
